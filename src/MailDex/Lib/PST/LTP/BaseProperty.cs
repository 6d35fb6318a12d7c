/*
 * Base for a property record: an id set through SetPropertyId, plus a value each subclass supplies
 * through GetValue.
 */
namespace MailDex.Lib.PST.LTP
{
    public abstract class BaseProperty
    {
        private Structs.PropertyID _id;

        internal abstract object GetValue();

        internal Structs.PropertyID GetPropertyId()
        {
            return this._id;
        }

        internal void SetPropertyId(Structs.PropertyID id)
        {
            this._id = id;
        }
    }
}
