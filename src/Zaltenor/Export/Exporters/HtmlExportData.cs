/*
 * Holds one message's HTML export staged in a temporary folder and copies it out. Save copies the
 * main document to the target path, then copies every file registered with AddFile next to it,
 * keeping one folder level so relative links in the page still resolve. Document must be set, as a
 * name relative to BaseDir, before Save runs. DeleteTempData removes the whole staging folder
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Zaltenor.Export.Exporters {
	internal class HtmlExportData:BaseExportData {
		private string base_dir;
		private string doc;
		private bool clearOnExit = false;
		/// <summary>
		/// Extra files to copy with the document; each entry is either absolute or relative to
		/// BaseDir, and a duplicate entry is simply copied again.
		/// </summary>
		private List<string> files=new List<string>();

		public string BaseDir {
			get { return base_dir; } 
		}

		public string Document {
			get { return doc; }
			set { doc = value; }
		}

		public string SourceFileName { get; set; }

		/// <summary>Under a link policy, the names under which the attachments are stored; null otherwise.</summary>
		public string[] AttachmentNames { get; set; }

		/// <summary>Whether those files lie in the subfolder named after the page.</summary>
		public bool AttachmentsInSubFolder { get; set; }

		public HtmlExportData(string base_dir, bool clearOnExit = false) {
			this.base_dir = base_dir;
			this.clearOnExit = clearOnExit;
		}

		public override string FileExtension {
			get { return ".html"; }
		}

		public override void Save(string path) {
			this.Save(path, null);
		}

		public override void Save(string path, List<string> outSavedFiles) {
			EnsureDestinationDirectory(path);
			// Document must not be null here, since Path.Combine throws on a null argument.
			string from = Path.Combine( BaseDir, Document );
			if (AttachmentNames == null) {
				File.Copy( from, path, true);
			} else {
				// The viewer's attachment links become links to the stored files, relative to the page.
				string prefix = AttachmentsInSubFolder ? Uri.EscapeDataString(Path.GetFileNameWithoutExtension(path)) + "/" : string.Empty;
				File.WriteAllText(path, Regex.Replace(File.ReadAllText(from), @"http://locahost/attachment/(\d+)", m => prefix + Uri.EscapeDataString(AttachmentNames[int.Parse(m.Groups[1].Value)])));
			}
			if (outSavedFiles != null) {
				outSavedFiles.Add(path);
			}
			string folder = Path.GetDirectoryName(path);
			foreach( string tmp_path in files ) {
				string from1= (Path.IsPathRooted(tmp_path)) ? tmp_path : Path.Combine(this.BaseDir, tmp_path);
				string destinationdirectory= string.Empty;
				// Only the immediate parent folder is kept. For BaseDir C:\T, C:\T\x.files\a.png
				// goes to <target folder>\x.files\a.png and C:\T\a\b\c.png goes to <target
				// folder>\b\c.png. Files lying directly in BaseDir, or outside it, land beside the
				// document.
				if (from1.StartsWith(this.BaseDir+Path.DirectorySeparatorChar, System.StringComparison.InvariantCultureIgnoreCase)) {
					destinationdirectory=from1.Substring(this.BaseDir.Length+1, from1.Length-this.BaseDir.Length-1);
					destinationdirectory=Path.GetDirectoryName(destinationdirectory);
					destinationdirectory=Path.GetFileName(destinationdirectory);
					if (!string.IsNullOrEmpty(destinationdirectory)) {
						from=Path.Combine(folder, destinationdirectory);
						if (!Directory.Exists(from)) {
							Directory.CreateDirectory(from);
						}
						from=Path.Combine(from, Path.GetFileName(tmp_path));
					} else {
						from=Path.Combine(folder, Path.GetFileName(tmp_path));
					}
				} else {
					from=Path.Combine(folder, Path.GetFileName(tmp_path));
				}
				// Existing files are overwritten, and outSavedFiles receives each destination only
				// once.
				File.Copy( from1, from, true);
				if (outSavedFiles != null && !outSavedFiles.Contains(from)) {
					outSavedFiles.Add(from);
				}
			}
		}

		public void DeleteTempData() {
			if (Directory.Exists(this.BaseDir)) {
				Directory.Delete(this.BaseDir, true);
			}
		}

		public void AddFile(string tmp_path) {
			files.Add( tmp_path );
		}
	}
}
