namespace Zaltenor.MV.Ribbon.Controls
{
    /// <summary>
    /// The help page of the backstage view.
    /// </summary>
    public class HelpControl : RibbonApplicationUserControl
    {
    }
}
