using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace AiPlugControl.Stubs
{
    /// <summary>
    /// Stand-in for what the .NET Framework runtime does and Mono lacks: from the
    /// ComEventInterfaceAttribute on T, creates its EventProvider with the control, whose events
    /// then reach the control's connection point.
    /// </summary>
    public static class ComEvents
    {
        public static T Of<T>(object control) =>
            (T)Activator.CreateInstance(typeof(T).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider, control);
    }
}
