/*
 * Defines the dual COM interface that carries the control's eleven callable members, so callers
 * can bind either through the vtable or through IDispatch by dispatch id. The ids run
 * consecutively from 1610809409 to 1610809418, with ShowAboutBox on the standard about-box id -552
 * instead.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AiPlugControl
{
    /// <summary>
    /// FHidden keeps the interface out of type-library browsers, and FNonExtensible means
    /// late-bound calls may only use the members declared here.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("5DAABAD0-8B86-4C06-B729-AE9E50779A24")]
    [ComImport]
    public interface _AiPlug
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809409)]
        bool ConnectPci([In] short BoardNo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809410)]
        bool ConnectSocket([In, MarshalAs(UnmanagedType.BStr)] string IpAddress, [In] short PortNo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809411)]
        bool ConnectRs232c([In] short CommPortNo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809412)]
        bool SendCommand([In, MarshalAs(UnmanagedType.BStr)] string CommandString, [MarshalAs(UnmanagedType.BStr), Out, DefaultParameterValue(""), Optional, In] ref string ReceivedData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809413)]
        bool CloseController();

        /// <summary>
        /// Callers that omit BlockNo pass 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809414)]
        bool StartPolling([In, DefaultParameterValue((short)0), Optional] short BlockNo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809415)]
        void StopPolling();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809416)]
        bool StartLogging([In, MarshalAs(UnmanagedType.BStr)] string LogDir, [In, DefaultParameterValue((short)7), Optional] short StoredDate, [In, DefaultParameterValue(false), Optional] bool LowLevel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809417)]
        void StopLogging();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-552)]
        void ShowAboutBox();

        /// <summary>
        /// strCommand is both read and written through the reference, and the bool result is
        /// returned alongside it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809418)]
        bool GetCommand([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strCommand);
    }
}
