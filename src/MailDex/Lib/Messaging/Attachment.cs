/*
 * Holds one attachment's stored properties and derives a file name to save it under.
 * LoadProperties lets the base class load first, then walks the same property sequence and copies
 * each recognized id into a typed property. The attachment data goes to one of three places: an
 * embedded message, a data object, or raw entry-id bytes with the auto-load flag set.
 * SafeAttachmentFileName then takes the first non-null loaded name, replaces characters that file
 * names cannot contain, and makes sure embedded messages end in a fixed extension.
 */
using App.Resources;
using Catalog;
using Interop;
using MailDex.Lib.PST.LTP;
using MailDex.Lib.PST.LTP.Structs;
using MailDex.Lib.PST.Messaging;
using System;
using System.Collections.Generic;

namespace MailDex.Lib.Messaging
{
    /// <summary>
    /// The setters below that use new hide base members of the same names rather than
    /// override them; a caller holding a MessagingObject reference reaches the base versions, not
    /// these fields.
    /// </summary>
    public class Attachment : MessagingObject
    {
        /// <summary>
        /// Set only through SetPayload and read back through GetPayload.
        /// </summary>
        private NodeEntry payload;
        /// <summary>
        /// Becomes true in LoadProperties when the data property is neither an embedded message nor
        /// an AttachDataObject.
        /// </summary>
        private bool autoLoadProperties;
        /// <summary>
        /// Holds the data property's value when it is a byte array in that same fallback case, and
        /// null for any other type. GetAttachData returns it.
        /// </summary>
        private byte[] entryIdBytes;

        /// <summary>
        /// True for any of the three by-reference attach methods, so the content is expected to
        /// live outside the attachment rather than in AttachDataObject.
        /// </summary>
        public bool ByRef => AttachMethod == AttachMethod.ATTACH_BY_REFERENCE
                                || AttachMethod == AttachMethod.ATTACH_BY_REF_ONLY
                                || AttachMethod == AttachMethod.ATTACH_BY_REF_RESOLVE;

        internal NodeEntry GetPayload()
        {
            return payload;
        }

        internal void SetPayload(NodeEntry value)
        {
            payload = value;
        }

        internal bool HasAttachData()
        {
            return autoLoadProperties;
        }

        internal new void SetAutoLoadProperties(bool value)
        {
            autoLoadProperties = value;
        }

        internal byte[] GetAttachData()
        {
            return entryIdBytes;
        }

        internal new void SetEntryIdBytes(byte[] value)
        {
            entryIdBytes = value;
        }

        [MapiProperty(ObjectKind.Quinary, ItemState.Locked)]
        public int AttachmentSize { get; set; }

        [MapiProperty(ObjectKind.Senary, ItemState.Locked)]
        public string AttachFilenameW { get; set; }

        [MapiProperty(PropertyID.PidTagAttachMethod, ItemState.Locked)]
        internal int AttachMethodCode { get; set; }

        /// <summary>
        /// A plain cast of the stored code, so a code with no matching member still yields an
        /// unnamed enum value instead of throwing.
        /// </summary>
        public AttachMethod AttachMethod => (AttachMethod)AttachMethodCode;

        [MapiProperty(PropertyID.PidTagRenderingPosition, ItemState.Locked)]
        public int RenderingPosition { get; set; }

        [MapiProperty(ObjectKind.Tertiary, ItemState.Locked)]
        public int LtpRowId { get; set; }

        [MapiProperty(ObjectKind.Quaternary, ItemState.Locked)]
        public int LtpRowVer { get; set; }

        [MapiProperty(PropertyID.PidTagDisplayName, ItemState.Locked)]
        public string DisplayName { get; set; }

        [MapiProperty(PropertyID.PidTagCreationTime, ItemState.Locked)]
        public DateTime CreationTime { get; set; }

        [MapiProperty(PropertyID.PidTagLastModificationTime, ItemState.Locked)]
        public DateTime LastModificationTime { get; set; }

