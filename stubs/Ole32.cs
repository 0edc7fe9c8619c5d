using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace AiPlugControl.Stubs
{
    /// <summary>
    /// Stand-in for COM's class registration, which Linux lacks: makes AiPlugStub what
    /// CoCreateInstance in libole32.so (ole32.c) creates for AiPlugClass.
    /// </summary>
    public static class Ole32
    {
        private delegate IntPtr ClassFactory(ref Guid clsid);

        // Held here, so that the collector leaves the callback that native code calls.
        private static ClassFactory factory = (ref Guid clsid) => clsid == typeof(AiPlugClass).GUID ? Marshal.GetIUnknownForObject(new AiPlugStub()) : IntPtr.Zero;

        [DllImport("ole32.dll")]
        private static extern void SetClassFactory(ClassFactory factory);

        [DllImport("ole32.dll")]
        private static extern IntPtr WrapConnectionPoint(IntPtr inner);

        // Runs before the first `new AiPlugClass()`.
        public static void RegisterControl() => SetClassFactory(factory);

        internal static object Wrap(IConnectionPoint point)
        {
            IntPtr wrapper = WrapConnectionPoint(Marshal.GetComInterfaceForObject(point, typeof(IConnectionPoint)));
            object native = Marshal.GetObjectForIUnknown(wrapper);
            Marshal.Release(wrapper);
            return native;
        }
    }
}
