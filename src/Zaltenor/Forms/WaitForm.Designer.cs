using System;
using DevExpress.XtraEditors;


namespace Zaltenor.Forms
{
	partial class WaitForm 
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.marqueeProgressBarControl1 = new DevExpress.XtraEditors.MarqueeProgressBarControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// marqueeProgressBarControl1
			// 
			this.marqueeProgressBarControl1.EditValue = 0;
			this.marqueeProgressBarControl1.Location = new System.Drawing.Point(82, 39);
			this.marqueeProgressBarControl1.Name = "marqueeProgressBarControl1";
			this.marqueeProgressBarControl1.Size = new System.Drawing.Size(338, 13);
			this.marqueeProgressBarControl1.TabIndex = 0;
			// 
			// labelControl1
			// 
			this.labelControl1.AutoEllipsis = true;
			this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelControl1.Location = new System.Drawing.Point(82, 12);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(338, 18);
			this.labelControl1.TabIndex = 1;
			this.labelControl1.Text = "labelControl1";
			// 
			// labelControl2
			// 
			this.labelControl2.AutoEllipsis = true;
			this.labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelControl2.Location = new System.Drawing.Point(82, 58);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(234, 20);
			this.labelControl2.TabIndex = 2;
			this.labelControl2.Text = "labelControl2";
			this.labelControl2.Visible = false;
			// 
			// simpleButton1
			// 
			this.simpleButton1.Location = new System.Drawing.Point(322, 58);
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Size = new System.Drawing.Size(98, 23);
			this.simpleButton1.TabIndex = 3;
			this.simpleButton1.Text = "simpleButton1";
			this.simpleButton1.Visible = false;
			this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
			// 
			// label1
			// 
			this.label1.Image = global::Zaltenor.Forms.Properties.Resources.WaitImage;
			this.label1.Location = new System.Drawing.Point(-64, -49);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(140, 130);
			this.label1.TabIndex = 4;
			// 
			// WaitForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(432, 93);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.simpleButton1);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.marqueeProgressBarControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "WaitForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "WaitFormCaption";
			((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private MarqueeProgressBarControl marqueeProgressBarControl1;
		private LabelControl labelControl1;
		private LabelControl labelControl2;
		private SimpleButton simpleButton1;
		private System.Windows.Forms.Label label1;
	}
}
