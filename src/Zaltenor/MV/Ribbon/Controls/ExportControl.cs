namespace Zaltenor.MV.Ribbon.Controls
{
    /// <summary>
    /// The export page of the backstage view.
    /// </summary>
    public class ExportControl : RibbonApplicationUserControl
    {
    }
}
