/*
 * Holds a display name, an address and an address type, and turns them into display text or into a
 * comma-separated packed form. PackToString and UnpackFromString form a pair. Only the three-field
 * form, written for SMTP entries with a non-empty address, can be read back.
 */
using System;

namespace Zaltenor.Mail
{
    /// <summary>
    /// Represents two part address - display part and address part.
    /// </summary>
    public class MailAddress
    {
        #region Fields
        private string _name;
        private string _address;
        private MailAddressType _type;
        #endregion

        #region Constructors
        public MailAddress()
        {
            // The default is an SMTP-typed entry with a null name and a null address.
            this._name = null;
            this._address = null;
            this._type = MailAddressType.SMTP;
        }

        public MailAddress(string name, string address, MailAddressType type)
        {
            this._name = name;
            this._address = address;
            this._type = type;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Represents the display ("Name") of mail address as seen in mail programs.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        /// <summary>
        /// Reprecents the address of mail.
        /// </summary>
        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }
        /// <summary>
        /// Gets or sets the type of mail address.
        /// </summary>
        public MailAddressType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Convert MailAddress to string.
        /// For formating to mail format use GetMimedString()
        /// </summary>
        /// <returns>Formated MailAddress string.</returns>
        public override string ToString()
        {
            string str;
            // The address alone is shown when there is no name or when the name equals the address
            // (compared case-sensitively). Otherwise the name is shown, followed by " <address>"
            // only for SMTP entries that have an address. So name N with address A gives "N <A>",
            // while an EX entry shows just N.
            if (string.IsNullOrEmpty(_name) || string.Compare(_name, _address) == 0)
            {
                str = _address;
            }
            else
            {
                str = _name;
                if (MailAddressType.SMTP == this.Type && !string.IsNullOrEmpty(_address))
                {
                    str += " <" + _address + ">";
                }
            }

            return str;
        }

        /// <summary>
        /// An SMTP entry with an address packs three fields, as in "N,A,SMTP". Every other case
        /// packs only two fields, the name and the type, as in "N,EX", dropping the address. A null
        /// name packs as an empty field.
        /// </summary>
        public static string PackToString(string name, string address, MailAddressType type)
        {
            if (MailAddressType.SMTP == type && !string.IsNullOrEmpty(address))
            {
                return (name + "," + address + "," + type.ToString());
            }
            return (name + "," + type.ToString());
        }

        /// <summary>
        /// Packes itself into string format.
        /// </summary>
        /// <returns></returns>
        public string PackToString()
        {
            return PackToString(this.Name, this.Address, this.Type);
        }

        public static MailAddress UnpackFromString(string address)
        {
            MailAddress mailAddress;
            // Anything other than exactly three comma-separated fields returns null. That includes
            // the two-field packs and any name or address containing a comma. A null input throws.
            string[] splitted = address.Split(new char[] {','});

            if(splitted.Length != 3)
            {
                mailAddress = null;
            }
            else
            {
                MailAddressType type = MailAddressType.SMTP;
                try
                {
                    // A type name that Enum.Parse does not recognise keeps the SMTP default
                    // instead of failing.
                    type = (MailAddressType)System.Enum.Parse(typeof(MailAddressType), splitted[2]);
                }
                catch
                {
                }
                mailAddress = new MailAddress(splitted[0], splitted[1], type);
            }

            return mailAddress;
        }
        #endregion
    }
}
