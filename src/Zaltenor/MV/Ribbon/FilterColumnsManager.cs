using System.Collections.Generic;
using DevExpress.XtraBars;

namespace Zaltenor.MV.Ribbon
{
    /// <summary>
    /// Holds the ribbon buttons that filter the mail list by a column.
    /// </summary>
    public class FilterColumnsManager
    {
        private readonly List<BarButtonItem> items;

        public FilterColumnsManager(List<BarButtonItem> items)
        {
            this.items = items;
        }
    }
}
