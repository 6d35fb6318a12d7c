/*
 * Shows a discounted upgrade order page in an embedded browser, hiding the browser behind a
 * waiting label until the page has finished loading. Load picks a service type and a license or
 * seat count and inserts them into a format string to build the address it navigates to. The first
 * completed document only triggers a member call on a page element. The next completion stops the
 * timer and shows the browser. If the 30-second timer fires first, the label switches to a
 * connection-failure message, and a Back key press cancels the navigation that follows it.
 */
namespace Zaltenor.MV.License
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// A form to present purchase with discount form.
	/// </summary>
	public class BuyWithDiscount : System.Windows.Forms.Form
	{
		private string fFormatURL = UiStrings.BW();
		/// <summary>
		/// Stays true until the first DocumentCompleted, so that event is told apart from the
		/// completion caused by the element invoke.
		/// </summary>
		private bool fIsFormLoad = true;
		/// <summary>
		/// Set by PreviewKeyDown and consumed by the next Navigating, which cancels that one
		/// navigation and resets the flag.
		/// </summary>
		private bool fIsBackKeyPressed;
		private int fLicensesCount;
		private int fFloatingSeatsCount;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.WebBrowser webBrowser1;
		private System.Windows.Forms.Label labelSorry;
		private System.Windows.Forms.Timer timerSorry;

		public BuyWithDiscount()
		{
			fLicensesCount = 1;
			fFloatingSeatsCount = 1;
			this.InitializeComponent();
		}

		public BuyWithDiscount(int licensesCount, int floatingSeatsCount)
		{
			fLicensesCount = licensesCount;
			fFloatingSeatsCount = floatingSeatsCount;
			this.InitializeComponent();
			webBrowser1.Dock = DockStyle.Fill;
			webBrowser1.Visible = false;
			labelSorry.Visible = true;
		}

		private void BuyWithDiscount_Load(object sender, EventArgs e)
		{
			webBrowser1.Visible = false;
			webBrowser1.ScriptErrorsSuppressed = true;
			webBrowser1.IsWebBrowserContextMenuEnabled = false;
			string serviceType = UiStrings.W();
			int licensesOrSeatsCount = 1;
			licensesOrSeatsCount = fLicensesCount;
			// Floating seats win when there are 5 or more: licenses 3, seats 5 gives the seat
			// service with count 5, while seats 4 gives the license service with count 3.
			if (fFloatingSeatsCount >= 5)
			{
				serviceType = UiStrings.Bw();
				licensesOrSeatsCount = fFloatingSeatsCount;
			}
			else
			{
				serviceType = UiStrings.BX();
				licensesOrSeatsCount = fLicensesCount;
			}

			// Counts below one are raised to one, so 0 or a negative count still gives 1 in the
			// address.
			if (licensesOrSeatsCount < 1) licensesOrSeatsCount = 1;

			// Started before navigating and stopped only on the second document completion, so a
			// slow or failed load leaves it running.
			timerSorry.Start();

			string url = string.Format(fFormatURL, serviceType, licensesOrSeatsCount);
			webBrowser1.Navigate(url);
		}

		private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			// The first page loaded only has an element invoked, which is expected to load another
			// document.
			if (fIsFormLoad)
			{
				fIsFormLoad = false;
				((WebBrowser)sender).Document.GetElementById(UiStrings.Bx()).InvokeMember(UiStrings.BY());
				return;
			}

			timerSorry.Stop();
			labelSorry.Visible = false;
			webBrowser1.Visible = true;
		}

		private void webBrowser1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Back)
			{
				fIsBackKeyPressed = true;
				return;
			}

			fIsBackKeyPressed = false;
		}

		private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			if (fIsBackKeyPressed)
			{
				e.Cancel = true;
				fIsBackKeyPressed = false;
			}
		}

		private void timerSorry_Tick(object sender, EventArgs e)
		{
			// The timer is not stopped here, so it keeps firing every 30 seconds with the same
			// text until the page completes.
			labelSorry.Text = MV.Localizer.BuyWithDiscount_timerSorry_Tick_Sorry__but_an_order_form_for_discounted_update_cannot_be_loaded__Please_check_your_internet_connection_and_or_firewall_settings;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuyWithDiscount));
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.labelSorry = new System.Windows.Forms.Label();
			this.timerSorry = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// webBrowser1
			// 
			this.webBrowser1.Location = new System.Drawing.Point(0, 0);
			this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser1.Name = UiStrings.By();
			this.webBrowser1.Size = new System.Drawing.Size(284, 37);
			this.webBrowser1.TabIndex = 0;
			this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
			this.webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
			this.webBrowser1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowser1_PreviewKeyDown);
			// 
			// labelSorry
			// 
			this.labelSorry.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelSorry.Font = new System.Drawing.Font(UiStrings.BZ(), 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelSorry.Location = new System.Drawing.Point(0, 0);
			this.labelSorry.Name = UiStrings.Bz();
			this.labelSorry.Size = new System.Drawing.Size(434, 691);
			this.labelSorry.TabIndex = 1;
			this.labelSorry.Text = UiStrings.bA();
			this.labelSorry.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// timerSorry
			// 
			this.timerSorry.Interval = 30000;
			this.timerSorry.Tick += new System.EventHandler(this.timerSorry_Tick);
			// 
			// BuyWithDiscount
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(434, 691);
			this.Controls.Add(this.labelSorry);
			this.Controls.Add(this.webBrowser1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = UiStrings.bB();
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = UiStrings.bb();
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.BuyWithDiscount_Load);
			this.ResumeLayout(false);
		}
	}
}
