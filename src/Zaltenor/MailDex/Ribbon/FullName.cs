/*
 * Keeps a contact's title and first, middle and last names, and formats them as one
 * space-separated string. Assign copies every part from another instance, and the shorter
 * constructors chain down with ContactTitle.None and empty strings.
 */
namespace Zaltenor.MailDex.Ribbon
{
    /// <summary>
    /// Object for all the components that make up a person's name
    /// </summary>
    public class FullName
    {
        private ContactTitle _title;
        private string _firstName;
        private string _middleName;
        private string _lastName;

        /// <summary>
        /// Construct a new instance
        /// </summary>
        public FullName()	: this(string.Empty, string.Empty, string.Empty){}

        /// <summary>
        /// Construct a new instance
        /// </summary>
        public FullName(string first, string middle, string last)	: this(ContactTitle.None, first, middle, last){}

        /// <summary>
        /// Construct a new instance
        /// </summary>
        public FullName(ContactTitle title, string first, string middle, string last)
        {
			_title = title;
            _firstName = first;
            _middleName = middle;
            _lastName = last;
        }

        /// <summary>
        /// Get/set title
        /// </summary>
        public ContactTitle Title
        {
			get {return _title;}
			set {_title = value;}
        }

        /// <summary>
        /// Get/set first name
        /// </summary>
        public string FirstName
        {
            get {return _firstName;}
            set {_firstName = value;}
        }

        /// <summary>
        /// Get/set middle name
        /// </summary>
        public string MiddleName
        {
            get {return _middleName;}
            set {_middleName = value;}
        }

        /// <summary>
        /// Get/set last name
        /// </summary>
        public string LastName
        {
            get {return _lastName;}
            set {_lastName = value;}
        }

        /// <summary>
        /// Format the name as:
        /// Title FirstName MiddleName LastName
        /// </summary>
        public override string ToString()
        {
            // The title's display text comes from EditorHelper. Each non-empty leading part gets a
            // space in front of it, and the last name always follows one space. With empty title
            // text, first name "Ann", no middle name and last name "Lee", the result is " Ann
            // Lee", with a leading space.
            return string.Format("{0}{1}{2} {3}", 
                StringPrepend(EditorHelper.GetTitleNameByContactTitle(Title)),
                StringPrepend(FirstName), 
                StringPrepend(MiddleName), 
                LastName);
        }

        /// <summary>
        /// Prepend a space, for formatting
        /// </summary>
        private string StringPrepend(string str)
        {
            // Null and empty both give an empty string, so missing parts add no extra spaces.
            if (string.IsNullOrEmpty(str))return string.Empty;
            return string.Format(" {0}", str);
        }

        /// <summary>
        /// Assign all the name components from the one specified.
        /// </summary>
        public void Assign(FullName name)
        {
			// Copies all four parts, the title included, so the argument must not be null.
			_title = name.Title;
            _firstName = name.FirstName;
            _middleName = name.MiddleName;
            _lastName = name.LastName;
        }
    }
}
