/*
 * A folder repository whose files are gathered in a temporary folder and packed at the end into one
 * zip archive in the chosen output folder, with the profile's zip level and password. The
 * archive is named by the store's ZipFile property, else after the profile.
 */
using System;
using System.IO;
using Zaltenor.SmartFormats;
using Zaltenor.Toys;

namespace Zaltenor.Export.Repositories
{
    internal class ZipRepository : FolderRepository
    {
        private string zipFile;
        private string outputFolder;

        public ZipRepository(ExportProfile profile, ExportManager exportManager) : base(profile, exportManager)
        {
        }

        public override bool Init()
        {
            if (!base.Init())
                return false;
            // Keeps the real destination from base.Init before rootFolder is switched to a
            // temporary folder, so stored files go there and Finish can restore it.
            outputFolder = rootFolder;
            string name = Profile.StoreProperties.GetPropertyValue("ZipFile");
            if (string.IsNullOrEmpty(name))
                name = ExportProfileHelper.ValidateName(Profile.Name, Path.GetInvalidFileNameChars(), '_') + ".zip";
            // A rooted ZipFile value is used as given; a relative one is placed in the output
            // folder.
            zipFile = Path.IsPathRooted(name) ? name : Path.Combine(outputFolder, name);
            // The check ignores case, so "Backup.ZIP" is kept while "Backup" becomes "Backup.zip".
            if (!string.Equals(Path.GetExtension(zipFile), ".zip", StringComparison.OrdinalIgnoreCase))
                zipFile += ".zip";
            // Created last, so a failed base.Init leaves no temporary folder behind.
            rootFolder = TempFolder.CreateFolder();
            return true;
        }

        public override void Finish()
        {
            try
            {
                // An empty temporary folder or a stopped export produces no archive.
                if (!ExportStopped && Directory.GetFileSystemEntries(rootFolder).Length > 0)
                {
                    using (IConverter store = new Factory().GetConverter("*", "zip"))
                    {
                        if (store == null)
                            throw new ExportException(Localizer.Zip_ErrorInitZipComponent);
                        // BasePath, "*" and ProcessSubfolders make the archive hold everything
                        // under the temporary folder, subfolders included.
                        store.Properties.SetPropertyValue("BasePath", rootFolder);
                        store.Properties.SetPropertyValue("FileList", Property.ArrayToValueString(new[] { "*" }));
                        store.Properties.SetPropertyValue("ProcessSubfolders", true.ToString());
                        // Only the profile's ZipProperties are applied here, unlike
                        // BaseSingleRepository, which adds StoreProperties too.
                        store.Properties.Add(Profile.ZipProperties);
                        using (IConvData data = store.Convert(null, DateTime.MaxValue))
                        {
                            if (data == null)
                                throw new ExportException("Error during saving to ZIP Store: conv data is null");
                            // The file name goes through AddSuffixToFilename with "_0000" before
                            // the archive is saved in zipFile's directory.
                            string target = exportHelper.AddSuffixToFilename(Path.GetDirectoryName(zipFile), Path.GetFileName(zipFile), "_0000");
                            data.Save(Path.Combine(Path.GetDirectoryName(zipFile), target));
                        }
                    }
                }
            }
            finally
            {
                // Deletion errors are ignored, and rootFolder is reset to the output folder
                // whether or not zipping succeeded.
                try { Directory.Delete(rootFolder, true); } catch { }
                rootFolder = outputFolder;
            }
        }
    }
}
