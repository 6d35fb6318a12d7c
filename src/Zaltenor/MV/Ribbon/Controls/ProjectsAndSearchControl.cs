using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Drawing;
using DevExpress.XtraEditors;
using MailIndexer.UI;

namespace Zaltenor.MV.Ribbon.Controls
{
	public class ProjectsAndSearchControl : UserControl
	{
		private IndexingProjectsTreeDevX indexingProjectsTree;

		private QueryForm queryForm;

		private bool advancedSearchActive;

		private IContainer components;

		private SplitContainerControl splitContainer;

		private Panel searchHeaderPanel;

		private SimpleButton closeSearchButton;

		private LabelControl searchTitleLabel;

		private Panel projectsHeaderPanel;

		private LabelControl projectsTitleLabel;

		public event EventHandler FormHidden;

		public event EventHandler SearchActivated;

		public string IndexingProjectsTreeControlTitle
		{
			get
			{
				return projectsTitleLabel.Text;
			}
			set
			{
				projectsTitleLabel.Text = value;
			}
		}

		public string SearchControlTitle
		{
			get
			{
				return searchTitleLabel.Text;
			}
			set
			{
				searchTitleLabel.Text = value;
			}
		}

		public QueryForm SearchControl
		{
			get
			{
				return queryForm;
			}
			set
			{
				queryForm = value;
				AttachChildControls();
			}
		}

		public IndexingProjectsTreeDevX IndexingProjectsTreeControl
		{
			get
			{
				return indexingProjectsTree;
			}
			set
			{
				indexingProjectsTree = value;
				AttachChildControls();
			}
		}

		public bool AdvacedSearchActive
		{
			get
			{
				return advancedSearchActive;
			}
			set
			{
				advancedSearchActive = value;
			}
		}

		public ProjectsAndSearchControl()
		{
			InitializeComponent();
		}

		private void AttachChildControls()
		{
			if (queryForm != null)
			{
				splitContainer.Panel2.Controls.Add(queryForm);
				queryForm.BringToFront();
			}
			if (indexingProjectsTree != null)
			{
				splitContainer.Panel1.Controls.Add(indexingProjectsTree);
				indexingProjectsTree.BringToFront();
			}
		}

		private void closeSearchButton_Click(object sender, EventArgs e)
		{
			HideSearch();
		}

		public void HideSearch()
		{
			Controls.Remove(splitContainer);
			Controls.AddRange(new Control[2] { projectsHeaderPanel, indexingProjectsTree });
			IndexingProjectsTreeControl.BringToFront();
			if (FormHidden != null)
			{
				FormHidden(this, new EventArgs());
			}
			AdvacedSearchActive = false;
		}

