/*
 * Declares the Redemption session as a COM type: logging on and off, exchanging the raw
 * MAPI session, reaching default folders and accounts, and opening message files. Work happens
 * between Logon and Logoff, and LoggedOn reports which state the session is in.
 */
namespace Redemption
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("E54C5168-AA8C-405F-9C14-A4037302BD9D")]
    public interface IRDOSession
    {
        [DispId(2)]
        bool LoggedOn { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }
        /// <summary>
        /// MAPIOBJECT gets or sets the session's raw IUnknown, so a MAPI session opened elsewhere
        /// can be handed over instead of calling Logon.
        /// </summary>
        [DispId(3)]
        object MAPIOBJECT { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.IUnknown)] get; [param: In, MarshalAs(UnmanagedType.IUnknown)] [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] set; }
        /// <summary>
        /// All six arguments are optional variants; any left out go across as missing values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void Logon([In, Optional, MarshalAs(UnmanagedType.Struct)] object ProfileName, [MarshalAs(UnmanagedType.Struct), In, Optional] object Password, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ShowDialog, [Optional, MarshalAs(UnmanagedType.Struct), In] object NewSession, [MarshalAs(UnmanagedType.Struct), Optional, In] object ParentWindowHandle, [MarshalAs(UnmanagedType.Struct), Optional, In] object NoMail);
        /// <summary>
        /// FolderType is passed as a plain rdoDefaultFolders value, such as olFolderInbox (6), not
        /// as a variant.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.Interface)]
        RDOFolder GetDefaultFolder([In] rdoDefaultFolders FolderType);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        void Logoff();
        [DispId(0x13)]
        RDOAccounts Accounts { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// CreateNew defaults to false, so the file is opened as it is unless the caller asks
        /// otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] [return: MarshalAs(UnmanagedType.Interface)]
        RDOMail GetMessageFromMsgFile([MarshalAs(UnmanagedType.BStr), In] string FileName, [In] bool CreateNew = false);
    }
}
