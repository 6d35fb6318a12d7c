/*
 * Shows an indeterminate wait window. It can run a DoModalWork handler on the UI thread after the
 * window is shown and then close itself. The Cancel button is visible only while something
 * subscribes to Cancel.
 */
using System;
using System.Windows.Forms;

namespace Zaltenor.Forms
{
	public partial class WaitForm : BaseForm
	{
		#region Constructors/Destructors

		public WaitForm()
		{
			InitializeComponent();
			Localize();
		}

		/// <summary>
		/// Only this constructor hooks Shown, so DoModalWork runs only for forms built with a
		/// caption.
		/// </summary>
		public WaitForm(string caption)
		{
			InitializeComponent();
			Localize();
			Caption = caption;
			this.Shown += WaitForm_Shown;
		}

		#endregion

		#region Public methods

		private void WaitForm_Shown(object sender, EventArgs e)
		{
			simpleButton1.Visible = (Cancel != null);
			if (DoModalWork != null)
			{
				try
				{
					Toys.Context.Yield();

					DoModalWork(this, EventArgs.Empty);
				}
				finally
				{
					// Closes even when the work throws, so the window never stays up after a
					// failure.
					Close();
				}
			}
		}

		private void Localize()
		{
			this.Text = Localizer.WaitCaption;
			labelControl1.Text = Localizer.WaitText;
			simpleButton1.Text = Toys.Localizer.Cancel;
		}

		#endregion

		#region Public properties

		public string Caption
		{
			get { return labelControl1.Text; }
			set { labelControl1.Text = value; }
		}

		public string Description
		{
			get { return labelControl2.Text; }
			set { labelControl2.Text = value; labelControl2.Visible = !String.IsNullOrEmpty(value); }
		}

		public new void Show()
		{
			simpleButton1.Visible = (Cancel != null);
			base.Show(Zaltenor.Toys.Context.MainForm);
			// this refresh or Yield() is for wait form showing
			// when showing this form from ContextMenu (Context.MainForm doesn't work well)
			Zaltenor.Toys.Context.Yield(); 		
		}

		#endregion

		#region Events 

		public event EventHandler Cancel;
		public event EventHandler DoModalWork;

		/// <summary>
		/// Only raises the event; the subscriber decides whether to stop the work and close the
		/// window.
		/// </summary>
		private void simpleButton1_Click(object sender, EventArgs e)
		{
			if (Cancel != null)
			{
				Cancel(this, EventArgs.Empty);
			} 
		}

		#endregion
	}
}