		public void ShowSearch()
		{
			Controls.Remove(projectsHeaderPanel);
			Controls.Remove(indexingProjectsTree);
			Controls.Add(splitContainer);
			splitContainer.Panel1.Controls.Add(projectsHeaderPanel);
			AttachChildControls();
			List<string> errors = new List<string>();
			if (SearchActivated != null)
			{
				if (queryForm.RootGroup == null || queryForm.RootGroup.IsEmpty || queryForm.Validate(ref errors))
				{
					SearchActivated(this, new EventArgs());
				}
			}
			AdvacedSearchActive = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			splitContainer = new SplitContainerControl();
			searchHeaderPanel = new Panel();
			closeSearchButton = new SimpleButton();
			searchTitleLabel = new LabelControl();
			projectsHeaderPanel = new Panel();
			projectsTitleLabel = new LabelControl();
			((ISupportInitialize)splitContainer).BeginInit();
			splitContainer.SuspendLayout();
			searchHeaderPanel.SuspendLayout();
			projectsHeaderPanel.SuspendLayout();
			SuspendLayout();
			splitContainer.Dock = DockStyle.Fill;
			splitContainer.Horizontal = false;
			splitContainer.Location = new Point(0, 0);
			splitContainer.Name = "splitContainer";
			splitContainer.Panel1.Controls.Add(projectsHeaderPanel);
			splitContainer.Panel1.Text = "IndexingProjectsTreeControl";
			splitContainer.Panel2.Controls.Add(searchHeaderPanel);
			splitContainer.Panel2.Text = "SearchControl";
			splitContainer.Size = new Size(474, 455);
			splitContainer.SplitterPosition = 254;
			splitContainer.TabIndex = 1;
			searchHeaderPanel.BackColor = SystemColors.MenuHighlight;
			searchHeaderPanel.Controls.Add(closeSearchButton);
			searchHeaderPanel.Controls.Add(searchTitleLabel);
			searchHeaderPanel.Dock = DockStyle.Top;
			searchHeaderPanel.Location = new Point(0, 0);
			searchHeaderPanel.Name = "searchHeaderPanel";
			searchHeaderPanel.Size = new Size(474, 23);
			searchHeaderPanel.TabIndex = 1;
			closeSearchButton.Dock = DockStyle.Right;
			closeSearchButton.Location = new Point(450, 0);
			closeSearchButton.Name = "closeSearchButton";
			closeSearchButton.Size = new Size(24, 23);
			closeSearchButton.TabIndex = 1;
			closeSearchButton.Text = "X";
			closeSearchButton.Click += closeSearchButton_Click;
			searchTitleLabel.Appearance.Font = new Font("Tahoma", 11.25f);
			searchTitleLabel.Appearance.ForeColor = SystemColors.HighlightText;
			searchTitleLabel.Appearance.Options.UseFont = true;
			searchTitleLabel.Appearance.Options.UseForeColor = true;
			searchTitleLabel.AutoSizeMode = LabelAutoSizeMode.Horizontal;
			searchTitleLabel.Dock = DockStyle.Fill;
			searchTitleLabel.Location = new Point(0, 0);
			searchTitleLabel.Name = "searchTitleLabel";
			searchTitleLabel.Padding = new Padding(4, 0, 0, 0);
			searchTitleLabel.Size = new Size(474, 23);
			searchTitleLabel.TabIndex = 0;
			searchTitleLabel.Text = "Advanced Search";
			projectsHeaderPanel.BackColor = SystemColors.MenuHighlight;
			projectsHeaderPanel.Controls.Add(projectsTitleLabel);
			projectsHeaderPanel.Dock = DockStyle.Top;
			projectsHeaderPanel.Location = new Point(0, 0);
			projectsHeaderPanel.Name = "projectsHeaderPanel";
			projectsHeaderPanel.Size = new Size(474, 23);
			projectsHeaderPanel.TabIndex = 2;
			projectsTitleLabel.Appearance.Font = new Font("Tahoma", 11.25f);
			projectsTitleLabel.Appearance.ForeColor = SystemColors.HighlightText;
			projectsTitleLabel.Appearance.Options.UseFont = true;
			projectsTitleLabel.Appearance.Options.UseForeColor = true;
			projectsTitleLabel.AutoSizeMode = LabelAutoSizeMode.Horizontal;
			projectsTitleLabel.Dock = DockStyle.Fill;
			projectsTitleLabel.Location = new Point(0, 0);
			projectsTitleLabel.Name = "projectsTitleLabel";
			projectsTitleLabel.Padding = new Padding(4, 0, 0, 0);
			projectsTitleLabel.Size = new Size(474, 23);
			projectsTitleLabel.TabIndex = 0;
			projectsTitleLabel.Text = "Advanced Search";
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(splitContainer);
			Name = "ProjectsAndSearchControl";
			Size = new Size(260, 455);
			((ISupportInitialize)splitContainer).EndInit();
			splitContainer.ResumeLayout(false);
			searchHeaderPanel.ResumeLayout(false);
			projectsHeaderPanel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
namespace Zaltenor.MV.Ribbon.Controls
{
	public class RibbonApplicationUserControl : BaseControl
	{
		private IContainer components;

		public override Color BackColor
		{
			get
			{
				BackstageViewClientControl backstageViewClientControl = Parent as BackstageViewClientControl;
				if (backstageViewClientControl == null)
				{
					return Color.Transparent;
				}
				return backstageViewClientControl.GetBackgroundColor();
			}
			set
			{
				base.BackColor = value;
			}
		}

		public BackstageViewControl BackstageView
		{
			get
			{
				if (Parent == null)
				{
					return null;
				}
				return Parent.Parent as BackstageViewControl;
			}
		}

		public RibbonApplicationUserControl()
		{
			InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			if (BackstageView != null)
			{
				BackstageViewPainter.DrawBackstageViewImage(pe, this, BackstageView);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			ForeColor = Color.Transparent;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Name = "RibbonApplicationUserControl";
			ResumeLayout(false);
		}
	}
}
namespace Licensing
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[DebuggerNonUserCode]
	internal class LocalizedResources
	{
		private static ResourceManager resourceManager;

		private static CultureInfo culture;

		internal LocalizedResources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceManager == null)
				{
					resourceManager = new ResourceManager("A.R", typeof(LocalizedResources).Assembly);
				}
				return resourceManager;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return culture;
			}
			set
			{
				culture = value;
			}
		}

