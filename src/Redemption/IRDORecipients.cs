/*
 * Declares the recipient collection of a Redemption message as a COM type with
 * enumeration, AddEx and Clear.
 */
namespace Redemption
{
    // Используется в RDOMail, в свойстве Recipients
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    [ComImport, DefaultMember("_Item"), Guid("F17B2E04-2E64-4A50-86A3-BEC908D58097")]
    public interface IRDORecipients : IEnumerable
    {
        /// <summary>
        /// Dispatch id -4 marks the enumerator; the marshaler turns it into an IEnumerator for
        /// foreach.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
        IEnumerator GetEnumerator();
        /// <summary>
        /// Only the display name is required; address, address type and recipient type are optional
        /// variants sent as missing when omitted.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        RDORecipient AddEx([MarshalAs(UnmanagedType.BStr), In] string Name, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Address, [In, Optional, MarshalAs(UnmanagedType.Struct)] object AddressType, [MarshalAs(UnmanagedType.Struct), In, Optional] object Type);
        /// <summary>
        /// Clear removes every recipient, so calling it before AddEx leaves only the recipients
        /// added afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void Clear();
    }
}
