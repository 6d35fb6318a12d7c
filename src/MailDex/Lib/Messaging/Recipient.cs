/*
 * Reads one recipient's row of properties from a mail archive and copies each recognised property
 * into a typed field of this object. The caller passes the raw property list to LoadProperties,
 * which hands it to the base class first and then walks it again, matching each property's id
 * against a fixed set and converting its value. Each field carries a MapiProperty attribute that
 * pairs it with a property id or object kind and an item state.
 */
using Catalog;
using MailDex.Lib.PST.LTP.Structs;
using MailDex.Lib.PST.Messaging;
using System.Collections.Generic;

namespace MailDex.Lib.Messaging
{
    /// <summary>
    /// A recipient is filled through LoadProperties, but its setters are public, so callers can
    /// also overwrite any field afterwards.
    /// </summary>
    public class Recipient : MessagingObject
    {
        [MapiProperty(PropertyID.PidTagRecipientType, ItemState.Set) ]
        public RecipientType RecipientType { get; set; }

        [MapiProperty(PropertyID.PidTagResponsibility, ItemState.Set) ]
        public bool Responsibility { get; set; }

        [MapiProperty(PropertyID.PidTagRecordKey, ItemState.Locked) ]
        public byte[] RecordKey { get; set; }

        [MapiProperty(PropertyID.PidTagObjectType, ItemState.Set) ]
        public int ObjectType { get; set; }

        [MapiProperty(ObjectKind.Secondary, ItemState.Set) ]
        public byte[] EntryID { get; set; }

        [MapiProperty(PropertyID.PidTagDisplayName, ItemState.Set) ]
        public string DisplayName { get; set; }

        [MapiProperty(PropertyID.PidTagAddressType, ItemState.Set) ]
        public string AddressType { get; set; }

        [MapiProperty(PropertyID.PidTagEmailAddress, ItemState.Set) ]
        public string EmailAddress { get; set; }

        [MapiProperty(PropertyID.PidTagSearchKey, ItemState.Set) ]
        public byte[] SearchKey { get; set; }

        [MapiProperty(PropertyID.PidTagDisplayType, ItemState.Set) ]
        public int DisplayType { get; set; }

        [MapiProperty(ObjectKind.Primary, ItemState.Locked) ]
        public string PT7bitDisplayName { get; set; }

        [MapiProperty(PropertyID.PidTagSendRichInfo, ItemState.Set) ]
        public bool SendRichInfo { get; set; }

        [MapiProperty(ObjectKind.Tertiary, ItemState.Set) ]
        public int TagLtpRowId { get; set; }

        [MapiProperty(ObjectKind.Quaternary, ItemState.Set) ]
        public int LtpRowVer { get; set; }

        [MapiProperty(PropertyID.PidTagSmtpAddress, ItemState.Locked) ]
        public string SmtpAddress { get; set; }

        /// <summary>
        /// props must be readable more than once, since the same sequence goes to the base call and
        /// then to the loop here.
        /// </summary>
        public override void LoadProperties(IEnumerable<MailDex.Lib.PST.LTP.BaseProperty> props)
        {
            base.LoadProperties(props);

            // Ids that match none of the branches are skipped, and if an id appears twice, the
            // later property overwrites the earlier value.
            foreach (var prop in props)
            {
                // Int and bool fields use unboxing casts, which throw InvalidCastException if the
                // stored value has another type and NullReferenceException if it is null.
                // Byte-array fields and most string fields use as, which leaves null on a
                // mismatch, while SmtpAddress uses a cast that throws on a non-string.
                // RecipientType accepts any int, even one with no named enum member, so 7 stays 7.
                if (prop.GetPropertyId() == PropertyID.PidTagRecipientType)
                    this.RecipientType = (RecipientType)(int)prop.GetValue();
                else if (prop.GetPropertyId() == PropertyID.PidTagResponsibility)
                    this.Responsibility = (bool)prop.GetValue();
                else if (prop.GetPropertyId() == PropertyID.PidTagRecordKey)
                    this.RecordKey = prop.GetValue() as byte[];
                else if (prop.GetPropertyId() == PropertyID.PidTagObjectType)
                    this.ObjectType = (int) prop.GetValue();
                else if (prop.GetPropertyId() == PropertyID.PidTagEntryId)
                    this.EntryID = prop.GetValue() as byte[];
                else if (prop.GetPropertyId() == PropertyID.PidTagDisplayName)
                    this.DisplayName = prop.GetValue() as string;
                else if (prop.GetPropertyId() == PropertyID.PidTagAddressType)
                    this.AddressType = prop.GetValue() as string;
                else if (prop.GetPropertyId() == PropertyID.PidTagEmailAddress)
                    this.EmailAddress = prop.GetValue() as string;
                else if (prop.GetPropertyId() == PropertyID.PidTagSearchKey)
                    this.SearchKey = prop.GetValue() as byte[];
                else if (prop.GetPropertyId() == PropertyID.PidTagDisplayType)
                    this.DisplayType = (int) prop.GetValue();
                else if (prop.GetPropertyId() == PropertyID.PidTagAddressBookDisplayNamePrintable)
                    this.PT7bitDisplayName = prop.GetValue() as string;
                else if (prop.GetPropertyId() == PropertyID.PidTagSendRichInfo)
                    this.SendRichInfo = (bool)prop.GetValue();
                else if (prop.GetPropertyId() == PropertyID.PidTagLtpRowId)
                    this.TagLtpRowId = (int) prop.GetValue();
                else if (prop.GetPropertyId() == PropertyID.PidTagLtpRowVer)
                    this.LtpRowVer = (int) prop.GetValue();
                else if (prop.GetPropertyId() == PropertyID.PidTagSmtpAddress)
                    this.SmtpAddress = (string) prop.GetValue();
            }
        }
    }
}
