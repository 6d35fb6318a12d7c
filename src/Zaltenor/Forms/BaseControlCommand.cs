/*
 * Base user control for command panels: every INotifiedControl operation is an empty virtual
 * method for subclasses to override, and TrackChanges is a plain flag, off by default, that
 * subclasses may override.
 */
using System.Windows.Forms;

namespace Zaltenor.Forms {
	public class BaseControlCommand: UserControl, INotifiedControl {
		private bool _trackChanges = false;
		private System.ComponentModel.IContainer components;

		public virtual bool TrackChanges { get { return _trackChanges; } set { _trackChanges = value; } }

		public BaseControlCommand() {
			InitializeComponent();
		}

		public virtual void Deploy() { }
		public virtual void AcceptChanges() { }
		public virtual void RejectChanges() { }
		public virtual void Help() { }
		public virtual void DEBUG() { }

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

	}
}
