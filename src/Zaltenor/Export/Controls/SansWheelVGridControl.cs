/*
 * Subclasses the vertical grid control without overriding or adding any behaviour.
 */
using DevExpress.XtraVerticalGrid.Events;

namespace Zaltenor.Export.Controls
{
    class SansWheelVGridControl : DevExpress.XtraVerticalGrid.VGridControl
    {
        public SansWheelVGridControl()
        {
        }
    }
}
