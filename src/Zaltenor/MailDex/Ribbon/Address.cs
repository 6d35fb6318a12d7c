/*
 * Holds a postal address as four strings, either set directly or parsed from one comma-separated
 * seed, and formats it back as a single comma-joined line.
 */
using System;

namespace Zaltenor.MailDex.Ribbon
{
	/// <summary>
	/// Represents an address
	/// </summary>
	public class Address
	{
		private string _address;
		private string _city = string.Empty;
		private string _state = string.Empty;
		private string _zip;

        /// <summary>
        /// Create default
        /// </summary>
        public Address() : this(string.Empty) {}

        /// <summary>
        /// Construct a new instance
        /// </summary>
        public Address(string address, string city, string state, string zip)
		{
			_address = address;
			_city = city;
			_state = state;
			_zip = zip;
		}

        /// <summary>
        /// Construct a new instance
        /// </summary>
        internal Address(string seed)
        {
            // An empty seed, as passed by the default constructor, leaves the address line and zip
            // null and the city and state empty.
            if (string.IsNullOrEmpty(seed))return;
            // For "12 Main St, Springfield, IL 62704" the parts give address "12 Main St", city
            // "Springfield", state "IL" and zip "62704", which is read from the third part after
            // its first three characters. A missing part or a too-short third part throws, and the
            // catch keeps only the fields set before the failure.
            try
            {
                string[] split = seed.Split(new char[] {','});
                _address = split[0].Trim();
                _city = split[1].Trim();
                _state = split[2].Trim().Substring(0, 2);
                string zip = split[2].Trim();
                _zip = zip.Substring(3, zip.Length - 3);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get/set address
        /// </summary>
        public string AddressLine
		{
			get	{return _address;}
			set	{_address = value;}
		}

        /// <summary>
        /// Get/set state
        /// </summary>
        public string State
		{
			get	{return _state;}
			set	{_state = value;}
		}

        /// <summary>
        /// Get/set city
        /// </summary>
        public string City
		{
			get	{return _city;}
			set	{_city = value;}
		}

        /// <summary>
        /// Get/set zip
        /// </summary>
        public string Zip
		{
			get	{return _zip;}
			set	{_zip = value;}
		}

        /// <summary>
        /// Get string representation
        /// </summary>
        public override string ToString()
		{
			// Every non-empty part after the address line gets a leading ", ", so the example above
			// gives "12 Main St, Springfield, IL 62704".
			return string.Format("{0}{1}{2} {3}", 
				AddressLine,
				StringPrepend(City),
				StringPrepend(State),
				Zip);
		}

        /// <summary>
        /// Prepend a comma, for formatting
        /// </summary>
        private string StringPrepend(string str)
		{
			if (string.IsNullOrEmpty(str))return string.Empty;
			return string.Format(", {0}", str);
		}

        /// <summary>
        /// Assign address
        /// </summary>
        public void Assign(Address address)
		{
			// Copies the four string references, so the argument must not be null.
			_address = address.AddressLine;
			_state = address.State;
			_city = address.City;
			_zip = address.Zip;
		}
	}
}
