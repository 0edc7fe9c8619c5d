/*
 * Acts as the COM sink object passed to Advise. When the control fires an event, the matching
 * method forwards it to the stored delegate for that event, if any.
 */
using System.Runtime.InteropServices;

namespace AiPlugControl
{
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class __AiPlug_SinkHelper : __AiPlug
    {
        public __AiPlug_DataArrivalEventHandler m_DataArrivalDelegate;

        public __AiPlug_ErrorRaisedEventHandler m_ErrorRaisedDelegate;


        /// <summary>
        /// Cookie returned by Advise, needed to Unadvise this sink.
        /// </summary>
        public int m_dwCookie;
        public void DataArrival(string data)
        {
            if (m_DataArrivalDelegate != null)
                m_DataArrivalDelegate(data);
        }

        public void ErrorRaised(int number, string description)
        {
            if (m_ErrorRaisedDelegate != null)
                m_ErrorRaisedDelegate(number, description);
        }

        internal __AiPlug_SinkHelper()
        {
            m_dwCookie = 0;
            m_DataArrivalDelegate = null;
            m_ErrorRaisedDelegate = null;
        }
    }
}
