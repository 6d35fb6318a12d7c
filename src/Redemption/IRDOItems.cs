/*
 * Declares a Redemption item collection as a COM type with only Add and enumeration.
 */
namespace Redemption
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    [ComImport, DefaultMember("_Item"), Guid("F8408EB8-6B65-4704-810C-29795E67C0DD")]
    public interface IRDOItems : IEnumerable
    {
        /// <summary>
        /// Type goes across as a variant and may be omitted; the new item comes back as RDOMail.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.Interface)]
        RDOMail Add([MarshalAs(UnmanagedType.Struct), Optional, In] object Type);
        /// <summary>
        /// Same -4 enumerator slot as the attachment collection, so foreach works here too.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
        IEnumerator GetEnumerator();
    }
}
