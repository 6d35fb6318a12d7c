/*
 * Draws one tag chip: a rounded pill with an optional icon, the tag's sample text and, when the
 * tag has two or more modifiers, a small drop-down arrow. The chip's Tag holds the tag string,
 * Text turns it into sample text through TagHelper, and UpdateSize fits the width to that text.
 * The same control works as a palette item and, once cloned, as an embedded chip. Dragging it out
 * starts a copy, or a move when Embedded is set, and double-clicking inserts a clone into the
 * parent's destination. Hovering highlights the chip and shows the tag's help text as a tooltip.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace Zaltenor.Export.PickControls
{
	/// <summary>
	/// Summary description for PickElement.
	/// </summary>
	/// 
	public class PickElement : System.Windows.Forms.UserControl, ICloneable
	{
		/// <summary>
		/// Set by a press and cleared on release or as soon as a drag starts, so a drag can begin
		/// only from a press inside the chip.
		/// </summary>
		bool				preDrag  = false;
		bool				highlighted  = false;
		/// <summary>
		/// True for chips placed in an edit box; it chooses Move instead of Copy when the chip is
		/// dragged.
		/// </summary>
		bool				embedded  = false;
		Color				frameColor = Color.FromArgb(100, 140, 200);
		Color				canvasColor = Color.FromArgb(125, 167, 221);
		Color				canvasHighColor = Color.FromArgb(95, 127, 165);
		Color				selectorColor = Color.White;
		Color				selectorShadowColor = Color.FromArgb(192, 110, 147, 190);
		Image				icon = null;
		/// <summary>
		/// The modifier choices for the tag; the selector arrow is drawn, and width is kept for it,
		/// only when there are at least two.
		/// </summary>
		string[]			possibleModifiers = null;

		System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;

		////////////////////////////////////////////////////////////
		public Color CanvasColor
		{
			get { return canvasColor; }
			set { canvasColor = value; }
		}
		public Color CanvasHighColor
		{
			get { return canvasHighColor; }
			set { canvasHighColor = value; }
		}

		public Color FrameColor
		{
			get { return frameColor; }
			set { frameColor = value; }
		}

		public Color SelectorColor
		{
			get { return selectorColor; }
			set { selectorColor = value; }
		}

		public Color SelectorShadowColor
		{
			get { return selectorShadowColor; }
			set { selectorShadowColor = value; }
		}

		public string[] PossibleModifiers
		{
			get { return possibleModifiers; }
			set { possibleModifiers = value; }
		}
		public Image Icon
		{
			get { return icon; }
			set { icon = value; }
		}

		public override string Text
		{
			get 
			{
				// With a Tag set, the text is the tag's sample value, so "<Sent:YYYY>" shows
				// "1980"; the stored text is used only when Tag is null.
				if (Tag != null)
					return TagHelper.GetTagText( Tag.ToString() );
				return base.Text; 
			}
			set { base.Text = value; }
		}

		////////////////////////////////////////////////////////////
		internal bool Highlighted
		{
			get
			{
				return highlighted;
			}
			
			// Repaints at once with a temporary Graphics so hover feedback appears without waiting
			// for a paint message; assigning the same value does nothing.
			set
			{
				if (highlighted != value)
				{
					highlighted = value;
					using (Graphics gr = CreateGraphics())
					{
						DrawControl(gr);
					}
				}
			}
		}

		////////////////////////////////////////////////////////////
		internal bool Embedded
		{
			get
			{
				return embedded;
			}

			set
			{
				embedded = value;
			}
		}

		////////////////////////////////////////////////////////////
		public PickElement()
		{
			InitializeComponent();
			ForeColor = Color.White;
		}

		////////////////////////////////////////////////////////////
		#region Implementation of ICloneable
		public object Clone()
		{
			// The clone is built property by property; its icon and modifiers array are the same
			// instances as the source's.
			PickElement obj = new PickElement();
			obj.Size = Size;
			obj.Tag = Tag;
			obj.Font = Font;
			obj.Icon = Icon;
			/* The following properties don't get replicated elsewhere, so WE need to do it here */
			obj.ForeColor = ForeColor;
			obj.Text = this.Text;
			obj.CanvasColor = CanvasColor;
			obj.CanvasHighColor = CanvasHighColor;
			obj.FrameColor = FrameColor;
			obj.SelectorColor = SelectorColor;
			obj.SelectorShadowColor = SelectorShadowColor;
			obj.PossibleModifiers = PossibleModifiers;

			// This refreshes the source chip's own tooltip, not the clone's.
			CheckToolTip();

			return obj;
		}
		#endregion
		
		////////////////////////////////////////////////////////////
		public virtual void OnTagChanged(string tag)
		{
			// A new tag changes the sample text, so the width is recomputed and the chip redrawn,
			// and the tooltip switches to the new tag's help.
			UpdateSize(true);

			ToolTipPresent = true;
		}

		////////////////////////////////////////////////////////////
		private void UpdateSize(bool repaint)
		{
			using (Graphics gr = CreateGraphics())
			{
				Size sz = Size;
				int width = 0;

				// The width is the text width plus 24, plus the icon width plus 2 when there is an
				// icon, minus 8 when no selector is drawn; the height is kept. For example,
				// 50-pixel text with a 16-pixel icon and no selector gives 50 + 24 + 18 − 8 = 84.
				width = GetTextLen(gr, Text);
				
				sz.Width = width + 24; // height + w(text) + h(hdot) + icon_width
				if (Icon != null)
					sz.Width += 2 + Icon.Width;
				if (!IsSelectorPresent())
					sz.Width -= (2+6);
				Size = sz;
				if (repaint)
					DrawControl(gr);
			}
		}

		////////////////////////////////////////////////////////////
		private bool IsSelectorPresent()
		{
			// A null array or a single choice means there is nothing to pick, so no arrow is
			// drawn.
			return PossibleModifiers != null && PossibleModifiers.Length > 1;
		}

		////////////////////////////////////////////////////////////
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (Size.Height > Size.Width) // Weird case of incorrect horizontal align
				return;
			Graphics gr = pe.Graphics;
			DrawControl(gr);
		}

		////////////////////////////////////////////////////////////
		private void DrawControl(Graphics g)
		{
			// The outline is a left half-circle, the bottom edge, a right half-circle and the top
			// edge, and each arc uses a square one pixel smaller than the chip's height. A 90×15
			// chip uses 14×14 arcs at x 0 and x 75, joined by lines from x 7 to x 83.
			int rectHeight = Size.Height;
			int rectArcWeight = rectHeight - 1;
			int rectArcRadius = rectHeight/2;
			int rectWidth = Size.Width;

			GraphicsPath gp = new GraphicsPath();
			Rectangle rc = new Rectangle(0, 0, rectArcWeight, rectArcWeight);
			rc.Width = rectArcWeight;
			gp.AddArc(rc, 90, 180);
			gp.AddLine(rectArcRadius, rectArcWeight, rectWidth-rectArcRadius, rectArcWeight);
			rc.X = rectWidth-rectHeight;
			gp.AddArc(rc, -90, 180);
			gp.AddLine(rectWidth-rectArcRadius, 0, rectArcRadius, 0);

			Color canvColor;
			// The fill colour follows the hover state.
			if (!highlighted)
				canvColor = canvasColor;
			else
				canvColor = canvasHighColor;

			using (SolidBrush canvBrush = new SolidBrush(canvColor))
				g.FillPath(canvBrush, gp);

			if (Icon != null)
				g.DrawImage(Icon, 5, 3);

			// The outline is stroked separately with anti-aliasing, and the caller's smoothing
			// mode is restored at the end.
			Pen pen = new Pen(frameColor, (float)1.0);
			SmoothingMode origMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			rc.X = 0;
			g.DrawArc(pen, rc, 90, 180);
			rc.X = rectWidth-rectHeight;
			g.DrawArc(pen, rc, -90, 180);

			g.DrawLine(pen, rectArcRadius, 0,       rectWidth-rectArcRadius, 0);
			g.DrawLine(pen, rectArcRadius, rectArcWeight, rectWidth-rectArcRadius, rectArcWeight);

			DrawSelector(g);
			DrawText(g);
			g.SmoothingMode = origMode;
			pen.Dispose();
			gp.Dispose();
		}
		private int GetTextLen( Graphics g, string text)
		{
			// Width is rounded to the nearest pixel.
			return (int)( g.MeasureString(text, this.Font).Width + 0.5 );
		}
		private void DrawText(Graphics g)
		{
			// Draw text
			string text = Text;
			SizeF textSize = g.MeasureString(text, this.Font);
			// Text starts 8 pixels in, or 2 pixels past the icon, and is centred vertically and
			// then moved down one pixel; 13-pixel text in a 15-pixel chip is drawn at y = 2.
			int offset = 8;
			if (Icon != null)
				offset += 2 + Icon.Width;

			using (SolidBrush textBrush = new SolidBrush(ForeColor))
				g.DrawString(text, this.Font, textBrush, offset, (Size.Height-(int)(textSize.Height+0.5))/2 + 1);
		}

		////////////////////////////////////////////////////////////
		private void DrawSelector(Graphics g)
		{
			if (!IsSelectorPresent())
				return;

			SmoothingMode origMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// Draw arrow
			int selPointY = (Size.Height - 5)/2;	// 5 is selector height
			int selPointX = Size.Width - 7 - 6;		// 7 is selector width, 6 is right border

			// The arrow is a downward triangle 7 wide and 4 high near the right edge. It is drawn
			// first 2 pixels lower in the shadow colour with anti-aliasing, then in the selector
			// colour without it, which gives a drop shadow. On a 90×15 chip the arrow sits at x
			// 77, y 5 and its shadow at y 7.
			Point[] points = new Point[4] {	new Point(0, 0),	new Point(7, 0),	new Point(3, 4), new Point(0, 0)};

			for (int i = 0; i < points.Length; i++)
			{
				points[i].X += selPointX;
				points[i].Y += selPointY + 2;
			}

			using (SolidBrush shadowBrush = new SolidBrush(SelectorShadowColor))
				g.FillPolygon(shadowBrush, points);

			g.SmoothingMode = SmoothingMode.Default;

			for (int i = 0; i < points.Length; i++)
			{
				points[i].Y -= 2;
			}
			using (SolidBrush selBrush = new SolidBrush(SelectorColor))
				g.FillPolygon(selBrush, points);

			g.SmoothingMode = origMode;
		}

		////////////////////////////////////////////////////////////
		private void PickElement_Load(object sender, System.EventArgs e)
		{
			// Fits the width to the text without drawing; Tag must already be set at this point,
			// because its help text is read for the tooltip.
			UpdateSize(false);

			toolTip1.ShowAlways = true; // Proper tooltips display!
			toolTip1.SetToolTip(this, TagHelper.GetTagHelp(Tag.ToString()));
		}

		////////////////////////////////////////////////////////////
		private void PickElement_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			preDrag = true;
		}

		////////////////////////////////////////////////////////////
		private void PickElement_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			preDrag = false;
			CheckToolTip(); // Bug! Tooltip disappears!
			// Since Mouse Down and Mouse Up are XOR, we can ignore chacke for ToolTipPresent!
		}

		////////////////////////////////////////////////////////////
		private void CheckToolTip()
		{
			string s = toolTip1.GetToolTip(this);
			toolTip1.SetToolTip(this, s);
		}

		////////////////////////////////////////////////////////////
		private bool ToolTipPresent
		{
			set
			{
				// True shows the current tag's help and false clears it, so the tooltip follows
				// mouse enter, mouse leave and tag changes.
				if (value)
					toolTip1.SetToolTip(this, TagHelper.GetTagHelp(Tag.ToString()));
				else
					toolTip1.SetToolTip(this, String.Empty);
			}
		}

		////////////////////////////////////////////////////////////
		private void PickElement_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Leaving the chip's bounds with the left button still held after a press inside
			// starts a drag. preDrag is cleared first so that one press starts only one drag;
			// palette chips are copied and embedded chips are moved.
			if (e.X < 0 || e.X > Size.Width || e.Y < 0 || e.Y > Size.Height)
			{
				// Check that mouse is pressed.
				if (e.Button == MouseButtons.Left && preDrag)
				{
					preDrag = false;
					if (!embedded)
						DoDragDrop(this, DragDropEffects.Copy);
					else
						DoDragDrop(this, DragDropEffects.Move);
				}
			}
			else
			{
				// Inside its bounds the chip highlights itself, and the edit box also sets the
				// highlight for embedded chips.
				if (!Highlighted)
					Highlighted = true;
			}

		}

		////////////////////////////////////////////////////////////
		private void PickElement_MouseLeave(object sender, System.EventArgs e)
		{
			if (Highlighted)
				Highlighted = false;
			
			ToolTipPresent = false;
		}

		////////////////////////////////////////////////////////////
		private void PickElement_MouseEnter(object sender, System.EventArgs e)
		{
			ToolTipPresent = true;
		}

		////////////////////////////////////////////////////////////
		private void PickElement_DoubleClick(object sender, System.EventArgs e)
		{
			// The tooltip is hidden while the clone is inserted and restored afterwards. The
			// parent must implement IPickImageSource and have a non-null Destination; otherwise
			// the double-click inserts nothing.
			ToolTipPresent = false;
			if (Parent is IPickImageSource)
			{
				IPickImageDestination dest = (Parent as IPickImageSource).Destination;
				if (dest != null)
					dest.InsertElement(this.Clone() as PickElement);
			}
			ToolTipPresent = true;
		}
		
		////////////////////////////////////////////////////////////
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();

			this.toolTip1.AutomaticDelay = 300;
			this.toolTip1.UseFading = false;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MinimumSize = new System.Drawing.Size(45, 15);
			this.Name = "PickElement";
			this.Size = new System.Drawing.Size(90, 15);
			this.Load += new System.EventHandler(this.PickElement_Load);
			this.DoubleClick += new System.EventHandler(this.PickElement_DoubleClick);
			this.MouseLeave += new System.EventHandler(this.PickElement_MouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PickElement_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PickElement_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PickElement_MouseUp);
			this.MouseEnter += new System.EventHandler(this.PickElement_MouseEnter);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
