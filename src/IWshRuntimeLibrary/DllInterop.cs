/*
 * Declares COM interfaces for the Windows Script Host shell and shortcut objects, so code can
 * create a shortcut and read or set its arguments. TypeIdentifier and ComImport make each
 * interface match the real COM interface by its GUID, so the order of members must follow the real
 * vtable.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System;

namespace IWshRuntimeLibrary
{
    [Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B")]
    [TypeIdentifier]
    [ComImport]
    public interface IWshShell
    {
        /// <summary>
        /// Holds the four vtable slots before CreateShortcut (SpecialFolders, Environment, Run,
        /// Popup), which this code does not call.
        /// </summary>
        void _VtblGap1_4();

        /// <summary>
        /// Returned as an IDispatch object that can be used as IWshShortcut; DispId 1002 is its
        /// dispatch id.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(1002)]
        object CreateShortcut([In][MarshalAs(UnmanagedType.BStr)] string PathLink);
    }

    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [DefaultMember("FullName")]
    [TypeIdentifier]
    [ComImport]
    public interface IWshShortcut
    {
        /// <summary>
        /// DispId 0 makes FullName the default member, which the DefaultMember attribute also
        /// states.
        /// </summary>
        [DispId(0)]
        string FullName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(0)]
            get;
        }

        /// <summary>
        /// A read-write BSTR property that holds the command-line arguments stored in the shortcut.
        /// </summary>
        [DispId(1000)]
        string Arguments
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1000)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1000)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
