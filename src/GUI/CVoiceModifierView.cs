/*
 * Loads a control group's colors, text style, frame line width and corner radius from a skin XML
 * node, writes them back in Save, copies them into a paste clone and draws a filled, framed
 * rounded rectangle. Colors given in the node are resolved through the skin first, and
 * CreateDefaultColors then fills only the slots still null, so its call must come last in each
 * constructor. The static helpers draw a piano keyboard with an optional grey highlighted key and
 * compute the keyboard's bounding rectangle for a given last note.
 */
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;
using System.Drawing.Drawing2D;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Exposes properties of the corresponding iOS object. 
	/// </summary>
	internal class CVoiceModifierView : CControlGroup
	{
		/// <summary>
		/// The axis color is the one color with no skin default: it stays null unless the node
		/// names it, and Save then omits the attribute.
		/// </summary>
		private CNamedColor m_axisColor;
		private CNamedColor m_lineColor;
		private CNamedColor m_lineColor2;
		private CNamedColor m_backColor;
		private CNamedColor m_frameColor;
		private CStyle m_textStyle;
		/// <summary>
		/// These defaults are used as they stand, while values read from a node go through
		/// skin.Scale first.
		/// </summary>
		private int m_roundRectRadius = 4;
		private int m_lineWidth = 2;

		#region Properties
		/// <summary>
		/// Gets / sets the width of the line drawn around the frame
		/// </summary>
		public int LineWidth
		{
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}
		/// <summary>
		/// Gets / sets the radius of the rounded corners
		/// </summary>
		public int RoundRectRadius
		{
			get { return m_roundRectRadius; }
			set { m_roundRectRadius = value; }
		}
		/// <summary>
		/// Gets / sets lineColor which is the color of the graph.
		/// </summary>
		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor LineColor
		{
			get { return m_lineColor; }
			set { m_lineColor = value; }
		}
		/// <summary>
		/// Gets / sets lineColor2 which is the color of the graph.
		/// </summary>
		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor LineColor2
		{
			get { return m_lineColor2; }
			set { m_lineColor2 = value; }
		}
		/// <summary>
		/// Gets/sets the backColor of the object. The object will use this color to fill in the background for itself. 
		/// </summary>
		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}
		/// <summary>
		/// Gets/sets the frameColor of the object. 
		/// </summary>
		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor FrameColor
		{
			get { return m_frameColor; }
			set { m_frameColor = value; }
		}
		/// <summary>
		/// Gets/sets the axisColor of the object.
		/// </summary>
		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor AxisColor
		{
			get { return m_axisColor; }
			set { m_axisColor = value; }
		}
		/// <summary>
		/// Gets/sets the textStyle of the object.
		/// </summary>
		[Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			set { m_textStyle = value; }
		}

		/// <summary>
		/// Gets/sets the textStyle as a string
		/// </summary>
		[Browsable(false)]
		public string TextStyleName
		{
			get { return m_textStyle.Name; }
			// Resolves the name through the skin's styles; the XML constructor uses this to turn
			// the textStyle attribute into a CStyle.
			set { m_textStyle = Skin.GetStyle(value); }
		}

		#endregion Properties		

		#region Member functions

		/// <summary>
		/// Returns true as soon as any of the five color slots equals the given color; null slots
		/// are skipped, so a view with no axis color never matches on it.
		/// </summary>
		public override bool IsUsingColor(CNamedColor color)
		{
			if(m_lineColor != null && m_lineColor.Equals(color))
			{
				return true;
			}
			if(m_lineColor2 != null && m_lineColor2.Equals(color))
			{
				return true;
			}
			if(m_backColor != null && m_backColor.Equals(color))
			{
				return true;
			}
			if(m_frameColor != null && m_frameColor.Equals(color))
			{
				return true;
			}
			if(m_axisColor != null && m_axisColor.Equals(color))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Only the text style is checked, as it is the one style this view holds.
		/// </summary>
		public override bool IsUsingStyle(CStyle style)
		{
			if(m_textStyle != null && m_textStyle.Equals(style))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Sets only the node name; no skin is stored here, so no default colors are looked up and
		/// all colors stay null.
		/// </summary>
		public CVoiceModifierView() 
		{
			m_nodeName = "CVoiceModifierView";
		}

		/// <summary>
		/// CreateDefaultColors reads m_skin, so it can only run after the base constructor has set
		/// up the view.
		/// </summary>
		public CVoiceModifierView(CSkin skin, CLayout layout, CDialog dialog, CView parent) 
			: base(skin, layout, dialog, parent)
		{
			m_nodeName = "CVoiceModifierView";
			CreateDefaultColors();
		}

		/// <summary>
		/// Every attribute is optional; int.Parse throws if lineWidth or roundRectRadius is not a
		/// whole number.
		/// </summary>
		public CVoiceModifierView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			if(node.Attributes["lineColor"] != null)
			{
				m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
			}
			if (node.Attributes["lineColor2"] != null)
			{
				m_lineColor2 = m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
			}
			if(node.Attributes["backColor"] != null)
			{
				m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
			}
			if(node.Attributes["frameColor"] != null)
			{
				m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
			}
			if(node.Attributes["axisColor"] != null)
			{
				m_axisColor = m_skin.GetNamedColor(node.Attributes["axisColor"].Value);
			}
			if(node.Attributes["textStyle"] != null)
			{
				TextStyleName = node.Attributes["textStyle"].Value;
			}
			if (node.Attributes["lineWidth"] != null)
			{
				// The scaled value is the one kept, and Save writes it back without undoing the
				// scaling.
				m_lineWidth = skin.Scale(int.Parse(node.Attributes["lineWidth"].Value), true);
			}
			if (node.Attributes["roundRectRadius"] != null)
			{
				m_roundRectRadius = skin.Scale(int.Parse(node.Attributes["roundRectRadius"].Value), true);
			}
			CreateDefaultColors();
		}
		/// <summary>
		/// Looks up four fixed named colors in m_skin, which must already be set; a slot that
		/// already holds a color keeps it.
		/// </summary>
		protected void CreateDefaultColors()
		{
			// Use common defaults for unspecified values.
			if(m_lineColor == null)
			{
				m_lineColor = m_skin.GetNamedColor("KeyscalerLineColor");
			}
			if (m_lineColor2 == null)
			{
				m_lineColor2 = m_skin.GetNamedColor("KeyscalerLineColor2");
			}
			if (m_backColor == null)
			{
				m_backColor = m_skin.GetNamedColor("KeyscalerBackColor");
			}
			if(m_frameColor == null)
			{
				m_frameColor = m_skin.GetNamedColor("KeyscalerFrameColor");
			}
		}
		// Copying and pasting
		protected override CView CreateClone()
		{
			// Each color is resolved again in the clone's skin from the original's CNamedColor, so
			// the clone points at entries of its own skin.
			CVoiceModifierView clone = base.CreateClone() as CVoiceModifierView;
			clone.BackColor = clone.Skin.GetNamedColor(this.BackColor);
			clone.FrameColor = clone.Skin.GetNamedColor(this.FrameColor);
			clone.LineColor = clone.Skin.GetNamedColor(this.LineColor);
			clone.LineColor2 = clone.Skin.GetNamedColor(this.LineColor2);
			// The style is shared by reference, not looked up in the clone's skin, and the sizes
			// are rescaled by the paste settings.
			clone.TextStyle = this.TextStyle;
			clone.LineWidth = CSkin.PasteProperties.Scale(this.LineWidth);
			clone.RoundRectRadius = CSkin.PasteProperties.Scale(this.RoundRectRadius);

			return clone;
		}
		public override XmlElement Save(XmlElement parentElement)
		{
			// Null colors and a null style are left out, but lineWidth and roundRectRadius are
			// always written.
			XmlElement xmlElement = base.Save(parentElement);

			if(m_backColor != null)
			{
				xmlElement.SetAttribute("backColor", m_backColor.Name);
			}	
			if(m_frameColor != null)
			{
				xmlElement.SetAttribute("frameColor", m_frameColor.Name);
			}	
			if(m_lineColor != null)
			{
				xmlElement.SetAttribute("lineColor", m_lineColor.Name);
			}
			if (m_lineColor2 != null)
			{
				xmlElement.SetAttribute("lineColor2", m_lineColor2.Name);
			}
			if(m_axisColor != null)
			{
				xmlElement.SetAttribute("axisColor", m_axisColor.Name);
			}
			if(m_textStyle != null)
			{
				xmlElement.SetAttribute("textStyle", m_textStyle.Name);
			}
			xmlElement.SetAttribute("lineWidth", m_lineWidth.ToString());
			xmlElement.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());
			return xmlElement;
		}

		/// <summary>
		/// The fill and frame need all four of these colors; if any is null only the selection
		/// border is drawn. The rectangle spans Width by Height from the view's left and top offset
		/// by the parent's edges.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, System.Drawing.Graphics g, int scaleFactor)
		{
			// Draw the background and frame
			if(m_backColor != null && m_frameColor != null && m_lineColor != null && m_lineColor2 != null)
			{
				var rect = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_left + parentLeft + Width, m_top + parentTop + Height);
				var brush = new SolidBrush(m_backColor.Color);
				var pen = new Pen(m_frameColor.Color, m_lineWidth);
				var pen1 = new Pen(m_lineColor.Color, 2);
				var pen2 = new Pen(m_lineColor2.Color, 1);
				GUIHelpers.FillRoundedRectangle(g, rect, brush, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius);
				GUIHelpers.DrawRoundedRectangle(g, rect, pen, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth);
			}
			// Draw the border around it all
			DrawBorderAroundControl(parentLeft, parentTop, g);

		}
		#endregion Member functions

		/// <summary>
		/// Draws a square of side 2 × size centred on the point; for X = 10, Y = 10 and size = 3 it
		/// spans 7 to 13 on both axes.
		/// </summary>
		public static void DrawRectangleAroundPoint(int X, int Y, int size, Graphics g, Pen frameColor, Brush backColor)
		{
			Rectangle theRect = Rectangle.FromLTRB(X - size, Y - size, X + size, Y + size);
			g.FillRectangle(backColor, theRect);
			g.DrawRectangle(frameColor, theRect);
		}

		/// <summary>
		/// Width is the full octaves before endNote plus the white keys of the last octave up to
		/// the first one at or above endNote. C, F and B are one pixel narrower, so an octave is 7
		/// × keyWidth − 3 wide. With keyWidth 10 and endNote 14: one octave gives 67, then C adds 9
		/// (76) and D adds 10 (86); D is note 14, which stops the loop, so the rectangle is 86
		/// wide.
		/// </summary>
		public static Rectangle GetPianoRect(int top, int left, int keyHeight, int keyWidth, int endNote)
		{
			int[] keyWidths = new int[7] { keyWidth - 1, keyWidth, keyWidth, keyWidth - 1, keyWidth, keyWidth, keyWidth - 1 };  // C D E F G A B
			int[] note = new int[7] { 0, 2, 4, 5, 7, 9, 11 }; // C D E F G A B
			int numPixels = keyWidth * 7 - 3;
			int numOctaves = endNote / 12;
			int width = numPixels * numOctaves;
			for (int white = 0; white < 7; white++)
			{
				width += keyWidths[white];
				if ((numOctaves * 12) + note[white] >= endNote)
				{
					break;
				}
			}
			return Rectangle.FromLTRB(left, top, left + width, top + keyHeight);
		}
		//--------------------------------------------------------------------------------------------
		public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote)
		{
			// Passing −1 as the selected note means no key is highlighted, since every key number
			// is 0 or more.
			DrawPiano(g, top, left, whiteHeight, blackHeight, whiteKeyWidth, blackKeyWidth, endNote, -1);
		}
		//--------------------------------------------------------------------------------------------
		public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote, int selectedNote)
		{
			// White keys of an octave are drawn first and its black keys after, so black keys
			// paint over the white ones. x runs along the white keys; oldX keeps the octave's
			// start so black keys are placed relative to it. At most 11 octaves are drawn.
			int x = 0;
			int[] keyWidths = new int[7] { whiteKeyWidth - 1, whiteKeyWidth, whiteKeyWidth, whiteKeyWidth - 1, whiteKeyWidth, whiteKeyWidth, whiteKeyWidth - 1};  // C D E F G A B
			int[] note = new int[7] { 0, 2, 4, 5, 7, 9, 11}; // C D E F G A B
			// Left boundary of each black key within an octave (after C, D, F, G, A), allowing for
			// the narrower C and F; each black key is centred on its boundary by subtracting half
			// its width.
			int[] blackXs = new int[5] { whiteKeyWidth - 1, 2 * whiteKeyWidth - 1, 4 * whiteKeyWidth - 2, 5 * whiteKeyWidth - 2, 6 * whiteKeyWidth - 2 };
			int[] blackNotes = new int[5] { 1, 3, 6, 8, 10 };
			bool done = false;
			for (int octave = 0; octave < 11; octave++)
			{
				int oldX = x;
				for (int white = 0; white < 7; white++)
				{
					// Draw note color if there is one
					int curNote = (octave * 12) + note[white];

					Rectangle theRect = Rectangle.FromLTRB(left + x, top, left + x + keyWidths[white], top + whiteHeight);
					if(curNote == selectedNote)
					{
						g.FillRectangle(Brushes.Gray, theRect);
					}
					else
					{
						g.FillRectangle(Brushes.White, theRect);
					}

					g.DrawRectangle(Pens.Black, theRect);
					x += keyWidths[white];
					// The end check comes after drawing, so the first white key at or above
					// endNote is still drawn. With endNote 61, the sixth octave draws C (60) and D
					// (62) before stopping.
					if (curNote >= endNote)
					{
						done = true;
						break;
					}
				}
				// Indices 1–2 map to blackNotes 0–1 (the C and D sharps) and indices 4–6 map to
				// blackNotes 2–4, skipping the gap after E.
				for (int black = 1; black < 3; black++)
				{
					int curNote = (octave * 12) + blackNotes[black - 1];
					// A black key above endNote is skipped, but one equal to it is drawn and then
					// ends the keyboard; in the endNote 61 case, key 61 is drawn over the C–D
					// boundary.
					if (curNote > endNote)
					{
						break;
					}
					Rectangle theRect = Rectangle.FromLTRB(left + oldX + blackXs[black - 1] - (blackKeyWidth >> 1), top, (left + oldX + blackXs[black - 1] - (blackKeyWidth >> 1)) + (blackKeyWidth), top + blackHeight);
					if (curNote == selectedNote)
					{
						g.FillRectangle(Brushes.Gray, theRect);
					}
					else
					{
						g.FillRectangle(Brushes.Black, theRect);
					}
					if (curNote >= endNote)
					{
						done = true;
						break;
					}
				}
				for (int black = 4; black < 7; black++)
				{
					int curNote = (octave * 12) + blackNotes[black - 2];
					if (curNote > endNote)
					{
						break;
					}
					Rectangle theRect = Rectangle.FromLTRB(left + oldX + blackXs[black - 2] - (blackKeyWidth >> 1), top, (left + oldX + blackXs[black - 2] - (blackKeyWidth >> 1)) + (blackKeyWidth), top + blackHeight);
					if (curNote == selectedNote)
					{
						g.FillRectangle(Brushes.Gray, theRect);
					}
					else
					{
						g.FillRectangle(Brushes.Black, theRect);
					}
					if (curNote >= endNote)
					{
						done = true;
						break;
					}
				}
				// Stopping waits until the current octave's black keys are drawn, so the last
				// white keys still get the black keys that lie on them.
				if (done)
				{
					return;
				}
			}
		}					
	}	
}
