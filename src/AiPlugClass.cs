/*
 * Declares the managed view of a licensed COM control whose method bodies live in the COM object.
 * Each extern method is marked InternalCall and carries a dispatch id, so the runtime forwards the
 * call and marshals strings as BSTRs. Its eleven methods match the _AiPlug interface one for one,
 * with the same ids. Its two events correspond to the DataArrival and ErrorRaised members of the
 * __AiPlug source interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AiPlugControl
{

    /// <summary>
    /// The Guid is the class id used to create the object. ClassInterfaceType.None means no extra
    /// class interface is generated, so callers reach members through the implemented interfaces.
    /// </summary>
    [Guid("D7278819-05BB-4A93-8542-9D8A785F3CDF")]
    [ComSourceInterfaces("AiPlugControl.__AiPlug\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FLicensed | TypeLibTypeFlags.FControl)]
    [ComImport]
    public class AiPlugClass : _AiPlug, AiPlug, __AiPlug_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809409)]
        public virtual extern bool ConnectPci([In] short BoardNo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809410)]
        public virtual extern bool ConnectSocket([In, MarshalAs(UnmanagedType.BStr)] string IpAddress, [In] short PortNo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809411)]
        public virtual extern bool ConnectRs232c([In] short CommPortNo);

        /// <summary>
        /// ReceivedData is optional and passed by reference in both directions. When omitted, it
        /// starts as an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809412)]
        public virtual extern bool SendCommand([In, MarshalAs(UnmanagedType.BStr)] string CommandString, [MarshalAs(UnmanagedType.BStr), Out, DefaultParameterValue(""), Optional, In] ref string ReceivedData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809413)]
        public virtual extern bool CloseController();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809414)]
        public virtual extern bool StartPolling([In, DefaultParameterValue((short)0), Optional] short BlockNo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809415)]
        public virtual extern void StopPolling();

        /// <summary>
        /// Omitted arguments default to 7 for StoredDate and false for LowLevel.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809416)]
        public virtual extern bool StartLogging([In, MarshalAs(UnmanagedType.BStr)] string LogDir, [In, DefaultParameterValue((short)7), Optional] short StoredDate, [In, DefaultParameterValue(false), Optional] bool LowLevel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809417)]
        public virtual extern void StopLogging();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-552)]
        public virtual extern void ShowAboutBox();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809418)]
        public virtual extern bool GetCommand([MarshalAs(UnmanagedType.BStr), Out, In] ref string strCommand);

        public virtual extern event __AiPlug_DataArrivalEventHandler DataArrival;

        public virtual extern event __AiPlug_ErrorRaisedEventHandler ErrorRaised;
    }
}
