/*
 * Bridges .NET event subscriptions to COM connection points. The first handler added finds the
 * connection point for the __AiPlug source interface, and each added handler gets its own sink
 * helper advised on that point. All four add and remove methods share one helper list under a lock
 * on the provider. The last removal, or Dispose, unadvises, releases the connection point and
 * resets the state, so a later add starts over.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace AiPlugControl
{
    internal sealed class __AiPlug_EventProvider : __AiPlug_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor; Init asks it for the connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer = null;
        /// <summary>
        /// Holds one sink helper per added handler of either event. It is null until the first add
        /// and again after the last removal.
        /// </summary>
        private ArrayList m_aEventSinkHelpers = null;
        private IConnectionPoint m_ConnectionPoint = null;

        private void Init()
        {
            // These values match the Guid declared on __AiPlug, so the lookup targets that event
            // interface.
            Guid sourceIid = new Guid(0x8FCC1927, 0x21DC, 0x4877, 0x97, 0x50, 0x25, 0x99, 0xC6, 0x7C, 0xB9, 0xF4);
            m_ConnectionPointContainer.FindConnectionPoint(ref sourceIid, out m_ConnectionPoint);

            m_aEventSinkHelpers = new ArrayList();

        }
        public void add_DataArrival(__AiPlug_DataArrivalEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                __AiPlug_SinkHelper helper = new __AiPlug_SinkHelper();
                // Advise runs before the helper is stored, so if it throws, nothing is added to
                // the list. The cookie it returns is kept for Unadvise.
                m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                helper.m_DataArrivalDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        public void remove_DataArrival(__AiPlug_DataArrivalEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                // The count is read before RemoveAt changes the list, and the loop breaks right
                // after removing, so the stale bound is never used. Only the first matching helper
                // goes, so a handler added twice needs two removals, and a handler never added
                // leaves everything unchanged.
                int count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; index++)
                {
                    __AiPlug_SinkHelper helper = (__AiPlug_SinkHelper)m_aEventSinkHelpers[index];
                    if (helper.m_DataArrivalDelegate != null && helper.m_DataArrivalDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // A count of 1 means this was the last helper of either event. For
                        // example, with one DataArrival and one ErrorRaised helper, removing
                        // either leaves the point open, and removing the second releases it.
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        public void add_ErrorRaised(__AiPlug_ErrorRaisedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                __AiPlug_SinkHelper helper = new __AiPlug_SinkHelper();
                m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                helper.m_ErrorRaisedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        public void remove_ErrorRaised(__AiPlug_ErrorRaisedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                int count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; index++)
                {
                    __AiPlug_SinkHelper helper = (__AiPlug_SinkHelper)m_aEventSinkHelpers[index];
                    if (helper.m_ErrorRaisedDelegate != null && helper.m_ErrorRaisedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        event __AiPlug_DataArrivalEventHandler __AiPlug_Event.DataArrival { add { add_DataArrival(value); } remove { remove_DataArrival(value); } }
        event __AiPlug_ErrorRaisedEventHandler __AiPlug_Event.ErrorRaised { add { add_ErrorRaised(value); } remove { remove_ErrorRaised(value); } }
        /// <summary>
        /// The cast throws if obj does not implement IConnectionPointContainer.
        /// </summary>
        public __AiPlug_EventProvider(Object obj)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)obj;
        }
        public void Dispose()
        {
            // Unadvises each sink still advised and releases the connection point, as the last
            // removal does.
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (__AiPlug_SinkHelper helper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            System.GC.SuppressFinalize(this);
        }
    }
}