		internal static Bitmap Image01 => (Bitmap)ResourceManager.GetObject("undefined", culture);

		internal static Bitmap Image02() => (Bitmap)ResourceManager.GetObject("kpEJCAkHs8xAJL9Nia6", culture);

		internal static string Text01() => ResourceManager.GetString("ryDJlIkAK1fBoyIRgQg", culture);

		internal static Bitmap Image03 => (Bitmap)ResourceManager.GetObject("uxHJoOkALSDUx8tdPvH", culture);

		internal static Bitmap Image04() => (Bitmap)ResourceManager.GetObject("bq4Jp4kBFnZblbPEXem", culture);

		internal static Bitmap Image05 => (Bitmap)ResourceManager.GetObject("pTIJRckkea3I0hdomw8", culture);

		internal static Bitmap Image06 => (Bitmap)ResourceManager.GetObject("9LdJJUkc9JqHerNcUET", culture);

		internal static string Text02() => ResourceManager.GetString("ppJJVgkAIaSPkov2kgA", culture);

		internal static Bitmap Image07 => (Bitmap)ResourceManager.GetObject("2TvJaYkN3C47DdGwNqT", culture);

		internal static Bitmap Image08 => (Bitmap)ResourceManager.GetObject("RdjkEtLXUQ0veEpcmMK", culture);

		internal static Bitmap Image09 => (Bitmap)ResourceManager.GetObject("fgdJptk9wFtKrZ1cYj1", culture);

		internal static Bitmap Image10 => (Bitmap)ResourceManager.GetObject("HgMJqikoINOXB7vwfeF", culture);

		internal static string Text03() => ResourceManager.GetString("Dw5JoekTMi8BfWqBm6S", culture);

		internal static string Text04 => ResourceManager.GetString("Pi7JH4kt9kl5CBfDPgJ", culture);

		internal static string Text05 => ResourceManager.GetString("OUjJI9k4gI5rNF0axBj", culture);

		internal static string Text06 => ResourceManager.GetString("jBnJJckwxeGa6dwFfAb", culture);

		internal static string Text07 => ResourceManager.GetString("IFvJKjkMVWIOth4k26u", culture);

		internal static string Text08() => ResourceManager.GetString("cweJLjkq6M1DtOuSASV", culture);

		internal static string Text09 => ResourceManager.GetString("fqBJOZUtWj9dhVYm8oF", culture);

		internal static string Text10() => ResourceManager.GetString("diOJS4k4YF3XPZFkSyE", culture);

		internal static string Text11() => ResourceManager.GetString("AdYJxZkAqlshupgBb1o", culture);

		internal static string Text12() => ResourceManager.GetString("ZoyJySk0E4ZYuCr8ys6", culture);

		internal static Bitmap Image11 => (Bitmap)ResourceManager.GetObject("gyKJ1OktTWMN1pMpOPp", culture);

		internal static Bitmap Image12 => (Bitmap)ResourceManager.GetObject("dp8JofkAQBJp1GN6a9k", culture);

		internal static Bitmap Image13 => (Bitmap)ResourceManager.GetObject("G0DJhRkcdnbS42lwEEu", culture);

		internal static Bitmap Image14 => (Bitmap)ResourceManager.GetObject("oz8Jg6k7CusYM0QSxya", culture);

		internal static Bitmap Image15 => (Bitmap)ResourceManager.GetObject("DfGJf9kUn6HyEeaNRhB", culture);

		internal static Bitmap Image16 => (Bitmap)ResourceManager.GetObject("bw5JW2kUjQjGEYaV16f", culture);

		internal static Bitmap Image17 => (Bitmap)ResourceManager.GetObject("1UaJz0kXTBH9NgZd7hn", culture);

		internal static Bitmap Image18 => (Bitmap)ResourceManager.GetObject("K4YJlakQyUQ1i5W7SYZ", culture);

		internal static Bitmap Image19 => (Bitmap)ResourceManager.GetObject("xPlUCjkLuB2PLFiB8Nt", culture);

		internal static Bitmap Image20 => (Bitmap)ResourceManager.GetObject("jKqJQEkBYTWkvvQcgrx", culture);

		internal static Bitmap Image21 => (Bitmap)ResourceManager.GetObject("4ixJEiktY3uibaW7Xoq", culture);

