/*
 * Draws a microtuning editor as three stacked bands: a fine-tune bar display on top, a coarse-tune
 * bar display below it, and a piano keyboard at the bottom. Colours, key sizes, band heights and a
 * text style are read from optional XML attributes in the constructor and written back in Save.
 * Draw lays out the bands from the control's top, reads one parameter per note starting at the
 * group's "00" parameter, and draws one bar per note in each display, highlighting a fixed note.
 * It then sets Height and Width from the drawn layout.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml;
using GUIEditor.PropertyEditors;


namespace GUIEditor.GUI
{
	class CMicrotuneView : CControlGroup
	{
		/// <summary>
		/// These colour defaults are named colours, not Color.Empty, so Save writes them even when
		/// they were never changed.
		/// </summary>
		Color	m_coarseDisplaySelectedColor	= Color.White;
		Color	m_coarseDisplayBackColor		= Color.Turquoise;
		Color	m_coarseDisplayForeColor		= Color.LightGray;

		Color	m_fineDisplaySelectedColor		= Color.White;
		Color	m_fineDisplayBackColor			= Color.Turquoise;
		Color	m_fineDisplayForeColor			= Color.LightGray;

		Color	m_backColor                     = Color.DarkGray;
		Color	m_frameColor                    = Color.LightGray;
		Color	m_octaveSeparatorColor          = Color.Gray;

		/// <summary>
		/// Heights of the two bar displays in pixels; each display maps 128 value steps onto its
		/// height.
		/// </summary>
		int		m_coarseTuneDisplayHeight	= 128;
		int		m_fineTuneDisplayHeight		= 64;

		int m_whiteKeysHeight		= 25;
		int m_blackKeysHeight		= 20;
		int m_WhiteKeyWidth			= 8;
		int m_BlackKeyWidth			= 5;
		CStyle	m_textStyle			= null;
		[Category("Colors")]
		public Color CoarseDisplayBackColor { get { return m_coarseDisplayBackColor; } set { m_coarseDisplayBackColor = value; } }

		[Category("Colors")]
		public Color CoarseDisplayForeColor { get { return m_coarseDisplayForeColor; } set { m_coarseDisplayForeColor = value; } }

		[Category("Colors")]
		public Color CoarseDisplaySelectedColor { get { return m_coarseDisplaySelectedColor; } set { m_coarseDisplaySelectedColor = value; } }

		[Category("Colors")]
		public Color FineDisplayBackColor { get { return m_fineDisplayBackColor; } set { m_fineDisplayBackColor = value; } }

		[Category("Colors")]
		public Color FineDisplayForeColor { get { return m_fineDisplayForeColor; } set { m_fineDisplayForeColor = value; } }

		[Category("Colors")]
		public Color FineDisplaySelectedColor { get { return m_fineDisplaySelectedColor; } set { m_fineDisplaySelectedColor = value; } }

		[Category("Colors")]
		public Color BackColor { get { return m_backColor; } set { m_backColor = value; } }

		[Category("Colors")]
		public Color FrameColor { get { return m_frameColor; } set { m_frameColor = value; } }

		[Category("Colors")]
		public Color OctaveSeparatorColor { get { return m_octaveSeparatorColor; } set { m_octaveSeparatorColor = value; } }

		[Category("Keyboard")]
		public int WhiteKeysWidth { get { return m_WhiteKeyWidth; } set { m_WhiteKeyWidth = value; } }
		[Category("Keyboard")]
		public int WhiteKeysHeight { get { return m_whiteKeysHeight; } set { m_whiteKeysHeight = value; } }
		[Category("Keyboard")]
		public int BlackKeysWidth { get { return m_BlackKeyWidth; } set { m_BlackKeyWidth = value; } }
		[Category("Keyboard")]
		public int BlackKeysHeight { get { return m_blackKeysHeight; } set { m_blackKeysHeight = value; } }
		[Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)), Category("Keyboard")]
		public CStyle TextStyle { get { return m_textStyle; } set { m_textStyle = value; } }

		[Category("Display")]
		public int FineTuneDisplayHeight {
			get { return m_fineTuneDisplayHeight; }
			set { m_fineTuneDisplayHeight = value; }
		}
		[Category("Display")]
		public int CoarseTuneDisplayHeight {
			get { return m_coarseTuneDisplayHeight; }
			set { m_coarseTuneDisplayHeight = value; }
		}
		/// <summary>
		/// Recomputed on every Draw call, so they only hold the layout of the last draw.
		/// </summary>
		Rectangle	m_pianoRect			= new Rectangle();
		Rectangle	m_coarseDisplayRect = new Rectangle();
		Rectangle	m_fineDisplayRect	= new Rectangle();

		[Browsable(false)]
		public string TextStyleName { get { return m_textStyle.Name; } set { m_textStyle = Skin.GetStyle(value); } }
		/// <summary>
		/// Sets only the node name; skin, parent and sizes keep their field defaults.
		/// </summary>
		public CMicrotuneView()
		{
			m_nodeName = "CMicrotuneView";
		}
		public CMicrotuneView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, parent)
		{
			m_skin = skin;
			m_nodeName = "CMicrotuneView";
			m_parent = parent;
		}
		/// <summary>
		/// Every attribute is optional and an absent one keeps the field default; numeric values go
		/// through Convert.ToInt32, which throws on text that is not a valid integer.
		/// </summary>
		public CMicrotuneView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			if (node.Attributes["coarseDisplayBackColor"] != null)
			{
				m_coarseDisplayBackColor = CStyle.GetColorFromString(node.Attributes["coarseDisplayBackColor"].Value);
			}
			if (node.Attributes["coarseDisplayForeColor"] != null)
			{
				m_coarseDisplayForeColor = CStyle.GetColorFromString(node.Attributes["coarseDisplayForeColor"].Value);
			}
			if (node.Attributes["coarseDisplaySelectedColor"] != null)
			{
				m_coarseDisplaySelectedColor = CStyle.GetColorFromString(node.Attributes["coarseDisplaySelectedColor"].Value);
			}
			if (node.Attributes["fineDisplayBackColor"] != null)
			{
				m_fineDisplayBackColor = CStyle.GetColorFromString(node.Attributes["fineDisplayBackColor"].Value);
			}
			if (node.Attributes["fineDisplayForeColor"] != null)
			{
				m_fineDisplayForeColor = CStyle.GetColorFromString(node.Attributes["fineDisplayForeColor"].Value);
			}
			if (node.Attributes["fineDisplaySelectedColor"] != null)
			{
				m_fineDisplaySelectedColor = CStyle.GetColorFromString(node.Attributes["fineDisplaySelectedColor"].Value);
			}
			if (node.Attributes["backColor"] != null)
			{
				m_backColor = CStyle.GetColorFromString(node.Attributes["backColor"].Value);
			}
			if (node.Attributes["frameColor"] != null)
			{
				m_frameColor = CStyle.GetColorFromString(node.Attributes["frameColor"].Value);
			}
			if (node.Attributes["octaveSeparatorColor"] != null)
			{
				m_octaveSeparatorColor = CStyle.GetColorFromString(node.Attributes["octaveSeparatorColor"].Value);
			}
			if (node.Attributes["whiteKeysHeight"] != null)
			{
				m_whiteKeysHeight = Convert.ToInt32(node.Attributes["whiteKeysHeight"].Value);
			}
			if (node.Attributes["whiteKeysWidth"] != null)
			{
				m_WhiteKeyWidth = Convert.ToInt32(node.Attributes["whiteKeysWidth"].Value);
			}
			if (node.Attributes["blackKeysHeight"] != null)
			{
				m_blackKeysHeight = Convert.ToInt32(node.Attributes["blackKeysHeight"].Value);
			}
			if (node.Attributes["blackKeysWidth"] != null)
			{
				m_BlackKeyWidth = Convert.ToInt32(node.Attributes["blackKeysWidth"].Value);
			}
			if (node.Attributes["textStyle"] != null)
			{
				TextStyleName = node.Attributes["textStyle"].Value;
			}
			if (node.Attributes["coarseTuneDisplayHeight"] != null)
			{
				m_coarseTuneDisplayHeight = Convert.ToInt32(node.Attributes["coarseTuneDisplayHeight"].Value);
			}
			if (node.Attributes["fineTuneDisplayHeight"] != null)
			{
				m_fineTuneDisplayHeight = Convert.ToInt32(node.Attributes["fineTuneDisplayHeight"].Value);
			}
		}

		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement controlElement = base.Save(parentElement);

			// A colour is written only when it is not Color.Empty, so an emptied colour is left
			// out of the XML.
			if (!m_backColor.Equals(Color.Empty))
			{
				controlElement.SetAttribute("backColor", CStyle.GetStringFromColor(m_backColor));
			}
			if (!m_frameColor.Equals(Color.Empty))
			{
				controlElement.SetAttribute("frameColor", CStyle.GetStringFromColor(m_frameColor));
			}
			if (!m_coarseDisplayBackColor.Equals(Color.Empty))
			{
				controlElement.SetAttribute("coarseDisplayBackColor", CStyle.GetStringFromColor(m_coarseDisplayBackColor));
			}
			if (!m_coarseDisplayForeColor.Equals(Color.Empty))
			{
				controlElement.SetAttribute("coarseDisplayForeColor", CStyle.GetStringFromColor(m_coarseDisplayForeColor));
			}
			if (!m_coarseDisplaySelectedColor.Equals(Color.Empty))
			{
				controlElement.SetAttribute("coarseDisplaySelectedColor", CStyle.GetStringFromColor(m_coarseDisplaySelectedColor));
			}
			if (!m_fineDisplayBackColor.Equals(Color.Empty))
			{
				controlElement.SetAttribute("fineDisplayBackColor", CStyle.GetStringFromColor(m_fineDisplayBackColor));
			}
			if (!m_fineDisplayForeColor.Equals(Color.Empty))
			{
				controlElement.SetAttribute("fineDisplayForeColor", CStyle.GetStringFromColor(m_fineDisplayForeColor));
			}
			if (!m_fineDisplaySelectedColor.Equals(Color.Empty))
			{
				controlElement.SetAttribute("fineDisplaySelectedColor", CStyle.GetStringFromColor(m_fineDisplaySelectedColor));
			}
			if (!m_octaveSeparatorColor.Equals(Color.Empty))
			{
				controlElement.SetAttribute("octaveSeparatorColor", CStyle.GetStringFromColor(m_octaveSeparatorColor));
			}
			if (m_textStyle != null)
			{
				controlElement.SetAttribute("textStyle", m_textStyle.Name);
			}
			
			// Key sizes and display heights are always written, even at their defaults, so a
			// reload gets the same layout.
			controlElement.SetAttribute("whiteKeysHeight", m_whiteKeysHeight.ToString());
			controlElement.SetAttribute("whiteKeysWidth", m_WhiteKeyWidth.ToString());
			controlElement.SetAttribute("blackKeysHeight", m_blackKeysHeight.ToString());
			controlElement.SetAttribute("blackKeysWidth", m_BlackKeyWidth.ToString());
			controlElement.SetAttribute("coarseTuneDisplayHeight", m_coarseTuneDisplayHeight.ToString());
			controlElement.SetAttribute("fineTuneDisplayHeight", m_fineTuneDisplayHeight.ToString());

			return controlElement;
		}
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			int thisLeft = parentLeft + m_left;
			// The extra pixel puts the fine display one pixel below the control's top edge.
			int thisTop = parentTop + m_top + 1;

			// With the default sizes, fine bottom is top + 64, coarse top is top + 66, coarse
			// bottom is top + 194, piano top is top + 196 and piano bottom is top + 221.
			int thisFineDisplayBottom = thisTop + m_fineTuneDisplayHeight;
			int thisCoarseDisplayTop = thisFineDisplayBottom + 2;
			int thisCoarseDisplayBottom = thisCoarseDisplayTop + m_coarseTuneDisplayHeight;
			int thisPianoTop = thisCoarseDisplayBottom + 2;
			int thisPianoBottom = thisPianoTop + m_whiteKeysHeight;

			// Compared against the loop index, so the bar column with index 60 is drawn in the
			// selected colours.
			int currentNote = 60; // 60 is C3
			
			m_pianoRect = CKeyScalerView.GetPianoRect(thisPianoTop, thisLeft, 
				m_whiteKeysHeight, m_WhiteKeyWidth, 0x7e);
			m_fineDisplayRect.X = thisLeft;
			m_fineDisplayRect.Y = thisTop;
			// Both displays run from the control's left edge to the piano's right edge, so their
			// width follows the piano width and key width.
			m_fineDisplayRect.Size = new Size(m_pianoRect.Right - thisLeft, thisFineDisplayBottom - thisTop);

			m_coarseDisplayRect.X = thisLeft;
			m_coarseDisplayRect.Y = thisCoarseDisplayTop;
			m_coarseDisplayRect.Size = new Size(this.m_pianoRect.Right - thisLeft, thisCoarseDisplayBottom - thisCoarseDisplayTop);
			// Brushes are created on every draw, before the parameter group check.
			Brush coarseBackBrush = new SolidBrush(this.m_coarseDisplayBackColor);
			Brush coarseForeBrush = new SolidBrush(this.m_coarseDisplayForeColor);
			Brush coarseSelBrush = new SolidBrush(this.m_coarseDisplaySelectedColor);
			Brush fineBackBrush = new SolidBrush(this.m_fineDisplayBackColor);
			Brush fineForeBrush = new SolidBrush(this.m_fineDisplayForeColor);
			Brush fineSelBrush = new SolidBrush(this.m_fineDisplaySelectedColor);

			// Without a parameter group nothing but the border is drawn: no display backgrounds,
			// bars, labels or piano, and the size is not updated.
			if(m_parameterGroup == null)
			{
				base.DrawBorderAroundControl(parentLeft, parentTop, g);
				return;
			}
			// The group's "00" parameter gives the global index of the first note; the loop then
			// takes the following entries in the metadata list by index, so the note parameters
			// must sit next to each other there.
			CParameter coarseDisplayParameter = this.m_parameterGroup.GetParameter("00");
			int firstGlobalParameterIndex = coarseDisplayParameter.Index;
			g.FillRectangle(fineBackBrush, this.m_fineDisplayRect);
			g.FillRectangle(coarseBackBrush, this.m_coarseDisplayRect);
			// For example, a piano width of 700 gives about 5.51 pixels per note, so note 10 spans
			// from 55 (10 * 5.51 rounded) to 61 - 1 = 60.
			double pianoRectinPixelsPerNote = Convert.ToDouble(m_pianoRect.Width) / 127.0;
			// With the default coarse height of 128, each value step is exactly one pixel, so a
			// coarse value of 64 draws a bar 64 pixels high.
			double coarseRectInPixelsPerValue = Convert.ToDouble(m_coarseDisplayRect.Height) / 128.0;
			double fineRectInPixelsPerValue = Convert.ToDouble(m_fineDisplayRect.Height) / 128.0;
			for (int i = 0; i < 127; i++)
			{
				CParameter currentNoteParameter = CParameterMetadata.Instance.Parameters[firstGlobalParameterIndex + i];
				int coarseValue = currentNoteParameter.DefaultValue;
				// The fine value stays 0, so every fine bar is drawn just one pixel high because
				// of the + 1 below.
				int fineValue = 0;
				int thisNoteLeft = thisLeft + Convert.ToInt32(Convert.ToDouble(i) * pianoRectinPixelsPerNote);
				int thisNoteRight = thisLeft + Convert.ToInt32(Convert.ToDouble(i + 1) * pianoRectinPixelsPerNote) - 1;
				int coarseHeight = Convert.ToInt32(Convert.ToDouble(coarseValue) * coarseRectInPixelsPerValue);
				int fineHeight = Convert.ToInt32(Convert.ToDouble(fineValue) * fineRectInPixelsPerValue) + 1;
				// Bars grow upward from the bottom edge of each display.
				Rectangle coarseDisplayThisValueRect = Rectangle.FromLTRB(thisNoteLeft, thisCoarseDisplayBottom - coarseHeight, thisNoteRight, thisCoarseDisplayBottom);
				Rectangle fineDisplayThisValueRect = Rectangle.FromLTRB(thisNoteLeft, thisFineDisplayBottom - fineHeight, thisNoteRight, thisFineDisplayBottom);

				if (i == currentNote)
				{
					g.FillRectangle(coarseSelBrush, coarseDisplayThisValueRect);
					g.FillRectangle(fineSelBrush, fineDisplayThisValueRect);
				}
				else
				{
					g.FillRectangle(coarseForeBrush, coarseDisplayThisValueRect);
					g.FillRectangle(fineForeBrush, fineDisplayThisValueRect);
				}
			}
			
			// Labels are drawn after the bars so they stay visible on top of them.
			Rectangle coarseLabelDest = Rectangle.FromLTRB(thisLeft + 4, thisCoarseDisplayTop + 4, thisLeft + 72, thisCoarseDisplayTop + 14);
			CStyle.DrawStringUsingStyle(g, coarseLabelDest, "Coarse", this.m_textStyle);
			Rectangle fineLabelDest = Rectangle.FromLTRB(thisLeft + 4, thisTop + 4, thisLeft + 72, thisTop + 14);
			CStyle.DrawStringUsingStyle(g, fineLabelDest, "Fine", this.m_textStyle);
			
			// The control's size is set from the layout just drawn, from the fine display top to
			// the piano bottom; with default sizes the height is 221.
			this.Height = thisPianoBottom - thisTop;
			this.Width = m_pianoRect.Width;
			CKeyScalerView.DrawPiano(g, thisPianoTop, thisLeft,
				m_whiteKeysHeight, m_blackKeysHeight, 
				m_WhiteKeyWidth, m_BlackKeyWidth,
				126, 60);
			base.DrawBorderAroundControl(parentLeft, parentTop, g);
		}
				
	}
}
