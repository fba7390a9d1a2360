/*
 * Describes a skin-editor control as a horizontal strip of piano-like keys. Key colours, a text
 * style, the key width and the start note are loaded from XML attributes, written back by Save and
 * copied by CreateClone. Draw first snaps the width to a whole number of keys, which changes
 * m_right. It then fills one rectangle per key in a repeating 12-key pattern, draws separator
 * lines and lays a highlight band over keys 12 to 35.
 */
using System;
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
    public class CPatternKeyView : CControlGroup
	{
		protected CStyle m_textStyle = null;
		protected CNamedColor m_whiteColor = null;
		protected CNamedColor m_blackColor = null;
		protected CNamedColor m_highlightColor = null;
		protected CNamedColor m_patternColor = null;
		/// <summary>
		/// Key width in pixels; a loaded value is scaled by the skin, but this default is not.
		/// </summary>
		protected int m_noteWidth = 4;
		protected int m_startNote = 12;

		[System.ComponentModel.Category("PatternKeyView")]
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

		[System.ComponentModel.Category("PatternKeyView")]
		public int StartNote
		{
			get { return m_startNote; }
			set { m_startNote = value; }
		}

		[System.ComponentModel.Category("PatternKeyView"),
		System.ComponentModel.Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor WhiteColor
		{
			get { return m_whiteColor; }
			set { m_whiteColor = value; }
		}

		[System.ComponentModel.Category("PatternKeyView"),
		System.ComponentModel.Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor BlackColor
		{
			get { return m_blackColor; }
			set { m_blackColor = value; }
		}

		[System.ComponentModel.Category("PatternKeyView"),
		System.ComponentModel.Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor HighlightColor
		{
			get { return m_highlightColor; }
			set { m_highlightColor = value; }
		}

		[System.ComponentModel.Category("PatternKeyView"),
		System.ComponentModel.Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor PatternColor
		{
			get { return m_patternColor; }
			set { m_patternColor = value; }
		}

		// Display properties

		[System.ComponentModel.Category("PatternKeyView"),
		System.ComponentModel.Editor(typeof(PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			set { m_textStyle = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public string TextStyleName
		{
			set { m_textStyle = Skin.GetStyle(value); }
			// Reads m_textStyle.Name, so it needs a style to have been set first.
			get { return m_textStyle.Name; }
		}

		/// <summary>
		/// Only these four colour slots are compared.
		/// </summary>
		public override bool IsUsingColor(CNamedColor color)
		{
			if (m_whiteColor != null && m_whiteColor.Equals(color)) return true;
			else if (m_blackColor != null && m_blackColor.Equals(color)) return true;
			else if (m_highlightColor != null && m_highlightColor.Equals(color)) return true;
			else if (m_patternColor != null && m_patternColor.Equals(color)) return true;
			return false;
		}

		public override bool IsUsingStyle(CStyle style)
		{
			if (m_textStyle != null && m_textStyle.Equals(style)) return true;
			return false;
		}

		/// <summary>
		/// Also sets the class type name used for this control, "UIPianoView".
		/// </summary>
		public CPatternKeyView()
		{
			m_nodeName = "CPatternKeyView";
			m_objectiveCClassType = "UIPianoView";
		}

		public CPatternKeyView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CPatternKeyView", parent)
		{	// DESIGNER
		}

		public CPatternKeyView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			// Goes through the TextStyleName setter so the name is resolved by the skin.
			if (node.Attributes["textStyle"] != null)
				TextStyleName = node.Attributes["textStyle"].Value;
			if (node.Attributes["whiteKeyColor"] != null)
				m_whiteColor = m_skin.GetNamedColor(node.Attributes["whiteKeyColor"].Value, System.Drawing.Color.WhiteSmoke);
			if (node.Attributes["blackKeyColor"] != null)
				m_blackColor = m_skin.GetNamedColor(node.Attributes["blackKeyColor"].Value, System.Drawing.Color.DarkGray);
			// The attribute is spelled "highLightColor", and Save uses the same spelling, so the
			// two must change together.
			if (node.Attributes["highLightColor"] != null)
				m_highlightColor = m_skin.GetNamedColor(node.Attributes["highLightColor"].Value, System.Drawing.Color.DarkGray);
			if (node.Attributes["patternColor"] != null)
				m_patternColor = m_skin.GetNamedColor(node.Attributes["patternColor"].Value, System.Drawing.Color.DarkGray);
			// Assigned to the field directly, so the NoteWidth setter's lower bound is not checked
			// on load.
			if (node.Attributes["noteWidth"] != null)
				m_noteWidth = skin.ScaleCoordinate(Int32.Parse(node.Attributes["noteWidth"].Value), true);
			if (node.Attributes["startNote"] != null)
				m_startNote = skin.ScaleCoordinate(Int32.Parse(node.Attributes["startNote"].Value), true);
		}

		/// <summary>
		/// Attribute names mirror the XML constructor, so a saved element reloads into the same
		/// slots.
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement element = base.Save(parentElement);
			if (m_textStyle != null)
				element.SetAttribute("textStyle", m_textStyle.Name);
			if (m_whiteColor != null)
				element.SetAttribute("whiteKeyColor", m_whiteColor.Name);
			if (m_blackColor != null)
				element.SetAttribute("blackKeyColor", m_blackColor.Name);
			if (m_highlightColor != null)
				element.SetAttribute("highLightColor", m_highlightColor.Name);
			if (m_patternColor != null)
				element.SetAttribute("patternColor", m_patternColor.Name);
			element.SetAttribute("noteWidth", m_noteWidth.ToString());
			element.SetAttribute("startNote", m_startNote.ToString());
			return element;
		}

		protected override CView CreateClone()
		{
			CPatternKeyView newObj = base.CreateClone() as CPatternKeyView;
			newObj.TextStyle = newObj.Skin.GetStyle(m_textStyle);
			newObj.WhiteColor = newObj.Skin.GetNamedColor(m_whiteColor);
			newObj.BlackColor = newObj.Skin.GetNamedColor(m_blackColor);
			newObj.HighlightColor = newObj.Skin.GetNamedColor(m_highlightColor);
			newObj.PatternColor = newObj.Skin.GetNamedColor(m_patternColor);
			// Goes through the NoteWidth setter, which throws if the pasted, scaled width is below
			// 1; StartNote is copied unchanged.
			newObj.NoteWidth = CSkin.PasteProperties.Scale(m_noteWidth);
			newObj.StartNote = m_startNote;
			return newObj;
		}

		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// Rounds the width up to a whole number of keys and moves the right edge to match;
			// e.g. Width 10, NoteWidth 4 gives 12. NoteWidth is at least 1.
			int width = (((Width - 1) / m_noteWidth) + 1) * m_noteWidth;
			// Draw writes m_right, so each paint changes the control's stored bounds.
			m_right = m_left + width;

			// Keys are drawn only when these three colours are set; the pattern colour is not
			// needed here.
			if (m_whiteColor != null && m_blackColor != null && m_highlightColor != null)
			{
				Brush whiteKeyBrush = new SolidBrush(m_whiteColor.Color);
				Brush blackKeyBrush = new SolidBrush(m_blackColor.Color);
				Brush highlightBrush = new SolidBrush(GUIHelpers.MakeColor(m_highlightColor.Color, 1.0f, 1.0f));
				Pen blackPen = new Pen(m_blackColor.Color, 1);

				// Exact because width is a multiple of the note width, e.g. 12 / 4 = 3 keys.
				int numKeys = (width / m_noteWidth);
				int x1 = parentLeft + m_left;
				int x2 = x1 + m_noteWidth;
				int y1 = parentTop + m_top;
				int y2 = parentTop + m_bottom;
				// The band runs from key 12 to the end of key 35, 24 keys, measured from the left
				// edge whatever numKeys is; with NoteWidth 4 it spans x1 + 48 to x1 + 144.
				int highlightX1 = x1 + (12 * m_noteWidth);
				int highlightX2 = x1 + (36 * m_noteWidth);
				Rectangle highlightRect = Rectangle.FromLTRB(highlightX1, y1, highlightX2, y2);

				for (int i = 0; i < numKeys; i++)
				{
					// Keys are indexed from the left edge and repeat every 12, with black keys at
					// positions 1, 3, 6, 8 and 10.
					bool isBlack = isBlackKey(i);
					bool isWhite = isWhiteKey(i);
					Brush keyBrush = isBlack ? blackKeyBrush : whiteKeyBrush;
					Rectangle bounds = Rectangle.FromLTRB(x1, y1, x2, y2);
					g.FillRectangle(keyBrush, bounds);
					// isWhiteKey is true only at positions 0 and 5, which are the left edges where
					// two non-black keys meet (11|0 and 4|5).
					if (isWhite)
						g.DrawLine(blackPen, x1, y1, x1, y2);
					x1 += m_noteWidth;
					x2 += m_noteWidth;
				}
				// Filled after the loop so the band covers the keys beneath it.
				g.FillRectangle(highlightBrush, highlightRect);
			}

			// Unlike some controls, the border here depends on the skin's flag.
			if (m_skin.DrawBorderAroundControls)
				DrawBorderAroundControl(parentLeft, parentTop, g);
		}

		/// <summary>
		/// Index i comes from Draw and is never negative, so i % 12 stays within 0 to 11.
		/// </summary>
		private bool isBlackKey(int noteNumber)
		{
			bool[] blackKeys = new bool[12] { false, true, false, true, false, false, true, false, true, false, true, false };
			return blackKeys[noteNumber % 12];
		}

		private bool isWhiteKey(int noteNumber)
		{
			bool[] whiteKeys = new bool[12] { true, false, false, false, false, true, false, false, false, false, false, false };
			return whiteKeys[noteNumber % 12];
		}
	}
}
