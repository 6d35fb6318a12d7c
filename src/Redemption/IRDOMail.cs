/*
 * Declares the Redemption message interface as a COM type: header and body text, import
 * and save, reply and forward, recipients, sender, store and display. Each member is bound by its
 * dispatch id, so the ids decide which COM member is called, not the names or order here. Reply,
 * ReplyAll and Forward hand back other RDOMail objects, which can be edited through these same
 * properties before Display shows them.
 */
namespace Redemption
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [DefaultMember("Subject"), ComImport, Guid("D85047E0-7767-4D48-86B6-28BDB5728ABB")]
    public interface IRDOMail : _MAPIProp
    {
        /// <summary>
        /// EntryID has no setter, so it can only be read.
        /// </summary>
        [DispId(0xc9)]
        string EntryID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xc9)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Subject carries dispatch id 0, the default member named in DefaultMember above, so the
        /// object's default value is its subject.
        /// </summary>
        [DispId(0)]
        string Subject { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] set; }
        [DispId(11)]
        string Body { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] set; }
        /// <summary>
        /// BodyFormat is typed as a plain int, so callers pass raw numbers rather than an enum.
        /// </summary>
        [DispId(12)]
        int BodyFormat { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] set; }
        [DispId(0x1a)]
        string HTMLBody { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1a)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1a)] set; }
        [DispId(0x33)]
        string SenderEmailType { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x33)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x33)] set; }
        [DispId(0x34)]
        string SenderName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x34)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x34)] set; }
        [DispId(0x45)]
        string RTFBody { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x45)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x45)] set; }
        /// <summary>
        /// The path is a required BSTR; the format is an optional variant left as missing when
        /// omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x47)]
        void Import([MarshalAs(UnmanagedType.BStr), In] string Path, [In, MarshalAs(UnmanagedType.Struct), Optional] object Type);
        /// <summary>
        /// Type is a variant, so an rdoSaveAsType value such as olMSG (3) is boxed on the way out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x48)]
        void SaveAs([In, MarshalAs(UnmanagedType.BStr)] string Path, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Type);
        /// <summary>
        /// Attachments has only a getter: the collection is changed through its own Add, never
        /// replaced.
        /// </summary>
        [DispId(0x49)]
        RDOAttachments Attachments { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x49)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Reply, ReplyAll and Forward each return an RDOMail distinct from the call's receiver.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4a)] [return: MarshalAs(UnmanagedType.Interface)]
        RDOMail Reply();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4b)] [return: MarshalAs(UnmanagedType.Interface)]
        RDOMail ReplyAll();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4c)] [return: MarshalAs(UnmanagedType.Interface)]
        RDOMail Forward();
        /// <summary>
        /// Recipients can be read or replaced; the setter takes an interface pointer.
        /// </summary>
        [DispId(0x4d)]
        RDORecipients Recipients { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4d)] [return: MarshalAs(UnmanagedType.Interface)] get; [param: MarshalAs(UnmanagedType.Interface), In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4d)] set; }
        /// <summary>
        /// Sender is settable too, again as an interface pointer.
        /// </summary>
        [DispId(0x4f)]
        RDOAddressEntry Sender { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4f)] [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4f)] set; }
        /// <summary>
        /// Store has only a getter.
        /// </summary>
        [DispId(0x51)]
        RDOStore Store { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x51)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Modal and ParentWnd are both optional variants; leaving them out sends missing values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x54)]
        void Display([In, Optional, MarshalAs(UnmanagedType.Struct)] object Modal, [In, MarshalAs(UnmanagedType.Struct), Optional] object ParentWnd);
    }
}