		internal static Bitmap Image22() => (Bitmap)ResourceManager.GetObject("wMJufRkDCdjLzJn82nM", culture);

		internal static Bitmap Image23() => (Bitmap)ResourceManager.GetObject("Tb3JN1kRlzqFLNqncxT", culture);

		internal static string Text13 => ResourceManager.GetString("lD5J3ekTvPQhZ8OSS2u", culture);

		internal static Bitmap Image24 => (Bitmap)ResourceManager.GetObject("mJTJ10k2w7CWYzWw0ot", culture);

		internal static Bitmap Image25 => (Bitmap)ResourceManager.GetObject("lqGJzGkscdGVJ8o6X88", culture);

		internal static string Text14 => ResourceManager.GetString("LGIJ4Yk4U6sGKSCO5Te", culture);

		internal static Bitmap Image26 => (Bitmap)ResourceManager.GetObject("sfNJY3kZPCj2x35AM7T", culture);

		internal static Bitmap Image27 => (Bitmap)ResourceManager.GetObject("fipJ9ak8l10PdUAZcdi", culture);

		internal static string Text15 => ResourceManager.GetString("4DmJ5Tk3lxdisWd9aiH", culture);

		internal static string Text16 => ResourceManager.GetString("qcPJXDkL3mdvsGTkhc8", culture);

		internal static string Text17 => ResourceManager.GetString("CwvJZCkMX4dUcj5dMDi", culture);

		internal static string Text18 => ResourceManager.GetString("VzhJDWkUZqk6n1NG98r", culture);

		internal static Bitmap Image28 => (Bitmap)ResourceManager.GetObject("33XJhfk8q1K9Txcy1uA", culture);

		internal static Bitmap Image29 => (Bitmap)ResourceManager.GetObject("rCJJgxksLGtPTe5hrcI", culture);

		internal static string Text19 => ResourceManager.GetString("xR9JEckwGbueq0frkNM", culture);

		internal static Bitmap Image30 => (Bitmap)ResourceManager.GetObject("N7iJf6kxtK4MrpuObcb", culture);

		internal static Bitmap Image31 => (Bitmap)ResourceManager.GetObject("OVbJZ3ka58r5KpnCCnl", culture);

		internal static Bitmap Image32 => (Bitmap)ResourceManager.GetObject("CpvJPkkA5Xu8QCmYS2X", culture);

		internal static Bitmap Image33 => (Bitmap)ResourceManager.GetObject("269JyRkEsq3nJbQlcEs", culture);

		internal static string Text20 => ResourceManager.GetString("oujJKBkzaSpDPaXHsAD", culture);

		internal static string Text21 => ResourceManager.GetString("6uoJLEkaRJ9gxTQuUFh", culture);

		internal static string Text22 => ResourceManager.GetString("kLbJOGk6v9DuWUS5Gil", culture);

		internal static string Text23 => ResourceManager.GetString("LXVJPHkyuIWF38FeQgT", culture);

		internal static string Text24 => ResourceManager.GetString("WSoJ5XkQGab7A5jodZQ", culture);

		internal static string Text25 => ResourceManager.GetString("q9WJ0AkZ6jPwI7uOBmU", culture);

		internal static string Text26 => ResourceManager.GetString("QkpJQbk7e5AWXEfUSAy", culture);

		internal static string Text27 => ResourceManager.GetString("1smJRqkAV2AY51aLtEL", culture);

		internal static string Text28 => ResourceManager.GetString("gMcJSpkb6edrwFe5Rtc", culture);

		internal static string Text29 => ResourceManager.GetString("B6wJTnkgcgkGFu8IOoN", culture);

		internal static Bitmap Image34() => (Bitmap)ResourceManager.GetObject("Amr60DkhGWFsb9ft3by", culture);

		internal static Bitmap Image35 => (Bitmap)ResourceManager.GetObject("nowJOKkGdPbVdV1t3A3", culture);

		internal static Bitmap Image36 => (Bitmap)ResourceManager.GetObject("BLoJTOkj7n0bZICjl8i", culture);

		internal static Bitmap Image37() => (Bitmap)ResourceManager.GetObject("r8AJ7YkiCSxpIC6B9DV", culture);

		internal static Bitmap Image38() => (Bitmap)ResourceManager.GetObject("u3HJ88kOVz6bS39gkG5", culture);

		internal static string Text30() => ResourceManager.GetString("9gCJUlk5dhqCIfBbnux", culture);
	}
}