        [MapiProperty(PropertyID.PidTagAttachDataBinary, ItemState.Locked)]
        internal AttachDataObject AttachDataObject { get; set; }

        [MapiProperty(PropertyID.PidTagAttachEncoding, ItemState.Locked)]
        public byte[] AttachEncoding { get; set; }

        [MapiProperty(PropertyID.PidTagAttachExtension, ItemState.Locked)]
        public string AttachExtension { get; set; }

        [MapiProperty(PropertyID.PidTagAttachFilename, ItemState.Locked)]
        public string AttachFilename { get; set; }

        [MapiProperty(PropertyID.PidTagAttachLongFilename, ItemState.Locked)]
        public string AttachLongFilename { get; set; }

        [MapiProperty(PropertyID.PidTagAttachPathname, ItemState.Locked)]
        public string AttachPathname { get; set; }

        [MapiProperty(PropertyID.PidTagAttachLongPathname, ItemState.Locked)]
        public string AttachLongPathname { get; set; }

        [MapiProperty(PropertyID.PidTagAttachFlags, ItemState.Locked)]
        public int AttachFlags { get; set; }

        [MapiProperty(PropertyID.PidTagAttachmentLinkId, ItemState.Locked)]
        public int AttachmentLinkId { get; set; }

        [MapiProperty(PropertyID.PidTagExceptionStartTime, ItemState.Locked)]
        public DateTime ExceptionStartTime { get; set; }

        [MapiProperty(PropertyID.PidTagExceptionEndTime, ItemState.Locked)]
        public DateTime ExceptionEndTime { get; set; }

        [MapiProperty(PropertyID.PidTagAttachmentFlags, ItemState.Locked)]
        public int AttachmentFlags { get; set; }

        [MapiProperty(PropertyID.PidTagAttachmentHidden, ItemState.Locked)]
        public bool AttachmentHidden { get; set; }

        [MapiProperty(PropertyID.PidTagAttachmentContactPhoto, ItemState.Locked)]
        public bool AttachmentContactPhoto { get; set; }

        [MapiProperty(PropertyID.PidTagAttachContentId, ItemState.Locked)]
        public string ContentID { get; set; }

        [MapiProperty(PropertyID.PidTagAttachDataBinary, ItemState.Locked)]
        internal EmbeddedMessage EmbeddedMessage { get; set; }

        /// <summary>
        /// LoadProperties never sets this and it carries no property attribute, so the code that
        /// builds the attachment must assign it.
        /// </summary>
        public int AttachmentIndex { get; set; }

        /// <summary>
        /// Gets the safe attachment file name.
        /// </summary>
        public string SafeAttachmentFileName
        {
            // Takes the first non-empty name in the order long name, AttachFilenameW,
            // AttachFilename, display name, or the cached default when all four are null or empty.
            get
            {
                string fileName = null;

                if (string.IsNullOrEmpty(AttachFilename)
                    && string.IsNullOrEmpty(AttachFilenameW)
                    && string.IsNullOrEmpty(AttachLongFilename)
                    && string.IsNullOrEmpty(DisplayName))
                {
                    fileName = StringTable.CachedString478();
                }
                else
                {
                    // The checks skip null and empty names, so an empty long name does not win
                    // here when another name is non-empty.
                    if (!string.IsNullOrEmpty(AttachLongFilename)) { fileName = AttachLongFilename; }
                    else if (!string.IsNullOrEmpty(AttachFilenameW)) { fileName = AttachFilenameW; }
                    else if (!string.IsNullOrEmpty(AttachFilename)) { fileName = AttachFilename; }
                    else if (!string.IsNullOrEmpty(DisplayName)) { fileName = DisplayName; }

                    // Split and Join replace every invalid character with the cached separator,
                    // one per character. For example, "a//b" splits into "a", "", "b", and the
                    // join puts the separator before each of the last two pieces.
                    fileName = string.Join(StringTable.CachedString12(), fileName.Split(System.IO.Path.GetInvalidFileNameChars()));
                }

                // GetExtension includes the dot, and ToLower makes the test case-insensitive, so a
                // name that already has the extension in any case is not given a second one.
                if (AttachMethod == AttachMethod.ATTACH_EMBEDDED_MSG && System.IO.Path.GetExtension(fileName).ToLower() != StringTable.CachedString479())
                {
                    fileName += StringTable.CachedString479();
                    return fileName;
                }
                // The fallback applies only if the chosen name is still null at this point.
                return fileName ?? DisplayName;
            }
        }

