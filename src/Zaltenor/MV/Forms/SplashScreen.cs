/*
 * Shows and hides a single shared borderless splash window through two static methods. ShowIt
 * creates the window on first use, shows it with the app-starting cursor and paints it at once.
 * HideIt closes it, restores the arrow cursor and clears the static, so a later ShowIt builds a
 * new window.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

// Zaltenor Namespaces
using Zaltenor.Toys;

namespace Zaltenor.MV.Forms
{
	///////////////////////////////////////////////////////////////////////////
	public class SplashScreen : Form
	{
		// Static splash screen object.
		private static SplashScreen splashScreen;

		private System.ComponentModel.IContainer components;

		///////////////////////////////////////////////////////////////////////////
		private SplashScreen()
		{
			InitializeComponent();
		} // Constructor

		///////////////////////////////////////////////////////////////////////////
		public static void ShowIt()
		{
			try
			{
				if (null == splashScreen)
				{
					splashScreen = new SplashScreen();
				}

				Cursor.Current = Cursors.AppStarting;
				splashScreen.Show();
				// Refresh paints the form immediately instead of waiting for the message loop.
				splashScreen.Refresh();
			}
			catch
			{
				// Just reset the static in case we managed to throw.
				splashScreen = null;
			}
		} // Show

		///////////////////////////////////////////////////////////////////////////
		public static void HideIt()
		{
			try
			{
				if (splashScreen != null)
				{
					splashScreen.Close();
					Cursor.Current = Cursors.Arrow;
					Context.Yield();
				}
			}
			finally
			{
				// Cleared even if closing throws, so the next ShowIt starts with a new window.
				splashScreen = null;
			}
		} // Hide

		///////////////////////////////////////////////////////////////////////////
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}


		///////////////////////////////////////////////////////////////////////////
		#region Windows Forms Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
			this.SuspendLayout();
			// 
			// SplashScreen
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$BackgroundImage")));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ClientSize = new System.Drawing.Size(598, 343);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SplashScreen";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SplashScreen";
			this.TransparencyKey = System.Drawing.Color.Magenta;
			this.ResumeLayout(false);

		}

		#endregion
	} // class SplashScreen
} // namespace Zaltenor.MV.Forms
