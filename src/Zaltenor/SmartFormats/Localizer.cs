/*
 * Captions and descriptions of the converter and store properties, shown by the profile editor.
 * Each field holds its own name until a language file replaces it.
 */
namespace Zaltenor.SmartFormats
{
    /// <summary>
    /// Public static fields rather than constants, so a language file loaded at run time can assign
    /// new text and every later read sees it; a caller that copied a value earlier keeps the old
    /// text.
    /// </summary>
    public static class Localizer
    {
        /// <summary>
        /// Each Caption_ field holds the short label of a property and pairs with the Desc_ field
        /// of the same suffix, which holds its longer text.
        /// </summary>
        public static string Caption_CopyFailedTo = "Caption_CopyFailedTo";
        public static string Caption_CustomPageHeight = "Caption_CustomPageHeight";
        public static string Caption_CustomPageWidth = "Caption_CustomPageWidth";
        public static string Caption_CustomPagesize = "Caption_CustomPagesize";
        /// <summary>
        /// ExtractedImages is also the name of the property Rtf2Html sets to the full paths of the
        /// pictures it wrote.
        /// </summary>
        public static string Caption_ExtractedImages = "Caption_ExtractedImages";
        public static string Caption_FileNaming = "Caption_FileNaming";
        public static string Caption_FillString = "Caption_FillString";
        public static string Caption_Height = "Caption_Height";
        /// <summary>
        /// Rtf2Html reads a setting of this name. For example, the pattern "doc.files\" with
        /// ImagesOutPath "C:\out" links the first picture as "doc.files/image1.png" and writes it
        /// to C:\out\doc.files\image1.png.
        /// </summary>
        public static string Caption_ImagesFileNamePattern = "Caption_ImagesFileNamePattern";
        /// <summary>
        /// When the ImagesOutPath setting of this name is empty, Rtf2Html keeps pictures inline.
        /// </summary>
        public static string Caption_ImagesOutPath = "Caption_ImagesOutPath";
        public static string Caption_InvalidNameHandler = "Caption_InvalidNameHandler";
        public static string Caption_LockAspectRatio = "Caption_LockAspectRatio";
        public static string Caption_OnExistingFile = "Caption_OnExistingFile";
        public static string Caption_Orientation = "Caption_Orientation";
        /// <summary>
        /// Caption_PageSize and Caption_Pagesize differ only in letter case; C# names are
        /// case-sensitive, so they are two fields, each with its own text.
        /// </summary>
        public static string Caption_PageSize = "Caption_PageSize";
        public static string Caption_Pagesize = "Caption_Pagesize";
        public static string Caption_Quality = "Caption_Quality";
        public static string Caption_RootFolder = "Caption_RootFolder";
        public static string Caption_Scale = "Caption_Scale";
        public static string Caption_SingleFile = "Caption_SingleFile";
        public static string Caption_SinglePage = "Caption_SinglePage";
        public static string Caption_StopOnError = "Caption_StopOnError";
        public static string Caption_Title = "Caption_Title";
        public static string Caption_Width = "Caption_Width";
        public static string Caption_ZipFile = "Caption_ZipFile";
        public static string Caption_ZipLevel = "Caption_ZipLevel";
        public static string Caption_ZipPasswd = "Caption_ZipPasswd";
        public static string Desc_CopyFailedTo = "Desc_CopyFailedTo";
        public static string Desc_CustomPageHeight = "Desc_CustomPageHeight";
        public static string Desc_CustomPageWidth = "Desc_CustomPageWidth";
        public static string Desc_CustomPagesize = "Desc_CustomPagesize";
        public static string Desc_ExtractedImages = "Desc_ExtractedImages";
        public static string Desc_FileNaming = "Desc_FileNaming";
        public static string Desc_FillString = "Desc_FillString";
        public static string Desc_Height = "Desc_Height";
        /// <summary>
        /// Desc_ISO_19005_1 has no Caption_ field beside it.
        /// </summary>
        public static string Desc_ISO_19005_1 = "Desc_ISO_19005_1";
        public static string Desc_ImagesFileNamePattern = "Desc_ImagesFileNamePattern";
        public static string Desc_ImagesOutPath = "Desc_ImagesOutPath";
        public static string Desc_InvalidNameHandler = "Desc_InvalidNameHandler";
        public static string Desc_LockAspectRatio = "Desc_LockAspectRatio";
        public static string Desc_OnExistingFile = "Desc_OnExistingFile";
        public static string Desc_Orientation = "Desc_Orientation";
        public static string Desc_PageSize = "Desc_PageSize";
        /// <summary>
        /// Desc_Pagesize and Desc_PageSize are likewise two separate fields.
        /// </summary>
        public static string Desc_Pagesize = "Desc_Pagesize";
        public static string Desc_Quality = "Desc_Quality";
        public static string Desc_RootFolder = "Desc_RootFolder";
        public static string Desc_Scale = "Desc_Scale";
        public static string Desc_SingleFile = "Desc_SingleFile";
        public static string Desc_SinglePage = "Desc_SinglePage";
        public static string Desc_StopOnError = "Desc_StopOnError";
        public static string Desc_Title = "Desc_Title";
        public static string Desc_Width = "Desc_Width";
        public static string Desc_ZipFile = "Desc_ZipFile";
        public static string Desc_ZipLevel = "Desc_ZipLevel";
        /// <summary>
        /// Until a language file assigns a value, a caption or description shows its own key text.
        /// </summary>
        public static string Desc_ZipPasswd = "Desc_ZipPasswd";
    }
}
