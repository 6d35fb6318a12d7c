/*
 * Builds a printable report of mail messages, then prints or previews it. Begin adds one bound
 * rich-text control and a page break to the detail band. Each AddMail or AddMailHeader then
 * appends two rows, the header as RTF and the body as RTF. End generates the document and resets
 * the collected state. Print and PrintPreview name the document from the messages added, and page
 * setup changes resize the controls and regenerate it.
 */
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;

using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraPrinting;

using Zaltenor.Toys;
using Zaltenor.Mail;

using log4net;

namespace Zaltenor.MV.Detail
{
	public class PrintingManager : DevExpress.XtraReports.UI.XtraReport
    {
		public int DefaultEmfWidth = 800;

		private bool _allowChange = false;
		private string _docName;
		private string _tempFolder = TempFolder.CreateFolder();
		private int mailCounter = 0;
		private string dateFormat;

		#region Statics

		private static readonly ILog Log
			= LogManager.GetLogger(typeof(CommandLineProcessor));

		#endregion // Statics

		/// <summary>
		/// Rows for the report, two per message with the header first and then the body; Clear and
		/// End empty it.
		/// </summary>
		ArrayList listDataSource = new ArrayList();

		#region Methods

		public PrintingManager()
		{
			InitializeComponent();
		}

		public PrintingManager(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Opens the page setup dialog as soon as the preview form loads.
		/// </summary>
		private void PreviewFormEx_Load(object sender, System.EventArgs e)
		{
			using var log = new Log("PrintingManager.PreviewFormEx_Load()");
			PrintPreviewFormEx preview = (PrintPreviewFormEx)sender;
			preview.PrintingSystem.ExecCommand(PrintingSystemCommand.PageSetup, new object[] { true });
			preview.PrintControl.ExecCommand(PrintingSystemCommand.PageSetup, new object[] { true });
		}

		public string DocumentName
		{
			get { return _docName; }
			set { _docName = value; }
		}

		/// <summary>
		/// Removes the detail controls before regenerating, so Begin must run again before new
		/// messages are added.
		/// </summary>
		public void Clear()
		{
			using var log = new Log("PrintingManager.Clear()");
			Detail.Controls.Clear();
			CreateDocument();
			this.mailCounter = 0;
			this.listDataSource.Clear();
		}


		/// <summary>
		/// Must be called before messages are added; before it, and again after End, AddMail and
		/// AddMailHeader ignore their input. Each call adds another group field and another set of
		/// detail controls.
		/// </summary>
		public void Begin()
		{
			using var log = new Log("PrintingManager.Begin()");
			_allowChange = true;

			GroupField groupField1 = new GroupField("ID");
			this.groupHeader.GroupFields.Add(groupField1);

			AddBoundLabel("Data");
			xrPageBreak = new DevExpress.XtraReports.UI.XRPageBreak();
			xrPageBreak.Name = "PageBreak1";
			xrPageBreak.LocationF = new System.Drawing.PointF(0f, 0f);
			// The page break follows the rich text in the band, and Label_BeforePrint toggles it
			// so it only takes effect on every second row.
			Detail.Controls.Add(xrPageBreak);
		}

		public void End()
		{
			using var log = new Log("PrintingManager.End()");
			// Generates the document from the rows collected since Begin, then resets the counter
			// and rows so the next Begin starts from nothing.
			this.DataSource = new ArrayList(listDataSource);
			CreateDocument();
			this.mailCounter = 0;
			this.listDataSource.Clear();
			_allowChange = false;
		}

		public void AddMailHeader(MailHeader header)
		{
			using var log = new Log("PrintingManager.AddMailHeader()");
			if (!_allowChange)
			{
				return;
			}

			// Headers must be MailLink instances, and the loaded mail is disposed right after its
			// rows are added.
			using (MailItem mail = AppContext.MailManager.LoadMail((MailLink)header))
			{
				AddMail(mail);
			}
		}

		public void AddMail(MailItem mail)
		{
			using var log = new Log("PrintingManager.AddMail()");
			if (!_allowChange)
			{
				return;
			}

			log.Info($"Prepare print objects");

			string bodyText = "";

			log.Info($"Prepare header");
			// The header row is added before the body is prepared, so it is present even when body
			// preparation fails.
			string contents = MailHTMLHeader.Save(mail, MailHTMLConfiguration.Printable, dateFormat);
			bodyText = _AddPartHtmlFile(contents);

			listDataSource.Add(new Record(
				bodyText
				));
			bodyText = "";

			try
			{
				int attachmentCount = mail.AttachmentCount;
				bool isMHT = Zaltenor.Mail.Helper.IsMHT(mail);

				// Plain text is used when the setting asks for it or the body is text, except for
				// MHT sources, which always take the HTML path.
				if ((AppContext.Settings.UsePlainTextBody || mail.BodyType == BodyType.Text) && !isMHT)
				{
					log.Info($"Prepare text body");
					bodyText = _AddPartTxt(mail.BodyAsPlainText);
				}
				else if (mail.BodyType == BodyType.Html ||
					isMHT)
				{
					log.Info($"Prepare html body");
					// The HTML goes into a file because _AddPartHtmlFile loads HTML from a path.
					string htmlPath = Path.Combine(Zaltenor.Toys.TempFolder.CreateFolder(), "body.html");
					if (isMHT)
					{
						new Zaltenor.Export.Exporters.HtmlExporterHelper()
							.MHT2HTML(((MailLink)mail.Header).SourcePath, htmlPath);
					}
					else
					{
						mail.SaveBody(htmlPath);
					}

					bodyText = _AddPartHtmlFile(htmlPath);
				}
				else if (mail.BodyType == BodyType.Rtf)
				{
					log.Info($"Prepare rtf body");
					bodyText = mail.Body;
				}
				else
				{ // ??? Unknown body type
					Tracer.TraceLine("Unknown body type");
					listDataSource.Add(new Record(
						bodyText));
					return;
				}

				// update docName
				if (mailCounter == 0)
				{
					// The first message names the document, a PST message by its subject and any
					// other by its source file name. A second message replaces that with the
					// generic multiple-message name.
					if (((MailLink)mail.Header).SourceFormat == MailFileFormat.PST)
					{
						_docName = mail.Header.Subject;
					}
					else
					{
						_docName = Path.GetFileName(((MailLink)mail.Header).SourcePath);
					}
				}
				else
				{
					_docName = Localizer.PrintingManager_AddMail_Multiple_message_printing;
				}
				// Only messages whose body was prepared without an exception or early return are
				// counted.
				++mailCounter;
			}
			catch (System.Exception ex)
			{
				Tracer.TraceException(ex);
			}

			listDataSource.Add(new Record(
				bodyText));
		}

		/// <summary>
		/// print_dialog true shows the printer dialog, and false prints straight away. With no
		/// printer installed it only shows a warning, and errors are traced rather than thrown.
		/// </summary>
		public void Print(bool print_dialog)
		{
			using var log = new Log("PrintingManager.Print()");
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				NotifyBox.ShowWarning(Localizer.Action_PrintMail_DefaultPrinterIsAbsent);
				return;
			}

			Context.Yield();

			try
			{
				// update doc name
				if (string.IsNullOrEmpty(_docName))
				{ // empty ???
					PrintingSystem.Document.Name = Localizer.PrintingManager_Print_Message_printing;
				}
				else
				{
					PrintingSystem.Document.Name = _docName;
				}

				if (print_dialog)
				{
					this.PrintDialog();
				}
				else
				{
					this.Print("");
				}
			}
			catch (System.Exception ex)
			{
				Tracer.TraceException(ex);
			}
		}

