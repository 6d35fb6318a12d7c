/*
 * An object that takes its values from a list of decoded property records.
 */
using System.Collections.Generic;

namespace MailDex.Lib.PST.LTP
{
    public interface IPropertyObject
    {
        void LoadProperties(IEnumerable<BaseProperty> props);
    }
}
