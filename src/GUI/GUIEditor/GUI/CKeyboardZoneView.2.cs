/*
 * Draws an editor view: a rounded panel holding a fixed 128-point curve with octave separator
 * lines and octave number labels. It also offers static helpers that draw a piano keyboard and
 * measure its bounds. Colors and sizes come from optional XML attributes; any color still null is
 * then filled by CreateDefaultColors from named skin colors. Save writes the same attributes back,
 * and CreateClone copies them onto a pasted copy. Both skin-aware constructors call
 * CreateDefaultColors and then CreateGraphData, because Draw and Save read the color fields and
 * m_graphData without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI.GUIEditor.GUI
{
	#region CKeyboardZoneView
	public class CKeyboardZoneView : CControlGroup
	{
		private List<Point> m_Points = new List<Point>();
		private int m_PointRectSize = 4;
		private bool m_showPianoKeyboard = true;
		/// <summary>
		/// Default heights in pixels; the XML constructor replaces them with values passed through
		/// skin.Scale.
		/// </summary>
		private int m_whiteKeysHeight = 25;
		private int m_blackKeysHeight = 20;
		private int m_textHeight = 20;

		/// <summary>
		/// Color fields stay null until the XML constructor or CreateDefaultColors sets them.
		/// </summary>
		private CNamedColor m_lineColor;
		private CNamedColor m_lineColor2;
		private CNamedColor m_pointFrameColor;
		private CNamedColor m_pointBackColor;
		private CNamedColor m_selectedPointBackColor;
		private CNamedColor m_selectedPointFrameColor;
		private CNamedColor m_backColor;
		private CNamedColor m_frameColor;
		private CNamedColor m_octaveSeparatorColor;
		private CNamedColor m_pianoWhiteColor;
		private CNamedColor m_pianoBlackColor;

		/// <summary>
		/// When null, Draw skips the octave labels, Save omits the textStyle attribute and
		/// IsUsingStyle returns false.
		/// </summary>
		private CStyle m_textStyle = null;

		private int m_roundRectRadius = 4;
		private int m_lineWidth = 2;

		#region Properties

		public int LineWidth { get { return m_lineWidth; } set { m_lineWidth = value; } }
		public int RoundRectRadius { get { return m_roundRectRadius; } set { m_roundRectRadius = value; } }

		[CategoryAttribute("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor { get { return m_lineColor; } set { m_lineColor = value; } }
		[CategoryAttribute("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor2 { get { return m_lineColor2; } set { m_lineColor2 = value; } }
		[CategoryAttribute("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor PointFrameColor { get { return m_pointFrameColor; } set { m_pointFrameColor = value; } }
		[CategoryAttribute("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor PointBackColor { get { return m_pointBackColor; } set { m_pointBackColor = value; } }
		[CategoryAttribute("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor SelectedPointBackColor { get { return m_selectedPointBackColor; } set { m_selectedPointBackColor = value; } }
		[CategoryAttribute("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor SelectedPointFrameColor { get { return m_selectedPointFrameColor; } set { m_selectedPointFrameColor = value; } }
		[CategoryAttribute("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor BackColor { get { return m_backColor; } set { m_backColor = value; } }
		[CategoryAttribute("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor FrameColor { get { return m_frameColor; } set { m_frameColor = value; } }
		[CategoryAttribute("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor OctaveSeparatorColor { get { return m_octaveSeparatorColor; } set { m_octaveSeparatorColor = value; } }

		[CategoryAttribute("Keyboard")]
		public int BlackKeysHeight { get { return m_blackKeysHeight; } set { m_blackKeysHeight = value; } }
		[CategoryAttribute("Keyboard")]
		public int WhiteKeysHeight { get { return m_whiteKeysHeight; } set { m_whiteKeysHeight = value; } }
		[CategoryAttribute("Keyboard"), Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle TextStyle { get { return m_textStyle; } set { m_textStyle = value; } }
		[CategoryAttribute("Keyboard")]
		public bool ShowPianoKeyboard { get { return m_showPianoKeyboard; } set { m_showPianoKeyboard = value; } }
		/// <summary>
		/// Round-trips the style by name: the setter resolves it through Skin.GetStyle, and the
		/// getter needs m_textStyle to be non-null.
		/// </summary>
		[Browsable(false)]
		public string TextStyleName { get { return m_textStyle.Name; } set { m_textStyle = Skin.GetStyle(value); } }

		[CategoryAttribute("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor PianoWhiteColor { get { return m_pianoWhiteColor; } set { m_pianoWhiteColor = value; } }
		[CategoryAttribute("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor PianoBlackColor { get { return m_pianoBlackColor; } set { m_pianoBlackColor = value; } }
		public int TextHeight { get { return m_textHeight; } set { m_textHeight = value; } }

		#endregion

		/// <summary>
		/// Returns true as soon as any of the eleven color fields equals the given color; null
		/// fields are skipped, so an unset color never matches.
		/// </summary>
		public override bool IsUsingColor( CNamedColor color )
		{
			if (m_lineColor != null && m_lineColor.Equals(color))
				return true;
			else if( m_lineColor2 != null && m_lineColor2.Equals( color ) )
				return true;
			else if (m_backColor != null && m_backColor.Equals(color))
				return true;
			else if (m_frameColor != null && m_frameColor.Equals(color))
				return true;
			else if (m_octaveSeparatorColor != null && m_octaveSeparatorColor.Equals(color))
				return true;
			else if (m_pianoWhiteColor != null && m_pianoWhiteColor.Equals(color))
				return true;
			else if (m_pianoBlackColor != null && m_pianoBlackColor.Equals(color))
				return true;
			else if (m_pointBackColor != null && m_pointBackColor.Equals(color))
				return true;
			else if (m_pointFrameColor != null && m_pointFrameColor.Equals(color))
				return true;
			else if (m_selectedPointBackColor != null && m_selectedPointBackColor.Equals(color))
				return true;
			else if (m_selectedPointFrameColor != null && m_selectedPointFrameColor.Equals(color))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Only the text style is checked; a null style gives false.
		/// </summary>
		public override bool IsUsingStyle( CStyle style )
		{
			if (m_textStyle != null && m_textStyle.Equals( style ))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Sets only the node name, leaving skin, colors and m_graphData unset.
		/// </summary>
		public CKeyboardZoneView()
		{
			m_nodeName = "CKeyboardZoneView";
		}

		/// <summary>
		/// No XML is read here, so every color comes from the skin defaults in CreateDefaultColors.
		/// </summary>
		public CKeyboardZoneView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_nodeName = "CKeyboardZoneView";
			m_parent = parent;

			CreateDefaultColors();
			CreateGraphData();
		}

		/// <summary>
		/// Every attribute is optional; colors are looked up by name, and numbers are parsed and
		/// passed through skin.Scale(value, true). A malformed number or boolean makes
		/// Convert.ToInt32, Int32.Parse or Boolean.Parse throw, which aborts construction.
		/// </summary>
		public CKeyboardZoneView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			if (node.Attributes["lineColor"] != null)
				m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
			if (node.Attributes["lineColor2"] != null)
				m_lineColor2 = m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
			if (node.Attributes["backColor"] != null)
				m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
			if (node.Attributes["frameColor"] != null)
				m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
			if (node.Attributes["octaveSeparatorColor"] != null)
				m_octaveSeparatorColor = m_skin.GetNamedColor(node.Attributes["octaveSeparatorColor"].Value);
			if (node.Attributes["pointBackColor"] != null)
				m_pointBackColor = m_skin.GetNamedColor(node.Attributes["pointBackColor"].Value);
			if (node.Attributes["pointFrameColor"] != null)
				m_pointFrameColor = m_skin.GetNamedColor(node.Attributes["pointFrameColor"].Value);
			if (node.Attributes["selectedPointBackColor"] != null)
				m_selectedPointBackColor = m_skin.GetNamedColor(node.Attributes["selectedPointBackColor"].Value);
			if (node.Attributes["selectedPointFrameColor"] != null)
				m_selectedPointFrameColor = m_skin.GetNamedColor(node.Attributes["selectedPointFrameColor"].Value);
			if (node.Attributes["pianoBlackColor"] != null)
				m_pianoBlackColor = m_skin.GetNamedColor(node.Attributes["pianoBlackColor"].Value);
			if (node.Attributes["pianoWhiteColor"] != null)
				m_pianoWhiteColor = m_skin.GetNamedColor(node.Attributes["pianoWhiteColor"].Value);
			if (node.Attributes["whiteKeysHeight"] != null)
				m_whiteKeysHeight = skin.Scale(Convert.ToInt32(node.Attributes["whiteKeysHeight"].Value), true);
			if (node.Attributes["blackKeysHeight"] != null)
				m_blackKeysHeight = skin.Scale(Convert.ToInt32(node.Attributes["blackKeysHeight"].Value), true);
			// Assigned through TextStyleName so that the name is resolved to a CStyle by the skin.
			if (node.Attributes["textStyle"] != null)
				TextStyleName = node.Attributes["textStyle"].Value;
			if (node.Attributes["lineWidth"] != null)
				m_lineWidth = skin.Scale(Int32.Parse(node.Attributes["lineWidth"].Value), true);
			if (node.Attributes["roundRectRadius"] != null)
				m_roundRectRadius = skin.Scale(Int32.Parse(node.Attributes["roundRectRadius"].Value), true);
			if (node.Attributes["textHeight"] != null)
				m_textHeight = skin.Scale(Int32.Parse(node.Attributes["textHeight"].Value), true);
			// Boolean.Parse reads the "True"/"False" text that Save writes with bool.ToString.
			if (node.Attributes["showPianoKeyboard"] != null)
				m_showPianoKeyboard = Boolean.Parse(node.Attributes["showPianoKeyboard"].Value);

			// Defaults are applied after the attributes, so they only fill colors the node did not
			// name.
			CreateDefaultColors();
			CreateGraphData();
		}

		/// <summary>
		/// Each field is filled only while it is still null, which keeps colors already read from
		/// XML.
		/// </summary>
		protected void CreateDefaultColors()
		{
			if (m_pianoWhiteColor == null)
				m_pianoWhiteColor = m_skin.GetNamedColor("PianoKeyWhite");
			if (m_pianoBlackColor == null)
				m_pianoBlackColor = m_skin.GetNamedColor("PianoKeyBlack");
			if( m_pointFrameColor == null )
				m_pointFrameColor = m_skin.GetNamedColor( "KeyscalerPointFrameColor" );
			if( m_pointBackColor == null )
				m_pointBackColor = m_skin.GetNamedColor( "KeyscalerPointBackColor" );
			if (m_pointFrameColor == null)
				m_pointFrameColor = m_skin.GetNamedColor("KeyscalerPointFrameColor");
			if( m_selectedPointBackColor == null )
				m_selectedPointBackColor = m_skin.GetNamedColor( "KeyscalerSelectedPointBackColor" );
			if( m_selectedPointFrameColor == null )
				m_selectedPointFrameColor = m_skin.GetNamedColor( "KeyscalerSelectedPointFrameColor" );
			if (m_octaveSeparatorColor == null)
				m_octaveSeparatorColor = m_skin.GetNamedColor("KeyscalerOctaveColor");
			if (m_lineColor == null)
				m_lineColor = m_skin.GetNamedColor("KeyscalerLineColor");
			if (m_lineColor2 == null)
				m_lineColor2 = m_skin.GetNamedColor("KeyscalerLineColor2");
			if (m_backColor == null)
				m_backColor = m_skin.GetNamedColor("KeyscalerBackColor");
			if (m_frameColor == null)
				m_frameColor = m_skin.GetNamedColor("KeyscalerFrameColor");
		}

		/// <summary>
		/// Six colors are looked up again through the clone's skin by name. The point,
		/// selected-point and octave colors and the text style are assigned as the same references,
		/// and the sizes are rescaled with CSkin.PasteProperties.Scale.
		/// </summary>
		protected override CView CreateClone()
		{
			CKeyboardZoneView kvClone = base.CreateClone() as CKeyboardZoneView;

			kvClone.BackColor = kvClone.Skin.GetNamedColor( BackColor );
			kvClone.FrameColor = kvClone.Skin.GetNamedColor( FrameColor );
			kvClone.LineColor = kvClone.Skin.GetNamedColor( LineColor );
			kvClone.LineColor2 = kvClone.Skin.GetNamedColor( LineColor2 );
			kvClone.PianoBlackColor = kvClone.Skin.GetNamedColor( PianoBlackColor );
			kvClone.PianoWhiteColor = kvClone.Skin.GetNamedColor( PianoWhiteColor );
			kvClone.BlackKeysHeight = CSkin.PasteProperties.Scale( BlackKeysHeight );
			kvClone.WhiteKeysHeight = CSkin.PasteProperties.Scale( WhiteKeysHeight );
			kvClone.TextStyle = TextStyle;
			kvClone.SelectedPointFrameColor = SelectedPointFrameColor;
			kvClone.SelectedPointBackColor = SelectedPointBackColor;
			kvClone.PointFrameColor = PointFrameColor;
			kvClone.PointBackColor = PointBackColor;
			kvClone.OctaveSeparatorColor = OctaveSeparatorColor;
			kvClone.LineWidth = CSkin.PasteProperties.Scale( LineWidth );
			kvClone.RoundRectRadius = CSkin.PasteProperties.Scale( RoundRectRadius );
			kvClone.TextHeight = CSkin.PasteProperties.Scale( TextHeight );

			return kvClone;
		}

		/// <summary>
		/// Adds this view's attributes to the element built by the base class. Color fields are
		/// dereferenced directly, so all of them must be non-null.
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement el = base.Save(parentElement);

			// A color is written by name only when it does not equal Color.Empty.
			if (!m_backColor.Equals(Color.Empty))
				el.SetAttribute("backColor", m_backColor.Name);
			if (!m_frameColor.Equals(Color.Empty))
				el.SetAttribute("frameColor", m_frameColor.Name);
			if (!m_lineColor.Equals(Color.Empty))
				el.SetAttribute("lineColor", m_lineColor.Name);
			if (!m_lineColor2.Equals(Color.Empty))
				el.SetAttribute("lineColor2", m_lineColor2.Name);
			if (!m_octaveSeparatorColor.Equals(Color.Empty))
				el.SetAttribute("octaveSeparatorColor", m_octaveSeparatorColor.Name);
			if (!m_pointBackColor.Equals(Color.Empty))
				el.SetAttribute("pointBackColor", m_pointBackColor.Name); 
			if (!m_pointFrameColor.Equals(Color.Empty))
				el.SetAttribute("pointFrameColor", m_pointFrameColor.Name);
			if (!m_selectedPointBackColor.Equals(Color.Empty))
				el.SetAttribute("selectedPointBackColor", m_selectedPointBackColor.Name);
			if (!m_selectedPointFrameColor.Equals(Color.Empty))
				el.SetAttribute("selectedPointFrameColor", m_selectedPointFrameColor.Name);
			if (!m_pianoBlackColor.Equals(Color.Empty))
				el.SetAttribute("pianoBlackColor", m_pianoBlackColor.Name);
			if (!m_pianoWhiteColor.Equals(Color.Empty))
				el.SetAttribute("pianoWhiteColor", m_pianoWhiteColor.Name);
			if (m_textStyle != null)
				el.SetAttribute("textStyle", m_textStyle.Name);

			// Sizes are written as the stored pixel values, which the constructor has already
			// scaled.
			el.SetAttribute("whiteKeysHeight", m_whiteKeysHeight.ToString());
			el.SetAttribute("blackKeysHeight", m_blackKeysHeight.ToString());

			el.SetAttribute("lineWidth", m_lineWidth.ToString());
			el.SetAttribute("textHeight", m_textHeight.ToString());
			el.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());

			el.SetAttribute("showPianoKeyboard", m_showPianoKeyboard.ToString());

			return el;
		}

		/// <summary>
		/// Holds one value per index 0 to 127, each between 0 and 1; it is built once and never
		/// changed.
		/// </summary>
		float[] m_graphData = null;
		/// <summary>
		/// Builds a trapezoid: 0 below index 12, rising linearly over 12–23, 1 over 24–107 and
		/// falling over 108–119. Indices 120–127 keep the array's default of 0. For example, index
		/// 18 gives 6/12 = 0.5 and index 114 gives 1 − 6/12 = 0.5.
		/// </summary>
		void CreateGraphData()
		{
			if( m_graphData == null )
			{
				Int32 keyStart = 12;
				Int32 keyStartLength = 24;
				Int32 keyEnd = 108;
				Int32 keyEndLength = 120;
				float[] graph = new float[128];

				for( int i = 0; i < keyStart; i++ )
				{
					graph[i] = 0;
				}
				// The ramp starts at 0 at index 12 and reaches 11/12 at index 23, just below the 1
				// that begins at index 24.
				for( int i = keyStart; i < keyStartLength; i++ )
				{
					float temp1 = i-keyStart;
					float temp2 = 1.0f / Convert.ToSingle( keyStartLength-keyStart );
					graph[i] =  temp1 * temp2;
				}
				for( int i = keyStartLength; i < keyEnd; i++ )
				{
					graph[i] = 1;
				}
				for( int i = keyEnd; i < keyEndLength; i++ )
				{
					float temp1 = i-keyEnd;
					float temp2 = 1.0f / Convert.ToSingle( keyEndLength-keyEnd );
					graph[i] = 1.0f - (temp1*temp2);
				}

				m_graphData = graph;
			}
		}

		/// <summary>
		/// Stacks three bands vertically inside the frame: the graph, a text strip of m_textHeight,
		/// and a piano strip that is zero high when ShowPianoKeyboard is false. For example, Height
		/// 100, lineWidth 2, white keys 25 and text 20 give height 96, viewHeight 51, textTop 53
		/// and pianoTop 73, all relative to top.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			Int32 left = m_left + parentLeft;
			Int32 top = m_top + parentTop;
			Int32 right = m_right + parentLeft;
			Int32 bottom = m_bottom + parentTop;
			Int32 height = Height - m_lineWidth* 2;
			Int32 width = Width - m_lineWidth * 2;

			// check if we need to show the piano keyboard under the view
			Int32 whiteKeysHeight = m_showPianoKeyboard ? m_whiteKeysHeight : 0;
			Int32 textHeight = m_textHeight;
			Int32 viewHeight = height - whiteKeysHeight - textHeight;
			Int32 viewTop = m_lineWidth;
			Int32 textTop = viewTop + viewHeight;
			Int32 pianoTop = textTop + textHeight;

			Rectangle outerRect = Rectangle.FromLTRB(left, top, right, bottom);
			Rectangle innerRect = Rectangle.FromLTRB(left + m_lineWidth, top + viewTop, right - m_lineWidth, top + viewTop + viewHeight);
			Rectangle textRect = Rectangle.FromLTRB(left + m_lineWidth, top + textTop, right - m_lineWidth, top + textTop + textHeight);
			Rectangle pianoRect = Rectangle.FromLTRB(left + m_lineWidth, top + pianoTop, right - m_lineWidth, top + pianoTop + whiteKeysHeight);

			Brush backColor = new SolidBrush(m_backColor.Color);
			Brush pointBackColor = new SolidBrush(m_pointBackColor.Color);
			Pen pointFrameColor = new Pen(m_pointFrameColor.Color, 1);
			Brush selectedPointBackColor = new SolidBrush(m_selectedPointBackColor.Color);
			Pen selectedPointFrameColor = new Pen(m_selectedPointFrameColor.Color, 1);
			Pen frameColor = new Pen(m_frameColor.Color, m_lineWidth);
			Pen lineColor = new Pen(m_lineColor.Color, 2);
			Pen lineColor2 = new Pen(m_lineColor2.Color, 1);

			// Drawing order matters: later drawing covers earlier drawing, so the frame is drawn
			// over the background and the graph and separators are drawn over both.
			DrawBorderAroundControl(parentLeft, parentTop, g);

			GUIHelpers.FillRoundedRectangle( g, outerRect, backColor, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius );
			GUIHelpers.DrawRoundedRectangle( g, outerRect, frameColor, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth);

			// The curve is plotted only inside innerRect, so it stays above the label strip.
			GUIHelpers.DrawGraph(m_graphData, 0, 1, 0, innerRect, 0, 0, g, null, null, lineColor2, lineColor);
			
			// Splits the inner width into 128 columns. For example, Width 260 with lineWidth 2
			// gives width 256, 2 pixels per column and 24 per octave.
			float pixelsInScreenPerPixelInRect = Convert.ToSingle(width) / 128.0f;
			float pixelsInScreenPerOctave = pixelsInScreenPerPixelInRect * 12.0f;

			float xLeft = left + m_lineWidth;
			float xRight = right - m_lineWidth;
			float xTop = top + m_lineWidth;
			float xBottom = bottom - m_lineWidth;

			Pen octaveColor = new Pen(GUIHelpers.MakeColor(m_octaveSeparatorColor.Color, 0.5f, 1), 1);

			// Labels start at -1 and increase every 12 columns. Over about 128 steps, separators
			// fall at columns 0, 12 … 120, which gives eleven labels from -1 to 9.
			int octaveText = -1;
			int xCountPixelsInScreen = 0;
			while (xLeft < xRight)
			{
				if (xCountPixelsInScreen % 12 == 0)
				{
					string octaveString = octaveText.ToString();
					// Each label box is one octave wide and starts one pixel right of its
					// separator. For example, xLeft 10.0 with 24 pixels per octave gives the box
					// 11 to 34.
					int xCorrLeft = Convert.ToInt32(xLeft + 0.49f) + 1;
					int xCorrRight = Convert.ToInt32(xLeft + 0.49f + pixelsInScreenPerOctave);
					Rectangle octaveTextRect = Rectangle.FromLTRB(xCorrLeft, textRect.Top, xCorrRight, textRect.Top + textHeight);
					if( m_textStyle != null )
						CStyle.DrawStringUsingStyle(g, octaveTextRect, octaveString, m_textStyle, 1, true);
					// Each separator spans the full inner height, so it also crosses the label
					// strip.
					g.DrawLine( octaveColor, xLeft, xTop, xLeft, xBottom );
					octaveText++;
				}

				xLeft += pixelsInScreenPerPixelInRect;
				xCountPixelsInScreen++;
			}
		}

		/// <summary>
		/// Draws a square with side 2*size centered on (X, Y), filled first and then outlined so
		/// that the frame stays visible.
		/// </summary>
		public static void DrawRectangleAroundPoint(int X, int Y, int size, Graphics g, Pen frameColor, Brush backColor )
		{
			Rectangle r = Rectangle.FromLTRB(X - size, Y - size, X + size, Y + size);
			g.FillRectangle(backColor, r);
			g.DrawRectangle(frameColor, r);
		}

		/// <summary>
		/// Gives the bounds of the keyboard that DrawPiano draws for notes 0 to endNote (note that
		/// top comes before left). It adds the width of every full octave below endNote's octave,
		/// then white keys of the last octave up to the first one at or past endNote. For example,
		/// keyWidth 10 and endNote 25 give 2 × 67 + 9 + 10 = 153.
		/// </summary>
		public static Rectangle GetPianoRect(int top, int left, int keyHeight, int keyWidth, int endNote)
		{
			int[] whiteKeySizes = new int[] { keyWidth - 1, keyWidth, keyWidth, keyWidth - 1, keyWidth, keyWidth, keyWidth - 1 };
			int[] whiteKeysInOctave = new int[] { 0, 2, 4, 5, 7, 9, 11 };

			// Equals the sum of whiteKeySizes, since three of the seven white keys are one pixel
			// narrower.
			int octaveWidth = keyWidth * 7 - 3;
			int startOctave = endNote / 12;
			int pianoRectWidth = octaveWidth * startOctave;

			// this part makes the last keyspace shorter
			for (int i = 0; i < 7; i++)
			{
				pianoRectWidth += whiteKeySizes[i];
				int currNote = startOctave * 12 + whiteKeysInOctave[i];
				if (currNote >= endNote)
					break;
			}

			Rectangle rect = Rectangle.FromLTRB(left, top, left + pianoRectWidth, top + keyHeight);

			return rect;
		}

		/// <summary>
		/// Passes -1 as the selected note, which no key index matches, so nothing is grayed.
		/// </summary>
		public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote)
		{
			DrawPiano(g, top, left, whiteHeight, blackHeight, whiteKeyWidth, blackKeyWidth, endNote, -1);
		}

		/// <summary>
		/// Draws up to eleven octaves from left to right, where note = octave × 12 + semitone
		/// offset. White keys advance pianoWidth by their sizes; black keys are drawn afterwards so
		/// they overlap the white keys. A key equal to selectedNote is filled gray, and drawing
		/// ends after the octave in which a key reaches endNote.
		/// </summary>
		public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote, int selectedNote)
		{
			int pianoWidth = 0;
			int[] whiteKeySizes = new int[] { whiteKeyWidth - 1, whiteKeyWidth, whiteKeyWidth, whiteKeyWidth - 1, whiteKeyWidth, whiteKeyWidth, whiteKeyWidth - 1 };
			int[] whiteKeysInOctave = new int[] { 0, 2, 4, 5, 7, 9, 11 };
			// Each black key's offset from the start of its octave, measured to the white-key
			// boundary it straddles. For example, whiteKeyWidth 10 gives 9, 19, 38, 48 and 58.
			int[] blackkeys = new int[] { (whiteKeyWidth - 1), (2 * whiteKeyWidth - 1), (4 * whiteKeyWidth - 2), (5 * whiteKeyWidth - 2), (6 * whiteKeyWidth - 2) };
			int[] blackKeysInOctave = new int[] { 1, 3, 6, 8, 10 };

			bool cancelDrawing = false;

			for (int i = 0; i < 11; i++)
			{
				int currentPianoWidth = pianoWidth;

				// draw the white keys
				for (int z = 0; z < 7; z++)
				{
					int currNote = i * 12 + whiteKeysInOctave[z];
					Rectangle r = Rectangle.FromLTRB(left + pianoWidth, top, left + pianoWidth + whiteKeySizes[z], top + whiteHeight);
					if( currNote == selectedNote )
						g.FillRectangle(Brushes.Gray, r);
					else
						g.FillRectangle(Brushes.White, r);
					g.DrawRectangle(Pens.Black, r);
					pianoWidth += whiteKeySizes[z];
					if (currNote >= endNote)
					{
						cancelDrawing = true;
						break;
					}
				}

				// draw the first 2 black keys
				for (int z = 1; z < 3; z++)
				{
					int currNote = i * 12 + blackKeysInOctave[z - 1];
					// Centers the black key on its offset by subtracting half its width. For
					// example, offset 9 with blackKeyWidth 6 spans octave start + 6 to + 12.
					Rectangle r = Rectangle.FromLTRB(left + currentPianoWidth + blackkeys[z - 1] - (blackKeyWidth >> 1), top, left + currentPianoWidth + blackkeys[z - 1] - (blackKeyWidth >> 1) + blackKeyWidth, top + blackHeight);
					if( currNote == selectedNote )
						g.FillRectangle(Brushes.Gray, r);
					else
						g.FillRectangle(Brushes.Black, r);
					if (currNote >= endNote)
					{
						cancelDrawing = true;
					    break;
					}
				}

				// draw the last 3 black keys
				for (int z = 4; z < 7; z++)
				{
					Rectangle r = Rectangle.FromLTRB(left + currentPianoWidth + blackkeys[z - 2] - (blackKeyWidth >> 1), top, left + currentPianoWidth + blackkeys[z - 2] - (blackKeyWidth >> 1) + blackKeyWidth, top + blackHeight);
					int currNote = i * 12 + blackKeysInOctave[z - 2];
					if( currNote == selectedNote )
						g.FillRectangle(Brushes.Gray, r);
					else
						g.FillRectangle(Brushes.Black, r);
					if (currNote >= endNote)
					{
						cancelDrawing = true;
                        break;
					}
				}

				if (cancelDrawing)
					break;
			}
		}
	}
	#endregion
}
