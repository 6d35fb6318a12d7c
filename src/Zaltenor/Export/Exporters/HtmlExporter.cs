/*
 * Renders a mail item to a staged HTML document that the other exporters reuse. ProcessItemImpl
 * creates a temporary folder, writes the header HTML and the body HTML separately, and merges them
 * into message.html. It returns an HtmlExportData that knows which extra files, such as RTF images
 * and saved attachments, must travel with the page. ExportMailItemToHTML chooses the body path by
 * body type: plain text and RTF go through converters, while HTML bodies are rewritten directly,
 * with attachment tokens resolved to files saved beside the page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;

using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Converters;

using Zaltenor.Mail;

using Zaltenor.Toys;

using System.Text.RegularExpressions;

using HtmlAgilityPack;

namespace Zaltenor.Export.Exporters {
	public class HtmlExporter:SimpleExporter {
		private Factory fac = new Factory();

		public HtmlExporter(ExportProfile profile, string dateFormat):base(profile, dateFormat) {
		}

		/// <summary>
		/// Ignores processAttachment and attachmentFiles, and always uses a fresh random base name.
		/// </summary>
		public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime, bool processAttachment, ref List<FileData> attachmentFiles) {
			HtmlExportData ed = ProcessItemImpl(item, maxExportTime);
			// Under a link policy the saved page's attachment links name the files that the
			// repository stores beside the page or in its subfolder.
			if (Profile.AttachmentPolicy == ExportAttachmentAction.InSameFolderLink || Profile.AttachmentPolicy == ExportAttachmentAction.InSubFolderLink) {
				ed.AttachmentNames = Enumerable.Range(0, item.AttachmentCount).Select(i => ExportProfileHelper.ValidateName(item.GetAttachmentFileName(i) ?? string.Empty, Path.GetInvalidFileNameChars(), '_')).ToArray();
				ed.AttachmentsInSubFolder = Profile.AttachmentPolicy == ExportAttachmentAction.InSubFolderLink;
			}
			return ed;
		}

		internal HtmlExportData ProcessItemImpl(IMailItem item, DateTime maxExportTime, bool processAttachment = false) {
			String guid = Guid.NewGuid().ToString("N");
			return ProcessItemImpl(item, guid, maxExportTime, processAttachment);
		}

		/// <summary>
		/// place is the base file name for the body page and its ".files" attachment folder;
		/// clearOnExit is true unless the call comes from attachment processing.
		/// </summary>
		private HtmlExportData ProcessItemImpl(IMailItem item, string place, DateTime maxExportTime, bool processAttachment = false) {
			Folders folders = new Folders();
			string basedir = TempFolder.CreateFolder();
			bool clearOnExit = !processAttachment;

			HtmlExportData ed = new HtmlExportData(basedir, clearOnExit);

			MailHTMLConfiguration cfg = MailHTMLConfiguration.Printable;
			cfg.AttachmentIcons = false;
			// The header uses the printable configuration with attachment icons switched off, plus
			// the exporter's date format and the deadline.
			string header = MailHTMLHeader.Generate(item, cfg, DateFormat, maxExportTime);

			ed.SourceFileName = item.GetFileName();

			// MHT messages are converted straight to message.html and skip the header merge, so
			// the header built above is not used on this path.
			if (Zaltenor.Mail.Helper.IsMHT(item)) {
				string htmlpath = Path.Combine(basedir, place + ".html");
				using (IConvData cdHtml = ExportMailItemToHTML(item, htmlpath, ed, maxExportTime)) {
					ed.Document = "message.html";
					cdHtml.Save(Path.Combine(basedir, ed.Document));
				}
			} else {
				// save body to `guid.html` (template)
				string temppath = Path.Combine(basedir, Guid.NewGuid().ToString("N") + ".html");
				using (FileStream fs = File.Create(temppath)) {
					using (StreamWriter tmpw = new StreamWriter(fs)) {
						tmpw.WriteLine(header);
					}
				}

				// export and save body to `place.html` (content)
				string htmlpath = Path.Combine(basedir, place + ".html");
				// The body path goes through TruncateDirName with a limit of 242 before anything
				// is written to it.
				htmlpath = folders.TruncateDirName(htmlpath, 0, 242);
				using (IConvData cdTarget = ExportMailItemToHTML(item, htmlpath, ed, maxExportTime)) {
					using (IConvData cdSource = ConvData.CreateFromFile(temppath)) {

						// merge line templ + body -> save
						using (IConvData cdMerged = fac.GetMerger("html").Merge(cdSource, cdTarget, maxExportTime)) {
							if (cdMerged.Timeout) {
								throw new ExportItemException("Merge timeout");
							}

							if (cdMerged.Status == ConvDataState.None) {
								ed.Document = null;
							} else {
								ed.Document = "message.html";
								cdMerged.Save(Path.Combine(basedir, ed.Document));
							}
						}
					}
				}
			}

			return ed;
		}

		/// <summary>
		/// Returns null when no plain-text or RTF converter exists; otherwise it returns the
		/// converted body. For HTML bodies it writes fullPath itself and returns a holder for that
		/// file. Files that must be copied with the page are registered on data.
		/// </summary>
		private IConvData ExportMailItemToHTML(IMailItem mailItem, string fullPath, HtmlExportData data, DateTime maxExportTime) {
			SimpleExporterHelper exporterHelper = new SimpleExporterHelper();
			// Throws ExportItemException before anything is written if fullPath exceeds the length
			// limits.
			exporterHelper.assertLongPath(fullPath);
			string name = Path.GetFileNameWithoutExtension(fullPath);
			string destination = Path.GetDirectoryName(fullPath);
			Folders folders = new Folders();

			string body = mailItem.Body == null ? String.Empty : mailItem.Body;

			// body plain text
			if (mailItem.BodyType == BodyType.Plain) {
				using (IConverter cnv = fac.GetConverter("txt", "html")) {
					if (cnv != null) {
						// Plain text reaches the converter as UTF-8 bytes, while RTF below is
						// passed as bytes of the system default code page.
						IConvData source = ConvData.CreateFromBytes(System.Text.Encoding.UTF8.GetBytes(body));
						return cnv.Convert(source, maxExportTime);
					} else {
						return null;
					}
				}
			} else if (mailItem.BodyType == BodyType.RTF) {
				using (IConverter cnv = fac.GetConverter("rtf", "html")) {
					if (cnv != null) {
						IConvData source = ConvData.CreateFromBytes(System.Text.Encoding.Default.GetBytes(body));
						// Images found in the RTF are written into "<name>.files\" beside the
						// page. Their paths are read back from ExtractedImages and registered, so
						// HtmlExportData.Save copies them too.
						cnv.Properties.SetPropertyValue("ImagesOutPath", destination);
						cnv.Properties.SetPropertyValue("ImagesFileNamePattern", name + ".files\\");
						IConvData target = cnv.Convert(source, maxExportTime);

						Property imgProp = cnv.Properties["ExtractedImages"];
						if (imgProp != null) {
							string[] valuesArray = imgProp.ValueToArray();
							foreach (string filename in valuesArray) {
								data.AddFile(filename);
							}
						}

						return target;
					} else {
						return null;
					}
				}
			} else {
				// save to html
				// save attachments if there
				Folders folder = new Folders();
				int aCnt = mailItem.AttachmentCount;
				string folderName = name + ".files";
				string tmppath = string.Empty, tmpname = string.Empty, tmppath2 = null;
				// The attachment folder is created only when the message has attachments.
				// Otherwise tmppath2 stays null and the token loop below runs zero times per
				// match.
				if (aCnt > 0) {
					tmppath2 = Path.Combine(destination, folderName);
					tmppath2 = folder.TruncateDirName(tmppath2, 4, 180);
					if (!Directory.Exists(tmppath2)) {
						Directory.CreateDirectory(tmppath2);
					}
					// tmpname is the folder's final name after truncation and serves as the
					// relative prefix in rewritten links, so links follow any shortening.
					tmpname = Path.GetFileName(Path.GetFullPath(tmppath2).TrimEnd(Path.DirectorySeparatorChar));
				}

				body = HTMLHelper.GetBodyFromattedHTML(mailItem, body, fullPath, tmppath2);
				body = RestrictMaximumImageWidth(body);

				// Every "<pre" opening gets white-space:normal, so preformatted blocks wrap.
				Regex rx = new Regex("<pre", RegexOptions.IgnoreCase | RegexOptions.Multiline);
				body = rx.Replace(body, "<pre style=\"white-space:normal;\" ");

				// Matches tokens such as "t_file_at3.pdf". Group 1 is the whole token, up to
				// whitespace, a quote, a dot or ">". Group 2 is the index, here 3.
				string pattern_attachs = @"(t_file_at(\d+)\.?[^\s""\.>]*)";

				MatchCollection matches = Regex.Matches(body, pattern_attachs, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);
				List<string> foundMatches = new List<string>();
				foreach (Match singlematch in matches) {
					if (singlematch.Success && singlematch.Groups.Count > 2) {
						for (int i = 0; i < aCnt; i++) {
							try {
								string ix = i.ToString();
								// A token whose index is not below AttachmentCount is left
								// unchanged.
								if (ix.Equals(singlematch.Groups[2].Value)) {
									// save attachment
									string attachmentName = Path.GetFileName(mailItem.GetAttachmentFileName(i) ?? string.Empty);
									tmppath = Path.Combine(tmppath2, attachmentName);
									tmppath = folders.TruncateFileName(tmppath, 0, 242);
									// foundMatches makes each attachment be saved and registered
									// only once, even when its token appears several times. Every
									// occurrence of the token text is rewritten, e.g. to
									// "<place>.files\report.pdf".
									if (!foundMatches.Contains(ix)) {
										mailItem.SaveAttachment(i, tmppath);
										data.AddFile(tmppath);
										foundMatches.Add(ix);
									}
									body = body.Replace(singlematch.Groups[1].Value, tmpname + Path.DirectorySeparatorChar + Path.GetFileName(tmppath));
									break;
								}
							} catch (Exception exc) {
								throw new ExportItemException("Exception during saving attachments in HtmlExporter", exc);
							}
						}
					}
				}

				// The body is written as UTF-8, replacing any existing file.
				BaseExportData.EnsureDestinationDirectory(fullPath);
				using (FileStream fs = System.IO.File.Create(fullPath)) {
					using (StreamWriter stream = new StreamWriter(fs, Encoding.UTF8)) {
						stream.Write(body);
					}
				}
				return ConvData.HoldFile(fullPath);
			}
		}

		/// <summary>
		/// Adds style max-width:1024px to each img that has no width attribute. The document is
		/// reserialized only when some image changed; otherwise the input string is returned
		/// untouched. SelectNodes returns null when there are no images, which the null-conditional
		/// count check covers.
		/// </summary>
		private string RestrictMaximumImageWidth(string body) {
			bool hasChanges = false;

			HtmlDocument document = new HtmlDocument() {
				OptionFixNestedTags = true
			};
			document.LoadHtml(body);
			if (document.DocumentNode != null) {
				var imageNodes = document.DocumentNode.SelectNodes("//img");
				if (imageNodes?.Count > 0) {
					foreach (HtmlNode imageNode in imageNodes) {
						var widthAttributes = imageNode.Attributes.AttributesWithName("width").ToList();
						if (widthAttributes == null || widthAttributes?.Count == 0) {
							if (!hasChanges) {
								hasChanges = true;
							}
							string style = imageNode.GetAttributeValue("style", string.Empty).Trim().TrimEnd(';');
							imageNode.SetAttributeValue("style", style.Length == 0 ? "max-width: 1024px" : style + "; max-width: 1024px");
						}
					}
				}
			}

			if (hasChanges) {
				body = document.DocumentNode.InnerHtml;
			}

			return body;
		}
	}

}
