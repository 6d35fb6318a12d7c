/*
 * Declares the attachment collection of a Redemption message as a COM type, so only Add
 * and enumeration are callable through it.
 */
namespace Redemption
{
    // Используется в RDOMail, в свойстве Attachments
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    [ComImport, DefaultMember("_Item"), Guid("9ED8DA28-908D-4DA3-B7AC-8DF8587A9DD0")]
    public interface IRDOAttachments : IEnumerable
    {
        /// <summary>
        /// The source is required; type, position and display name are optional variants sent as
        /// missing when left out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x65)] [return: MarshalAs(UnmanagedType.Interface)]
        RDOAttachment Add([In, MarshalAs(UnmanagedType.Struct)] object Source, [MarshalAs(UnmanagedType.Struct), In, Optional] object Type, [In, MarshalAs(UnmanagedType.Struct), Optional] object Position, [MarshalAs(UnmanagedType.Struct), In, Optional] object DisplayName);
        /// <summary>
        /// Dispatch id -4 is the COM enumerator slot; the custom marshaler wraps it so foreach
        /// works over attachments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
        IEnumerator GetEnumerator();
    }
}
