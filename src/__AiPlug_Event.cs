using System.Runtime.InteropServices;

namespace AiPlugControl
{
    /// <summary>
    /// .NET events of the __AiPlug source interface. The runtime sends += and -= to a
    /// __AiPlug_EventProvider made with the control object.
    /// </summary>
    [ComEventInterface(typeof(__AiPlug), typeof(__AiPlug_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface __AiPlug_Event
    {
        event __AiPlug_DataArrivalEventHandler DataArrival;

        event __AiPlug_ErrorRaisedEventHandler ErrorRaised;
    }
}