		/// <summary>
		/// Shows the ribbon preview with direct print and RTF export hidden. When no printer is
		/// installed, page setup and print are hidden as well.
		/// </summary>
		public void PrintPreview()
		{
			using var log = new Log("PrintingManager.PrintPreview()");
			Context.Yield();

			try
			{
				// update doc name
				if (string.IsNullOrEmpty(_docName))
				{ // empty ???
					PrintingSystem.Document.Name = Localizer.PrintingManager_Print_Message_printing;
				}
				else
				{
					PrintingSystem.Document.Name = _docName;
				}

				ReportPrintTool tool = new ReportPrintTool(this, false);

				var commands = new PrintingSystemCommand[]
				{
					PrintingSystemCommand.PrintDirect, PrintingSystemCommand.ExportRtf
				};

				PrintingSystem.SetCommandVisibility(commands, CommandVisibility.None);

				if (PrinterSettings.InstalledPrinters.Count == 0)
				{
					commands = new PrintingSystemCommand[]
					{
						PrintingSystemCommand.PageSetup, PrintingSystemCommand.Print
					};

					PrintingSystem.SetCommandVisibility(commands, CommandVisibility.None);
				}

				this.ShowRibbonPreviewDialog();
			}
			catch (System.Exception ex)
			{
				Tracer.TraceException(ex);
			}
		}

		/// <summary>
		/// Assigns plain text to a rich-text control and reads it back as RTF, so text bodies bind
		/// the same way as the other rows.
		/// </summary>
		private string _AddPartTxt(string text)
		{
			XRRichText xr_text = new XRRichText();
			xr_text.Text = text;


			return xr_text.Rtf;
		}

		private string _AddPartHtmlFile(string htmlPath)
		{
			XRRichText xr_text = new XRRichText();
			xr_text.LoadFile(htmlPath, XRRichTextStreamType.HtmlText);

			return xr_text.Rtf;
		}

		#endregion // Methods


		#region Event Handlers

		DevExpress.XtraReports.UI.XRPageBreak xrPageBreak;

