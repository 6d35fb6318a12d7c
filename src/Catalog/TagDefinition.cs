/*
 * One entry of the named-property catalogue (CatalogData.Entries): the property's tag name, its
 * property-set GUID and id, and its type.
 */
using System;

namespace Catalog
{
    internal class TagDefinition
    {
        internal string tag;
        internal string tn;
        internal Guid set;
        internal int id;
        internal string type;
        internal string typename;

        internal Guid GetGuid() => set;

        internal int GetId() => id;

        internal string GetName() => tag;
    }
}
