/*
 * Declares the dispatch-only outgoing interface through which the COM object raises its two
 * events. It also declares managed delegates whose signatures match each event, so handlers can be
 * attached from .NET.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AiPlugControl
{
    [Guid("8FCC1927-21DC-4877-9750-2599C67CB9F4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface __AiPlug
    {
        /// <summary>
        /// Dispatch ids 1 and 2 are what the COM object uses when it fires each event to a
        /// connected sink.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void DataArrival([In, MarshalAs(UnmanagedType.BStr)] string Data);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void ErrorRaised([In] int Number, [In, MarshalAs(UnmanagedType.BStr)] string Description);
    }

    [ComVisible(false)]
    public delegate void __AiPlug_DataArrivalEventHandler([In, MarshalAs(UnmanagedType.BStr)] string Data);

    [ComVisible(false)]
    public delegate void __AiPlug_ErrorRaisedEventHandler([In] int Number, [In, MarshalAs(UnmanagedType.BStr)] string Description);
}
