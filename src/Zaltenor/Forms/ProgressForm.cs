/*
 * Shows a determinate progress window whose worker code reports through the Progress overloads and
 * reads back a cancel flag. The form can appear immediately, or in delayed mode only once a timer
 * fires, which keeps windows for short operations from ever appearing. Cancel goes through one
 * path, CallCancel, reached from the button after confirmation and from closing the form.
 * CallCancel raises Cancel, sets the flag the Progress methods return, and disables the button. A
 * handler can set the event's Cancel to keep the window open and show canceling text instead.
 */
using System;
using System.Windows.Forms;

using Zaltenor.Toys;
using Action = System.Action;

namespace Zaltenor.Forms
{
	public partial class ProgressForm : BaseForm, IDisposable
	{
		/// <summary>
		/// Becomes true in CallCancel and is never reset. Every Progress overload returns it, so
		/// the worker's loop sees a user cancel on its next report.
		/// </summary>
		private bool _canceled = false;
		private bool _delayed = false;
		private Action startupAction;

		/// <summary>
		/// Delay in milliseconds before a delayed form appears. It is static, so every instance
		/// uses the same 2000 ms.
		/// </summary>
		private static int _interval = 2000;
		private Timer _timer = new Timer();

		#region Constructors/Destructors
		public ProgressForm()
		{
			InitializeComponent();
			Localize();
			_Init();
		}

		~ProgressForm()
		{			
		}

		public ProgressForm(string caption)
		{
			InitializeComponent();
			Localize();
			Caption = caption;
			_Init();
		}

		/// <summary>
		/// The action is not run here; ProgressForm_Load runs it when the form loads.
		/// </summary>
		public ProgressForm(string caption, Action action)
		{
			InitializeComponent();
			Localize();
			Caption = caption;
			startupAction = action;
			_Init();
		}

		protected override void _UpdateLocalization()
		{
			base._UpdateLocalization();
			Localize();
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

		public bool CancelEnabled
		{
			get { return simpleButton1.Visible; }
			set { simpleButton1.Visible = value; }
		}

		public bool Canceled
		{
			get
			{
				return _canceled;
			}
		}

		public event EventHandler<CancelOperationKeepProgressFormEventArgs> Cancel;

		public bool Delayed { get => _delayed; set => _delayed = value; }

		public Toys.ProgressStatus LastStatus { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// In delayed mode only the timer starts, and _Timer_Tick shows the window 2000 ms later.
		/// Close stops the timer, so an operation that ends sooner never shows the form.
		/// </summary>
		public new void Show()
		{
			if (_delayed)
			{
				_timer.Start();
			}
			else
			{
				base.Show(Context.MainForm);
				// this refresh is for progress form showing
				// when showing this form from ContextMenu (Context.MainForm does't work well)
				Zaltenor.Toys.Context.Yield(); 
			}
		}

		public new void Close()
		{
			_timer.Stop();
			// The worker closes the form when it is done, which is no cancel.
			this.FormClosed -= ProgressForm_FormClosed;
			base.Close();
		}

		/// <summary>
		/// Asks for confirmation first. After CallCancel, a null argument means no subscriber and
		/// the form closes. An argument with Cancel set keeps the form open and replaces both
		/// labels with the handler's canceling texts.
		/// </summary>
		private void simpleButton1_Click(object sender, EventArgs e)
		{
			if (DialogResult.Yes == Zaltenor.Toys.NotifyBox.ShowQuestion(Localizer.WantToCancel, MessageBoxButtons.YesNo))
			{
				CancelOperationKeepProgressFormEventArgs kpargs;
				CallCancel(out kpargs);
				if (kpargs == null || kpargs.Cancel == false)
					this.Close();
				else
				{
					Caption = kpargs.CancelingTitle;
					Description = kpargs.CancelingText;
				}				
			}
		}

		/// <summary>
		/// Closing the window for any reason except the owner closing or Close raises Cancel and
		/// sets Canceled, unless already canceled. A worker still polling Progress therefore stops
		/// even when the window was closed directly.
		/// </summary>
		private void ProgressForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			_timer.Stop();
			// if the process is already finished
			if (e.CloseReason != CloseReason.FormOwnerClosing && !_canceled)
			{
				CancelOperationKeepProgressFormEventArgs kpargs;
				CallCancel(out kpargs); 
			} 
		}

		/// <summary>
		/// A fresh argument object is made for each raise, so a handler's choice never carries
		/// over. The flag and the disabled button are set even when nobody subscribes.
		/// </summary>
		void CallCancel(out CancelOperationKeepProgressFormEventArgs cap)
		{
			cap = null;

			if (Cancel != null)
			{
				var args = new CancelOperationKeepProgressFormEventArgs();
				Cancel(this, args);

				cap = args;
			}
			_canceled = true;
			simpleButton1.Enabled = false;
		}

		#endregion

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			_timer.Stop();
			base.Dispose();
		}

