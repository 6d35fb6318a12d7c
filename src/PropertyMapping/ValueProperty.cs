/*
 * Stores a record's value with its static type and exposes it both typed and boxed as object
 * through GetValue.
 */
namespace PropertyMapping
{
    using MailDex.Lib.PST.LTP;


    /// <summary>
    /// Property value pair structure.
    /// </summary>
    /// <typeparam name="T0"></typeparam>
    internal class ValueProperty<T0> : BaseProperty
    {
        private T0 _value;

        internal T0 GetTypedValue()
        {
            return this._value;
        }

        internal void SetTypedValue(T0 value)
        {
            this._value = value;
        }

        /// <summary>
        /// Value types are boxed here, so each call yields a new object.
        /// </summary>
        internal override object GetValue()
        {
            return this.GetTypedValue();
        }
    }
}
