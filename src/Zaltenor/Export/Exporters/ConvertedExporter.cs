/*
 * Exporters that render the item as HTML (as HtmlExporter does) and convert that page with a
 * SmartFormats converter: to an image (BitmapExporter) or to a word-processing document
 * (DocxExporter, DOCX or ODT).
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using Zaltenor.Mail;
using Zaltenor.SmartFormats;

namespace Zaltenor.Export.Exporters
{
    /// <summary>
    /// Renders the item with HtmlExporter and converts the saved HTML file into targetFormat, a
    /// lowercase extension such as "png" or "docx" that also picks the converter from Factory.
    /// BitmapExporter and DocxExporter only choose that name. The result is either a file the
    /// exporter takes over or bytes held in memory. Failures reach the caller as
    /// ExportItemException.
    /// </summary>
    internal abstract class HtmlConvertedExporter : SimpleExporter
    {
        private readonly string targetFormat;

        protected HtmlConvertedExporter(ExportProfile profile, string targetFormat, string dateFormat) : base(profile, dateFormat)
        {
            this.targetFormat = targetFormat;
        }

        public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime)
        {
            try
            {
                HtmlExporter he = new HtmlExporter(Profile, DateFormat);
                HtmlExportData ed = he.ProcessItemImpl(item, maxExportTime);
                // An item with no rendered page yields null before any converter is looked up.
                if (ed == null || ed.Document == null)
                    return null;
                using (IConverter cnv = new Factory().GetConverter("html", targetFormat))
                {
                    if (cnv == null)
                        throw new ExportItemException("No converter from html to " + targetFormat);
                    // The converter gets a clone of the profile's format properties, such as
                    // PageSize or Width, not the profile's own set.
                    cnv.Properties = (PropertyStorage)Profile.FormatProperties.Clone();
                    using (IConvData source = ConvData.CreateFromFile(Path.Combine(ed.BaseDir, ed.Document)))
                    using (IConvData target = cnv.Convert(source, maxExportTime))
                    {
                        if (target == null || target.Timeout)
                            throw new ExportItemException("Conversion to " + targetFormat + " failed");
                        // A result on disk is moved into a folder of its own by
                        // FileHolderExportData; otherwise its bytes are kept under an extension
                        // built from the target name, e.g. "tiff" gives ".tiff".
                        if (target.Status.HasFlag(ConvDataState.FileAssigned))
                            return new FileHolderExportData(target.FileName, true);
                        return new ConvDataExportData(target, "." + targetFormat);
                    }
                }
            }
            catch (ExportItemException)
            {
                // Export errors pass through unchanged; anything else is wrapped with the concrete
                // class name, e.g. "BitmapExporter.ProcessItem()".
                throw;
            }
            catch (Exception exc)
            {
                throw new ExportItemException(GetType().Name + ".ProcessItem()", exc);
            }
        }
    }

    internal class BitmapExporter : HtmlConvertedExporter
    {
        public BitmapExporter(ExportProfile profile, ImageFormat imageFormat, string dateFormat)
            : base(profile, FormatName(imageFormat), dateFormat)
        {
        }

        /// <summary>
        /// ImageFormat.Equals compares the formats' GUIDs; any format not listed, Jpeg included,
        /// maps to "jpg".
        /// </summary>
        private static string FormatName(ImageFormat f)
        {
            if (f.Equals(ImageFormat.Png)) return "png";
            if (f.Equals(ImageFormat.Bmp)) return "bmp";
            if (f.Equals(ImageFormat.Gif)) return "gif";
            if (f.Equals(ImageFormat.Tiff)) return "tiff";
            return "jpg";
        }
    }

    internal class DocxExporter : HtmlConvertedExporter
    {
        public enum Format
        {
            Docx,
            Odt
        }

        /// <summary>
        /// Any value other than Odt selects "docx".
        /// </summary>
        public DocxExporter(ExportProfile profile, Format format, string dateFormat)
            : base(profile, format == Format.Odt ? "odt" : "docx", dateFormat)
        {
        }
    }
}
