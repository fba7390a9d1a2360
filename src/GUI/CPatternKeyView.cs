/*
 * Draws a skin-editor control as a row of key columns with a highlight band over them, and loads,
 * saves and clones its settings. The XML constructor reads a text style, four color names and two
 * integers, and Save writes the same attributes back. CreateClone copies them into a new instance
 * through that instance's skin. Draw first widens the control to a whole number of note columns.
 * It then paints one column per key, choosing the brush and divider from two tables indexed by key
 * number modulo 12, and overlays a band from column 12 to column 36.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;


using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    public class CPatternKeyView : CControlGroup
	{
		#region Properties

		/// <summary>
		/// These may be null. Save leaves out null ones, and Draw paints keys only when the white,
		/// black and highlight colors are all set.
		/// </summary>
		protected CStyle m_textStyle;
		protected CNamedColor m_whiteColor;
		protected CNamedColor m_blackColor;
		protected CNamedColor m_highlightColor;
		protected CNamedColor m_patternColor;


		[Category("PatternKeyView")]
		public int NoteWidth
		{
			get { return m_noteWidth; }
			set
			{
				// Draw divides the width by the note width.
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("NoteWidth");
				}
				m_noteWidth = value;
			}
		}
		[Category("PatternKeyView")]
		public int StartNote
		{
			get { return m_startNote; }
			set { m_startNote = value; }
		}

		
		[Category("PatternKeyView"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor WhiteColor
		{
			get { return m_whiteColor; }
			set { m_whiteColor = value; }
		}
		[Category("PatternKeyView"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor BlackColor
		{
			get { return m_blackColor; }
			set { m_blackColor = value; }
		}
		[Category("PatternKeyView"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor HighlightColor
		{
			get { return m_highlightColor; }
			set { m_highlightColor = value; }
		}

		[Category("PatternKeyView"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor PatternColor
		{
			get { return m_patternColor; }
			set { m_patternColor = value; }
		}



		[Category("PatternKeyView"), Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			set { m_textStyle = value; }
		}

		/// <summary>
		/// Hidden from the property grid. The XML constructor uses it to resolve a style name
		/// through the skin.
		/// </summary>
		[Browsable(false)]
		public string TextStyleName
		{
			get { return m_textStyle.Name; }
			set { m_textStyle = Skin.GetStyle(value); }
		}

		#endregion

		#region IsUsing

		/// <summary>
		/// Checks the four key colors and skips null fields.
		/// </summary>
		public override bool IsUsingColor(CNamedColor color)
		{
			if (m_whiteColor != null && m_whiteColor.Equals(color))
				return true;
			if (m_blackColor != null && m_blackColor.Equals(color))
				return true;
			if (m_highlightColor != null && m_highlightColor.Equals(color))
				return true;
			if (m_patternColor != null && m_patternColor.Equals(color))
				return true;

			return false;
		}



		/// <summary>
		/// Only the text style is compared.
		/// </summary>
		public override bool IsUsingStyle(CStyle style)
		{
			if (m_textStyle != null && m_textStyle.Equals(style))
				return true;

			return false;
		}

		#endregion
		/// <summary>
		/// Column width in pixels, which the NoteWidth setter keeps at 1 or more. These defaults
		/// remain when the XML has no matching attributes.
		/// </summary>
		protected int m_noteWidth = 4;  
		protected int m_startNote = 12;

		public CPatternKeyView()
		{
			m_nodeName = "CPatternKeyView";

			
			m_objectiveCClassType = "UIPianoView";
            
		}

		/// <summary>
		/// Passes the node name to the base constructor and sets no colors here.
		/// </summary>
		public CPatternKeyView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CPatternKeyView", parent)
		{
		}

		public CPatternKeyView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) :
			base(skin, layout, dialog, node, parent)
		{
			// Goes through the TextStyleName setter, which looks the style up by name in the skin.
			if (node.Attributes["textStyle"] != null)
				TextStyleName = node.Attributes["textStyle"].Value;

			// These attribute names, including the capital L in highLightColor, must match the
			// ones Save writes, or a saved control reloads without that color.
			if (node.Attributes["whiteKeyColor"] != null)
				m_whiteColor = m_skin.GetNamedColor(node.Attributes["whiteKeyColor"].Value, Color.WhiteSmoke);

			if (node.Attributes["blackKeyColor"] != null)
				m_blackColor = m_skin.GetNamedColor(node.Attributes["blackKeyColor"].Value, Color.DarkGray);

			if (node.Attributes["highLightColor"] != null)
				m_highlightColor = m_skin.GetNamedColor(node.Attributes["highLightColor"].Value, Color.DarkGray);

			if (node.Attributes["patternColor"] != null)
				m_patternColor = m_skin.GetNamedColor(node.Attributes["patternColor"].Value, Color.DarkGray);


			// Both values go through Int32.Parse and then skin.ScaleCoordinate before they are
			// stored.
			if (node.Attributes["noteWidth"] != null)
				m_noteWidth = skin.ScaleCoordinate(Int32.Parse(node.Attributes["noteWidth"].Value), true);
			if (node.Attributes["startNote"] != null)
				m_startNote = skin.ScaleCoordinate(Int32.Parse(node.Attributes["startNote"].Value), true);
		}


		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement newElement = base.Save(parentElement);

			if (m_textStyle != null)
				newElement.SetAttribute("textStyle", m_textStyle.Name);

			if (m_whiteColor != null)
				newElement.SetAttribute("whiteKeyColor", m_whiteColor.Name);

			if (m_blackColor != null)
				newElement.SetAttribute("blackKeyColor", m_blackColor.Name);

			if (m_highlightColor != null)
				newElement.SetAttribute("highLightColor", m_highlightColor.Name);

			if (m_patternColor != null)
				newElement.SetAttribute("patternColor", m_patternColor.Name);

			// Written unconditionally, so a reload always finds both attributes.
			newElement.SetAttribute("noteWidth", m_noteWidth.ToString());
			newElement.SetAttribute("startNote", m_startNote.ToString());

			return newElement;
		}

		protected override CView CreateClone()
		{
			var view = base.CreateClone() as CPatternKeyView;
			
            view.TextStyle      = view.Skin.GetStyle(m_textStyle);
			view.WhiteColor     = view.Skin.GetNamedColor(m_whiteColor); 
			view.BlackColor     = view.Skin.GetNamedColor(m_blackColor);
			view.HighlightColor = view.Skin.GetNamedColor(m_highlightColor);
			view.PatternColor   = view.Skin.GetNamedColor(m_patternColor);

			// Only the note width passes through CSkin.PasteProperties.Scale. The setter throws
			// ArgumentOutOfRangeException if the result is below 1. The start note is copied as
			// is.
			view.NoteWidth      = CSkin.PasteProperties.Scale(m_noteWidth);
			view.StartNote      = m_startNote;
		
			return view;
		}



		/// <summary>
		/// Rounds the control's right edge up to whole note columns, and stores it in m_right.
		/// Example: Width 10 with noteWidth 4 gives 9 / 4 + 1 = 3 columns, so the right edge
		/// becomes 12 px from the left. Width 8 gives 7 / 4 + 1 = 2 columns, so the right edge
		/// stays at 8. NoteWidth takes no value below 1.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// Calculate the number of columns and the width of the control
			int numberOfColumns = (Width - 1) / m_noteWidth + 1;
			int width = numberOfColumns * m_noteWidth;
			m_right = m_left + width;

			// Draw in the piano keys
			if (m_whiteColor != null && m_blackColor != null && m_highlightColor != null)
			{
				Brush whiteBrush = new SolidBrush(m_whiteColor.Color);
                Brush blackBrush = new SolidBrush(m_blackColor.Color);
                Brush pBrush = new SolidBrush(GUIHelpers.MakeColor(m_highlightColor.Color, 1, 1));

				Pen blackPen = new Pen(m_blackColor.Color, 1);

				// Equals numberOfColumns, because width is an exact multiple of m_noteWidth.
				int NumberOfKeys = width / m_noteWidth;

				// Create the min-x positions of the keys
				int minx = parentLeft + m_left;
				// minx and maxx bound the current key column and move right by one note width per
				// key.
				int maxx = minx + m_noteWidth;

				// Calculate the min-y and max-y of the control alignment
				int miny = parentTop + m_top;
				int maxy = parentTop + m_bottom;

				// Calculate the positions of the highlight region
				int highlight_minx = minx + 12 * m_noteWidth;
				// With noteWidth 4 the band runs from 48 to 144 px right of the control's left
				// edge, which is 24 columns starting at column 12, regardless of the control's
				// width.
				int highlight_maxx = minx + (12 + 24) * m_noteWidth;

				// Create the highlight rectangle
				Rectangle rect = Rectangle.FromLTRB(highlight_minx, miny, highlight_maxx, maxy);

				// Draw all the keys
				for (int k = 0; k < NumberOfKeys; k++)
				{
					// Both tables are indexed by k modulo 12, so key 13 uses the same entries as
					// key 1.
					bool isBlack = isBlackKey(k);
					bool isWhite = isWhiteKey(k);

					Brush keyBrush = isBlack ? blackBrush : whiteBrush;
					Rectangle r = Rectangle.FromLTRB(minx, miny, maxx, maxy);
					g.FillRectangle(keyBrush, r);

                    // Draws a 1 px divider at the left edge of keys whose index modulo 12 is 0 or
                    // 5.
                    if (isWhite)
                        g.DrawLine(blackPen, minx, miny, minx, maxy);

					// update mix and max-x
					minx += m_noteWidth;
					maxx += m_noteWidth;
				}

				// Draw the highlight rect over the top of the keys
				g.FillRectangle(pBrush, rect);
			}

		
			// The border is drawn whether or not any keys were painted.
			if( m_skin.DrawBorderAroundControls )	
				DrawBorderAroundControl( parentLeft, parentTop, g );
		}
		
		
		/// <summary>
		/// Builds the 12-entry table on each call. A negative noteNumber gives a negative remainder
		/// and throws IndexOutOfRangeException, but Draw only passes k from 0 upward.
		/// </summary>
		bool isBlackKey( int noteNumber )
		{
			bool[] blackKeys = { false, true, false, true, false, false, true, false, true, false, true, false };
			int index = noteNumber % (blackKeys.Length);
			return blackKeys[index];
		}
		/// <summary>
		/// Same modulo-12 lookup as isBlackKey. It is true only at indices 0 and 5, where Draw
		/// places dividers.
		/// </summary>
		bool isWhiteKey( int noteNumber )
		{
			bool[] whiteKeys = { true, false, false, false, false, true, false, false, false, false, false, false };
			int index = noteNumber % (whiteKeys.Length);
			return whiteKeys[index];
		}
    }
}
