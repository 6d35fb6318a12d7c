/*
 * Represents one stored message built from a set of decoded property values: LoadProperties walks
 * them once and routes each value by its property ID into a backing field. When the HTML body
 * arrives as bytes, it is decoded using a character set read from a named property, or else the
 * internet code page. Other values are worked out when read: recipient lists are filtered from
 * Recipients, BodyFormat falls back through HTML, plain and RTF, and RtfBody decompresses once and
 * caches the result. FromSMTPAddress may parse the transport headers and caches the parsed
 * dictionary in _headerValues. Problems that do not stop loading are collected in Errors instead
 * of being thrown, so callers check HasErrors after reading.
 */
using MailDex.Lib.PST;
using MailDex.Lib.PST.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MailDex.Lib.PST.LTP;
using MailDex.Lib.PST.LTP.Structs;
using App.Resources;
using Catalog;
using Interop;
using PropertyMapping;

namespace MailDex.Lib.Messaging
{
    public class Message : MessagingObject
    {
        
        #region Fields
        /// <summary>
        /// Built once and shared by every instance; LoadProperties uses it to strip its matches
        /// from the subject before storing it.
        /// </summary>
        private static Regex endOfTheString = new Regex(StringTable.CachedString493());
        /// <summary>
        /// Stays null until the first AddError call, so a message without problems never allocates
        /// a list.
        /// </summary>
        private List<Exception> _Errors;
        #endregion


        #region Properties
        public List<Exception> Errors { get => _Errors; set => _Errors = value; }
        /// <summary>
        /// A null list and an empty list both count as no errors.
        /// </summary>
        public bool HasErrors => Errors != null && Errors.Count > 0;
        /// <summary>
        /// Creates the list on first use and appends in call order; the same exception object can
        /// be added more than once.
        /// </summary>
        internal void AddError(Exception e)
        {
            if (Errors == null)
                Errors = new List<Exception>();
            Errors.Add(e);
        }
        #endregion

        #region Private fields
        #endregion

        #region ID2
        /// <summary>
        /// Read by GetPrimaryAttachment and written by SetPrimaryAttachment; it is a separate
        /// field from _smimeAttachment, which backs SMIMEAttachment, so setting one leaves the
        /// other unchanged.
        /// </summary>
        internal Attachment _SmimeAttachment;
        #endregion

        #region ID2 Properties
        internal Attachment GetPrimaryAttachment() { return _SmimeAttachment; }
        internal void SetPrimaryAttachment(Attachment value) { _SmimeAttachment = value; }
        /// <summary>
        /// True exactly when SetPrimaryAttachment last stored a non-null attachment.
        /// </summary>
        internal bool IsEmbedded() { return this.GetPrimaryAttachment() != null; }
        #endregion

        #region Private fields
        private List<Attachment> _Attachments;
        private Attachment _smimeAttachment;

        #endregion

        #region Public properties
        /// <summary>
        /// The setter makes this message the parent of every attachment in the list, so attachments
        /// can reach back to it; a null list is stored as is.
        /// </summary>
        public List<Attachment> Attachments { get => _Attachments; internal set { _Attachments = value; if (_Attachments != null) foreach (Attachment attachment in _Attachments) attachment.SetParentObject(this); } }

        public Attachment SMIMEAttachment { get => _smimeAttachment; set => _smimeAttachment = value; }
        #endregion

        #region Recipients

        #region Private fields
        private List<Recipient> _Recipients;
        #endregion

        #region Recipient Properties
        public List<Recipient> Recipients { get => _Recipients; internal set => _Recipients = value; }
        /// <summary>
        /// Each read builds a new filtered list, so changes to the result do not reach Recipients;
        /// it is null when Recipients is null and empty when no recipient has this type.
        /// </summary>
        public List<Recipient> CC
        {
            get
            {
                if (Recipients != null)
                {
                    return Recipients.Where(r => r.RecipientType == RecipientType.Cc).ToList();
                }
                else
                    return null;
            }
        }

