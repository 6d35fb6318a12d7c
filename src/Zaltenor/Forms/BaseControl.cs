/*
 * Base user control that reapplies localized captions on load and on every localizer update, and
 * turns a left-button press followed by a move beyond the system drag size into a StartDragging
 * call. Subclasses override _UpdateLocalization and pass child controls to _HandleControlDragging
 * so their mouse and drag events feed the same logic. The press point is kept in _mouseDragPoint
 * between MouseDown, MouseMove and MouseUp.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Zaltenor.Toys;
using DevExpress.XtraBars;

namespace Zaltenor.Forms {
	public class BaseControl : XtraUserControl {
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set by the owner to enable dragging; while null, presses are ignored and DragDropEnabled
		/// is false.
		/// </summary>
		public MouseEventHandler StartDragging;
		/// <summary>
		/// Empty means no press is armed; MouseUp resets it to Empty.
		/// </summary>
		private System.Drawing.Point _mouseDragPoint = System.Drawing.Point.Empty;

		public BaseControl() {
			this.InitializeComponent();

			LocalizerContext.EventUpdate += new EventHandler(_LocalizerContext_EventUpdate);
		}

		public bool DesignMode {
			get {
				return Zaltenor.Toys.Context.DesignMode;
			}
		}

		public bool DragDropEnabled {
			get {
				return (this.StartDragging != null);
			}
		}

		protected BarManager GlobalBarManager {
			get { return Context.GlobalBarManager; }
			set { Context.GlobalBarManager = value; }
		}

		/// <summary>
		/// Forwarding child events lets a press on any child arm a drag and lets drops on children
		/// reach this control's OnDrag methods.
		/// </summary>
		protected void _HandleControlDragging(Control c) {
			c.MouseDown += new MouseEventHandler(_BaseControl_MouseDown);
			c.MouseMove += new MouseEventHandler(_BaseControl_MouseMove);
			c.DragOver += new DragEventHandler(_BaseControl_DragOver);
			c.DragDrop += new DragEventHandler(_BaseControl_DragDrop);
			c.DragEnter += new DragEventHandler(_BaseControl_DragEnter);
			c.DragLeave += new EventHandler(_BaseControl_DragLeave);
		}

		private void _BaseControl_DragLeave(object sender, EventArgs e) {
			this.OnDragLeave(e);
		}

		private void _BaseControl_DragOver(object sender, DragEventArgs e) {
			this.OnDragOver(e);
		}

		private void _BaseControl_DragDrop(object sender, DragEventArgs e) {
			this.OnDragDrop(e);
		}

		private void _BaseControl_DragEnter(object sender, DragEventArgs e) {
			this.OnDragEnter(e);
		}

		protected virtual void _UpdateLocalization() { }

		/// <summary>
		/// Layout is suspended so changing several captions causes one layout pass.
		/// </summary>
		private void _BaseControl_Load(object sender, EventArgs e) {
			if (!this.DesignMode) {
				this.SuspendLayout();
				_UpdateLocalization();
				this.ResumeLayout();
			}
		}

		private void _LocalizerContext_EventUpdate(object sender, EventArgs e) {
			if (!this.DesignMode) {
				this.SuspendLayout();
				_UpdateLocalization();
				this.ResumeLayout();
				// Invalidate(true) repaints child controls as well, so their new captions show.
				this.Invalidate(true);
			}
		}

		private void _BaseControl_MouseDown(object sender, MouseEventArgs e) {
			// A press with any modifier key or a non-left button does not arm a drag.
			if (this.StartDragging == null || Control.ModifierKeys != 0 || e.Button != MouseButtons.Left) return;
			_mouseDragPoint = this.PointToClient(((Control)sender).PointToScreen(e.Location));
		}

		private void _BaseControl_MouseUp(object sender, MouseEventArgs e) {
			_mouseDragPoint = System.Drawing.Point.Empty;
		}

		private void _BaseControl_MouseMove(object sender, MouseEventArgs e) {
			if (this.StartDragging == null) return;
			if (e.Button != MouseButtons.Left || _mouseDragPoint.IsEmpty) return;

			// Example: with a 4x4 drag size and a press at (10,10) the box spans 8 to 12 on each
			// axis; the drag starts once the pointer leaves it.
			Size dragSize = SystemInformation.DragSize;
			Rectangle dragRect = new Rectangle(
				new System.Drawing.Point(
					_mouseDragPoint.X - dragSize.Width / 2,
					_mouseDragPoint.Y - dragSize.Height / 2
				),
				dragSize
			);
			if (!dragRect.Contains(this.PointToClient(((Control)sender).PointToScreen(e.Location)))) {
				// The press point, not the current pointer, is sent in screen coordinates, so
				// handlers learn where the drag began.
				System.Drawing.Point p = this.PointToScreen(_mouseDragPoint);
				MouseEventArgs e2 = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
				this.StartDragging(this, e2);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				LocalizerContext.EventUpdate -= new EventHandler(_LocalizerContext_EventUpdate);
			}
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// BaseControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "BaseControl";
			this.Size = new System.Drawing.Size(290, 249);
			this.Load += new System.EventHandler(this._BaseControl_Load);
			this.MouseMove += new MouseEventHandler(_BaseControl_MouseMove);
			this.MouseDown += new MouseEventHandler(_BaseControl_MouseDown);
			this.MouseUp += new MouseEventHandler(_BaseControl_MouseUp);
			this.ResumeLayout(false);

		}
	}
}
