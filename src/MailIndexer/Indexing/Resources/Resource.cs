/*
 * Base type for the files and folders of a project tree, linked to its Project and Parent. It is
 * persisted by data contract, with DirectoryResource and FileResource registered as known subtypes
 * so the serializer can restore the right type. Identity is the Path string alone, compared with
 * ordinal, case-sensitive equality, so paths that differ in case or in the long-path prefix count
 * as different resources.
 */
using System;
using System.Runtime.Serialization;
using MailIndexer.ProjectManagement;

namespace MailIndexer.Indexing.Resources
{   
    [DataContract(IsReference = true)]
    [KnownType(typeof(DirectoryResource))]
    [KnownType(typeof(FileResource))]
    [Serializable]
    public class Resource
    {
        [DataMember]
        public Project Project { get; set; }

        [DataMember]
        public Resource Parent { get; set;  }

        [DataMember]
        public string ProjectUID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public virtual string StatusStr { get; set; }        

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public bool IsDirectory { get; set; }

        public override bool Equals(object obj)
        {
            Resource r = obj as Resource;
            if (r == null)
                return false;
            else
                return r.Path == this.Path;             
        }

        // override object.GetHashCode
        public override int GetHashCode()
        {
            // Needs Path to be non-null, because it calls GetHashCode on the string directly.
            return this.Path.GetHashCode();
        }
    }
}
