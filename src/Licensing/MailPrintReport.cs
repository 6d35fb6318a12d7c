/*
 * Builds a printable report from mail items. Each message's header and body become RTF text, held
 * as records in a list that serves as the report's data source, which is then printed or
 * previewed. A caller first switches on multi-message mode with AddGroupAndPageBreak, which adds
 * the grouping field, the bound rich-text control and a page break. AddHeader and AddMailItem then
 * append a header record and a body record per message and track the document name. Print and
 * ShowPreview name the document and hand it to the printing system, and ResetGrouping or
 * ResetDocument clear the records and message count so the report can be reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Control;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports.UI;
using log4net;
using App.Localization;
using Zaltenor.Toys;
using Zaltenor.Mail;
using Zaltenor.MV;
using Zaltenor.MV.Detail;
using Zaltenor.MV.Mail;
using Zaltenor.Export.Exporters;
using Localizer = Zaltenor.MV.Localizer;

namespace Licensing
{
	internal class MailPrintReport : XtraReport
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(CommandLineProcessor));

		///////////////////////////////////////////////////////////////////////////
		internal MailPrintReport(IContainer container)
		{
			// Registering with the container lets the container dispose this report along with its
			// other components.
			container.Add(this);
			InitializeComponent();
		}

		///////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// The report of the print action, for mails whose dates read in the given format (the one
		/// the mail manager set for the headers). The headers are written into the report's temp folder.
		/// </summary>
		internal MailPrintReport(string dateFormat)
		{
			// tempFilesPath is already set here, since field initializers run before the
			// constructor body.
			this.headerFolder = tempFilesPath;
			InitializeComponent();
			// The same list object stays bound, so records added to it later become part of the
			// data source without rebinding.
			DataSource = pathList;
		}

		///////////////////////////////////////////////////////////////////////////
		#region Events

		///////////////////////////////////////////////////////////////////////////
		private void PrintPreviewFormEx_Shown(object sender, EventArgs e)
		{
		    using (new Log())
			{
               var previewForm = (PrintPreviewFormEx)sender;
                // Whole-page view is set on both the printing system and the print control of the
                // preview form passed as sender.
                previewForm.PrintingSystem.ExecCommand(PrintingSystemCommand.ViewWholePage, new object[] { true });
                ((PrintControl)previewForm.PrintControl).ExecCommand(PrintingSystemCommand.ViewWholePage, new object[] { true });

            }
        } // PrintPreviewFormEx_Shown

		#endregion Events

		///////////////////////////////////////////////////////////////////////////
		#region Constants and Members

		///////////////////////////////////////////////////////////////////////////
		internal string DocumentName
		{
			get
			{
				return documentName;
			}
			set
			{
				documentName = value;
			}
		}

		/// <summary>
		/// Counts the messages added since the last reset. A value of 0 marks the first message,
		/// which decides the document name.
		/// </summary>
		int messages = 0;
		internal int ReportWidth = 800;
		/// <summary>
		/// Gate for AddHeader and AddMailItem: while it is false, both return without adding
		/// anything. AddGroupAndPageBreak sets it and ResetGrouping clears it.
		/// </summary>
		bool multipleMessages = false;
		string headerFolder;

		// the strings are paths to rtf files
		ArrayList pathList = new ArrayList();
		string tempFilesPath = TempFolder.CreateFolder();
		
		string documentName;
        #endregion Constants and Members

        ///////////////////////////////////////////////////////////////////////////
        #region Controls and Designer

        ///////////////////////////////////////////////////////////////////////////
        internal void AddBodyControl(string filename)
		{
			XRRichText xrText = new XRRichText();
			xrText.CanShrink = true;
			xrText.CanGrow = true;

			xrText.Font = new Font(FontFamily.GenericMonospace, xrText.Font.Size);

			xrText.LocationFloat = new DevExpress.Utils.PointFloat(0, 0);

			// The control fills the printable width less 4. For example, a page width of 850 with
			// margins of 100 and 50 gives 696. The height of 1 can grow to fit the content.
			float xrTextWidth = PageSize.Width - Margins.Left - Margins.Right - 4;

			xrText.SizeF = new SizeF(xrTextWidth, 1);
			xrText.TextAlignment = TextAlignment.TopLeft;
			// Each time this control is about to print, Show_BeforePrint flips the visibility of
			// the page break.
			xrText.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.Show_BeforePrint);
			MessageBand.Controls.Add(xrText);

			// Binds the control's Data property to the report's own data source (null here), using
			// the member named by the argument. AddGroupAndPageBreak passes "RTF".
			xrText.DataBindings.Add("Data", null, filename);
		} // AddBodyControl

		XRPageBreak pageBreakControl;

		///////////////////////////////////////////////////////////////////////////
		internal void AddGroupAndPageBreak()
		{
			using (new Log())
			{
				// This must run before mail is added, since AddHeader and AddMailItem do nothing
				// while the flag is false.
				this.multipleMessages = true;

				// Grouping on Data starts a new group whenever the Data value changes between
				// consecutive records.
				GroupField gf = new GroupField("Data");
				GroupHeaderBand.GroupFields.Add(gf);

				AddBodyControl("RTF");

				// Kept in a field so Show_BeforePrint can toggle it.
				pageBreakControl = new XRPageBreak();
				pageBreakControl.Name = "EmbeddedPageBreak";
				pageBreakControl.LocationF = new PointF(0f, 0f);
				MessageBand.Controls.Add(pageBreakControl);
			}
		} // AddGroupAndPageBreak

		///////////////////////////////////////////////////////////////////////////
		// When printing individual messages it is easier to not bother with headers
		// and footers and just treat each message as its own document.
		internal void ResetGrouping()
		{
			using (new Log())
			{
				// The document is created before the list is cleared, so it is built from the
				// records still queued. Unlike ResetDocument, this keeps the band's controls.
				this.CreateDocument();
				messages = 0;
				pathList.Clear();

				this.multipleMessages = false;
			}
		} // ResetGrouping

		#endregion Controls and Designer

		///////////////////////////////////////////////////////////////////////////
		#region Data generation methods

		///////////////////////////////////////////////////////////////////////////
		internal void ResetDocument()
		{
			using (new Log())
			{
                // Unlike ResetGrouping, this removes the body control and page break from the band
                // but leaves multipleMessages as it was.
                MessageBand.Controls.Clear();
                this.CreateDocument();

                messages = 0;
                pathList.Clear();
            }
        } // ResetDocument

        ///////////////////////////////////////////////////////////////////////////
        internal void AddHeader(MailHeader mailHeader)
		{
			using (new Log())
			{
                if (!multipleMessages)
				{
					return;
				}

				// The header is wrapped in a mail item only for the duration of AddMailItem; the
				// item is disposed once its records are queued.
				using (MessageMailItem mailItem = new MessageMailItem(mailHeader))
				{
					AddMailItem(mailItem);
				}
			}
		} // AddHeader

		///////////////////////////////////////////////////////////////////////////
		internal void AddMailItem(IMailItem data)
		{
            using (Log log = new Log())
            {
                if (!multipleMessages)
                {
                    return;
                }

                log.Info("Enter");
                string rtf = "RTF";

                log.Info("Generate header");
                // The header is first rendered to an HTML file, then converted to RTF through
                // GenerateRTFString.
                string headerFile = MailHTMLHeader.Save(data, MailHTMLConfiguration.Printable, headerFolder);

                rtf = GenerateRTFString(headerFile);

                // The paths list contains the RTF "Message" headers.
                pathList.Add(new Record(rtf));
                // Reset so the header text is not reused as the body.
                rtf = string.Empty;

                try
				{
					int attachCount = data.AttachmentCount;

					bool MHT = Helper.IsMHT(data);

					// Plain text is chosen when the setting forces it or the body is plain. MHT
					// sources always take the HTML branch below instead.
					if (((Zaltenor.MV.AppContext.Settings.UsePlainTextBody) || (data.BodyType == BodyType.PlainText)) && !MHT)
					{
                        log.Info("Generate plaintext body");
                        rtf = GeneratePlainTextRTF(data.BodyAsPlainText);
                    }
                    else if ((data.BodyType == BodyType.Html) || MHT)
                    {
                        log.Info("Generate body");

                        // The HTML body is written to a file so the rich-text control can load it
                        // from a path.
                        string tempFile = Path.Combine(TempFolder.CreateFolder(), "Detail.html");

                        if (MHT)
                        {
                            HtmlExporterHelper h = new HtmlExporterHelper();
                            // MHT content is converted from the header's source file path, not
                            // from the loaded body.
                            h.MHT2HTML(data.Header.SourcePath, tempFile);
                        }
                        else
                        {
                            data.SaveBody(tempFile);
                        }

                        rtf = GenerateRTFString(tempFile);
                    }
                    else if (data.BodyType == BodyType.Rtf)
                    {
                        log.Info("Generate RTF");
                        // RTF bodies are used as they are, without conversion.
                        rtf = data.Body;
                    }
                    else
                    {
                        Tracer.TraceLine("PrintingManager.GenerateData() - Invalid BodyFormat specified!");
                        // An unknown body type drops the queued header record and returns, so that
                        // message is not printed at all.
                        pathList.RemoveAt(pathList.Count - 1);
                        return;
                    }

					// If we're going to use "Filename" as the default document name we need the message count.
					if (messages == 0)
					{
						// The first message names the document: Exchange items use their subject
						// and others use the source file's name. Any later message replaces this
						// with the localized multi-message name, so after two messages the name is
						// that text.
						if (data.Header.SourceFormat == MailFileFormat.Exchange)
						{
							documentName = data.Header.Subject;
						}
						else
						{
							documentName = Path.GetFileName(data.Header.SourcePath);
						}
					}
					else
					{
						documentName = Localizer.PrintingManager_AddMail_Multiple_message_printing;
					}

					// Counted only when the body was produced; an exception above skips this line.
					messages++;
				}
				catch (Exception ex)
				{
					// Exceptions are traced and not rethrown, so one bad message does not stop the
					// rest from being added.
					Tracer.TraceException(ex, true, ErrorLevel.Error);
				}

				// Runs even after an exception, so the body record then holds the body's RTF, or
				// nothing when the body failed.
				pathList.Add(new Record(rtf));
			}
		} // AddMailItem

		///////////////////////////////////////////////////////////////////////////
		internal void Print(bool showDialog)
		{
			using (new Log())
			{
                // Without printers installed (V1.0, 2015-09-21) we get an unhandled
                // exception in the DevEx code, so just error out.
                if (PrinterSettings.InstalledPrinters.Count == 0)
				{
					NotifyBox.ShowWarning(Localizer.Action_PrintMail_DefaultPrinterIsAbsent);
					return;
				}

				// Keep the app responsive in case pass 1 is doing lot of work.
				Context.Yield();

				try
				{
					if (string.IsNullOrEmpty(documentName))
					{
						// An empty or null name falls back to the localized default title.
						PrintingSystem.Document.Name = Localizer.PrintingManager_Print_Message_printing;
					}
					else
					{
						PrintingSystem.Document.Name = documentName;
					}

					if (showDialog)
					{
						// With showDialog the user picks the printer; otherwise the report goes
						// straight to the printer named by the string table text.
						this.PrintDialog();
					}
					else
					{
						base.Print(StringTable.GetText44());
					}
				}
				catch (Exception ex)
				{
					// Printing errors are traced and swallowed, so the caller gets no exception.
					Tracer.TraceException(ex, true, ErrorLevel.Error);
				}
			}
		} // Print

		///////////////////////////////////////////////////////////////////////////
		internal void ShowPreview()
		{
			using (new Log())
			{
                // Keep the app responsive in case pass 1 is doing lot of work.
                Context.Yield();

				try
				{
					if (string.IsNullOrEmpty(documentName))
					{
						PrintingSystem.Document.Name = Localizer.PrintingManager_Print_Message_printing;
					}
					else
					{
						PrintingSystem.Document.Name = documentName;
					}

                    new ReportPrintTool(this, false);

                    PrintingSystemCommand[] hiddenCommands = new PrintingSystemCommand[] { PrintingSystemCommand.Save, PrintingSystemCommand.Parameters };
                    // Save and Parameters are hidden in every preview. Print and PrintDirect are
                    // hidden as well when no printer is installed, matching Print, which refuses
                    // to run in that case.
                    PrintingSystem.SetCommandVisibility(hiddenCommands, CommandVisibility.None);

                    if (PrinterSettings.InstalledPrinters.Count == 0)
                    {
                        hiddenCommands = new PrintingSystemCommand[] { PrintingSystemCommand.Print, PrintingSystemCommand.PrintDirect };
                        PrintingSystem.SetCommandVisibility(hiddenCommands, CommandVisibility.None);
                    }

                    this.ShowRibbonPreviewDialog();
                }
				catch (Exception ex)
				{
					Tracer.TraceException(ex, true, ErrorLevel.Error);
				}
			}
		} // ShowPreview

		#endregion Data generation methods

		///////////////////////////////////////////////////////////////////////////
		#region RTF string generation

		///////////////////////////////////////////////////////////////////////////
		// XRRichText control is a little unreliable with plain text, use it to generate RTF.
		private string GeneratePlainTextRTF(string body)
		{
			XRRichText xrText = new XRRichText();
			// Setting Text and reading Rtf back yields the body converted to RTF markup.
			xrText.Text = body;

			return xrText.Rtf;
		} // GeneratePlainTextRTF

		///////////////////////////////////////////////////////////////////////////
		// The XRRichText control can also load HTML files.
		private string GenerateRTFString(string path)
		{
			// Use this control to generate the RTF for the body.
			XRRichText xrText = new XRRichText();
			// The file is read as HTML, so both header files and body files must contain HTML.
			xrText.LoadFile(path, XRRichTextStreamType.HtmlText);

			string rtf = xrText.Rtf;

			return rtf;
		} // GenerateRTFString

		#endregion RTF string generation

		///////////////////////////////////////////////////////////////////////////
		#region Preview generation and event handlers

		///////////////////////////////////////////////////////////////////////////
		private void ReportHeader_MarginsChange(object sender, MarginsChangeEventArgs e)
		{
			using (new Log())
			{
				PrintingSystemBase printingSystem = sender as PrintingSystemBase;

				// Margins, paper and orientation are copied from the printing system that raised
				// the event, so the report's page size matches the user's page settings.
				Margins.Top = printingSystem.PageMargins.Top;
				Margins.Bottom = printingSystem.PageMargins.Bottom;
				Margins.Left = printingSystem.PageMargins.Left;
				Margins.Right = printingSystem.PageMargins.Right;

				PaperKind = printingSystem.PageSettings.PaperKind;
				PaperName = printingSystem.PageSettings.PaperName;
				Landscape = printingSystem.PageSettings.Landscape;

				foreach (XRControl ctl in MessageBand.Controls)
				{
					// Every control in the band is widened to the new printable width, keeping its
					// current height.
					float xrTextWidth = PageSize.Width - Margins.Left - Margins.Right - 4;
					ctl.SizeF = new SizeF(xrTextWidth, ctl.SizeF.Height);
				}

				// The document is rebuilt so the new layout takes effect.
				CreateDocument();
			}
		} // ReportHeader_MarginsChange

		///////////////////////////////////////////////////////////////////////////
		private void ReportHeader_BeforePrint(object sender, EventArgs e)
		{
			// Passes null event args; MarginsChange reads only the sender.
			ReportHeader_MarginsChange(sender, null);
		} // ReportHeader_BeforePrint

		///////////////////////////////////////////////////////////////////////////
		private void Show_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			// Flips on each call, so consecutive body prints alternate between showing and hiding
			// the single shared page break.
			pageBreakControl.Visible = !pageBreakControl.Visible;
		} // Show_BeforePrint

		#endregion Preview generation and event handlers

		///////////////////////////////////////////////////////////////////////////
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Detail band that holds the rich-text control and page break added at run time.
		/// </summary>
		private DevExpress.XtraReports.UI.DetailBand MessageBand;
		private DevExpress.XtraReports.UI.XRControlStyle xrControlStyle1;
		private DevExpress.XtraReports.UI.TopMarginBand PageHeader;
		private DevExpress.XtraReports.UI.BottomMarginBand PageFooter;
		/// <summary>
		/// Zero-height footer whose page break before every entry except the first starts each
		/// later group on a new page.
		/// </summary>
		private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter1;
		private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderBand;
	
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.MessageBand = new DevExpress.XtraReports.UI.DetailBand();
            this.xrControlStyle1 = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PageHeader = new DevExpress.XtraReports.UI.TopMarginBand();
            this.PageFooter = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.GroupFooter1 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupHeaderBand = new DevExpress.XtraReports.UI.GroupHeaderBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // MessageBand
            // 
            this.MessageBand.HeightF = 1F;
            this.MessageBand.Name = "MessageBand";
            this.MessageBand.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.MessageBand.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrControlStyle1
            // 
            this.xrControlStyle1.Name = "xrControlStyle1";
            this.xrControlStyle1.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // PageHeader
            // 
            this.PageHeader.HeightF = 50F;
            this.PageHeader.Name = "PageHeader";
            // 
            // PageFooter
            // 
            this.PageFooter.HeightF = 50F;
            this.PageFooter.Name = "PageFooter";
            // 
            // GroupFooter1
            // 
            this.GroupFooter1.HeightF = 0F;
            this.GroupFooter1.Name = "GroupFooter1";
            this.GroupFooter1.PageBreak = DevExpress.XtraReports.UI.PageBreak.BeforeBandExceptFirstEntry;
            // 
            // GroupHeaderBand
            // 
            this.GroupHeaderBand.HeightF = 1F;
            this.GroupHeaderBand.Name = "GroupHeaderBand";
            // 
            // MailPrintReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.MessageBand,
            this.PageFooter,
            this.GroupFooter1,
            this.GroupHeaderBand});
            this.Margins = new System.Drawing.Printing.Margins(100, 50, 50, 50);
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.xrControlStyle1});
            this.Version = "22.1";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion

    }
}
