/*
 * Hosts tag chips as embedded OLE objects inside a single-line rich-text box and lets the user
 * inspect and change them. Each embedded object carries a dwUser value that
 * ExtDataObject.GetObject maps back to an ExtDataObject holding the tag string and its PickElement
 * control. GetObjectUnderPoint pairs that link with the object's on-screen rectangle to hit-test
 * the mouse. Moving the mouse highlights the chip under it, and releasing over a chip opens a menu
 * of the tag's modifiers. Picking a modifier rewrites the tag, resizes the chip and raises
 * TextChanged; undo messages are swallowed, and BeginUpdate and EndUpdate nest to suspend
 * painting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaltenor.Export.Interop;

namespace Zaltenor.Export.PickControls
{
	/// <summary>
	/// Summary description for PickEditBox.
	/// </summary>
	/// 
	public class PickEditBox : RichTextBox
	{
		/// <summary>
		/// Wrapper over the control's IRichEditOle interface; every object count, lookup and
		/// insertion below goes through it.
		/// </summary>
		private RichEditOle ole;
		/// <summary>
		/// Screen DPI is read once in the constructor and used to turn OLE object sizes into
		/// pixels.
		/// </summary>
		private float xDpi, yDpi;
		/// <summary>
		/// The chip that was pressed and its character position; set in OnMouseDown and reset to
		/// null and -1 on every mouse release.
		/// </summary>
		internal ExtDataObject current_object = null;
		internal int current_position = -1;
		/// <summary>
		/// Backing field for PostUnselect; while true, the next selection change collapses a
		/// selected chip.
		/// </summary>
		private bool postUnselect = false;
        private const int WM_USER = 0x0400;
        private const Int32 EM_CANUNDO = 0xC6;
        private const Int32 EM_UNDO = 0xC7;
        private const Int32 WM_UNDO = 0x0304;
        private const Int32 EM_UNDOEVENT = 0x4EA;
        private const Int32 EM_REDOEVENT = EM_UNDOEVENT + 1;
        private const Int32 EM_CANREDO = WM_USER + 246;
        /// <summary>
        /// Turns painting of the window off (0) or on (1); sent only by BeginUpdate and EndUpdate.
        /// </summary>
        private const int WM_SETREDRAW = 0x000B;

		////////////////////////////////////////////////////////////
		public PickEditBox()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			ole = new RichEditOle(this);

			using (Graphics gr = CreateGraphics())
			{
				xDpi = gr.DpiX;
				yDpi = gr.DpiY;
			}
		}


		////////////////////////////////////////////////////////////
		public string GetObjectTag(int index)
		{
			// Returns the tag string of the object at index, or an empty string when the index is
			// past the last object, the object has no dwUser link, or its tag is null.
			int count = ole.IRichEditOle.GetObjectCount();
			if (index < count)
			{
				REOBJECT reObj = new REOBJECT();
				ole.IRichEditOle.GetObject(index, reObj, GETOBJECTOPTIONS.REO_GETOBJ_ALL_INTERFACES);
				// A dwUser of 0 marks an object that was not inserted through ExtDataObject, so
				// there is no tag to read.
				if (reObj.dwUser > 0)
				{
					ExtDataObject obj = ExtDataObject.GetObject(reObj.dwUser);
					if (obj != null && obj.Tag != null)
						return obj.Tag.ToString();
				}
			}
			return String.Empty;
		}

		////////////////////////////////////////////////////////////
		// To refresh PickElement
		public void UpdateObjects()
		{
			ole.UpdateObjects();
		}

		////////////////////////////////////////////////////////////
		public void InsertElement(PickElement elem)
		{
			ExtDataObject obj = new ExtDataObject();
			obj.Control = elem;
			// The chip takes the box's background colour so it blends in once RichEditOle embeds
			// the wrapper as an OLE object.
			elem.BackColor = this.BackColor;
			ole.InsertExtDataObjectAsControl(obj);
		}

		////////////////////////////////////////////////////////////
		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			// The chip under the press and its character position are recorded before the base
			// class moves the selection.
			ExtDataObject data = GetObjectUnderPoint(mevent.Location);
			if (data != null)
			{
				current_object = data;
				current_position = data._reoObject.cp;
			}
			base.OnMouseDown(mevent);
		}

		////////////////////////////////////////////////////////////
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			// A release always ends the press, so the stored chip is cleared before anything else
			// runs.
			if (current_object != null)
			{
				current_object = null;
				current_position = -1;
			}
			base.OnMouseUp(mevent);

			// Hit-test again at the release point; a release over a chip opens its modifier menu
			// and then collapses the one-object selection that the click produced.
			ExtDataObject data = GetObjectUnderPoint(mevent.Location);
			if (data != null)
			{
				DoContextMenu(mevent.Location, data);
				UnselectCurrentElement();
			}
		}

		////////////////////////////////////////////////////////////
		protected override void OnMouseMove(MouseEventArgs mevent)
		{
			// The cursor is an arrow over a chip and the default elsewhere; the chip under the
			// pointer is highlighted and every other chip is cleared.
			ExtDataObject data = GetObjectUnderPoint(mevent.Location);
			
			if (data != null)
				Cursor = Cursors.Arrow;
			else
				Cursor = DefaultCursor;

			DoHighlightElement(data);
			base.OnMouseMove(mevent);
		}

		////////////////////////////////////////////////////////////
		protected override void OnMouseLeave(EventArgs e)
		{
			// Passing null clears the highlight from every chip.
			DoHighlightElement(null);
			base.OnMouseLeave(e);
		}

		////////////////////////////////////////////////////////////
		protected override void OnSelectionChanged(EventArgs e)
		{
			// PostUnselect is one-shot: the first selection change that uses it also resets it.
			if (PostUnselect)
			{
				UnselectCurrentElement();
				PostUnselect = false;
			}
			base.OnSelectionChanged(e);
		}
        protected override void WndProc(ref Message m)
        {
            // Undo requests are dropped before they reach the base control, so undo does nothing;
            // for EM_CANUNDO the message result stays zero, which reports that nothing can be
            // undone.
            if (m.Msg == EM_UNDO || m.Msg == EM_CANUNDO || m.Msg == WM_UNDO || m.Msg == EM_UNDOEVENT)
            {
                return;
            }

            base.WndProc(ref m);
        }

		////////////////////////////////////////////////////////////
		// UnSelect the element
		internal void UnselectCurrentElement()
		{
			// The caret is moved only when exactly one embedded object is selected, and it lands
			// just past that object. For example, a chip selected at start 3 with length 1 ends as
			// start 4 with length 0, while plain text selections are left alone.
			if (SelectionLength == 1 &&
				SelectionType == RichTextBoxSelectionTypes.Object)
			{
				SelectionLength = 0;
				SelectionStart += 1;
			}
		}
		////////////////////////////////////////////////////////////
		internal bool PostUnselect
		{
			set { postUnselect = value;  }
			get { return postUnselect;}
		}

		////////////////////////////////////////////////////////////
		public override bool Multiline
		{
			// The getter always reports single-line and the setter ignores assignments, so
			// multi-line editing cannot be switched on.
			get { return false; }
			set { }
		}

		////////////////////////////////////////////////////////////
		private void DoHighlightElement(ExtDataObject data)
		{
			// Walks every embedded object, setting Highlighted only on the one that matches data
			// and clearing it on the rest. Only chips whose state actually changed are repainted,
			// so moving within one chip invalidates nothing.
			int cnt = ole.IRichEditOle.GetObjectCount();
			for (int i=0; i<cnt; i++)
			{
				REOBJECT reObj = new REOBJECT();
				ole.IRichEditOle.GetObject(i, reObj, GETOBJECTOPTIONS.REO_GETOBJ_ALL_INTERFACES);
				if (reObj.dwUser == 0)
					continue;
					
				ExtDataObject obj = ExtDataObject.GetObject(reObj.dwUser);
				if (obj == null || obj.Control == null)
					continue;

				bool changed = false; 
				if (obj == data)
				{
					if (!obj.Control.Highlighted)
					{
						obj.Control.Highlighted = true;
						changed = true;
					}
				}
				else
				{
					if (obj.Control.Highlighted)
					{
						obj.Control.Highlighted = false;
						changed = true;
					}
				}
				
				if (changed)
				{
					Rectangle rc = GetReObjectRect(reObj);
					Invalidate(rc, false);
				}
			}
		}

		////////////////////////////////////////////////////////////
		private ExtDataObject GetObjectUnderPoint(Point point)
		{
			// Returns the first tagged chip whose on-screen rectangle contains point, or null when
			// the point is over text or over an untagged object.
			int cnt = ole.IRichEditOle.GetObjectCount();
			for (int i=0; i<cnt; i++)
			{
				REOBJECT reObj = new REOBJECT();
				ole.IRichEditOle.GetObject(i, reObj, GETOBJECTOPTIONS.REO_GETOBJ_ALL_INTERFACES);
				if (reObj.dwUser == 0)
					continue;

				// Element position in the control
				Rectangle rc = GetReObjectRect(reObj);
				if (rc.Contains(point))
				{
					ExtDataObject edObj = ExtDataObject.GetObject(reObj.dwUser);
					if (edObj != null && edObj.Tag != null)
						return edObj;
				}
			}

			return null;
		}

		////////////////////////////////////////////////////////////
		private Rectangle GetReObjectRect(REOBJECT reoObject)
		{
			// The top-left corner comes from the object's character position. The size is OLE's
			// HIMETRIC (2540 units per inch) converted to pixels with rounding; for example, a
			// width of 2540 at 96 DPI gives 96 pixels.
			Point ptStart = GetPositionFromCharIndex(reoObject.cp);
			Size size = new Size(reoObject.sizel.Width, reoObject.sizel.Height);

			size.Width = (int)(((double)size.Width*xDpi)/2540.0 + 0.5);
			size.Height = (int)(((double)size.Height*yDpi)/2540.0 + 0.5);

			return new Rectangle(ptStart, size);
		}

		////////////////////////////////////////////////////////////
		private void DoContextMenu(Point pt, ExtDataObject data)
		{
			if (data.Tag == null)	return;

			string sTag = data.Tag.ToString();
			// A menu is built only for a tag that has a modifier part and a resource string for
			// its name; for example, "<Sent:Date>" gives the modifier "Date" and the resource key
			// "Sent".
			string modifier = TagHelper.GetTagModifier(sTag);
			if (string.IsNullOrEmpty(modifier))
				return;
			string sMods = ExportNamePickEdit.GetResourceString( TagHelper.GetTagName(sTag) );
			if (sMods == null)	return;

			// The resource lists modifiers separated by commas, each one becomes a menu item, and
			// the item equal to the current modifier is checked. With a list "Date,Time" and the
			// tag "<Sent:Time>", two items appear and the second one is checked.
			string[] arrMods = sMods.Split(new Char [] {','});

			if (lastContextMenu != null)
				lastContextMenu.Dispose();
			ContextMenu contMenu = new ContextMenu();
			lastContextMenu = contMenu;
			// The menu's Tag carries the chip so that OnContextMenuClick can find it again from
			// the clicked item.
			contMenu.Tag = data;

			int idx = 0;
			foreach (string mod in arrMods)
			{
				MenuItem menuItem = new MenuItem();
				contMenu.MenuItems.Add(menuItem);
				menuItem.Index = idx++;
				menuItem.Text = mod;
				menuItem.Checked = modifier.Equals(mod, StringComparison.InvariantCulture);
				menuItem.Click += new EventHandler(OnContextMenuClick);
			}

			contMenu.Show(this,  pt);
		}

		////////////////////////////////////////////////////////////
		private void OnContextMenuClick(object sender, EventArgs evt)
		{
			// The item text is the chosen modifier, and the tag is rebuilt from the old name plus
			// that modifier; for example, "<Sent:Date>" with "Time" becomes "<Sent:Time>".
			MenuItem sel = (MenuItem)sender;
			ExtDataObject data = (ExtDataObject)sel.GetContextMenu().Tag;

			string sTag = data.Tag.ToString();
			sTag = TagHelper.GetTag(TagHelper.GetTagName(sTag), sel.Text);
			// The wrapper and the chip each hold the tag, and both must change. Hit-testing and
			// GetObjectTag read the wrapper, while the chip's text and tooltip read its own Tag.
			data.Tag = sTag;
			data.Control.Tag = sTag;
			
			// OnTagChanged resizes and redraws the chip to fit its new sample text.
			data.Control.OnTagChanged(sTag);

			// Force the condition to - SelectionType = RichTextBoxSelectionTypes.Object;
			SelectionStart = SelectionStart;
			// Repaint the chip's area, then raise TextChanged with a ContextMenuEventArgs so that
			// listeners can tell a modifier change from typed text.
			Rectangle rc = GetReObjectRect(data._reoObject);
			Invalidate(rc, false);
			OnTextChanged(new ContextMenuEventArgs());
		}

		////////////////////////////////////////////////////////////
		internal class ContextMenuEventArgs : EventArgs
		{
			public ContextMenuEventArgs() {}
		}

		////////////////////////////////////////////////////////////
		public void BeginUpdate()
		{
			// If counter is 0, we can do BeginUpdate
			if(updating++ > 0) 
				return;
			// Only the outermost BeginUpdate stops painting; two nested calls raise the counter to
			// 2 but send a single message.
			RichEditOle.SendMessage(Handle, WM_SETREDRAW, 0, 0);
		}
		/// <summary>
		/// Count of BeginUpdate calls not yet matched by EndUpdate.
		/// </summary>
		private int updating = 0;

		////////////////////////////////////////////////////////////
		public void EndUpdate()
		{
			// If counter is 0, we can do EndUpdate
			if(--updating > 0) 
				return;

			// Painting resumes only when the counter drops back to zero, which happens at the
			// EndUpdate that matches the first BeginUpdate.
			RichEditOle.SendMessage(Handle, WM_SETREDRAW, 1, 0);
		} 

		private System.ComponentModel.IContainer components;
		private ContextMenu lastContextMenu;

		////////////////////////////////////////////////////////////
		protected override void Dispose( bool disposing )
		{
			if( disposing && lastContextMenu != null )
			{
				lastContextMenu.Dispose();
				lastContextMenu = null;
			}
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		////////////////////////////////////////////////////////////
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
