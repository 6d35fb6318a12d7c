/*
 * Collects the exported items into one PDF through the inherited accumulator. At Finish, it saves
 * the PDF under rootFolder with the single file's name and embeds the accumulated attachments when
 * the policy is Embed or ConvertInclude.
 */
using System;
using System.IO;
using Zaltenor.Toys;
using Zaltenor.SmartFormats.Converters;
using Zaltenor.SmartFormats;

namespace Zaltenor.Export.Repositories
{
	class PdfRepository: BaseSingleRepository
    {
        public PdfRepository(ExportProfile profile, ExportManager exportManager, AccumulatorFilesInfo accumFilesInfo) 
            : base(profile, exportManager, accumFilesInfo)
		{ }

		protected override void SetExtension()
		{
			extension = "pdf";
		}

        public override string Store(string place, IExportData data, bool processAttachment = false, IExporter exporter = null)
        {
            return base.Store(place, data, processAttachment, exporter);
        }

		public override void Finish()
		{
			String fileNameTemp = Path.Combine(rootFolder, Path.GetFileName(singleFile));
			accumulator.Save(fileNameTemp);
            Exception embedError = null;
            if (this._accumulatorAttList.Count > 0)
            {
                try
                {
                    if (Profile.AttachmentPolicy == ExportAttachmentAction.Embed || Profile.AttachmentPolicy == ExportAttachmentAction.ConvertInclude)
                    {
                        IConvData fileNameTemp_data = ConvData.CreateFromFile(fileNameTemp, "");
                        PdfHelper embed = new PdfHelper();
                        embed.EmbedAttachmentList(ref fileNameTemp_data, _accumulatorAttList, fileNameTemp);
                    }
                }
                catch (Exception ex)
                {
                    embedError = ex;
                    // If embedding throws, the saved PDF is moved to singleFile, or copied when
                    // the move fails; after a successful embed, nothing is moved here.
                    try
                    {
                        File.Move(fileNameTemp, singleFile);
                    }
                    catch
                    {
                        File.Copy(fileNameTemp, singleFile);
                    }
                }
            }
			base.Finish();
            if (embedError != null)
                throw new InvalidOperationException("The attachments could not be embedded into the PDF.", embedError);
		}
	}
}