		#endregion

		#region Progress Members

		/// <summary>
		/// Scales step to a percentage, e.g. total 1000 and step 250 give 25. Refresh repaints at
		/// once, so the bar moves even while the UI thread is busy with the work.
		/// </summary>
		public bool Progress(long total, long step, string desc)
		{
			progressBarControl1.EditValue = total == 0 ? 0f : ((float)step / (float)total) * 100;
			Description = desc;
			Refresh();
			return _canceled;
		}

		/// <summary>
		/// Displays progress with failed item count. 
		/// </summary>
		/// <param name="total">Nominal value corresponding to 100% progress.</param>
		/// <param name="step">Current value, scaled to total.</param>
		/// <param name="failedItemsCount">Number of items that could not be processed.</param>
		/// <param name="desc">Description.</param>
		/// <returns>True if operation has been canceled, otherwise - false.</returns>
		public bool Progress(long total, long step, int failedItemsCount, string desc)
		{
			progressBarControl1.EditValue = total == 0 ? 0f : ((float)step / (float)total) * 100;
			// E.g. desc "Copying" with 3 failures shows "Copying; Failed items count: 3".
			Description = string.Format("{0}; Failed items count: {1}", desc, failedItemsCount);
			Refresh();
			return _canceled;
		}

		/// <summary>
		/// Updates progress bar. 
		/// </summary>
		/// <param name="status">Progress status.</param>
		/// <returns>True if operation has been canceled, otherwise - false.</returns>
		public bool Progress(ProgressStatus status)
		{
			// Stored before dispatch, so LastStatus holds the latest report even if the update
			// below throws.
			LastStatus = status;

			// A zero failure count uses the plain overload, so the description carries no failure
			// suffix.
			if (status.FailedItemCount > 0)
			{
				return Progress(status.Total, status.Step, status.FailedItemCount, status.Text);
			}
			else
			{
				return Progress(status.Total, status.Step, status.Text);
			}	
		}

		/// <summary>
		/// Updates progress bar. 
		/// </summary>
		/// <param name="args">Event arguments.</param>
		public void Progress(ProgressStatusEventArgs args)
		{
			// Only sets Canceled to true; it never clears a value another handler has already set.
			var cancel = Progress(args.Status);
			if (cancel)
			{
				args.Canceled = cancel;
			}
		}

		/// <summary>
		/// Updates progress bar. 
		/// </summary>
		/// <param name="args">Event arguments.</param>
		public void Progress(object sender, ProgressStatusEventArgs args)
		{
			Progress(args);
		}

		#endregion

		private void _Init()
		{
			_timer.Tick += _Timer_Tick;
			_timer.Interval = _interval;
		}

		private void _Timer_Tick(object sender, EventArgs e)
		{
			try
			{
				// Stopping first makes the tick fire once. Show(owner) is the base overload, so it
				// skips the delayed branch of the new Show().
				_timer.Stop();
				Show(Context.MainForm);
				Context.Yield();
			}
			catch (Exception ex)
			{
				Tracer.TraceException(ex);
				throw;
			}
		}

		/// <summary>
		/// Load runs before the form is first displayed, so the startup action runs on the UI
		/// thread ahead of the first paint.
		/// </summary>
		private void ProgressForm_Load(object sender, EventArgs e)
		{
			if (startupAction != null)
			{
				startupAction.Invoke();
			}
		}
	}
}