        public List<Recipient> BCC
        {
            get
            {
                if (Recipients != null)
                {
                    return Recipients.Where(r => r.RecipientType == RecipientType.Bcc).ToList();
                }
                else
                    return null;
            }
        }

        public List<Recipient> To
        {
            get
            {
                if (Recipients != null)
                {
                    return Recipients.Where(r => r.RecipientType == RecipientType.PrimaryRecipient).ToList();
                }
                else
                    return null;
            }
        }

        #endregion
        #endregion

        #region Flags

        #region MessageFlags
        /// <summary>
        /// Tests bit 0x10 of MessageFlags; for example flags 0x11 give both HasAttachments and Read
        /// true, and 0x10 gives attachments but unread.
        /// </summary>
        public bool HasAttachments { get { return (this.MessageFlags & 0x10) == 0x10; } }

        public bool Read { get { return (this.MessageFlags & 0x01) == 0x01; } }
        #endregion
        #endregion

        #region Constructors
        public Message()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set only while LoadProperties handles a byte-array HTML body; it stays null when neither
        /// a charset nor a code page property is present, and then the bytes are not decoded.
        /// </summary>
        public Encoding Encoding { get; set; }
        #endregion


        #region Processing items

        #region Constructors
        #endregion

        #region Loading methods
        /// <summary>
        /// Base loading runs first, then each property is matched by ID in one if/else chain; a
        /// repeated ID overwrites the earlier value. The casts assume each value already has the
        /// matching runtime type.
        /// </summary>
        public override void LoadProperties(IEnumerable<BaseProperty> props)
        {
            base.LoadProperties(props);
            foreach (var x in props)
            {
                if (x.GetPropertyId() == PropertyID.PidTagMessageFlags)
                    this.MessageFlags = (int)x.GetValue();
                else if (x.GetPropertyId() == PropertyID.PidTagNativeBody)
                    this._internalBodyFormat = (int)x.GetValue();
                else if (x.GetPropertyId() == PropertyID.PidTagNameidBucketBase)
                    this.Body = x.GetValue() as String;
                else if (x.GetPropertyId() == PropertyID.PidTagBodyHtml)
                {
                    // A string value is used directly; only a byte array needs the character-set
                    // lookup below.
                    if (x.GetValue() is string)
                        this.HTMLBody = x.GetValue() as String;
                    else if (x.GetValue() is byte[])
                    {
                        // The raw bytes are kept even when no encoding is found, so callers can
                        // still decode them.
                        this.HTMLBodyRawData = x.GetValue() as byte[];
                        // Searches the whole property set for the named entry; SingleOrDefault
                        // throws if more than one entry matches.
                        var prop = props.SingleOrDefault(d => d is NamedPropertyEntry entry && entry.GetName() == StringTable.CachedString477()) as NamedPropertyEntry;
                        // Reset so that, when neither source supplies a character set, the decode
                        // step below is skipped.
                        Encoding = null; // default for body html
                        if (prop != null)
                        {
                            // The charset is taken from a named group of the match; a missing or
                            // blank group records an error and falls back to UTF-8.
                            Regex reg = new Regex(StringTable.CachedString468());
                            var charset = reg.Match(prop.GetValue().ToString()).Groups[StringTable.CachedString469()].Value;
                            if (string.IsNullOrWhiteSpace(charset))
                            {
                                AddError(new ArgumentException(StringTable.CachedString480()));
                                Encoding = System.Text.Encoding.UTF8;
                            }
                            else
                            {
                                // An unrecognised charset name makes GetEncoding throw; the
                                // error is recorded and UTF-8 is used instead.
                                try
                                {
                                    Encoding = System.Text.Encoding.GetEncoding(charset);
                                }
                                catch (ArgumentException ex)
                                {
                                    AddError(ex);
                                    Encoding = System.Text.Encoding.UTF8;
                                }
                            }
                        }
                        else
                        {
                            // Looked up in the full property set, so it works whatever order the
                            // code page and the HTML body arrive in.
                            var intprop = props.FirstOrDefault(d => d.GetPropertyId() == PropertyID.PidTagInternetCodepage);
                            if (intprop != null)
                            {
                                Encoding = Encoding.GetEncoding((int)intprop.GetValue());
                            }
                        }
                        // Decodes only when an encoding was chosen; otherwise HTMLBody is left
                        // unset and only HTMLBodyRawData holds the body.
                        if (Encoding != null)
                            this.HTMLBody = Encoding.GetString(x.GetValue() as byte[]);
                    }
                }
                else if (x.GetPropertyId() == PropertyID.PidTagRtfCompressed)
                    this.RtfCompressed = x.GetValue() as byte[];
                else if (x.GetPropertyId() == PropertyID.PidTagSubject)
                    this.Subject = x.GetValue() == null ? null : endOfTheString.Replace(x.GetValue() as string, String.Empty);
                else if (x.GetPropertyId() == PropertyID.PidTagClientSubmitTime)
                    this.SubmittedTime = (DateTime)x.GetValue();
                else if (x.GetPropertyId() == PropertyID.PidTagMessageDeliveryTime)
                    this.DeliveryTime = (DateTime)x.GetValue();
                else if (x.GetPropertyId() == PropertyID.PidTagLastModificationTime)
                    this.ModifiedTime = (DateTime)x.GetValue();
                else if (x.GetPropertyId() == PropertyID.PidTagInternetCodepage)
                    this.InternetCodePage = (int)x.GetValue();
                else if (x.GetPropertyId() == PropertyID.PidTagSentRepresentingName)
                    this.FromName = (string)x.GetValue();
                else if (x.GetPropertyId() == PropertyID.PidTagSentRepresentingSmtpAddress)
                    this.FromSMTPAddress = (string)x.GetValue();
                else if (x.GetPropertyId() == PropertyID.PidTagSentRepresentingEmailAddress)
                    this.FromEmailAddress = (string)x.GetValue();
                else if (x.GetPropertyId() == PropertyID.PidTagMessageSize)
                    Size = (int)x.GetValue();
                else if(x.GetPropertyId() == PropertyID.PidTagSentRepresentingAddressType)
                    FromEmailAddressType = (string)x.GetValue();
                else if(x.GetPropertyId() == PropertyID.PidTagTransportMessageHeaders)
                    TransportMessageHeaders = (string)x.GetValue();
                else if (x.GetPropertyId() == PropertyID.PidTagMessageClass)
                {
                    MessageClass = (string)x.GetValue();
                }

            }
        }
        #endregion
        #endregion

