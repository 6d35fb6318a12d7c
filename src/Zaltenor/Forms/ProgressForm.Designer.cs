using System;
using DevExpress.XtraEditors;

using Zaltenor.Toys;

namespace Zaltenor.Forms
{
	partial class ProgressForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Zaltenor.Forms.ProgressForm));
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.label1 = new System.Windows.Forms.Label();
			this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
			((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
			this.SuspendLayout();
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
			this.labelControl2.Size = new System.Drawing.Size(370, 20);
			this.labelControl2.TabIndex = 2;
			this.labelControl2.Text = "labelControl2";
			this.labelControl2.Visible = false;
			// 
			// simpleButton1
			// 
			this.simpleButton1.Location = new System.Drawing.Point(458, 57);
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Size = new System.Drawing.Size(98, 23);
			this.simpleButton1.TabIndex = 3;
			this.simpleButton1.Text = "simpleButton1";
			this.simpleButton1.Visible = false;
			this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
			// 
			// label1
			// 
			this.label1.Image = global::Zaltenor.Forms.Properties.Resources.ProgressImage;
			this.label1.Location = new System.Drawing.Point(-44, -46);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 130);
			this.label1.TabIndex = 4;
			// 
			// progressBarControl1
			// 
			this.progressBarControl1.Location = new System.Drawing.Point(83, 39);
			this.progressBarControl1.Name = "progressBarControl1";
			this.progressBarControl1.Size = new System.Drawing.Size(473, 13);
			this.progressBarControl1.TabIndex = 7;
			// 
			// ProgressForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(568, 93);
			this.Controls.Add(this.progressBarControl1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.simpleButton1);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.labelControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ProgressForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ProgressFormCaption";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProgressForm_FormClosed);
			this.Load += new System.EventHandler(this.ProgressForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private LabelControl labelControl1;
		private LabelControl labelControl2;
		private SimpleButton simpleButton1;
		private System.Windows.Forms.Label label1;
		private ProgressBarControl progressBarControl1;
	}
}
