/*
 * The choices an export profile is made of: the output format (its description is the text a
 * profile stores, and MergeableFormat marks the formats that can go into one file), the attachment
 * policy (AdvancedAttachmentAction marks the policies that only some formats can do), and the
 * small choices of the naming, output folder and zip settings.
 */
using System;
using System.ComponentModel;

namespace Zaltenor.Export
{
    /// <summary>Marks an ExportFormat that can export all items into one file.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MergeableFormat : Attribute
    {
    }

    /// <summary>Marks an ExportAttachmentAction that converts or embeds attachments into the document.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AdvancedAttachmentAction : Attribute
    {
    }

    public enum ExportFormat
    {
        [Description("Source Format")] SourceFormat,
        [Description("Simple")] Simple,
        [Description("Without Body")] WithoutBody,
        [Description("HTML")] HTML,
        [Description("MHT")] MHT,
        [Description("PDF"), MergeableFormat] PDF,
        [Description("TXT")] TXT,
        [Description("XML"), MergeableFormat] XML,
        [Description("CSV"), MergeableFormat] CSV,
        [Description("MBOX"), MergeableFormat] MBOX,
        [Description("EML")] EML,
        [Description("DOCX"), MergeableFormat] DOCX,
        [Description("ODT")] ODT,
        [Description("JPG")] JPG,
        [Description("PNG")] PNG,
        [Description("BMP")] BMP,
        [Description("GIF")] GIF,
        [Description("TIFF")] TIFF,
        [Description("PDF Portfolio")] PdfPortfolio,
    }

    public enum ExportAttachmentAction
    {
        [Description("DoNotExport")] DoNotExport,
        [Description("InSubFolder")] InSubFolder,
        [Description("InSameFolder")] InSameFolder,
        [Description("ConvertInclude"), AdvancedAttachmentAction] ConvertInclude,
        [Description("Embed"), AdvancedAttachmentAction] Embed,
        [Description("InSubFolderLink")] InSubFolderLink,
        [Description("InSameFolderLink")] InSameFolderLink,
        [Description("XMLInclude")] XMLInclude,
        [Description("AttachOnly")] AttachOnly,
    }

    public enum ExportNameEmptySelection
    {
        FillPredeffinedWithIndex,
        AskName
    }

    public enum ActionForExistedFiles
    {
        AppendWithUniqueIndex,
        Rewrite
    }

    public enum FileNaming
    {
        Source,
        Subject,
        Custom
    }

    public enum OutputFolderSelect
    {
        Ask,
        Predefined
    }

    public enum CompressZipMethod
    {
        AllInOneArchive,
        InSeparatedArchive
    }

    public enum ZipCompressLevel
    {
        [Description("None")] None,
        [Description("Low")] Low,
        [Description("Medium")] Medium,
        [Description("High")] High
    }
}
