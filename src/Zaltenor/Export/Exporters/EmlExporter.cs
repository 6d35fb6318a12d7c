/*
 * Exports each item as a MIME message (.eml), written by the item itself.
 */
using System;
using System.IO;
using Zaltenor.Mail;
using Zaltenor.Toys;

namespace Zaltenor.Export.Exporters
{
    /// <summary>
    /// Has the item write itself as a MIME file into a folder from TempFolder.CreateFolder and
    /// hands that file to FileHolderExportData, which moves it into a folder it owns.
    /// </summary>
    internal class EmlExporter : SimpleExporter
    {
        public EmlExporter(ExportProfile profile, string dateFormat) : base(profile, dateFormat)
        {
        }

        public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime)
        {
            try
            {
                // The 32-hex-digit GUID name keeps files from clashing; any failure is wrapped in
                // ExportItemException.
                string path = Path.Combine(TempFolder.CreateFolder(), Guid.NewGuid().ToString("N") + ".eml");
                item.SaveToEML(path);
                return new FileHolderExportData(path, true);
            }
            catch (Exception exc)
            {
                throw new ExportItemException("EmlExporter.ProcessItem()", exc);
            }
        }
    }
}