        #region Message Headers

        #region Private fields
        private string _MessageClass;
        private string _FromName;
        private string _FromSmtpAddress;
        private string _FromEmailAddress;
        private string _FromEmailAddressType;
        #endregion

        #region Private methods
        /// <summary>
        /// Parsed transport headers, filled on the first successful parse in GetInternetAddress and
        /// reused after that; null means not yet parsed or parsing failed.
        /// </summary>
        private IDictionary<string, string> _headerValues = null;
        #endregion


        #region Properties
        [MapiProperty(PropertyID.PidTagMessageClass, ItemState.Unset, ItemState.Unset)]
        public string MessageClass
        {
            get => _MessageClass; set => _MessageClass = value;
        }


        [MapiProperty(PropertyID.PidTagSentRepresentingName, ItemState.Locked, ItemState.Unset)]
        public string FromName
        {
            get => _FromName; set => _FromName = value;
        }

        [MapiProperty(PropertyID.PidTagSentRepresentingSmtpAddress, ItemState.Locked, ItemState.Locked)]
        public string FromSMTPAddress
        {
            // Fills the address lazily on the first read while it is empty. For one specific
            // address type the address comes from the headers; for any other type FromEmailAddress
            // is copied. A null result is not remembered, so the next read tries again.
            get
            {
                if (string.IsNullOrEmpty(_FromSmtpAddress))
                {
                    if (FromEmailAddressType == StringTable.CachedString481())
                    {
                        // The boolean result is ignored; on failure the out parameter sets the
                        // field to null.
                        GetInternetAddress(out _FromSmtpAddress);
                    }
                    else
                    {
                        _FromSmtpAddress = FromEmailAddress;
                    }
                }
                return _FromSmtpAddress;
            }
            set => _FromSmtpAddress = value;
        }

