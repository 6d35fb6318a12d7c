using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Licensing
{
    /// <summary>
    /// Class that uses System.Xml.Serialization to persist a license activation using an XML file.
    /// </summary>
    [ComVisible(false)]
    [XmlRoot("Item")]
    internal class ActivationRecord
    {
        /// <summary>
        /// The element names are part of the stored file format; renaming them would stop existing
        /// files from loading.
        /// </summary>
        [XmlElement("ComputerName")]    internal string ComputerName;
        [XmlElement("ComputerID")]      internal string ComputerId;
        [XmlElement("ActivationKey")]   internal string ActivationKey;
        [XmlElement("ComputerKey")]     internal string ComputerKey;
        [XmlElement("ProductVersionMajor")]       internal int ProductVersionMajor;
        [XmlElement("ProductVersionMinor")]       internal int ProductVersionMinor;
        /// <summary>
        /// Records built with the shorter constructors get DateTime.Now, whereas a full activation
        /// passes the server date.
        /// </summary>
        [XmlElement("ActivationDate")]  internal DateTime ActivationDate;
        [XmlElement("UserEmail")]       internal string UserEmail;
        [XmlElement("UserFullName")]    internal string UserFullName;
        [XmlElement("ProductID")]    internal int ProductId;
        [XmlElement("ProductGUIDPersistenceKey")]    internal string ProductGuidPersistenceKey;

        /// <summary>
        /// Create a nearly empty object.
        /// </summary>
        internal ActivationRecord()
        {
            Initialize(string.Empty, string.Empty, string.Empty, string.Empty, 0, 0,
                DateTime.Now, string.Empty, string.Empty, 0, string.Empty);
        }

        /// <summary>
        /// Create an empty object, but with vital information.
        /// </summary>
        /// <param name="vActivationKey"></param>
        /// <param name="vComputerKey"></param>
        /// <param name="vComputerId"></param>
        /// <param name="vComputerName"></param>
        internal ActivationRecord(string vActivationKey, string vComputerKey, string vComputerId, string vComputerName)
        {
            Initialize(vComputerName, vComputerId, vActivationKey, vComputerKey, 0, 0,
                DateTime.Now, string.Empty, string.Empty, 0, string.Empty);
        }

        /// <summary>
        /// New object with all fields.
        /// </summary>
        /// <param name="vComputerName"></param>
        /// <param name="vComputerId"></param>
        /// <param name="vActivationKey"></param>
        /// <param name="vComputerKey"></param>
        /// <param name="vProductMajorVersion"></param>
        /// <param name="vProductMinorVersion"></param>
        /// <param name="vActivationDate"></param>
        /// <param name="vUserEmail"></param>
        /// <param name="vUserFullName"></param>
        /// <param name="vProductID"></param>
        /// <param name="vProductGuidPersistenceKey"></param>
        internal ActivationRecord(string vComputerName, string vComputerId, string vActivationKey, string vComputerKey, int vProductMajorVersion,
            int vProductMinorVersion, DateTime vActivationDate, string vUserEmail, string vUserFullName, int vProductID, string vProductGuidPersistenceKey)
        {
            Initialize(vComputerName, vComputerId, vActivationKey, vComputerKey, vProductMajorVersion, vProductMinorVersion,
                vActivationDate, vUserEmail, vUserFullName, vProductID, vProductGuidPersistenceKey);
        }

        /// <summary>
        /// Initialize this class.
        /// </summary>
        /// <param name="vComputerName"></param>
        /// <param name="vComputerId"></param>
        /// <param name="vActivationKey"></param>
        /// <param name="vComputerKey"></param>
        /// <param name="vProductMajorVersion"></param>
        /// <param name="vProductMinorVersion"></param>
        /// <param name="vActivationDate"></param>
        /// <param name="vUserEmail"></param>
        /// <param name="vUserFullName"></param>
        /// <param name="vProductID"></param>
        /// <param name="vProductGuidPersistenceKey"></param>
        private void Initialize(string vComputerName, string vComputerId, string vActivationKey, string vComputerKey, int vProductMajorVersion,
            int vProductMinorVersion, DateTime vActivationDate, string vUserEmail, string vUserFullName, int vProductID, string vProductGuidPersistenceKey)
        {
            ComputerName = vComputerName;
            ComputerId = vComputerId;
            ActivationKey = vActivationKey;
            ComputerKey = vComputerKey;
            ProductVersionMajor = vProductMajorVersion;
            ProductVersionMinor = vProductMinorVersion;
            ActivationDate = vActivationDate;
            UserEmail = vUserEmail;
            UserFullName = vUserFullName;
            ProductId = vProductID;
            ProductGuidPersistenceKey = vProductGuidPersistenceKey;
        }
    }

}
