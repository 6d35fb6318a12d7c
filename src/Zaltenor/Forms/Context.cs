/*
 * Routes NotifyBox message and critical-error events to DevExpress message boxes and a
 * crash-report form, keeps one BarManager shared by all controls, and shows a modal text prompt.
 * Init must run before NotifyBox raises its events, or these handlers never see them; calling it
 * twice subscribes each handler twice.
 */
using System;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Zaltenor.Toys;

namespace Zaltenor.Forms {
	public static class Context {
		internal static BarManager _barManager;
		public static bool DesignMode { get { return Zaltenor.Toys.Context.DesignMode; } }
		public static BarManager GlobalBarManager { get { return _barManager; } set { _barManager = value; } }
		public static System.Windows.Forms.Form MainForm { get { return Zaltenor.Toys.Context.MainForm; } }
		public static void Yield() { Zaltenor.Toys.Context.Yield(); }
		public static void Init() {
			NotifyBox.NotifyMessage += new EventHandler<NotifyMessageEventArgs>(_NotifyBox_NotifyMessage);
			NotifyBox.NotifyCritical += new EventHandler<NotifyCriticalEventArgs>(_NotifyBox_NotifyCritical);
		}
		private static void _NotifyBox_NotifyMessage(object sender, NotifyMessageEventArgs e) {
			// With an owner the box is modal to that window; either way the pressed button is
			// written back into the event args for the raiser to read.
			if (e.Owner != null) {
				e.Result = XtraMessageBox.Show(
					e.Owner,
					e.Message,
					e.Caption,
					e.Buttons,
					e.Icons
				);
			}
			else {
				e.Result = XtraMessageBox.Show(
					e.Message,
					e.Caption,
					e.Buttons,
					e.Icons
				);
			}
		}
		private static void _NotifyBox_NotifyCritical(object sender, NotifyCriticalEventArgs e) {
			CriticalErrorForm csdlg = new CriticalErrorForm(e.Owner, e.Line, e.Log);
			csdlg.ShowDialog();
			e.NeedtoSend = csdlg.NeedToSend;
		}
		public static bool ShowInputBox(
			string formCaption,
			string textCaption,
			ref string returnText
		) {
			// In console mode no dialog is shown and returnText keeps its value.
			if (Zaltenor.Toys.Context.ConsoleMode) {
				return false;
			}
			InputBoxForm ibdlg = new InputBoxForm(formCaption, textCaption);
			// Cancel or closing the dialog also returns false and leaves returnText unchanged.
			if (ibdlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				returnText = ibdlg.textBoxInput.Text;
				return true;
			}
			return false;
		}
	}
}