        /// <summary>
        /// Returns true and the address on success, or false and null. Headers are parsed only
        /// while no cached dictionary exists, and any exception during parsing counts as failure.
        /// </summary>
        private bool GetInternetAddress(out string FromInternetAddress)
        {
            bool succeededTransportHeader = true;
            if (_headerValues == null)
            {
                try
                {
                    if(string.IsNullOrEmpty(this.TransportMessageHeaders))
                    {
                        succeededTransportHeader = false;
                    }
                    else
                        _headerValues = this.GetMessageHeaders();
                }
                catch (Exception)
                {
                    succeededTransportHeader = false;
                }
            }
            string value;
            // Short-circuit evaluation keeps _headerValues from being dereferenced when no
            // dictionary was produced.
            if (succeededTransportHeader && _headerValues.TryGetValue(StringTable.CachedString482(), out value))
            {
                value = value.Trim();
                // When the trimmed value starts and ends with the two marker strings, every '<'
                // and then every '>' is trimmed from both ends and the rest is returned.
                if (value.StartsWith(StringTable.CachedString483()) && value.EndsWith(StringTable.CachedString19()))
                {
                    FromInternetAddress = value.Trim('<').Trim('>');
                    return true;
                }
                else
                {
                    // Otherwise the first capture group of the pattern is taken as the address; a
                    // failed match or a missing group falls through to the null result.
                    Match match = Regex.Match(value, StringTable.CachedString484(), RegexOptions.Singleline);
                    if (match.Success && match.Groups.Count >= 2)
                    {
                        FromInternetAddress = match.Groups[1].Value;
                        return true;
                    }
                }
            }
            FromInternetAddress = null;
            return false;
        }


        [MapiProperty(PropertyID.PidTagSentRepresentingEmailAddress, ItemState.Locked, ItemState.Locked)]
        public string FromEmailAddress { get => _FromEmailAddress; set => _FromEmailAddress = value; }

        [MapiProperty(PropertyID.PidTagSentRepresentingAddressType, ItemState.Locked, ItemState.Locked)]
        public String FromEmailAddressType { get => _FromEmailAddressType; set => _FromEmailAddressType = value; }

        [MapiProperty(PropertyID.PidTagTransportMessageHeaders, ItemState.Unset, ItemState.Unset)]
        public String TransportMessageHeaders { get; set; }

        /// <summary>
        /// Without an SMTP address this is just FromName, which may be null; otherwise the address
        /// is appended between two fixed strings. Reading it can trigger header parsing through
        /// FromSMTPAddress.
        /// </summary>
        public String From { get => (string.IsNullOrEmpty(this.FromSMTPAddress))
                                    ? this.FromName
                                    : this.FromName + StringTable.CachedString18() + this.FromSMTPAddress + StringTable.CachedString19(); }
        #endregion