		/// <summary>
		/// Adds a monospace rich-text control that can grow and shrink, with its Rtf bound to the
		/// named data member of each row. Its width fills the printable area minus 4: a page 850
		/// wide with margins of 100 and 50 gives 696.
		/// </summary>
		public void AddBoundLabel(string bindingMember)
		{
			XRRichText xr_text = new XRRichText();
			xr_text.CanShrink = true;
			xr_text.CanGrow = true;
			xr_text.Font = new Font(FontFamily.GenericMonospace, xr_text.Font.Size);

			xr_text.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);

			float newWidth = this.PageSize.Width - this.Margins.Left - this.Margins.Right - 4;
			xr_text.SizeF = new System.Drawing.SizeF(newWidth, 1f);

			xr_text.TextAlignment = TextAlignment.TopLeft;
			xr_text.BeforePrint += new PrintEventHandler(Label_BeforePrint);

			Detail.Controls.Add(xr_text);
			xr_text.DataBindings.Add("Rtf", null, bindingMember);
		}

		/// <summary>
		/// Copies margins, paper and orientation from the printing system, refits every detail
		/// control to the new printable width, and regenerates the document so the change shows.
		/// </summary>
		private void _ChangeReportSettings(PrintingSystemBase ps)
		{
			using var log = new Log("PrintingManager._ChangeReportSettings()");
			Margins.Top = ps.PageMargins.Top;
			Margins.Bottom = ps.PageMargins.Bottom;
			Margins.Left = ps.PageMargins.Left;
			Margins.Right = ps.PageMargins.Right;

			PaperKind = ps.PageSettings.PaperKind;
			PaperName = ps.PageSettings.PaperName;
			Landscape = ps.PageSettings.Landscape;

			foreach (XRControl xr_control in this.Detail.Controls)
			{
				float newWidth = base.PageSize.Width - base.Margins.Left - base.Margins.Right - 4;
				xr_control.SizeF = new System.Drawing.SizeF(newWidth, xr_control.SizeF.Height);
			}

			CreateDocument();
		}

		private void _PrintingSystem_AfterMarginsChange(object sender, DevExpress.XtraPrinting.MarginsChangeEventArgs e)
		{
			_ChangeReportSettings(sender as PrintingSystemBase);
		}

		private void _PrintingSystem_PageSettingsChanged(object sender, System.EventArgs e)
		{
			_ChangeReportSettings(sender as PrintingSystemBase);
		}

		/// <summary>
		/// Runs before each row's rich text prints. The break starts visible, so the header row
		/// hides it and the body row shows it again, which gives one page per message.
		/// </summary>
		private void Label_BeforePrint(object sender, PrintEventArgs e)
		{
			xrPageBreak.Visible = !xrPageBreak.Visible;
		}

		#endregion // Event Handlers

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraReports.UI.DetailBand Detail;
		private DevExpress.XtraReports.UI.XRControlStyle xrControlStyle1;
		private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
		private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
		private DevExpress.XtraReports.UI.GroupFooterBand groupFooter;
		private DevExpress.XtraReports.UI.GroupHeaderBand groupHeader;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: 50-unit top and bottom margin bands, a 1-unit detail band, and report
		/// margins of 100 on the left and 50 on the right, top and bottom.
		/// </summary>
		private void InitializeComponent()
		{
			this.Detail = new DevExpress.XtraReports.UI.DetailBand();
			this.xrControlStyle1 = new DevExpress.XtraReports.UI.XRControlStyle();
			this.topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
			this.bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
			this.groupFooter = new DevExpress.XtraReports.UI.GroupFooterBand();
			this.groupHeader = new DevExpress.XtraReports.UI.GroupHeaderBand();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.HeightF = 1f;
			this.Detail.Name = "Detail";
			this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// xrControlStyle1
			// 
			this.xrControlStyle1.Name = "xrControlStyle1";
			this.xrControlStyle1.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			// 
			// topMarginBand1
			// 
			this.topMarginBand1.HeightF = 50f;
			this.topMarginBand1.Name = "topMarginBand1";
			// 
			// bottomMarginBand1
			// 
			this.bottomMarginBand1.HeightF = 50f;
			this.bottomMarginBand1.Name = "bottomMarginBand1";
			// 
			// groupFooter
			// 
			this.groupFooter.HeightF = 0f;
			this.groupFooter.Name = "groupFooter";
			this.groupFooter.PageBreak = DevExpress.XtraReports.UI.PageBreak.BeforeBandExceptFirstEntry;
			// 
			// groupHeader
			// 
			this.groupHeader.HeightF = 1f;
			this.groupHeader.Name = "groupHeader";
			// 
			// PrintingManager
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.topMarginBand1,
            this.Detail,
            this.bottomMarginBand1,
            this.groupFooter,
            this.groupHeader});
			this.Margins = new System.Drawing.Printing.Margins(100, 50, 50, 50);
			this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.xrControlStyle1});
			this.Version = "12.2";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}

		#endregion // Component Designer generated code
	}
}
