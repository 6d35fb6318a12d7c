/*
 * Collects the file-system work of an export: building unique output names, zipping finished
 * output, and translating between a profile's flat string properties and typed settings objects.
 * CheckFileSystemObject cleans and shortens a path, then hands the folder and name to
 * AddSuffixToFilename, which appends an incrementing suffix until no file or folder of that name
 * exists. ZipTarget feeds a file list to a zip converter and, once the archive is saved, removes
 * the sources through DeleteFilesAfterZip. Each conversion pair reads and writes the same keys and
 * tokens, so a settings object can go to storage and come back. HangGuardTime limits how long the
 * naming loop may run.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Zaltenor.Toys;
using Zaltenor.Forms;
using Zaltenor.SmartFormats;

namespace Zaltenor.Export
{
    #region ExportHelper Class
    public class ExportHelper
    {
        /// <summary>
        /// Shared by all instances, so only one thread at a time searches for a free name and, when
        /// createEmpty is set, creates it. Without the lock, two callers could both see the same
        /// name as free.
        /// </summary>
        private static object addSuffixToFilenameLocker = new object();

        /// <summary>
        /// Records the name and source name. The size is filled in only when the file already
        /// exists on disk; otherwise it keeps FileData's default.
        /// </summary>
        public FileData CreateFileInfoFromName(string fileName, string sourceFileName = "")
        {
            FileData info = new FileData();
            info.name = fileName;
            info.sourceFileName = sourceFileName;
            if (File.Exists(fileName))
            {
                FileInfo fi = new FileInfo(fileName);
                info.size = fi.Length;
            }
            return info;
        }
       
        #region --- file system operations ---
        /// <summary>
        /// Entries are paths relative to basePath. When GetParent yields a folder part, that whole
        /// folder under basePath is deleted recursively; otherwise only the file is deleted. The
        /// first failure stops the loop and is rethrown as an ExportItemException with the
        /// localized message and the original error inside.
        /// </summary>
        public void DeleteFilesAfterZip(string basePath, string[] filesToZip)
        {
            foreach (string fileToZip in filesToZip)
            {
                try
                {
                    string theUpper = new Folders().GetParent(fileToZip);
                    if (!string.IsNullOrEmpty(theUpper))
                    {
                        theUpper = Path.Combine(basePath, theUpper);
                        if (Directory.Exists(theUpper))
                            Directory.Delete(theUpper, true);
                    }
                    else
                    {
                        string fileL = Path.Combine(basePath, fileToZip);
                        if (File.Exists(fileL))
                            File.Delete(fileL);
                    }
                }
                catch (Exception ex)
                {
                    throw new ExportItemException(Localizer.Folder_ErrorDeleteFilesAfterZip, ex);
                }
            }
        }


        /// <summary>
        /// get unique filename with filename incremental suffix
        /// </summary>
        /// <param name="rootDir">destination dir to check for existing</param>
        /// <param name="filename">the file name to incremental</param>
        /// <param name="suffix_pattern">pattern of the suffix to increment</param>
        /// <param name="additional_ext">additional extension but just to check for existing</param>
        /// <param name="createEmpty">should create the target (ie directory or empty file)</param>
        /// <param name="target">target to check for (file/folder)</param>
        /// <returns></returns>
        public string AddSuffixToFilename(string rootDir, string filename, string suffix_pattern, string additional_ext = null, bool createEmpty = false, TargetType target = TargetType.File)
        {
            lock (ExportHelper.addSuffixToFilenameLocker)
            {
                // The loop below calls HangAssert on every retry, so if no free name is found
                // within 5 seconds a HangGuardException ends the search.
                HangGuardTime hang = new HangGuardTime(5); //set timeout to 5 seconds used later

                Folders tool = new Folders();
                string filename_pure, filename_ext;
                if (!string.IsNullOrEmpty(filename))
                {
                    // The name is shortened as part of the full path under rootDir and only the
                    // name part is kept, so the length limit applies to the whole path.
                    filename = Path.GetFileName(tool.TruncateFileName(Path.Combine(rootDir, filename), 5, 242));
                    
                    filename_pure = Path.GetFileNameWithoutExtension(filename);
                    filename_ext = Path.GetExtension(filename);
                    // A name with nothing before its extension, or one that is just a dot or two
                    // dots, is replaced by the pattern plus the extension. For example, ".txt"
                    // becomes "_0000.txt" with CheckFileSystemObject's pattern; filename_pure then
                    // stays empty, so later candidates are just suffix plus extension.
                    if (string.IsNullOrEmpty(filename_pure) || filename_pure == ".." || filename_pure == "." )
                        filename = suffix_pattern + filename_ext;
                }
                else
                {
                    // With no name at all, the pattern itself is the first candidate and later
                    // candidates are bare suffixes.
                    filename_pure = string.Empty;
                    filename_ext = string.Empty;
                    filename = suffix_pattern;
                }


                string suffix_current = suffix_pattern; //keep original pattern to check whether need another incremetation

                // Checked only when additional_ext is given. It lets a name be refused when the
                // same base name with additional_ext is already taken, even if the name itself is
                // free.
                string safeFileName_normal = Path.ChangeExtension(filename, additional_ext);

                // A name counts as taken when either a file or a folder of that name exists,
                // whatever target is being created, so a new file never gets the name of an
                // existing folder and the reverse.
                while (
                    File.Exists(Path.Combine(rootDir, filename)) ||
                    Directory.Exists(Path.Combine(rootDir, filename))
                    ||
                    (!string.IsNullOrEmpty(additional_ext) &&
                        (File.Exists(Path.Combine(rootDir, safeFileName_normal)) || Directory.Exists(Path.Combine(rootDir, safeFileName_normal))))
                    )
                {
                    // If the incremented suffix does not sort after the current one, the pattern
                    // is prefixed to it, making a longer suffix; otherwise it simply replaces the
                    // current suffix. The first retry already uses the incremented pattern, so the
                    // bare pattern appears only in the empty-name cases above.
                    string suffix_incr = GroupingManager.Incrementor.IncrementString(suffix_current);
                    if (suffix_incr.CompareTo(suffix_current) <= 0)
                        suffix_current = suffix_pattern + suffix_incr;
                    else
                        suffix_current = suffix_incr;

                    // Each candidate is built from the original base name rather than the previous
                    // candidate, so suffixes replace each other instead of piling up. The
                    // candidate is shortened against the full path again.
                    filename = Path.GetFileName(tool.TruncateFileName(rootDir + Path.DirectorySeparatorChar + filename_pure + suffix_current + filename_ext, 5, 242));
                    if (!string.IsNullOrEmpty(additional_ext))
                        safeFileName_normal = Path.GetFileName(tool.TruncateFileName(rootDir + Path.DirectorySeparatorChar + filename_pure + suffix_current + additional_ext, 5, 242));
                    hang.HangAssert();
                }
                // Creating the empty file or folder while the lock is still held reserves the name
                // for this caller before another caller can search.
                if (createEmpty)
                {
                    string fullname = Path.Combine(rootDir, filename);
                    if (target == TargetType.File)
                        File.WriteAllText(fullname, "");
                    else
                        Directory.CreateDirectory(fullname);
                }
                // Returns only the name, never the folder, so callers combine it with rootDir
                // themselves.
                return filename;
            }
        }

        /// <summary>
        /// Splits a full path into folder and name and runs the same check as the overload below.
        /// </summary>
        public string CheckFileSystemObject(string fullName, bool createEmpty = false, TargetType target = TargetType.File)
        {
            string dirName = Path.GetDirectoryName(fullName);
            string fileName = Path.GetFileName(fullName);
            return CheckFileSystemObject(dirName, fileName, createEmpty, target);
        }

        /// <summary>
        /// makes the file name valid and unique in the place
        /// </summary>
        /// <param name="place"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string CheckFileSystemObject(string place, string fileName, bool createEmpty = false, TargetType target = TargetType.File)
        {
            // The invalid file-name characters are passed to ValidateName with '_' as the
            // replacement.
            char[] etalon = Path.GetInvalidFileNameChars();
            string prepared = ExportProfileHelper.ValidateName(fileName, etalon, '_');
            string full = Path.Combine(place, prepared);

            // The path is shortened before assertLongPath and then split again, since shortening
            // may change the folder and name that the suffix search starts from.
            full = new Folders().TruncateFileName(full, 0, 242);
            new Export.Exporters.SimpleExporterHelper().assertLongPath(full);

            string safePlace = Path.GetDirectoryName(full);
            string safeFileName = Path.GetFileName(full);

            // This pattern is always used here, so a clashing name gets an incremented form of it
            // appended before the extension. The result is the full path in the possibly shortened
            // folder.
            string suffix = "_0000";
            safeFileName = AddSuffixToFilename(safePlace, safeFileName, suffix, null, createEmpty, target);
            full = Path.Combine(safePlace, safeFileName);

            return full;
        }

        /// <summary>
        /// Checks only the kind of object that target names.
        /// </summary>
        private bool FileSystemObjectExists(string path, TargetType target)
        {
            if (target == TargetType.File)
                return File.Exists(path);
            else
                return Directory.Exists(path);
        }
        #endregion

        #region "--Zip SmartFormat (.zip)--" 
        /// <summary>
        /// Zips the listed files, given relative to basePath, into zipFile and then deletes the
        /// sources. For a single entry inside a folder, nothing happens when that folder no longer
        /// exists or holds no files directly (Directory.GetFiles does not look into subfolders), so
        /// no empty archive is written. An empty list also does nothing.
        /// </summary>
        internal void ZipTarget(ExportProfile profile, string zipFile, string basePath, string[] filesToZip)
        {
            if (filesToZip.Length == 1)
            {
                string theUpper = new Folders().GetParent(filesToZip[0]);
                if (!string.IsNullOrEmpty(theUpper))
                {
                    theUpper = Path.Combine(basePath, theUpper);
                    if (!Directory.Exists(theUpper)) //directory had been renamed because of invalid name
                        return;

                    if (Directory.GetFiles(theUpper).Length == 0)
                        return;
                }
            }

            if (filesToZip.Length > 0)
            {
                // The converter is requested for any input to zip. Base path, file list and every
                // zip property of the profile are set on it before Convert, and deletion runs only
                // after Save returns, so the sources are kept when saving throws.
                using (SmartFormats.IConverter conv = (new SmartFormats.Factory()).GetConverter("*", "zip"))
                {
                    if (conv == null)
                        throw new ExportItemException(Localizer.Zip_ErrorInitZipComponent);

                    conv.Properties.SetPropertyValue("BasePath", basePath);
                    conv.Properties.SetPropertyValue("FileList", Property.ArrayToValueString(filesToZip));
                    conv.Properties.Add(profile.ZipProperties);//gets all zip properties
                    using (SmartFormats.IConvData inDat = conv.Convert(null, System.DateTime.MaxValue))
                    {
                        if (inDat != null)
                        {
                            inDat.Save(zipFile);
                            this.DeleteFilesAfterZip(basePath, filesToZip);
                        }
                        else
                            throw new ExportItemException("Error during saving to ZIP Store: conv data is null");
                    }
                }
            }
        }
        #endregion

        #region ..... convert properties ..... 
        /// <summary>
        /// Each two-way choice tests one token and treats anything else as the other option. For
        /// example, InvalidNameHandler "Fill" gives FillPredeffinedWithIndex and any other value
        /// gives AskName; SingleFileAction "AddSuffix" gives AppendWithUniqueIndex and any other
        /// value gives Rewrite. Naming and AskFolderFalsePredefined are not set.
        /// </summary>
        public ExportName PropertiesToExportName(PropertyStorage ps)
        {
            ExportName expName = new ExportName();
            expName.PickString = ps.GetPropertyValue("PickString");
            if (ps["InvalidNameHandler"].IsValueEquals("Fill"))
                expName.ExportNameEmptySelection = ExportNameEmptySelection.FillPredeffinedWithIndex;
            else
                expName.ExportNameEmptySelection = ExportNameEmptySelection.AskName;

            expName.ForEmptyDefinedIndex = ps.GetPropertyValue("FillString");
            if (ps["SingleFileMethod"].IsValueEquals("Predefined"))
                expName.SingleFileExportType = ExportNameEmptySelection.FillPredeffinedWithIndex;
            else
                expName.SingleFileExportType = ExportNameEmptySelection.AskName;

            expName.SingleFileName = ps.GetPropertyValue("SingleFileName");
            if (ps["SingleFileAction"].IsValueEquals("AddSuffix"))
                expName.SingleFileAction = ActionForExistedFiles.AppendWithUniqueIndex;
            else
                expName.SingleFileAction = ActionForExistedFiles.Rewrite;

            if (ps["SingleFileAsk"].IsValueEquals("True"))
                expName.SingleFileAskOverWrite = true;
            else
                expName.SingleFileAskOverWrite = false;

            return expName;
        }

        /// <summary>
        /// Writes the keys PropertiesToExportName reads, using its tokens. SingleFileAsk is written
        /// as "TRUE" or "FALSE".
        /// </summary>
        public void ExportNameToProperties(ExportName data, ref PropertyStorage ps)
        {
            ps["PickString"].Value = data.PickString;
            ps["InvalidNameHandler"].Value = data.ExportNameEmptySelection == ExportNameEmptySelection.FillPredeffinedWithIndex ? "Fill" : "Ask";
            ps["FillString"].Value = data.ForEmptyDefinedIndex;
            ps["SingleFileMethod"].Value = data.SingleFileExportType == ExportNameEmptySelection.FillPredeffinedWithIndex ? "Predefined" : "Ask";
            ps["SingleFileName"].Value = data.SingleFileName;
            ps["SingleFileAction"].Value = data.SingleFileAction == ActionForExistedFiles.AppendWithUniqueIndex ? "AddSuffix" : "Overwrite";
            ps["SingleFileAsk"].Value = data.SingleFileAskOverWrite.ToString().ToUpper();
        }

        /// <summary>
        /// A Dir value of ASK in any case selects Ask; any other value, or a null or empty one,
        /// selects Predefined. DirPath is copied as stored.
        /// </summary>
        public OutputFolder PropertiesToOutputFolder(PropertyStorage ps)
        {
            OutputFolder outFolder = new OutputFolder();
            string FolderMethod = ps.GetPropertyValue("Dir");
            if (!string.IsNullOrEmpty(FolderMethod) && FolderMethod.ToUpper() == "ASK")
                outFolder.OutputFolderSelected = OutputFolderSelect.Ask;
            else
                outFolder.OutputFolderSelected = OutputFolderSelect.Predefined;
            outFolder.PredefinedFolder = ps.GetPropertyValue("DirPath");
            
            return outFolder;
        }

        public void OutputFolderToProperties(OutputFolder data, ref PropertyStorage ps)
        {
            ps["Dir"].Value = (data.OutputFolderSelected == OutputFolderSelect.Ask) ? "ASK" : "PREDEFINED";
            ps["DirPath"].Value = data.PredefinedFolder;
        }

        /// <summary>
        /// Each string setting is compared in upper case. Zip ALLINONE gives one archive for
        /// everything, and anything else gives separate archives. ZipAdv OVERWRITE turns
        /// overwriting on, and ZipAsk TRUE turns asking on. Null or empty values give the second
        /// option.
        /// </summary>
        public CompressOutput PropertiesToCompressOutput(PropertyStorage ps)
        {
            CompressOutput compOut = new CompressOutput();
            string compressMethod = ps.GetPropertyValue("Zip");
            if (!string.IsNullOrEmpty(compressMethod) && compressMethod.ToUpper() == "ALLINONE")
                compOut.CompressMethod = CompressZipMethod.AllInOneArchive;
            else
                compOut.CompressMethod = CompressZipMethod.InSeparatedArchive;

            compOut.PredefinedFileName = ps.GetPropertyValue("ZipFile");
            compressMethod = ps.GetPropertyValue("ZipAdv");
            if (!string.IsNullOrEmpty(compressMethod) && compressMethod.ToUpper() == "OVERWRITE")
                compOut.OverwriteExistedFiles = true;
            else
                compOut.OverwriteExistedFiles = false;
            compressMethod = ps.GetPropertyValue("ZipAsk");
            if (!string.IsNullOrEmpty(compressMethod) && compressMethod.ToUpper() == "TRUE")
                compOut.AskForOverwrite = true;
            else
                compOut.AskForOverwrite = false;

            // Enum.Parse ignores case here, so "medium" and "MEDIUM" both give Medium. A missing
            // or unknown name throws and falls back to Medium.
            try { compOut.Level = (ZipCompressLevel)Enum.Parse(typeof(ZipCompressLevel), ps.GetPropertyValue("ZipLevel"), true); }
            catch { compOut.Level = ZipCompressLevel.Medium; }
            // Unlike the other flags, this is an exact, case-sensitive match against "TRUE", which
            // is the form CompressOutputToProperties writes.
            compOut.IsProtected = ps.GetPropertyValue("ZipProtect") == Boolean.TrueString.ToUpper();
            compOut.Password = ps.GetPropertyValue("ZipPasswd");

            return compOut;
        }

        /// <summary>
        /// Writes upper-case tokens that PropertiesToCompressOutput reads back to the same values.
        /// For example, Level Medium is stored as "MEDIUM" and IsProtected true as "TRUE".
        /// </summary>
        public void CompressOutputToProperties(CompressOutput data, ref  PropertyStorage ps)
        {
            ps["Zip"].Value = data.CompressMethod == CompressZipMethod.AllInOneArchive ? "ALLINONE" : "INDIVIDUAL";
            ps["ZipFile"].Value = data.PredefinedFileName;
            ps["ZipAdv"].Value = data.OverwriteExistedFiles ? "OVERWRITE" : "APPEND";
            ps["ZipAsk"].Value = data.AskForOverwrite ? "TRUE" : "FALSE";
            ps["ZipLevel"].Value = data.Level.ToString().ToUpper();
            ps["ZipProtect"].Value = data.IsProtected.ToString().ToUpper();
            ps["ZipPasswd"].Value = data.Password;
        }
        #endregion

        #region --- utils ---

        /// <summary>
        /// Maps the format text to an ExportFormat member through ParseDescription and reports
        /// whether that member's field carries MergeableFormat. Text that matches no member gives
        /// false.
        /// </summary>
        public bool IsMergeSupported(string format)
        {
            bool isMergeable = false;

            Enum isEnum = EnumHelper.ParseDescription(typeof(ExportFormat), format);
            if (isEnum != null)
            {
                FieldInfo field = typeof(ExportFormat).GetField(isEnum.ToString());
                if (field != null && field.GetCustomAttributes(typeof(MergeableFormat), false).Length > 0)
                    isMergeable = true;
            }

            return isMergeable;
        }

        /// <summary>
        /// Looks up the enum field named by the action and reports whether it carries
        /// AdvancedAttachmentAction.
        /// </summary>
        public bool IsAttachActionAdvanced(ExportAttachmentAction action)
        {
            bool isAdvanced = false;
            FieldInfo field = typeof(ExportAttachmentAction).GetField(action.ToString());
            if (field != null && field.GetCustomAttributes(typeof(AdvancedAttachmentAction), false).Length > 0)
                isAdvanced = true;

            return isAdvanced;
        }

        /// <summary>
        /// Splits on ';' and keeps empty entries, so "*.doc;;*.pdf" gives three items with an empty
        /// middle one. A null string throws.
        /// </summary>
        public string[] ExtractExtensionFilterAr(string filters)
        {
            char[] sep = new char[] { ';' };
            return filters.Split(sep);
        }
         
        /// <summary>
        /// Returns the text inside the first pair of parentheses, so "Documents (*.doc;*.pdf)"
        /// gives "*.doc;*.pdf". When there is none, the result is an empty string.
        /// </summary>
        public string GetAttachmentFilterValue(string fullFilter)
        {
            string result = string.Empty;

            Regex r = new Regex(@"(?<=\()(.*?)(?=\))", RegexOptions.IgnoreCase);
            Match m = r.Match(fullFilter);
            if (m.Success)
                result = m.Groups[0].Value;

            return result;
        }

        /// <summary>
        /// Returns everything before the first '(', including any trailing space, so "Documents
        /// (*.doc)" gives "Documents ". With no '(' the result is empty.
        /// </summary>
        public string GetAttachmentFilterName(string fullFilter)
        {
            string result = string.Empty;

            Regex r = new Regex(@"^.*?(?=\()", RegexOptions.IgnoreCase);
            Match m = r.Match(fullFilter);
            if (m.Success)
                result = m.Groups[0].Value;

            return result;
        }
        #endregion

        /// <summary>
        /// Chooses whether createEmpty makes a file or a folder. The existence checks in
        /// AddSuffixToFilename look at both kinds either way.
        /// </summary>
        public enum TargetType
        {
            File,
            Folder
        }

    }
    #endregion

    /// <summary>
    /// Derives from ExportItemException, so handlers of that type also catch a naming timeout.
    /// </summary>
    internal class HangGuardException : ExportItemException
    {
    }

    /// <summary>
    /// Measures wall-clock time from construction. With 5 seconds, HangCheck returns false at 4.9
    /// seconds elapsed and true at 5.2; HangAssert turns true into a HangGuardException.
    /// </summary>
    internal class HangGuardTime 
    {
        float timeout;
        DateTime dt;
        public HangGuardTime(float seconds)
        {
            timeout = seconds;
            dt = DateTime.Now;
        }
        public bool HangCheck()
        {
            TimeSpan span = DateTime.Now - dt;
            if (timeout < span.TotalMilliseconds / 1000f)
                return true;
            else
                return false;
        }
        public void HangAssert()
        {
            if (HangCheck())
                throw new HangGuardException();
        }
    }
}
