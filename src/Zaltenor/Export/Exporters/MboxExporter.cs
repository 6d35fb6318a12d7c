/*
 * Appends every message to a single mbox file. Init obtains the output path from the repository
 * and opens it. Each ProcessItem call writes a "From " separator line, then the message saved as
 * EML with escaped "From " lines, then a blank line. Finish closes the file, removes the temporary
 * folder and, if the profile asks, zips the archive. If Init has not opened a file, the writer is
 * never created and items are skipped.
 */
using System;
using System.Text;
using System.IO;

using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Converters;

using Zaltenor.Mail;

using Zaltenor.Toys;

using System.Windows.Forms;

namespace Zaltenor.Export.Exporters {
	internal class MboxExporter:SimpleExporter {

		private string file_name= string.Empty;
		private string tmpdir= string.Empty;

		public MboxExporter(ExportProfile profile, string dateFormat):base(profile, dateFormat) {
			// Each message is saved here as a temporary EML file before being copied into the
			// archive.
			tmpdir = TempFolder.CreateFolder();
		}

		private FileStream fstream_to;

		#region IO wrappers

		private StreamWriter stream_writer; 

		private void _CreateWriter(string path) {
			fstream_to=File.Create(path);
		}

		private void _CreateStream(Encoding encoding) {
			if (fstream_to != null) {
				stream_writer = new StreamWriter(fstream_to,encoding);
			}
		}

		/// <summary>
		/// Flushes and closes the writer before disposing the file stream under it. Then it deletes
		/// the temporary folder, ignoring any failure.
		/// </summary>
		private void _DestroyOutput() {
			if (stream_writer != null) {
				stream_writer.Flush();
				stream_writer.Close();
				stream_writer.Dispose();
				stream_writer = null;
			}
			if (fstream_to != null) {
				fstream_to.Dispose();
				fstream_to=null;
			}
			if (!string.IsNullOrEmpty(tmpdir)) {
				try {
					Directory.Delete(tmpdir, true);
				}
				catch {
				}
			}
		}

		#endregion

		public override bool Init(IRepository irep) {
			bool result=true;
			// The returned path is the archive's full path; null means there is no destination,
			// and Init then reports failure.
			String path = irep.Store(null, null, false,null);
			if (path == null) {
				result = false;
			} else {
				result = BaseExportData.EnsureDestinationDirectory(path);
				if (result) {
					this._CreateWriter(path);
					this.file_name=path;
				}
			}
			return result;
		}

		/// <summary>
		/// Static, so writes from every instance are serialized and messages never interleave in
		/// the archive.
		/// </summary>
		private static object processItemLocker=new object();

		public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime) {
			lock (MboxExporter.processItemLocker) {
				Encoding encoding = Encoding.GetEncoding(1252);

				// The separator holds the sender address, or "-" when there is none, followed by
				// the UTC submit time in the form "ddd MMM d HH:mm:ss yyyy".
				string sender = item.Header.From?.Address ?? "-";
				DateTime processedTime = item.Header.SubmitTimeUTC;
				string ts = processedTime.ToString("ddd MMM d HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture);

				string head = "From " + sender + " " + ts;
				// The writer is created on the first message, with the code page the EML is read in.
				if (this.stream_writer == null) {
					this._CreateStream(encoding);
				}
				if (this.stream_writer != null) {
					stream_writer.WriteLine(head);
					String path=Path.Combine( this.tmpdir, Guid.NewGuid().ToString("N")+".eml");
					item.SaveToEML(path);
					using (Stream stream = new FileStream(path, FileMode.Open)) {
						// The EML is read as code page 1252, the archive's own, so its bytes come
						// through unchanged.
						using (StreamReader sr = new StreamReader(stream, Encoding.GetEncoding(1252))) {
							while (!sr.EndOfStream) {
								string tmp = sr.ReadLine();
								// A line beginning with "From " would read as a new message
								// separator, so the line is prefixed with ">".
								if( tmp.StartsWith( "From ", System.StringComparison.Ordinal ) ) {
									tmp=">" + tmp;
								}
								stream_writer.WriteLine(tmp);
							}
						}
					}
					try {
						File.Delete(path);
					}catch {
					}
					stream_writer.Write(Environment.NewLine);
					stream_writer.Flush();
				}
			}
			// Returns null because the message is already in the archive and the caller has
			// nothing to store.
			return null;
		}

		public override void Finish(IRepository irep) {
			// The archive must be closed before zipping so it is complete and unlocked. The zip is
			// written beside it as "<archive>.zip" and holds only that file.
			_DestroyOutput();
			if (this.Profile.ZipTarget && !String.IsNullOrEmpty(file_name)) {
				string[] newf = new string[1]
				{
					Path.GetFileName(file_name)
				};
				exportHelper.ZipTarget(Profile, file_name + ".zip", Path.GetDirectoryName(file_name), newf);
			}
		}
	}
}