        #region Private methods
        /// <summary>
        /// Splitting on both CR and LF with empty entries removed means a CRLF pair yields no blank
        /// lines. A line that starts with either continuation prefix is appended to the value of
        /// the previous key with a separator string. Any other line starts a new header, and a
        /// later header with the same name overwrites the earlier one.
        /// </summary>
        private IDictionary<string, string> GetMessageHeaders()
        {
            string[] headerLines = TransportMessageHeaders.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> retHeaders = new Dictionary<string, string>();
            string lastKey = null;
            foreach (var line in headerLines)
            {
                if (line.StartsWith(StringTable.CachedString485()) || line.StartsWith(StringTable.CachedString486()))
                {
                    // Mulitline header.
                    if (lastKey != null && retHeaders.ContainsKey(lastKey))
                        retHeaders[lastKey] = retHeaders[lastKey] + StringTable.CachedString9() + line;
                }
                else
                {
                    // The limit of 2 splits at the first colon only, so a line such as "X: a:b"
                    // gives key "X" and value " a:b"; a line with no colon sets lastKey but stores
                    // nothing.
                    string[] arrKeyValue = line.Split(new char[] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    lastKey = arrKeyValue[0].Trim();
                    if (arrKeyValue.Length >= 2)
                        retHeaders[lastKey] = arrKeyValue[1];
                }
            }
            return retHeaders;
        }
        #endregion

        #endregion



        #region Private fields
        private int _MessageFlags;
        #endregion

        #region Public properties
        [MapiProperty(PropertyID.PidTagMessageFlags, ItemState.Locked)]
        public int MessageFlags
        {
            get => _MessageFlags;
            set => _MessageFlags = value;
        }
        #endregion

        #region Constructors
        #endregion

        #region Size
        #region Private fields
        private int _Size;
        #endregion

        #region Size Properties
        [MapiProperty(PropertyID.PidTagMessageSize, ItemState.Locked)]
        public int Size { get => _Size; internal set => _Size = value; }

        /// <summary>
        /// Bytes are divided by 1000 and rounded to two decimals, so a size of 12346 gives 12.35
        /// and 0 gives 0.
        /// </summary>
        public decimal SizeKB { get => (Size == 0) ? decimal.Zero : Math.Round((decimal)Size / 1000, 2); }
        #endregion
        #endregion

        #region Message Body

        #region Private fields
        /// <summary>
        /// -1 marks the native body type as unknown; BodyFormat ignores any value that is not above
        /// zero.
        /// </summary>
        private int _internalBodyFormat = -1;
        private string _Body;
        private string _HtmlBody;
        private byte[] _HtmlBodyRawData;
        private byte[] _rtfCompressed;
        private string _rtfBody;
        #endregion


        #region Private properities
        [MapiProperty(PropertyID.PidTagNativeBody, ItemState.Locked)]
        internal int NativeBodyType { get => _internalBodyFormat; set => _internalBodyFormat = value; }
        #endregion

        #region Properties
        /// <summary>
        /// A positive native type always wins; otherwise the first non-empty body is chosen in the
        /// order HTML, plain, RTF. For example, with NativeBodyType -1 and both HTMLBody and Body
        /// set, the result is HTML.
        /// </summary>
        public BodyFormat BodyFormat
        {
            get
            {
                if (NativeBodyType > 0)
                {
                    return (BodyFormat)NativeBodyType;
                }

                else if (!string.IsNullOrEmpty(this.HTMLBody))
                    return BodyFormat.HTML;
                else if (!string.IsNullOrEmpty(this.Body))
                    return BodyFormat.Plain;
                else if (this.RtfCompressed != null && this.RtfCompressed.Length > 0)
                    return BodyFormat.RTF;
                else
                    return BodyFormat.Undefined;
            }
        }

        /// <summary>
        /// LoadProperties fills this from PidTagNameidBucketBase.
        /// </summary>
        [MapiProperty(PropertyID.PidTagNameidBucketBase, ItemState.Unset)]
        public string Body { get => _Body; set => _Body = value; }

        [MapiProperty(PropertyID.PidTagBodyHtml, ItemState.Unset)]
        public string HTMLBody { get => _HtmlBody; set => _HtmlBody = value; }

        public byte[] HTMLBodyRawData { get => _HtmlBodyRawData; set => _HtmlBodyRawData = value; }

        [MapiProperty(PropertyID.PidTagRtfCompressed, ItemState.Locked)]
        public byte[] RtfCompressed { get => _rtfCompressed; set => _rtfCompressed = value; }

        /// <summary>
        /// Always returns full proper html body
        /// </summary>
        public string HTMLBodyDocument
        {
            get
            {

                // The lowercase copy is used only for the prefix test; the replacement and the
                // wrapping both act on the original HTMLBody. The regex is rebuilt on every read.
                if (HTMLBody == null) return null;


                string lower = HTMLBody.ToLower();
                Regex endRegex = new Regex(StringTable.CachedString487());
                if (lower.StartsWith(StringTable.CachedString488()) || lower.StartsWith(StringTable.CachedString489()))
                {
                    return endRegex.Replace(HTMLBody, StringTable.CachedString490());
                }
                else
                {
                    return
                        StringTable.CachedString491()
                        + HTMLBody +
                        StringTable.CachedString492();
                }

            }
        }

        public string RtfBody
        {
            get
            {
                // Decompresses only when the resolved format is RTF and nothing is cached yet; for
                // any other format the result stays null unless the internal setter assigned it.
                if (this.BodyFormat == BodyFormat.RTF
                    && _rtfBody == null)
                {
                    try
                    {
                        // ASCII decoding turns any byte above 127 into '?'.
                        _rtfBody = Encoding.ASCII.GetString(CompressionHelper.DecompressRTF(this.RtfCompressed));
                    }
                    catch (Exception ex)
                    {
                        // A failure caches an empty string, so decompression is not retried, and
                        // the exception is added to Errors.
                        _rtfBody = string.Empty;
                        AddError(ex);
                    }
                }
                return _rtfBody;
            }
            internal set
            {
                _rtfBody = value;
            }
        }
        #endregion
        #endregion


        #region Tekst 
        #region Private fields
        private string _Subject;
        private DateTime _SubmittedTime;
        private DateTime _DeliveryTime;
        private DateTime _ModifiedTime;
        private int _InternetCodePage;
        #endregion

        #region Public properities
        [MapiProperty(PropertyID.PidTagSubject, ItemState.Locked)]
        public string Subject { get => _Subject; set => _Subject = value; }

        [MapiProperty(PropertyID.PidTagClientSubmitTime, ItemState.Locked)]
        public DateTime SubmittedTime { get => _SubmittedTime; set => _SubmittedTime = value; }

        [MapiProperty(PropertyID.PidTagMessageDeliveryTime, ItemState.Locked)]
        public DateTime DeliveryTime { get => _DeliveryTime; set => _DeliveryTime = value; }

        [MapiProperty(PropertyID.PidTagLastModificationTime, ItemState.Locked)]
        public DateTime ModifiedTime { get => _ModifiedTime; set => _ModifiedTime = value; }

        [MapiProperty(PropertyID.PidTagInternetCodepage, ItemState.Unset)]
        public int InternetCodePage { get => _InternetCodePage; set => _InternetCodePage = value; }
        #endregion
        #endregion

		#region Node


		#region Private methods
		/// <summary>
		/// Written by SetTag and returned by GetEntryKey, which hides the base member of the same
		/// name.
		/// </summary>
		private long _messageID;
		#endregion

		#region Node properties
		internal new long GetEntryKey() { return _messageID; }
		internal void SetTag(long value) { _messageID = value; }

		#endregion

		#region Properties
		/// <summary>
		/// Null when there is no parent object or the parent is not a Folder.
		/// </summary>
		public Folder Folder => this.GetParentObject() as Folder;
		#endregion
		#endregion

		#region Message Parsing error
		/// <summary>
		/// Kept apart from Errors; AddError never sets it and HasErrors never reads it.
		/// </summary>
		private Exception _parsingException;
		public Exception ParsingException { get => _parsingException; set => _parsingException = value; }
        #endregion
    }
}
