/*
 * Exports mail items to files under a root folder on disk. Init first fixes the root folder or
 * single output file from the output directory, the profile or a dialog. For each item, Store then
 * reserves a unique file path, StoreAttachments records where its attachments go, and Commit
 * writes the item, then saves, unpacks, converts or embeds its attachments and can zip the result.
 * The current data, item, file name and attachment place are instance state shared by these calls,
 * so they must run in that order, and CleanUp resets them afterwards. A reserved path gets an
 * empty placeholder file and a .mrk marker that Commit removes, and static locks serialize name
 * picking and marker access across instances.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Zaltenor.Toys;
using log4net;
using Zaltenor.Export.Exporters;
using Zaltenor.Mail;
using Zaltenor.SmartFormats.Converters;
using Zaltenor.SmartFormats;
using System.Collections.Generic;
using Ionic.Zip;

namespace Zaltenor.Export.Repositories
{
	/// <summary>
	/// Реализует IRepository и позволяет делать экспорт в папки на диске пользователя
	/// </summary>
	public class FolderRepository : IRepository, ICloneable
	{
		#region Protected fields
		/// <summary>
		/// Экземпляр профайла на основе которого создается реп
		/// </summary>
		protected readonly ExportProfile profile;

        /// <summary>
        /// Used by GetPlaceForItem and by the ConvertInclude recursion in SaveAttachmentsImpl; the
        /// one-argument constructor leaves it null.
        /// </summary>
        private readonly ExportManager exportManager;      

        /// <summary>
        /// Item whose attachments Commit saves; StoreAttachments sets it and CleanUp clears it.
        /// </summary>
        private IMailItem currentItem;

		/// <summary>
		/// Текущая сохраняемая сущность
		/// </summary>
		protected IExportData currentData;

		/// <summary>
		/// Кэшированное имя сохраняемого файла. Нужно для вложений вновь создаваемых объектов
		/// </summary>
		protected string currentFileName;

		/// <summary>
		/// Folder that receives the current item's attachments; while it is null, Commit saves no
		/// attachments.
		/// </summary>
		private string currentAttachmentPlace;

		protected IMailItem CurrentItem { get { return currentItem; } }

		protected string CurrentAttachmentPlace { get { return currentAttachmentPlace; } }

        /// <summary>
        /// Корневая папка
        /// </summary>
        protected string rootFolder;

        /// <summary>
		/// Файл результата
		/// </summary>
		protected string singleFile;

        /// <summary>
        /// When set, it takes precedence over the profile's RootFolder and over the folder part of
        /// a rooted SingleFileName.
        /// </summary>
        private string outputDirParam;

        public string GetPlaceForItem(IMailItem item)
        {
            return this.exportManager.GetPlaceForItem(item);
        }


        public bool ExportStopped { get; set; }

        /// <summary>
        /// Attachment files saved for the last item; SaveAttachmentsImpl fills it, and the
        /// parameterless Commit passes it on.
        /// </summary>
        private List<FileData> storedFiles;

        /// <summary>
        /// Shallow copy: the clone shares profile, exportManager, exportHelper and the storedFiles
        /// list, but its current-item fields change independently, so nested messages can be
        /// exported without overwriting this instance's state.
        /// </summary>
        public object Clone()
        {
            return (FolderRepository)this.MemberwiseClone();
        }
        #endregion Protected fields

        protected ExportProfile Profile { get { return this.profile; } }

        public List<FileData> GetStoredFilesList()
        {
            return this.storedFiles;
        }

        public virtual string OutputDir
        {
            get { return outputDirParam; }
            set { outputDirParam = value; }
        }

        public string RootFolder
        {
            get { return rootFolder; }
        }

        /// <param name="profile">Экземпляр профайла на основе которого создается реп</param>
        public FolderRepository(ExportProfile profile)
		{
			this.profile = profile;
        }

        public FolderRepository(ExportProfile profile, ExportManager exportManager)
        {
            this.profile = profile;
            this.exportManager = exportManager;
        }

        protected DialogResult ShowModalDialog(CommonDialog dlg)
        {
            // With a RibbonBaseForm main form, the dialog runs on the form's thread through
            // Invoke. Invoke blocks until the delegate finishes, so res holds the result before it
            // is returned; otherwise the dialog runs on the calling thread.
            Zaltenor.Forms.RibbonBaseForm mainForm = Context.MainForm as Zaltenor.Forms.RibbonBaseForm;
            DialogResult res = DialogResult.Cancel;
            if (mainForm != null)
            {
                mainForm.Invoke(new MethodInvoker(delegate() { res = mainForm.ShowModalDialog(dlg); }));
            }
            else
            {
                res = dlg.ShowDialog();
            }
            return res;
        }

		private void InitSingleFile()
		{
			try
			{
				// On OK, both singleFile and rootFolder come from the chosen path; on cancel,
				// rootFolder becomes null, so Init returns false.
				SaveFileDialog ofd = new SaveFileDialog();
				ofd.Title = "Select file name for export to";
				ofd.DefaultExt = profile.Format.ToLower();
                // OutputDir replaces rootFolder as the starting folder, and the last used folder
                // is only a fallback when neither is known.
                if (!string.IsNullOrEmpty(this.OutputDir))
                {
                    rootFolder = this.OutputDir;
                }
                if (!string.IsNullOrEmpty(rootFolder))
                {
                    ofd.InitialDirectory = rootFolder;
                }
                else if (!string.IsNullOrEmpty(Properties.Settings.Default.LastUsedFolder))
				{
					ofd.InitialDirectory = Properties.Settings.Default.LastUsedFolder;
				}
				ofd.OverwritePrompt = true;
				// For a profile format "PDF", this gives "(*.pdf)|*.pdf|(*.*)|*.*".
				ofd.Filter = String.Format(@"(*.{0})|*.{0}|(*.*)|*.*", ofd.DefaultExt);
                if (this.ShowModalDialog(ofd) == DialogResult.OK)
                {
                    singleFile = ofd.FileName;
                    rootFolder = Path.GetDirectoryName(singleFile);
                    Properties.Settings.Default.LastUsedFolder = rootFolder;
                }
                else
                {
                    rootFolder = null;
                }
			}
			catch (Exception e)
			{
                // Any failure is shown to the user and becomes a CancelException, which stops the
                // export rather than being wrapped as an init error.
                NotifyBox.ShowError(e.Message);
				throw new CancelException(e.Message);
			}
		}

		protected virtual void CheckSingleFile()
		{
			//Для варианта "SingleFile"
			//Начни с проверки альтернативного свойства "SingleFileName". Если оно не пустое - используй его
			if (profile.Method == ExportProfile.epMethod.SingleFile)
			{
				// A non-empty SingleFileName avoids the save dialog; InitSingleFile only runs when
				// it is empty.
				string singleFileName = profile.MethodProperties.GetPropertyValue("SingleFileName");
				if (!string.IsNullOrEmpty(singleFileName))
				{
					if (Path.IsPathRooted(singleFileName))
					{
                        if (string.IsNullOrEmpty(this.OutputDir))
						{
							singleFile = singleFileName;
							rootFolder = Path.GetDirectoryName(singleFile);
						}
						else
						{
							if (string.IsNullOrEmpty(singleFile))
							{
								singleFile = singleFileName;
							}
                            // Only the file name is kept and moved into OutputDir: "D:\a\out.pdf"
                            // with OutputDir "E:\x" gives "E:\x\out.pdf". If singleFile was
                            // already set, its name wins over SingleFileName.
                            singleFile = Path.Combine(this.OutputDir, Path.GetFileName(singleFile));
                            rootFolder = this.OutputDir;
						}
					}
					else
					{
						//Теперь если мы знаем папку, то кладем все в нее
                        if (!string.IsNullOrEmpty(this.OutputDir))
                        {
                            rootFolder = this.OutputDir;
                        }
						// With a relative name and no known folder, singleFile is left as it was.
						if (!string.IsNullOrEmpty(rootFolder))
						{
							singleFile = Path.Combine(rootFolder, singleFileName);
						}
					}
				}
				else
				{
					InitSingleFile();
				}
			}
		}

		/// <summary>
		/// Вызывай перед init-ом
		/// </summary>
		protected virtual void InitRootFolder()
		{
			// The folder comes from OutputDir or the profile's RootFolder. Without either, a
			// folder dialog runs, or for SingleFile the file name decides.
			try
			{
                string folder;
                if (!string.IsNullOrEmpty(this.OutputDir))
                {
                    folder = this.OutputDir;
                }
                else
                {
                    folder = profile.StoreProperties.GetPropertyValue("RootFolder");
                }
				if (!string.IsNullOrEmpty(folder))
				{
					//проверяем путь, добавляем к пользовательскому если требуется
					if (!Path.IsPathRooted(folder))
					{
						// A relative folder is taken under the user's documents folder: "Exports"
						// becomes "<Documents>\Exports".
						folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), folder);
					}
					rootFolder = folder;
					if (!Directory.Exists(rootFolder))
					{
						Directory.CreateDirectory(rootFolder);
					}
					// CheckSingleFile needs rootFolder already set, so it is called only after the
					// folder is fixed.
					CheckSingleFile();
				}
				else
				{
					//Обновление 1.4.5
					// Если устанавливаем SingleFile, а фактического имени выходного файла
					// не знаем, то не открываем диалог выбора папки
					bool dlgForOutputFolder = true;
					string outputFileName = null;
					if (profile.Method == ExportProfile.epMethod.SingleFile)
					{
						outputFileName = profile.MethodProperties.GetPropertyValue("SingleFileName");
						// An empty SingleFileName leads to the save dialog in InitSingleFile, and
						// a rooted one already names the folder, so the folder dialog is only
						// needed for a relative name.
						if (string.IsNullOrEmpty(outputFileName) || Path.IsPathRooted(outputFileName))
						{
							dlgForOutputFolder = false;
						}
					}
					if (dlgForOutputFolder)
					{
						using (FolderBrowserDialog ofd = new FolderBrowserDialog())
						{
							ofd.RootFolder = System.Environment.SpecialFolder.MyComputer;
							ofd.SelectedPath = Properties.Settings.Default.LastUsedFolder;
							DialogResult res = DialogResult.None;
							// The dialog is marshalled to the main form's thread when called from
							// a worker thread; Invoke waits, so res is set before it is checked.
							if (Context.MainForm.InvokeRequired)
							{
								Context.MainForm.Invoke(new MethodInvoker(delegate() { res = ofd.ShowDialog(Context.MainForm); }));
							}
							else
							{
								res = ofd.ShowDialog(Context.MainForm);
							}
							if (res == DialogResult.OK)
							{
								rootFolder = ofd.SelectedPath;
								Properties.Settings.Default.LastUsedFolder = ofd.SelectedPath;
							}
							else
							{
								throw new CancelException(Localizer.Folder_SelectionCanceled);
							}
						}
					}
                    else
                    {                       
						if (string.IsNullOrEmpty(outputFileName))
						{
							InitSingleFile();
						}
                    }
					//Для SingleFile с именем
                    if (profile.Method == ExportProfile.epMethod.SingleFile && !string.IsNullOrEmpty(outputFileName))
					{
						// A rooted name overrides the folder, while a relative name such as
						// "all.pdf" lands in the chosen folder as "<folder>\all.pdf".
						if (Path.IsPathRooted(outputFileName))
						{
							singleFile = outputFileName;
							rootFolder = Path.GetDirectoryName(singleFile);
						}
						else
						{
							if (!string.IsNullOrEmpty(rootFolder))
							{
								singleFile = Path.Combine(rootFolder, outputFileName);
							}
						}
					}
				}
			}
			catch (CancelException e)
			{
				// Cancellation passes through unchanged so callers can tell it from a failure,
				// which is wrapped as an ExportException.
				throw e;
			}
			catch (Exception e)
			{
				throw new ExportException(Localizer.Folder_ErrorInitFolderRepository, e);
			}
		}

		/// <summary>
		/// InitRootFolder must run first, because the return value depends on the rootFolder it
		/// sets.
		/// </summary>
		public virtual bool Init()
		{
			InitRootFolder();
			// Under the "Fill" handler, Store uses fillString as the file name for items whose
			// name is empty; an empty setting falls back to "0000".
			if (profile.MethodProperties.GetPropertyValue("InvalidNameHandler") == "Fill")
			{
				fillString = profile.MethodProperties.GetPropertyValue("FillString");
				if (string.IsNullOrEmpty(fillString))
				{
					fillString = "0000";
				}
			}

			// Returns false after a cancelled file dialog, because rootFolder is null then.
			return !string.IsNullOrEmpty(rootFolder) && Directory.Exists(rootFolder);
		}

		private string fillString = "0000";

		public virtual string PreStore(string place)
		{
			return place;
		}

		/// <summary>
		/// Templates for the default name in the "Ask" dialog; the second one is tried only when
		/// the first yields nothing but separators.
		/// </summary>
		private static readonly string _emptyNamingSchema1 = "<From:Email>_<Subject>_<Received:Date>_<To>";
		private static readonly string _emptyNamingSchema2 = "<Source:Filename>";

		/// <summary>
		/// These locks are static, so they serialize across all repository instances and clones
		/// rather than per instance.
		/// </summary>
		private static Object fileMarkerLocker = new Object();
        private static Object lockerSaveImpl = new Object();
        private static Object storeAttachmentsLocker = new Object();
        private static string[] _embedded_extensions_reg = new string[0];
        private static Object saveAttachmentsImplLocker = new Object();

        internal ExportHelper exportHelper = new ExportHelper();

        /// <summary>
        /// Extensions of embedded attachments that stay inline even when their CID is absent from
        /// the body; it starts as a copy of the empty static array.
        /// </summary>
        private List<string> _embedded_extensions = new List<string>(_embedded_extensions_reg);

		/// <param name="exporter">если экспортер без файлов, то возвращаем пустую строку</param>
		public virtual string Store(string place, IExportData data, bool processAttachment = false, IExporter exporter = null)
		{
            // Mbox exports get no per-item file, so no path is reserved.
            if (exporter is MboxExporter)
            {
                return String.Empty;
            }

			// Without data, a null place returns the single output file; otherwise a path under
			// rootFolder is reserved through SaveImpl.
			if (data == null)
			{
				if (place == null)
					return singleFile;
				String singlePlace = Path.Combine(rootFolder, place);
                singlePlace=SaveImpl(singlePlace, data, processAttachment);
                return singlePlace;
			}
			string extension = data.FileExtension;
			// An empty place, or one ending in a backslash, has no file name part, so
			// InvalidNameHandler decides the name.
			if (string.IsNullOrEmpty(place) || place[place.Length - 1] == '\\')
			{
				string handler = profile.MethodProperties.GetPropertyValue("InvalidNameHandler");
				String finalPath = Path.Combine(rootFolder, place);
				if (handler == "Fill")
				{
					//Создаем файл и пишем в него
					string fileName = Path.Combine(finalPath, fillString + extension);
					string n = Path.GetFileNameWithoutExtension(fileName);
					fillString = n;
					fileName = Path.Combine(finalPath, fileName);
					place = SaveImpl(fileName, data);
				}
				else if (handler == "Ask")
				{
					MessageCenter.GetFileNameDialog gfn = new MessageCenter.GetFileNameDialog();
					if (data.Item.Header.Subject == null)
					{
						gfn.Text = Localizer.Folder_SpecifyFilename;
					}
					else
					{
						gfn.Text = Localizer.Folder_SpecifyFilenameFor + " '" + Path.GetFileName(((MailLink)data.Item.Header).SourcePath) + "'";
					}
					GroupingManager.TemplateParser gmp = new GroupingManager.TemplateParser(data.Item, null, true);
					string dialogFilename = gmp.Parse(_emptyNamingSchema1);
					// When every template field is empty,
					// "<From:Email>_<Subject>_<Received:Date>_<To>" parses to "___", which is
					// empty once underscores are removed, so the source file name is tried and
					// then a random name.
					if (String.IsNullOrEmpty(dialogFilename.Replace("_", String.Empty)))
					{
						dialogFilename = gmp.Parse(_emptyNamingSchema2);
						if (String.IsNullOrEmpty(dialogFilename.Replace("_", String.Empty)))
						{
							dialogFilename = Path.GetRandomFileName();
						}
					}
					gfn.FileName = dialogFilename;
					//откроем диалог сохранения имени файла
					if (DialogResult.OK == gfn.ShowDialog())
					{
						string fileName = Path.Combine(finalPath, gfn.FileName);
						fileName += data.FileExtension;
						place = SaveImpl(fileName, data);
					}
					else
					{
						// Ignore skips only this item through ExportItemException, while any other
						// dismissal cancels the whole export.
						if (DialogResult.Ignore == gfn.DialogResult)
						{
							throw new ExportItemException(Localizer.Folder_EmptyNameOnEmptyName, false);
						}
						else
						{
							throw new CancelException();
						}
					}
				}
				else
				{
					throw new ExportItemException(string.Format("{0} - Unknown InvalidNameHandler", handler));
				}
			}
			else
			{
				//Shorten paths longer than 200 characters
				string trimmedPath = String.Empty;
				// Only SeparateFolder adds the folder name checked by exportHelper; for other
				// methods trimmedPath is empty, and Combine leaves rootFolder as it is.
				if (profile.Method == ExportProfile.epMethod.SeparateFolder)
				{
					trimmedPath = place;
					trimmedPath = exportHelper.CheckFileSystemObject(rootFolder, trimmedPath, true, ExportHelper.TargetType.Folder);
				}

				string target = Path.Combine(rootFolder, trimmedPath);
                target = Path.Combine(target, place);

                if (profile.AttachmentPolicy == ExportAttachmentAction.InSubFolder)
                {
                    // When attachments go to a subfolder named after the item, the path is cut to
                    // 200 characters so that the subfolder and its files still fit.
                    target = new Toys.Folders().TruncateDirName(target, 0, 200);
                }

                // The extension is appended after truncation, so it is never cut off.
                target += extension;
				place = SaveImpl(target, data);

			}
			return place;
		}

		private string SaveImpl(string fileName, IExportData data, bool processAttachment = false)
		{
			// The static lock makes the existence check, the name choice and the placeholder
			// creation one step, so two items cannot get the same path.
			lock (lockerSaveImpl)
			{
				currentData = data;
				//Если расширение файла .PST или .OST то нужно поправить его на .MSG, т.к. не поддерживается запись в PST
				if (Path.GetExtension(fileName).Equals(".pst", StringComparison.InvariantCultureIgnoreCase) ||
					Path.GetExtension(fileName).Equals(".ost", StringComparison.InvariantCultureIgnoreCase) ||
                    Path.GetExtension(fileName).Equals(".olm", StringComparison.InvariantCultureIgnoreCase))
				{
					// Container formats cannot be written one message per file: "C:\out\Inbox.pst"
					// becomes "C:\out\Inbox.msg".
					fileName = Path.ChangeExtension(fileName, ".msg");

				}
				//То же самое с mbox
                if (Path.GetExtension(fileName).Equals(".mbox", StringComparison.InvariantCultureIgnoreCase) ||
                    !Path.HasExtension(fileName) && fileName.ToLower().Contains("thunderbird") ) // чтобы не на диск лишний раз обращался в поисках каталога)
				{
					fileName = Path.ChangeExtension(fileName, ".eml");
				}
				Zaltenor.Toys.Folders folder = new Zaltenor.Toys.Folders();
				// удаляем странные точки, которые появляются в именах из-за особенностей среды
				fileName = folder.NormalizePath(fileName);

				// The name is capped at 242 characters, leaving room for the ".mrk" marker suffix.
				fileName = folder.TruncateFileName(fileName, 0, 242);

				// With ZipTarget, an existing zip of the same name counts as a clash, because
				// Commit would later write that zip.
				if (File.Exists(fileName) || (profile.ZipTarget && File.Exists(Path.ChangeExtension(fileName, ".zip"))))
				{
					//файл существует, нужно делать с ним нечто...
					string OnExistingFileBehavior = profile.MiscProperties["OnExistingFile"].Value;
					if ("Ask".Equals(OnExistingFileBehavior, StringComparison.InvariantCultureIgnoreCase))
					{
						SaveFileDialog dlg = new SaveFileDialog();
						dlg.FileName = fileName;
						dlg.Title = Localizer.Folder_OverwriteExistingFile;
						dlg.Filter = String.Format(@"(*{0})|*{0}|All files (*.*)|*.*", Path.GetExtension(fileName));
						if (DialogResult.OK == dlg.ShowDialog(Context.MainForm))
						{
							// The name picked in the dialog replaces the computed one, so the
							// returned path may differ in folder and extension.
							currentFileName = dlg.FileName;
						}
						else
						{
							throw new ExportItemException(Localizer.Folder_EmptyNameOnEmptyName, false);
						}
					}
					else if ("Overwrite".Equals(OnExistingFileBehavior, StringComparison.InvariantCultureIgnoreCase))
					{
                        // The marker is written when a path is reserved and deleted at the end of
                        // Commit, so while it exists the path is still held and an empty path is
                        // returned instead of overwriting.
                        if (File.Exists(fileName + ".mrk"))
                        {
                            currentFileName = string.Empty;
                            return "";
                        }
						currentFileName = fileName;
					}
					else
					{
						string targetFolder = Path.GetDirectoryName(fileName);
						if (profile.ZipTarget)
						{
							// Any other setting keeps both files by adding a suffix built on
							// "_0000"; with ZipTarget, the ".zip" name is checked too.
							fileName = exportHelper.AddSuffixToFilename(targetFolder, Path.GetFileName(fileName), "_0000", ".zip", false, ExportHelper.TargetType.File);
						}
						else
						{
							fileName = exportHelper.AddSuffixToFilename(targetFolder, Path.GetFileName(fileName), "_0000", null, false, ExportHelper.TargetType.File);
						}
						currentFileName = Path.Combine(targetFolder, fileName);
					}
				}
				else
				{
					currentFileName = fileName;
				}


				// Single CSV and XML repositories write one shared file, so they get no per-item
				// folder, marker or placeholder.
				if (!(this is SingleCSVRepository || this is XmlRepository))
				{
					string folderPath = Path.GetDirectoryName(currentFileName);
					if (!Directory.Exists(folderPath))
					{
						Directory.CreateDirectory(folderPath);
					}

					string tempFile = folder.TruncateFileName(currentFileName + ".mrk", 0, 242);

					lock (fileMarkerLocker)
					{
						File.WriteAllText(tempFile, "");
					}

					// The empty placeholder makes later File.Exists checks see the reserved name;
					// attachment-only data writes no file of its own.
					if (!(data is AttachmentsExportData))
						File.Create(currentFileName).Close();
				}
			}

			return currentFileName;
		}

        /// <summary>
        /// Only records the item and its attachment folder; the saving happens later in Commit
        /// through StoreAttachmentsImpl.
        /// </summary>
        public virtual void StoreAttachments(string place, IExportData data, bool processAttachment, List<FileData> attachmentFiles, ref DateTime maxExportTime)
        {
            if (data != null)
            {
                currentItem = data.Item;
            }
            currentAttachmentPlace = place;
        }

        /// <summary>
        /// Saves the item's attachments into place, adding each saved file to storedFiles. For
        /// ConvertInclude, it also exports mail files found among them through exportManager, and
        /// maxExportTime is passed by reference to that recursion.
        /// </summary>
        protected void SaveAttachmentsImpl(string place, IMailItem item, ref List<FileData> storedFiles, ref DateTime maxExportTime, int exportTimeout = 0)
        {
            using (new Log("SaveAttachmentsImpl"))
            {
                if (string.IsNullOrEmpty(place))
                    return;

                for (int i = 0; i < item.AttachmentCount; i++)
                {
                    AttachmentType type = item.GetAttachmentType(i);
                    string excludedAttachmentsFilter = profile.AttachmentProperties.GetPropertyValue("AttachmentFileTypes"); //extensions

                    // The filter is re-read for every attachment, so a change to the profile
                    // during the loop takes effect on the next attachment.
                    var regexAr = exportHelper.GetAttachmentFilterValue(excludedAttachmentsFilter);
                    var extensionFilterAr = exportHelper.ExtractExtensionFilterAr(regexAr);

                    // filter
                    // items with attachments file types
                    string fileName = item.GetAttachmentFileName(i);
                    if (fileName == null) fileName = "no_name_attachment";
                    bool passed = true;
                    foreach (var filter in extensionFilterAr)
                    {
                        // Wildcards become an unanchored, case-insensitive regex: "*.pdf" becomes
                        // ".*[.]pdf", which matches "a.pdf" and also "a.pdf.txt".
                        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(filter.Replace(".", "[.]").Replace("*", ".*").Replace("?", "."), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (regex.IsMatch(fileName))
                        {
                            //items with matching extensions
                            passed = false;
                            break;
                        }
                    }

                    // Only attachments whose name matches a pattern are saved; with an empty
                    // pattern list, every attachment is skipped.
                    if (passed) continue;

                    if (type == AttachmentType.Embedded)
                    {
                        string cid = item.GetAttachmentCID(i);
                        // An embedded attachment whose CID is absent from a non-empty body is not
                        // shown inline. Since _embedded_extensions starts empty, any such
                        // attachment with an extension is saved as a separate file.
                        if (!string.IsNullOrEmpty(cid) && !string.IsNullOrEmpty(item.Body) && !item.Body.Contains(cid))
                        {
                            string name = item.GetAttachmentFileName(i);
                            if (!string.IsNullOrEmpty(name))
                            {
                                string ext = Path.GetExtension(name).ToLower();
                                if (!string.IsNullOrEmpty(ext) && !_embedded_extensions.Contains(ext))
                                    type = AttachmentType.Separate;
                            }
                        }
                    }
                    if (type == AttachmentType.Separate || type == AttachmentType.Tnef)
                    {
                        string tempFileName = string.Empty;
                        try
                        {
                            tempFileName = item.GetAttachmentFileName(i);
                            if (!Directory.Exists(place))
                            {
                                Directory.CreateDirectory(place);
                            }
                            string filePath = string.Empty;

                            // Choosing a free name and saving under it happen under one static
                            // lock, so concurrent items cannot pick the same name.
                            lock (storeAttachmentsLocker)
                            {
                                //надо не перезаписать существующий файл
                                filePath = exportHelper.CheckFileSystemObject(place, tempFileName, false, ExportHelper.TargetType.File);

                                item.SaveAttachment(i, filePath);
                                bool needAdd = false;
                                // A ".zip" attachment is unpacked, and its files are recorded in
                                // place of the archive.
                                if (Path.GetExtension(filePath) == ".zip")
                                {
                                    // Распаковываем архив во временную папку и переносим его файлы к вложениям, добавляя их в List<FileData> storedFiles
                                    string folderToUnzip = TempFolder.CreateFolder();

                                    try
                                    {
                                        using (ZipFile zipFile = ZipFile.Read(filePath))
                                        {
                                            string unzipRoot = Path.GetFullPath(folderToUnzip);
                                            if (!unzipRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                                unzipRoot += Path.DirectorySeparatorChar;
                                            foreach (ZipEntry entry in zipFile)
                                            {
                                                // Each entry's resolved path must start with the
                                                // extraction root; otherwise an exception aborts the
                                                // unpacking, the catch below sets needAdd, and the
                                                // archive is recorded as it is.
                                                string entryPath = Path.GetFullPath(Path.Combine(unzipRoot, entry.FileName));
                                                if (!entryPath.StartsWith(unzipRoot, StringComparison.OrdinalIgnoreCase))
                                                    throw new InvalidDataException("Archive entry is outside the extraction folder: " + entry.FileName);
                                                entry.Extract(folderToUnzip, ExtractExistingFileAction.OverwriteSilently);
                                            }
                                        }
                                        // Files from all archive subfolders land flat in place,
                                        // and their names are checked by exportHelper.
                                        foreach (string fullPathFile in Directory.GetFiles(folderToUnzip, "*.*", System.IO.SearchOption.AllDirectories))
                                        {
                                            string fileNameFromArchive = Path.GetFileName(fullPathFile);

                                            fileNameFromArchive = exportHelper.CheckFileSystemObject(place, fileNameFromArchive, true, ExportHelper.TargetType.File);

                                            string destFileName = Path.Combine(place, fileNameFromArchive);
                                            //для случая, когда уже существует файл - удаляем его, но в FileData храним имя удаленного файла
                                            if (File.Exists(destFileName))
                                                File.Delete(destFileName);
                                            File.Move(fullPathFile, destFileName);
                                            storedFiles.Add(exportHelper.CreateFileInfoFromName(destFileName, string.Empty));
                                        }
                                        // The archive itself is deleted only after every file was
                                        // moved. If a later step fails, files already moved stay
                                        // listed and the archive is listed as well.
                                        File.Delete(filePath);
                                    }
                                    catch
                                    {
                                        needAdd = true;
                                    }

                                }
                                else
                                {
                                    needAdd = true;
                                }
                                if (needAdd)
                                    storedFiles.Add(exportHelper.CreateFileInfoFromName(filePath, String.Empty));
                            }
                        }
                        catch (ExportItemException ex)
                        {
                            // ExportItemException passes through unchanged; any other error is
                            // wrapped with the attachment's name.
                            throw ex;
                        }
                        catch (Exception e)
                        {
                            throw new ExportItemException(Localizer.Folder_ErrorSavingAttachment + ": " + tempFileName, e);
                        }
                    }
                }

                // Keeps the list for GetStoredFilesList and the parameterless Commit.
                this.storedFiles = storedFiles;

                //убираем пустые папства, чтобы не закидывать их в архив потом
                if (Directory.Exists(place) && Directory.GetFiles(place).Length == 0)
                    Directory.Delete(place);

                // For ConvertInclude, mail files among the attachments are replaced by exports of
                // the messages they contain.
                if (profile.AttachmentPolicy == ExportAttachmentAction.ConvertInclude)
                {
                    List<FileData> listToAppend = new List<FileData>();
                    string currentExtractedFileName = "";

                    // The loop runs in reverse so that RemoveAt does not shift entries that are
                    // still to be visited.
                    for (int i = storedFiles.Count - 1; i >= 0; i--) //реверсивный цикл, т.к. множественны Remove
                    {
                        currentExtractedFileName = storedFiles[i].name;
                        string ext = Path.GetExtension(currentExtractedFileName);
                        if (!string.IsNullOrEmpty(ext))
                            ext = ext.Remove(0, 1);
                        ext = Zaltenor.SmartFormats.ExtAlias.GetExt(ext);

                        if (ext == "msg" || ext == "eml" || ext == "mht" || ext == "mhtml" || ext == "pst" || ext == "ost" || ext == "mbx")
                        {
                            storedFiles.RemoveAt(i);

                            using (global::MailDex.Lib.Readers.IReader reader = global::MailDex.Lib.Readers.ReaderFactory.GetReader(currentExtractedFileName))
                            {
                                foreach (global::MailDex.Lib.Messaging.Message msg in reader.ReadMessages(reader.RootFolder, false))
                                {
                                    Zaltenor.MV.Mail.MessageMailItem msgItem = new MV.Mail.MessageMailItem(msg, currentExtractedFileName);
                                    // A clone handles each message so the nested export does not
                                    // overwrite this instance's current file, data or item.
                                    exportManager.ExportRecursive((FolderRepository)Clone(), exportManager.iexp, msgItem, DateTime.Now, true, ref listToAppend, ref maxExportTime, new Action<ItemExportError, string>(this.addExportError));

                                }
                            }
                        }
                    }
                    // Files produced by the nested exports are appended after the loop so the
                    // reverse loop never visits them.
                    foreach (FileData fd in listToAppend)
                    {
                        storedFiles.Add(exportHelper.CreateFileInfoFromName(fd.name, fd.sourceFileName));
                    }
                }
            }
        }

        private void addExportError(ItemExportError iee, string logFile)
        {
        }

        /// <summary>
        /// Saves the attachments and then, by policy, adds them to filesToZip, includes them into
        /// the main file or embeds them. Any failure is wrapped with the last step reached.
        /// </summary>
        protected void StoreAttachmentsImpl(string place, IMailItem item, List<string> filesToZip, 
												bool processAttachment,  List<FileData> storedFiles, 
												ref DateTime maxExportTime, int exportTimeout)
        {
			using (new Log("StoreAttachmentsImpl"))
			{ 

				string l_last_message_for_error = "Begin saving attachments";
                try
                {
                    if (storedFiles == null)
                        storedFiles = new List<FileData>();

                    // When processAttachment is true, only this save runs, and the zip, include
                    // and embed steps are skipped.
                    SaveAttachmentsImpl(place, item, ref storedFiles, ref maxExportTime, exportTimeout);

                    //Конвертация вложений
                    if (processAttachment)
                        return;
                    l_last_message_for_error = String.Concat(storedFiles.Count, " attachment(s) saved");
                    if (storedFiles.Count > 0)
                    {
                        List<string> fileListEmbed = new List<string>();

                        // Under Embed, every saved file is listed for embedding; under
                        // ConvertInclude, the list starts empty and is handed to
                        // IncludeAttachments.
                        if (profile.AttachmentPolicy == ExportAttachmentAction.Embed)
                        {
                            foreach (FileData f in storedFiles)
                            {
                                fileListEmbed.Add(f.name);
                            }
                        }

                        PdfHelper convert = null;

                        // Add attachments to list of files for zipping
                        foreach (FileData f in storedFiles)
                        {
                            // With InSameFolder, attachments are zipped by bare name, relative to
                            // the item's folder.
                            if ((filesToZip != null) && (profile.AttachmentPolicy == ExportAttachmentAction.InSameFolder))
                                filesToZip.Add(Path.GetFileName(f.name));
                        }

                        if (profile.AttachmentPolicy == ExportAttachmentAction.ConvertInclude)
                        {
                            // The item's own file, written earlier in Commit, is the document that
                            // receives the converted attachments.
                            Zaltenor.SmartFormats.IConvData mainData = Zaltenor.SmartFormats.ConvData.CreateFromFile(currentFileName, "");
                            List<Zaltenor.SmartFormats.IConvData> fileListConv = new List<Zaltenor.SmartFormats.IConvData>();
                            foreach (FileData f in storedFiles)
                            {
                                Zaltenor.SmartFormats.IConvData cData = Zaltenor.SmartFormats.ConvData.CreateFromFile(f.name, f.sourceFileName);
                                l_last_message_for_error = "Begin Convert/Include " + f.ToString();
                                fileListConv.Add(cData);
                            }
                            if (convert == null)
                                convert = new PdfHelper();
                            convert.IncludeAttachments(mainData, fileListConv, maxExportTime, Profile.AttachmentLabel, fileListEmbed);
                        }

                        if (profile.AttachmentPolicy == ExportAttachmentAction.ConvertInclude || profile.AttachmentPolicy == ExportAttachmentAction.Embed)
                        {
                            // Embedding runs only if the list is non-empty after the include step.
                            if (fileListEmbed.Count > 0)
                            {
                                Zaltenor.SmartFormats.IConvData currentFileName_data = Zaltenor.SmartFormats.ConvData.CreateFromFile(currentFileName, "");
                                l_last_message_for_error = "Begin Embed attachment count = " + fileListEmbed.Count.ToString();
                                EmbedFiles(ref currentFileName_data, fileListEmbed, currentFileName);
                            }
                        }

                    }

                    //add folder path to files to ZIP
                    //Вероятно патч для случая запаковки всех вложений в отдельную папку
                    if ((filesToZip != null) && (profile.AttachmentPolicy == ExportAttachmentAction.InSubFolder) && Directory.Exists(place))
                    {
                        // A subfolder is zipped as a whole by a wildcard relative to its parent:
                        // place "C:\out\Mail1_att" adds "Mail1_att\*.*".
                        filesToZip.Add(Path.Combine(Path.GetFileName(place), "*.*"));
                    }
                }
                catch (Exception e)
                {
                    System.Text.StringBuilder l_sb_e = new System.Text.StringBuilder(Localizer.Folder_ErrorSavingAttachment + " " + currentFileName);
                    l_sb_e.AppendLine();
                    l_sb_e.AppendFormat("Last message: {0}", l_last_message_for_error);
                    l_sb_e.AppendLine();
                    throw new ExportItemException(l_sb_e.ToString(), e);
                }
			}
		}

        /// <summary>
        /// Embeds the files into currentFileName, then deletes their loose copies. A file that
        /// cannot be deleted is left on disk without an error.
        /// </summary>
        protected virtual void EmbedFiles(ref Zaltenor.SmartFormats.IConvData currentFileName_data, List<string> fileListEmbed, string currentFileName)
        {
            PdfHelper embed = new PdfHelper();
            embed.EmbedAttachmentList(ref currentFileName_data, fileListEmbed, currentFileName);
            foreach (var i in fileListEmbed)
            {
                try
                {
                    if (File.Exists(i))
                        File.Delete(i);
                }
                catch { }
            }
        }

		public virtual void Commit()
		{
			// The time is only passed through by reference; the call also ends with CleanUp.
			DateTime maxExportTime = new DateTime(); // заглушка, чтобы не менять сигнатуру, можно пока везде рассмотреть. В FolderRepository  не используется. Если использовавется для первого прогона, то можно переработать
			storedFiles = new List<FileData>();
			Commit(false, storedFiles, ref maxExportTime, true);
		}


		/// <summary>
		/// Writes the current item, then its attachments, then the zip. The finally block always
		/// clears the state when cleanUp is set and removes the marker unless processAttachment is
		/// set.
		/// </summary>
		public virtual void Commit(bool processAttachment, List<FileData>  attachmentFiles, ref DateTime maxExportTime, bool cleanUp, int exportTimeout = 0)
		{
			string l_last_message_for_error = "Begin commit";
            // Derived from currentFileName the same way as in SaveImpl, so it names the marker
            // written when the path was reserved.
            string l_fileMarkerTemp = new Zaltenor.Toys.Folders().TruncateFileName(currentFileName + ".mrk", 0, 242);
			try
			{
				string targetFolder = string.Empty;
				List<string> filesToZip = null;
				bool zipTarget = profile.ZipTarget;
				if (!processAttachment)
				{
					if (!(this is SingleCSVRepository))
					{
						lock (fileMarkerLocker)
						{
							// The marker is rewritten only when its folder exists, which keeps the
							// path held while the item is being written.
							if (Directory.Exists(Path.GetDirectoryName(l_fileMarkerTemp)))
							{
								File.WriteAllText(l_fileMarkerTemp, "");
							}
						}
					}
					if (zipTarget)
					{
						filesToZip = new List<string>();
					}

					// Data that saves its own file, or whose path was never reserved, is not saved
					// here.
					if (currentData != null && !currentData.SaveFileManually && !string.IsNullOrEmpty(currentFileName))
					{
						l_last_message_for_error = "Begin saving item";
						currentData.Save(currentFileName, filesToZip);

						targetFolder = Path.GetDirectoryName(currentFileName);
						// Paths added during the save are made relative to the item's folder for
						// the zip.
						PrepareZipFiles(filesToZip, targetFolder);
					}
				}
				if (currentItem != null && currentAttachmentPlace != null)
				{	
					l_last_message_for_error = "Begin saving attachments";
					StoreAttachmentsImpl(currentAttachmentPlace, currentItem, filesToZip, processAttachment, attachmentFiles, ref maxExportTime, exportTimeout);
					// With no item file written, the zip base is the attachment folder, or its
					// parent when attachments are in a subfolder.
					if (string.IsNullOrEmpty(targetFolder))
					{
						if (profile.AttachmentPolicy == ExportAttachmentAction.InSubFolder)
						{
							targetFolder = Path.GetDirectoryName(currentAttachmentPlace);
						}
						else
						{
							targetFolder = currentAttachmentPlace;
						}
					}
				}
				// PdfRepository is not zipped here.
				if (!(this is PdfRepository))
				{
					if ((zipTarget) && (filesToZip!=null) && (filesToZip.Count>0))
					{
						ZipFiles(filesToZip, targetFolder);
					}
				}
			}
			catch (ExportItemException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				// ExportItemException passes through unchanged; other errors carry the file name
				// and the last step reached.
				System.Text.StringBuilder l_sb_e = new System.Text.StringBuilder(Localizer.Folder_ErrorCantCommitFile + currentFileName);
				l_sb_e.AppendLine();
				l_sb_e.AppendFormat("Last message: {0}", l_last_message_for_error);
				l_sb_e.AppendLine();
				throw new ExportItemException(l_sb_e.ToString(), e);
			}
			finally
			{
                if (File.Exists(l_fileMarkerTemp) && !processAttachment)
				{
					lock (fileMarkerLocker)
					{
                        File.Delete(l_fileMarkerTemp);
					}
				}
				if (cleanUp)
				{
					CleanUp();
				}
			}
		}

		/// <summary>
		/// Paths under basePath become relative and others keep only their file name: basePath
		/// "C:\out" turns "C:\out\a\b.txt" into "a\b.txt" and "D:\x\c.txt" into "c.txt".
		/// </summary>
		protected virtual void PrepareZipFiles(List<string> filesToZip, string basePath)
		{
			if (filesToZip != null)
			{
				for (int i = 0; i < filesToZip.Count; i++)
				{
					string f = string.Empty;
					if (filesToZip[i].StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.InvariantCultureIgnoreCase))
					{
						f = filesToZip[i].Substring(basePath.Length + 1, filesToZip[i].Length - basePath.Length - 1);
						if (!string.IsNullOrEmpty(f))
						{
							filesToZip[i] = f;
						}
						else
						{
							filesToZip[i] = Path.GetFileName(filesToZip[i]);
						}
					}
					else
					{
						filesToZip[i] = Path.GetFileName(filesToZip[i]);
					}
				}
			}
		}

		protected void ZipFiles(List<string> filesToZip, string basePath)
		{
			// The zip is named after the item file, as "C:\out\Mail1.eml" becomes
			// "C:\out\Mail1.zip", and exportHelper checks that name before use.
			string tempFileName = Path.ChangeExtension(currentFileName, ".zip");
			tempFileName = exportHelper.CheckFileSystemObject(tempFileName, true, ExportHelper.TargetType.File);
			exportHelper.ZipTarget(profile, tempFileName, basePath, filesToZip.ToArray());
		}

		public virtual void Revert()
		{
			// Drops the current item without saving it.
			if (!string.IsNullOrEmpty(currentFileName) && !(this is SingleCSVRepository || this is XmlRepository))
			{
				string l_fileMarkerTemp = new Zaltenor.Toys.Folders().TruncateFileName(currentFileName + ".mrk", 0, 242);
				lock (fileMarkerLocker)
				{
					if (File.Exists(l_fileMarkerTemp))
					{
						File.Delete(l_fileMarkerTemp);
						if (File.Exists(currentFileName) && new FileInfo(currentFileName).Length == 0)
							File.Delete(currentFileName);
					}
				}
			}
			CleanUp();
		}

		protected void CleanUp()
		{
			currentData = null;
			currentItem = null;
			currentAttachmentPlace = null;
		}

		public virtual void Finish()
		{
		}
	}
}
