/*
 * A hosted control that loads its content in the background; ExportAdvancedForm keeps the dialog
 * open until Loaded is true.
 */
namespace Zaltenor.Export.Forms
{
    public interface ILoader
    {
        bool Loaded { get; }
    }
}
