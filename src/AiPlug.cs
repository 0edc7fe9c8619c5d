using System.Runtime.InteropServices;

namespace AiPlugControl
{
    /// <summary>
    /// CoClass interface of the control: `new AiPlug()` creates an AiPlugClass. It has the Guid of
    /// _AiPlug, whose members and events it carries.
    /// </summary>
    [Guid("5DAABAD0-8B86-4C06-B729-AE9E50779A24")]
    [CoClass(typeof(AiPlugClass))]
    [ComImport]
    public interface AiPlug : _AiPlug, __AiPlug_Event
    {
    }
}
