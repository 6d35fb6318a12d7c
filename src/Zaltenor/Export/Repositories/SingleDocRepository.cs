/*
 * Joins the per-item DOCX documents into one document in the order the items were given (the
 * docx accumulator), then places it as the single output file.
 */
using System;
using System.Linq;
using System.IO;
using Zaltenor.Export.Extensions;
using Zaltenor.Mail;
using Zaltenor.SmartFormats;

namespace Zaltenor.Export.Repositories
{
    internal class SingleDocRepository : BaseSingleRepository
    {
        public SingleDocRepository(ExportProfile profile, ExportManager exportManager, AccumulatorFilesInfo accumFilesInfo)
            : base(profile, exportManager, accumFilesInfo)
        {
        }

        /// <summary>
        /// The base constructor calls this, so "docx" is in place before Init passes it to
        /// Factory.GetAccumulator.
        /// </summary>
        protected override void SetExtension()
        {
            extension = "docx";
        }

        public override string Store(string place, IExportData data, bool processAttachment = false, IExporter exporter = null)
        {
            string name = base.Store(place, data, processAttachment, exporter);
            // The base Store skips its file-node lookup for this class. Here a null item or an
            // unmatched node is passed over instead of raising ErrorException.
            if (data != null && data.Item != null)
            {
                MailLink link = (MailLink)data.Item.Header;
                var node = _accumFilesInfo.filesList.EnumerateNodes()
                    .FirstOrDefault(x => ((MailLink)x.Value.MailItem.Header).Filename == link.Filename && ((MailLink)x.Value.MailItem.Header).EntryId == link.EntryId);
                if (node != null)
                    node.Value.FilePath = name;
            }
            return name;
        }

        public override void Finish()
        {
            // The joined document is saved into the temporary root folder under singleFile's name,
            // so base.Finish zips or copies it with the rest. A stopped export skips the save but
            // still gets the base cleanup.
            if (!ExportStopped)
                accumulator.Save(Path.Combine(rootFolder, Path.GetFileName(singleFile)));
            base.Finish();
        }
    }
}
