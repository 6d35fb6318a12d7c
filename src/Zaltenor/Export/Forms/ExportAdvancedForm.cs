/*
 * A dialog that places a given control above a row of buttons: help and debug on the left (both
 * hidden by default) and OK and Cancel on the right. Each button passes its action on to the
 * control when the control implements INotifiedControl. One ShowUserControl overload shows the
 * form as a modal dialog. The other shows it modeless and restores the last saved position and
 * size. Those bounds are saved in static fields when resizing ends and when the form closes, so
 * every instance in the process shares them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Zaltenor.Export.Forms
{
	public class ExportAdvancedForm : Zaltenor.Forms.BaseForm
	{
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnQuestion;
		private DevExpress.XtraEditors.SimpleButton btnDebug;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Control _userControl;
		private bool fullScreen = false;
		private SplitContainerNoPaint splitContainer1;
		private SplitContainerNoPaint splitContainer2;


		/// <summary>
		/// All four fields are zero until the first SavePosition, and the modeless overload takes
		/// four zeros to mean there is no saved layout.
		/// </summary>
		static int PositionX;
		static int PositionY;
		static int FormWidth;
		static int FormHeight;
		
		public ExportAdvancedForm(Control uctrl, bool fullScreen = false)
		{
			InitializeComponent();
			
			_userControl = uctrl;

			ShowInTaskbar = true;
			ShowIcon = false;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;  
			StartPosition = FormStartPosition.CenterParent;

			this.fullScreen = fullScreen;
		}

		/// <summary>
		/// Creates dialog containing the controll with buttons "OK" and "Cancel".
		/// </summary>
		/// <param name="uctrl">User control will be place to the dialog.</param>
		/// <param name="caption">Dialog's caption.</param>
		/// <returns>The result of user control edition.</returns>
		static public DialogResult ShowUserControl(UserControl uctrl, string caption, IWin32Window owner, string okString, string cancelString, int width=-1, int height=-1)
		{
			// The using block disposes the form once ShowDialog returns.
			using (ExportAdvancedForm form = new ExportAdvancedForm(uctrl))
			{
				// The size is applied only when both values are given. With the default of -1, the
				// control keeps its own size, and Load then sizes the form from it.
				if (width != -1 && height != -1)
					uctrl.Size = new Size(width, height);

				// An empty text hides the button, and Cancel below works the same way. The
				// DialogResult values set in InitializeComponent make either button close the
				// modal dialog.
				if (!string.IsNullOrEmpty(okString))
					form.btnOK.Text = okString;
				else
					form.btnOK.Visible = false;

				if (!string.IsNullOrEmpty(cancelString))
					form.btnCancel.Text = cancelString;
				else
					form.btnCancel.Visible = false;

				uctrl.Text = caption;
				form.Text = caption;

				// CenterToScreen overrides the CenterParent start position set in the constructor.
				form.CenterToScreen();
				return form.ShowDialog(owner);
			}
		}

		static public void ShowUserControl(UserControl uctrl, string caption, IWin32Window owner, string okString, string cancelString, FormBorderStyle borderStyle, bool fullScreen=false)
		{
			// When nothing has been saved yet, the form opens maximized.
			if (PositionX == 0 && PositionY == 0 && FormWidth == 0 && FormHeight == 0)
				fullScreen = true;

			ExportAdvancedForm form = new ExportAdvancedForm(uctrl, fullScreen);

			form.FormBorderStyle = borderStyle;


			if (!string.IsNullOrEmpty(okString))
				form.btnOK.Text = okString;
			else
				form.btnOK.Visible = false;

			if (!string.IsNullOrEmpty(cancelString))
				form.btnCancel.Text = cancelString;
			else
				form.btnCancel.Visible = false;

			uctrl.Text = caption;
			form.Text = caption;

			// Show raises Load, which sets Size and MinimumSize from the control. The saved bounds
			// are therefore applied after Show so that Load does not overwrite them. The form
			// stays fully transparent until then, so the move cannot be seen.
			form.Opacity = 0;
			form.Show();

			if (!fullScreen)
			{
				form.Left = PositionX;
				form.Top = PositionY;
				form.Width = FormWidth;
				form.Height = FormHeight;
			}

			form.Opacity = 1;
		}

		void ExportAdvancedForm_Load(object sender, EventArgs e)
		{
			_userControl.Dock = DockStyle.Fill;
			_userControl.TabIndex = 0;
			_userControl.TabStop = true;
			

			if (fullScreen)
			{
				WindowState = FormWindowState.Maximized;
			}
			else
			{
				// The form's extra space is its size minus Panel1's size, which is used to fit the
				// form around the control. For example, a 387x236 form with a 371x152 Panel1 gives
				// 16x84, so a 400x300 control makes the form 416x384, and that size also becomes
				// its minimum.
				Int32 formEmptySpace = this.Size.Width - this.splitContainer1.Panel1.Width;
				Int32 formEmptySpaceH = this.Size.Height - this.splitContainer1.Panel1.Height;

				Size newFormSize = new Size(_userControl.Size.Width + formEmptySpace, _userControl.Size.Height + formEmptySpaceH);
				this.Size = newFormSize;
				MinimumSize = newFormSize;
			}


			// The control is added only after its size has been read. Once added with Dock Fill,
			// it takes Panel1's size instead.
			splitContainer1.Panel1.Controls.Add(_userControl);

			Zaltenor.Forms.INotifiedControl nctrl = _userControl as Zaltenor.Forms.INotifiedControl;
			// Deploy is called only after the control has been placed in the form.
			if (nctrl != null)
				nctrl.Deploy();
		}

		protected override void _UpdateLocalization()
		{
		}

		#region Event handlers

		private void btnOK_Click(object sender, EventArgs e)
		{
			Zaltenor.Forms.INotifiedControl nctrl = _userControl as Zaltenor.Forms.INotifiedControl;
			if (nctrl != null)
				nctrl.AcceptChanges();
		}
		private void btnCancel_Click(object sender, EventArgs e)
		{
			Zaltenor.Forms.INotifiedControl nctrl = _userControl as Zaltenor.Forms.INotifiedControl;
			if (nctrl != null)
				nctrl.RejectChanges();
		}
		private void btnQuestion_Click(object sender, EventArgs e)
		{
			Zaltenor.Forms.INotifiedControl nctrl = _userControl as Zaltenor.Forms.INotifiedControl;
			if (nctrl != null)
				nctrl.Help();
		}
		private void btnDebug_Click(object sender, EventArgs e)
		{
			Zaltenor.Forms.INotifiedControl nctrl = _userControl as Zaltenor.Forms.INotifiedControl;
			if (nctrl != null)
				nctrl.DEBUG();
		}
		#endregion

		private void SaveLayout()
		{
		}

		private bool LoadLayout()
		{
			return false;
		}

		private void ExportAdvancedForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			bool cancel = false;

			// Closing is cancelled while an ILoader control reports that it has not loaded. Once
			// it has loaded, the hosted control is disposed as the form closes, even though the
			// caller passed it in.
			if (_userControl != null && _userControl is ILoader)
			{
				if (!(_userControl as ILoader).Loaded)
				{
					cancel = true;
				}
				else
				{
					_userControl.Dispose();
				}
			}
	
			e.Cancel = cancel;
		}

		private void SavePosition()
		{
			PositionX = this.Left;
			PositionY = this.Top;
			FormWidth = this.Width;
			FormHeight = this.Height;
		}

		private void ExportAdvancedForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			SavePosition();
		}

		private void ExportAdvancedForm_ResizeEnd(object sender, EventArgs e)
		{
			SavePosition();
		}

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			this.splitContainer1 = new Zaltenor.Export.Forms.SplitContainerNoPaint();
			this.splitContainer2 = new Zaltenor.Export.Forms.SplitContainerNoPaint();
			this.btnDebug = new DevExpress.XtraEditors.SimpleButton();
			this.btnQuestion = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.splitContainer1.Panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer1.Size = new System.Drawing.Size(371, 197);
			this.splitContainer1.SplitterDistance = 152;
			this.splitContainer1.TabIndex = 0;
			this.splitContainer1.TabStop = false;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer2.IsSplitterFixed = true;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.btnDebug);
			this.splitContainer2.Panel1.Controls.Add(this.btnQuestion);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.btnCancel);
			this.splitContainer2.Panel2.Controls.Add(this.btnOK);
			this.splitContainer2.Size = new System.Drawing.Size(371, 41);
			this.splitContainer2.SplitterDistance = 178;
			this.splitContainer2.TabIndex = 0;
			this.splitContainer2.TabStop = false;
			// 
			// btnDebug
			// 
			this.btnDebug.Location = new System.Drawing.Point(45, 6);
			this.btnDebug.Name = "btnDebug";
			this.btnDebug.Size = new System.Drawing.Size(60, 23);
			this.btnDebug.TabIndex = 4;
			this.btnDebug.Text = "DEBUG";
			this.btnDebug.Visible = false;
			this.btnDebug.Click += new System.EventHandler(this.btnDebug_Click);
			// 
			// btnQuestion
			// 
			this.btnQuestion.Location = new System.Drawing.Point(12, 6);
			this.btnQuestion.Name = "btnQuestion";
			this.btnQuestion.Size = new System.Drawing.Size(27, 23);
			this.btnQuestion.TabIndex = 3;
			this.btnQuestion.Text = "?";
			this.btnQuestion.Visible = false;
			this.btnQuestion.Click += new System.EventHandler(this.btnQuestion_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(102, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "_Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(21, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "_OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ExportAdvancedForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(371, 197);
			this.Controls.Add(this.splitContainer1);
			this.Name = "ExportAdvancedForm";
			this.Text = "_ExportAdvancedForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportAdvancedForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ExportAdvancedForm_FormClosed);
			this.Load += new System.EventHandler(this.ExportAdvancedForm_Load);
			this.ResizeEnd += new System.EventHandler(this.ExportAdvancedForm_ResizeEnd);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
		
	/// <summary>
	/// A SplitContainer whose OnPaint does nothing. It skips its own drawing and, because the base
	/// method is not called, it never raises its Paint event.
	/// </summary>
	class SplitContainerNoPaint : SplitContainer
	{
		protected override void OnPaint(PaintEventArgs e)
		{
		}
	}
}
