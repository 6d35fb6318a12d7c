/*
 * Shows each mail item in its own window with a WebView2 browser, and keeps a static map from the
 * item's string form to its open window. DisplayEmail brings an existing window to the front or
 * creates a new one. On load the browser is initialized through WebViewSettingsProvider, and when
 * the window is shown it navigates to the address the formatter builds. Closing the window removes
 * its map entry, so the item can be opened again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaltenor.Forms;
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using Zaltenor.Toys;

using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;

using App.Localization;

namespace Zaltenor.MV.Ribbon
{
	public class MailFormInNewWindowEx : BaseForm, IMailDisplayForm
	{
		/// <summary>
		/// Created on the first DisplayEmail call; keys come from item.ToString(), so two items
		/// that format alike share one window.
		/// </summary>
		public static Dictionary<string, MailFormInNewWindowEx> _forms;

		private System.ComponentModel.IContainer components = null;

		private MailHTMLFormatter _message;
		private IMailItem _mail;

		private string _tempFolder;

		private WebViewActionsHandler _actionHandler;

		private WebView2 _preview;

		public IMailItem MailItem
		{
			get
			{
				return _mail;
			}
			set
			{
				_mail = value;
			}
		}

		public WebView2 WebView2
		{
			get { return _preview; }
		}

		public new IContainer Components
		{
			get { return components; }
			set { components = value; }
		}

		public void DisplayMailItem(IMailItem mail, Form owner)
		{
			_mail = mail;
			this.Text = mail.Header.Subject;
			Show(owner);
		}

		public MailFormInNewWindowEx() : base()
		{
			InitializeComponent();
			Components = new System.ComponentModel.Container();
			_actionHandler = new WebViewActionsHandler(this);
			_message = new MailHTMLFormatter();
		}

		protected override async void OnLoad(System.EventArgs e)
		{
			// OnLoad is async void, so base.OnLoad and the later OnShown can run before
			// initialization finishes, which is why OnShown checks CoreWebView2.
			await WebViewSettingsProvider.Initialize(_preview);
			base.OnLoad(e);
		}

		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown(e);
			string url = MailHTMLFormatter.FormatMessage(_mail, AppContext.Settings.UsePlainTextBody, AppContext.Settings.DateFormat, AppContext.Settings.FontFamilyName);
			// When no core exists yet, Source is set instead, and the control navigates to it once
			// it has a core.
			if (_preview.CoreWebView2 == null)
			{
				_preview.Source = new Uri(url);
				return;
			}
			_preview.CoreWebView2.Navigate(url);
		}

		public static void DisplayEmail(IMailItem item, Form owner)
		{
			if (_forms == null)
			{
				_forms = new Dictionary<string, MailFormInNewWindowEx>();
			}
			if (_forms.ContainsKey(item.ToString()))
			{
				_forms[item.ToString()].BringToFront();
			}
			else
			{
				MailFormInNewWindowEx w = new MailFormInNewWindowEx
				{

				};
				w.DisplayMailItem(item, owner);
				_forms.Add(item.ToString(), w);
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			if (_forms.ContainsKey(_mail.ToString()))
				_forms.Remove(_mail.ToString());
			base.OnClosed(e);
		}

		void OnMessage(object sender, CoreWebView2WebMessageReceivedEventArgs e)
		{
			_actionHandler.HandleMessage(sender, e);
		}

		void OnLoaded(object sender, CoreWebView2NavigationCompletedEventArgs e)
		{
			// Deletes the temporary folder once navigation completes, then clears the field so
			// later navigations skip the cleanup.
			if (!string.IsNullOrEmpty(_tempFolder))
			{
				TempFolder.CleanUp(_tempFolder);
				_tempFolder = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Designer generated code

		private void InitializeComponent()
		{
			this._preview = new Microsoft.Web.WebView2.WinForms.WebView2();
			((System.ComponentModel.ISupportInitialize)(this._preview)).BeginInit();
			this.SuspendLayout();
			// 
			// _preview
			// 
			this._preview.CreationProperties = null;
			this._preview.DefaultBackgroundColor = System.Drawing.Color.White;
			this._preview.Dock = System.Windows.Forms.DockStyle.Fill;
			this._preview.Location = new System.Drawing.Point(0, 0);
			this._preview.Name = StringTable.GetText1873();
			this._preview.Size = new System.Drawing.Size(800, 450);
			this._preview.TabIndex = 0;
			this._preview.ZoomFactor = 1D;
			this._preview.NavigationCompleted += this.OnLoaded;
			this._preview.WebMessageReceived += this.OnMessage;
			// 
			// MailFormInNewWindowEx
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.Controls.Add(this._preview);
			this.Name = StringTable.GetText1874();
			this.Text = StringTable.GetText1874();
			((System.ComponentModel.ISupportInitialize)(this._preview)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