        public override void LoadProperties(IEnumerable<BaseProperty> props)
        {
            // Both the base call and the loop below enumerate props, so the sequence must yield
            // the same items twice; values set here overwrite any set by the base.
            base.LoadProperties(props);
            foreach (var prop in props)
            {
                // The int, DateTime and bool casts in this chain unbox directly, so each such
                // value must be a non-null boxed value of exactly that type, or the cast throws.
                if (prop.GetPropertyId() == PropertyID.PidTagAttachSize) { AttachmentSize = (int)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachFilename) { AttachFilenameW = prop.GetValue() as string; }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachMethod) { AttachMethodCode = (int)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagRenderingPosition) { RenderingPosition = (int)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagLtpRowId) { LtpRowId = (int)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagLtpRowVer) { LtpRowVer = (int)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagDisplayName) { DisplayName = prop.GetValue() as string; }
                else if (prop.GetPropertyId() == PropertyID.PidTagCreationTime) { CreationTime = (DateTime)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagLastModificationTime) { LastModificationTime = (DateTime)prop.GetValue(); }
                else if (
                        prop.GetPropertyId() == PropertyID.PidTagAttachDataBinary
                        || prop.GetPropertyId() == PropertyID.PidTagAttachDataBinary)
                {
                    // AttachMethod reflects only what has been loaded before this item, either by
                    // the base call or by an earlier method property in the sequence. If the
                    // method property comes later in the sequence, this check sees the earlier
                    // value.
                    if (AttachMethod == AttachMethod.ATTACH_EMBEDDED_MSG)
                    {
                        // A null value passes this cast as null, and any other non-message type
                        // throws.
                        EmbeddedMessage = (EmbeddedMessage)prop.GetValue();
                    }
                    else if (prop.GetValue() != null && prop.GetValue().GetType() == typeof(AttachDataObject))
                    {
                        AttachDataObject = (AttachDataObject)prop.GetValue();
                    }
                    else
                    {
                        // The flag and the bytes are set together so later loading knows to fetch
                        // the content by entry id; a value that is not a byte array stores null.
                        SetAutoLoadProperties(true);
                        SetEntryIdBytes(prop.GetValue() == null ? null : prop.GetValue() as byte[]);
                    }
                }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachEncoding) { AttachEncoding = prop.GetValue() as byte[]; }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachExtension) { AttachExtension = prop.GetValue() as string; }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachFilename) { AttachFilename = prop.GetValue() as string; }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachLongFilename) { AttachLongFilename = prop.GetValue() as string; }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachPathname) { AttachPathname = prop.GetValue() as string; }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachLongPathname) { AttachLongPathname = prop.GetValue() as string; }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachFlags) { AttachFlags = (int)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachmentLinkId) { AttachmentLinkId = (int)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagExceptionStartTime) { ExceptionStartTime = (DateTime)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagExceptionEndTime) { ExceptionEndTime = (DateTime)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachmentFlags) { AttachmentFlags = (int)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachmentHidden) { AttachmentHidden = (bool)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachmentContactPhoto) { AttachmentContactPhoto = (bool)prop.GetValue(); }
                else if (prop.GetPropertyId() == PropertyID.PidTagAttachContentId) { ContentID = (string)prop.GetValue(); }
            }
        }
    }
}
