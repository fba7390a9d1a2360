/*
 * Draws a rounded, framed panel for a 128-step keyboard axis: a fixed 128-point curve on top, a
 * strip of octave numbers below it, vertical octave separators and room for a piano strip at the
 * bottom. The XML constructor reads colors, sizes and a text style from node attributes, scaling
 * sizes through the skin, then fills any color still unset with a skin default and builds the
 * curve; Save writes the same attributes back. CreateClone copies the settings into a new view,
 * and IsUsingColor and IsUsingStyle report whether a given skin color or style is referenced. The
 * static helpers GetPianoRect and DrawPiano measure and draw a piano keyboard from a shared
 * key-width pattern.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Windows.Forms;

using GUIEditor;
using GUIEditor.PropertyEditors;
using GUIEditor.GUI;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Summary description for KeyboardZoneView.
    /// </summary>
	public class CKeyboardZoneView : CControlGroup
	{
		#region Class properties
		/// <summary>
		/// Pen width of the outer frame and also the inset of the graph and text areas from each
		/// edge; loaded from lineWidth through skin.Scale.
		/// </summary>
		public int LineWidth
		{
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}

		/// <summary>
		/// Radius passed for all four corners when Draw fills the background and strokes the frame.
		/// </summary>
		public int RoundRectRadius
		{
			get { return m_roundRectRadius; }
			set { m_roundRectRadius = value; }
		}
		#endregion

		#region Colors

		/// <summary>
		/// Each color field below is read by name from the attribute of the same name in the XML
		/// constructor, filled with a skin default by CreateDefaultColors when still null, and
		/// written back by name in Save.
		/// </summary>
		CNamedColor			m_lineColor;
		[Category("Colors"), 
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))] 
		public CNamedColor LineColor
		{
			get { return m_lineColor; }
			set { m_lineColor = value; }
		}

		CNamedColor			m_lineColor2;
		[Category("Colors"), 
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))] 
		public CNamedColor LineColor2
		{
			get { return m_lineColor2; }
			set { m_lineColor2 = value; }
		}

		CNamedColor			m_pointFrameColor;
		[Category("Colors"), 
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))] 
		public CNamedColor PointFrameColor
		{
			get { return m_pointFrameColor; }
			set { m_pointFrameColor = value; }
		}

		CNamedColor			m_pointBackColor;
		[Category("Colors"),
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))] 
		public CNamedColor PointBackColor
		{
			get { return m_pointBackColor; }
			set { m_pointBackColor = value; }
		}

		CNamedColor			m_selectedPointBackColor;
		[Category("Colors"), 
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))] 
		public CNamedColor SelectedPointBackColor
		{
			get { return m_selectedPointBackColor; }
			set { m_selectedPointBackColor = value; }
		}

		CNamedColor			m_selectedPointFrameColor;
		[Category("Colors"), 
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))] 
		public CNamedColor SelectedPointFrameColor
		{
			get { return m_selectedPointFrameColor; }
			set { m_selectedPointFrameColor = value; }
		}

		CNamedColor			m_backColor;
		[Category("Colors"), 
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))] 
		public CNamedColor BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}
		
		CNamedColor			m_frameColor;
		[Category("Colors"), 
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))] 
		public CNamedColor FrameColor
		{
			get { return m_frameColor; }
			set { m_frameColor = value; }
		}

		CNamedColor			m_octaveSeparatorColor;
		[Category("Colors"), 
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))] 
		public CNamedColor OctaveSeparatorColor
		{
			get { return m_octaveSeparatorColor; }
			set { m_octaveSeparatorColor = value; }
		}
		#endregion

		[Category("Keyboard")]
		public int BlackKeysHeight
		{
			get { return m_blackKeysHeight; }
			set { m_blackKeysHeight = value; }
		}

		/// <summary>
		/// Height reserved for the piano strip at the bottom of the view while ShowPianoKeyboard is
		/// true; Draw takes it out of the graph height.
		/// </summary>
		[Category("Keyboard")]
		public int WhiteKeysHeight
		{
			get { return m_whiteKeysHeight; }
			set { m_whiteKeysHeight = value; }
		}

		CStyle m_textStyle;
		[Category("Keyboard"), 
		Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))] 
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			set { m_textStyle = value; }
		}

		/// <summary>
		/// When false, Draw gives the piano strip zero height and the graph gets that space
		/// instead.
		/// </summary>
		[Category("Keyboard")]
		public bool ShowPianoKeyboard
		{
			get { return m_showPianoKeyboard; }
			set { m_showPianoKeyboard = value; }
		}

		/// <summary>
		/// Hidden from the property grid; the setter resolves a style name through the skin, which
		/// is how the XML constructor sets the text style, and the getter reads the current style's
		/// name.
		/// </summary>
		[Browsable(false)]
		public string TextStyleName
		{
			get { return m_textStyle.Name; }
			set { m_textStyle = Skin.GetStyle(value); }
		}
		#region Colors
		CNamedColor			m_pianoWhiteColor;
		[Category("Colors"), 
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))] 
		public CNamedColor PianoWhiteColor
		{
			get { return m_pianoWhiteColor; }
			set { m_pianoWhiteColor = value; }
		}

		CNamedColor			m_pianoBlackColor;
		[Category("Colors"), 
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))] 
		public CNamedColor PianoBlackColor
		{
			get { return m_pianoBlackColor; }
			set { m_pianoBlackColor = value; }
		}
		#endregion

		/// <summary>
		/// Height of the strip between graph and piano that holds the octave numbers.
		/// </summary>
		public int TextHeight
		{
			get { return m_textHeight; }
			set { m_textHeight = value; }
		}
		/// <summary>
		/// Returns true as soon as any of the eleven color fields equals the given color; null
		/// fields are skipped, so an unset field never matches.
		/// </summary>
		public override bool IsUsingColor(CNamedColor color)
		{
			if ((m_lineColor != null) && m_lineColor.Equals(color))
				return true;
			if ((m_lineColor2 != null) && m_lineColor2.Equals(color))
				return true;
			if ((m_backColor != null) && m_backColor.Equals(color))
				return true;
			if ((m_frameColor != null) && m_frameColor.Equals(color))
				return true;
			if ((m_octaveSeparatorColor != null) && m_octaveSeparatorColor.Equals(color))
				return true;
			if ((m_pianoWhiteColor != null) && m_pianoWhiteColor.Equals(color))
				return true;
			if ((m_pianoBlackColor != null) && m_pianoBlackColor.Equals(color))
				return true;
			if ((m_pointBackColor != null) && m_pointBackColor.Equals(color))
				return true;
			if ((m_pointFrameColor != null) && m_pointFrameColor.Equals(color))
				return true;
			if ((m_selectedPointBackColor != null) && m_selectedPointBackColor.Equals(color))
				return true;
			if ((m_selectedPointFrameColor != null) && m_selectedPointFrameColor.Equals(color))
				return true;
			return false;
		}
		public override bool IsUsingStyle(CStyle style)
		{
			if ((m_textStyle != null) && m_textStyle.Equals(style))
				return true;
			return false;
		}
		List<Point> m_Points = new System.Collections.Generic.List<Point>();
		int m_PointRectSize = 4;

		/// <summary>
		/// Defaults used when the XML has no attribute for them; unlike parsed values, they are not
		/// passed through skin.Scale.
		/// </summary>
		bool m_showPianoKeyboard = true;
		int m_whiteKeysHeight = 25;
		int m_blackKeysHeight = 20;

		#region Label variables
		int m_textHeight = 20;
		#endregion

		int m_roundRectRadius = 4;
		int m_lineWidth = 2;

		#region Constructors
		/// <summary>
		/// Sets only the node name; skin, layout, colors and graph data stay unset here.
		/// </summary>
		public CKeyboardZoneView()
		{
			m_nodeName = "CKeyboardZoneView";
		}

		/// <summary>
		/// m_skin is assigned before CreateDefaultColors, which looks up default colors through it.
		/// </summary>
		public CKeyboardZoneView( CSkin skin, CLayout layout, CDialog dialog, CView parent )
		{
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_nodeName = "CKeyboardZoneView";
			m_parent = parent;

			CreateDefaultColors();
			CreateGraphData();
		}

		public CKeyboardZoneView( CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent ) : base( skin, layout, dialog, node, parent )
		{
			// We have already parsed in the base class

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

			// Size attributes go through skin.Scale with the flag true; text that is not an
			// integer makes Convert.ToInt32 or Int32.Parse throw and aborts construction.
			if (node.Attributes["whiteKeysHeight"] != null)
				m_whiteKeysHeight = skin.Scale(Convert.ToInt32(node.Attributes["whiteKeysHeight"].Value), true);

			if (node.Attributes["blackKeysHeight"] != null)
				m_blackKeysHeight = skin.Scale(Convert.ToInt32(node.Attributes["blackKeysHeight"].Value), true);

			// Goes through TextStyleName so the style is resolved by name through the skin.
			if (node.Attributes["textStyle"] != null)
				TextStyleName = node.Attributes["textStyle"].Value;

			if (node.Attributes["lineWidth"] != null)
				m_lineWidth = skin.Scale(Int32.Parse(node.Attributes["lineWidth"].Value), true);

			if (node.Attributes["roundRectRadius"] != null)
				m_roundRectRadius = skin.Scale(Int32.Parse(node.Attributes["roundRectRadius"].Value), true);

			#region Label parsing
			if (node.Attributes["textHeight"] != null)
				m_textHeight = skin.Scale(Int32.Parse(node.Attributes["textHeight"].Value), true);
			#endregion

			// Boolean.Parse accepts True or False in any letter case, which matches what Save
			// writes; any other text throws.
			if (node.Attributes["showPianoKeyboard"] != null)
				m_showPianoKeyboard = Boolean.Parse(node.Attributes["showPianoKeyboard"].Value);

			// Runs after all attributes are read, so defaults only fill colors the XML did not
			// set.
			CreateDefaultColors();
			CreateGraphData();
		}

		/// <summary>
		/// Fills each still-null color with a fixed skin color name; colors already set by the
		/// caller or the XML are kept.
		/// </summary>
		protected void CreateDefaultColors()
		{
			if (m_pianoWhiteColor == null)
				m_pianoWhiteColor = m_skin.GetNamedColor("PianoKeyWhite");
			if (m_pianoBlackColor == null)
				m_pianoBlackColor = m_skin.GetNamedColor("PianoKeyBlack");

			if (m_pointFrameColor == null)
				m_pointFrameColor = m_skin.GetNamedColor("KeyscalerPointFrameColor");

			if (m_pointBackColor == null)
				m_pointBackColor = m_skin.GetNamedColor("KeyscalerPointBackColor");

			if (m_pointFrameColor == null)
				m_pointFrameColor = m_skin.GetNamedColor("KeyscalerPointFrameColor");

			if (m_selectedPointBackColor == null)
				m_selectedPointBackColor = m_skin.GetNamedColor("KeyscalerSelectedPointBackColor");

			if (m_selectedPointFrameColor == null)
				m_selectedPointFrameColor = m_skin.GetNamedColor("KeyscalerSelectedPointFrameColor");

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
		#endregion

		#region Cloning
		/// <summary>
		/// Six colors are looked up again through the clone's skin, the four point colors, the
		/// octave separator color and the text style are assigned as they are, and pixel sizes go
		/// through CSkin.PasteProperties.Scale.
		/// </summary>
		protected override CView CreateClone()
		{
			CKeyboardZoneView view = base.CreateClone() as CKeyboardZoneView;

			view.BackColor = view.Skin.GetNamedColor( BackColor );
			view.FrameColor = view.Skin.GetNamedColor( FrameColor );
			view.LineColor = view.Skin.GetNamedColor ( LineColor );
			view.LineColor2 = view.Skin.GetNamedColor( LineColor2 );
			view.PianoBlackColor = view.Skin.GetNamedColor( PianoBlackColor );
			view.PianoWhiteColor = view.Skin.GetNamedColor( PianoWhiteColor );
			view.BlackKeysHeight = CSkin.PasteProperties.Scale( BlackKeysHeight );
			view.WhiteKeysHeight = CSkin.PasteProperties.Scale( WhiteKeysHeight );
			view.TextStyle = TextStyle;
			view.SelectedPointFrameColor = SelectedPointFrameColor;
			view.SelectedPointBackColor = SelectedPointBackColor;
			view.PointFrameColor = PointFrameColor;
			view.PointBackColor = PointBackColor;
			view.OctaveSeparatorColor = OctaveSeparatorColor;
			view.LineWidth = CSkin.PasteProperties.Scale( LineWidth );
			view.RoundRectRadius = CSkin.PasteProperties.Scale( RoundRectRadius );

			// Label cloning
			view.TextHeight = CSkin.PasteProperties.Scale(TextHeight);

			return view;
		}
		#endregion

		#region Seializing
		/// <summary>
		/// Sizes are written as held in memory, after the scaling applied on load. A null color
		/// field, as left when the skin lacks the named color, is not written.
		/// </summary>
		public override XmlElement Save( XmlElement parentElement)
		{
			XmlElement viewNode = base.Save(parentElement);

			// A color is written, by name, only when it is set and not equal to Color.Empty.
			if (m_backColor != null && !m_backColor.Equals(Color.Empty))
				viewNode.SetAttribute("backColor", m_backColor.Name);

			if (m_frameColor != null && !m_frameColor.Equals(Color.Empty))
				viewNode.SetAttribute("frameColor", m_frameColor.Name);

			if (m_lineColor != null && !m_lineColor.Equals(Color.Empty))
				viewNode.SetAttribute("lineColor", m_lineColor.Name);

			if (m_lineColor2 != null && !m_lineColor2.Equals(Color.Empty))
				viewNode.SetAttribute("lineColor2", m_lineColor2.Name);

			if (m_octaveSeparatorColor != null && !m_octaveSeparatorColor.Equals(Color.Empty))
				viewNode.SetAttribute("octaveSeparatorColor", m_octaveSeparatorColor.Name);

			if (m_pointBackColor != null && !m_pointBackColor.Equals(Color.Empty))
				viewNode.SetAttribute("pointBackColor", m_pointBackColor.Name);

			if (m_pointFrameColor != null && !m_pointFrameColor.Equals(Color.Empty))
				viewNode.SetAttribute("pointFrameColor", m_pointFrameColor.Name);

			if (m_selectedPointBackColor != null && !m_selectedPointBackColor.Equals(Color.Empty))
				viewNode.SetAttribute("selectedPointBackColor", m_selectedPointBackColor.Name);

			if (m_selectedPointFrameColor != null && !m_selectedPointFrameColor.Equals(Color.Empty))
				viewNode.SetAttribute("selectedPointFrameColor", m_selectedPointFrameColor.Name);

			if (m_pianoBlackColor != null && !m_pianoBlackColor.Equals(Color.Empty))
				viewNode.SetAttribute("pianoBlackColor", m_pianoBlackColor.Name);

			if (m_pianoWhiteColor != null && !m_pianoWhiteColor.Equals(Color.Empty))
				viewNode.SetAttribute("pianoWhiteColor", m_pianoWhiteColor.Name);

			if (m_textStyle != null)
				viewNode.SetAttribute("textStyle", m_textStyle.Name );

			// Sizes and the piano flag are always written, even when they still hold defaults.
			viewNode.SetAttribute("whiteKeysHeight", m_whiteKeysHeight.ToString() );
			viewNode.SetAttribute("blackKeysHeight", m_blackKeysHeight.ToString() );
			viewNode.SetAttribute("lineWidth", m_lineWidth.ToString());
			viewNode.SetAttribute("textHeight", m_textHeight.ToString());
			viewNode.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());
			viewNode.SetAttribute("showPianoKeyboard", m_showPianoKeyboard.ToString() );

			return viewNode;
		}
		#endregion


		#region graph data
		float [] m_graphData;
		/// <summary>
		/// Builds the 128-point curve once and keeps the existing array on later calls. Values are
		/// 0 up to index 11, rise linearly from 0 at index 12, stay 1 from 24 to 107, fall linearly
		/// from 1 at index 108 and are 0 from 120 on.
		/// </summary>
		private void CreateGraphData()
		{
			if (m_graphData == null)
			{
				int n0 = 12;
				int n1 = 24;
				int n2 = 108;
				int n3 = 120;
				
				float [] graph = new float[128];
				for (int i = 0; i < n0; i++)
					graph[i] = 0.0F;

				for (int i = n0; i < n1; i++)
				{
					float x = i - n0;
					// The step is 1/12 per index, so graph[18] = 6 * 1/12 = 0.5.
					float m = 1.0F / (n1 - n0);
					
					graph[i] = x * m;
				}

				for (int i = n1; i < n2; i++)
					graph[i] = 1.0F;

				for (int i = n2; i < n3; i++)
				{
					float x = i - n2;
					float m = 1.0F / (n3 - n2);
					
					// Mirror of the rising ramp: graph[114] = 1 - 6/12 = 0.5 and graph[119] =
					// 1/12.
					graph[i] = 1.0F - x * m;
				}
				// Indices 120 to 127 are never assigned and keep the 0 that new float[128] starts
				// with.
				m_graphData = graph;
			}
		}

		#endregion

		#region Drawing
		/// <summary>
		/// Stacks three areas inside the frame from top to bottom, graph, octave-number text and
		/// piano strip, then draws background, frame, curve, octave numbers and separator lines.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, System.Drawing.Graphics g, int scaleFactor )
		{
			// relative position of the control within the container
			int pLeft = m_left + parentLeft + m_margin;
			int pTop = m_top + parentTop + m_margin;
			int pRight = m_right + parentLeft - m_margin;
			int pBottom = m_bottom + parentTop - m_margin;

			// Core size is the control size minus the frame width on both sides.
			int coreHeight = Height - m_lineWidth * 2;
			int coreWidth = Width - m_lineWidth * 2;

			int yPianoHeight = m_showPianoKeyboard ? m_whiteKeysHeight : 0;
			int yTextHeight = m_textHeight;

			// The graph takes whatever height is left: with Height 120, lineWidth 2, text 20 and
			// piano 25, core is 116 and graph 71, so y2 = 73 and y3 = 93.
			int yGraphHeight = coreHeight - yPianoHeight - yTextHeight;

			int y1 = m_lineWidth;
			int y2 = y1 + yGraphHeight;
			int y3 = y2 + yTextHeight;

			Rectangle outerRect = Rectangle.FromLTRB(pLeft, pTop, pRight, pBottom);
			Rectangle graphRect = Rectangle.FromLTRB(pLeft + m_lineWidth, pTop + y1, pRight - m_lineWidth, pTop + y1 + yGraphHeight);
			Rectangle textRect = Rectangle.FromLTRB(pLeft + m_lineWidth, pTop + y2, pRight - m_lineWidth, pTop + y2 + yTextHeight);
			Rectangle pianoRect = Rectangle.FromLTRB(pLeft + m_lineWidth, pTop + y3, pRight - m_lineWidth, pTop + y3 + yPianoHeight);


			// The border is drawn before the color check, so it still appears when a required
			// color is missing.
			base.DrawBorderAroundControl( parentLeft, parentTop, g );

			// Without any of these colors nothing else is drawn; the piano colors and the text
			// style are not part of this check.
			if (m_backColor == null ||
				m_pointBackColor == null ||
				m_pointFrameColor == null ||
				m_selectedPointBackColor == null ||
				m_selectedPointFrameColor == null ||
				m_frameColor == null ||
				m_lineColor == null ||
				m_lineColor2 == null ||
				m_octaveSeparatorColor == null)
				return;

			Brush backColor = new SolidBrush(m_backColor.Color);
			Brush pointBackColor = new SolidBrush(m_pointBackColor.Color);
			Pen pointFrameColor = new Pen(m_pointFrameColor.Color, 1.0F);
			Brush selectedPointBackColor = new SolidBrush(m_selectedPointBackColor.Color);
			Pen selectedPointFrameColor = new Pen(m_selectedPointFrameColor.Color, 1.0F);
			Pen frameColor = new Pen(m_frameColor.Color, m_lineWidth);
			Pen lineColor1 = new Pen(m_lineColor.Color, 2.0F);
			Pen lineColor2 = new Pen(m_lineColor2.Color, 1.0F);

			// Background first, then the frame on top of it, both with the same corner radius.
			GUIHelpers.FillRoundedRectangle( g, outerRect, backColor, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius);
			GUIHelpers.DrawRoundedRectangle( g, outerRect, frameColor, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth );


			// Hands the 128-point curve and graphRect to GUIHelpers.DrawGraph together with both
			// line pens.
			GUIHelpers.DrawGraph(m_graphData, 0.0F, 1.0F, 0.0F, graphRect, 0, 0, g, null, null, lineColor2, lineColor1);

			// The core width is split into 128 equal steps and an octave spans 12 of them:
			// coreWidth 256 gives keyWidth 2 and an octave 24 pixels wide.
			float keyWidth = Convert.ToSingle(coreWidth) / 128.0F;
			float octaveBigWidth = keyWidth * 12.0F;

			float x1d = pLeft + m_lineWidth;
			float x2d = pRight - m_lineWidth;
			float y1d = pTop + m_lineWidth;
			float y2d = pBottom - m_lineWidth;

			Pen octavePen = new Pen(GUIHelpers.MakeColor(m_octaveSeparatorColor.Color, 0.5F, 1.0F), 1.0F);

			// Octave labels start at -1 and rise by one every 12 steps, so a sweep of 128 steps
			// draws labels -1 through 9 at steps 0, 12, and so on up to 120.
			int octave = -1;
			int x = 0;
			while (x1d < x2d)
			{
				if ((x % 12) == 0)
				{
					string octaveText = octave.ToString();
					// Adding 0.49 before rounding pushes most fractional positions up to the next
					// pixel, and the extra 1 starts the label one pixel right of its separator
					// line; the label box is one octave wide.
					int ts = Convert.ToInt32(x1d + 0.49F) + 1;
					int te = Convert.ToInt32(x1d + 0.49F + octaveBigWidth);
					Rectangle rect = Rectangle.FromLTRB(ts, textRect.Top, te, textRect.Top + yTextHeight);
					// Labels are skipped when no text style is set, but the separator lines are
					// still drawn.
					if (m_textStyle != null)
						CStyle.DrawStringUsingStyle(g, rect, octaveText, m_textStyle, 1, true);
					// The separator spans the whole inner height, crossing graph, text and piano
					// areas.
					g.DrawLine(octavePen, x1d, y1d, x1d, y2d);
					octave++;
				}

				x1d += keyWidth;
				x++;
			}
		}

		/// <summary>
		/// Fills then outlines a square centered on (X, Y) reaching size pixels each way, so size 4
		/// gives a rectangle from X-4 to X+4.
		/// </summary>
		public static void DrawRectangleAroundPoint(int X, int Y, int size, Graphics g, Pen frameColor, Brush backColor )
		{
			Rectangle r = Rectangle.FromLTRB(X - size, Y - size, X + size, Y + size);
			g.FillRectangle(backColor, r);
			g.DrawRectangle(frameColor, r);
		}

		/// <summary>
		/// Measures a keyboard built from the same key widths as DrawPiano: whole octaves below
		/// endOctave, then white keys of the last octave up to the first one at or past endNote.
		/// The argument order is top before left.
		/// </summary>
		public static Rectangle GetPianoRect(int top, int left, int keyHeight, int keyWidth, int endNote)
		{
			int [] keyWidths = new int[7] { keyWidth - 1, keyWidth, keyWidth, keyWidth - 1, keyWidth, keyWidth, keyWidth - 1 };
			int [] notePos = new int[7] { 0, 2, 4, 5, 7, 9, 11 };

			int keyMarging = 3;
			// Equals the sum of keyWidths, 7 * keyWidth - 3, since three of the seven keys are one
			// pixel narrower.
			int octaveWidth = keyWidth * 7 - keyMarging;
			int endOctave = endNote / 12;

			int width = octaveWidth * endOctave; // use integer division
			// With keyWidth 10 and endNote 64: endOctave is 5 and width starts at 335, then the
			// keys at 60, 62 and 64 add 9, 10 and 10, stopping at 64 for a width of 364.
			for (int i = 0; i < 7; i++)
			{
				width += keyWidths[i];
				if ((endOctave * 12 + notePos[i]) >= endNote)
					break;
			}

			return Rectangle.FromLTRB(left, top, left + width, top + keyHeight);
		}

		/// <summary>
		/// Draws with no highlighted key; -1 matches no note index, since note indexes start at 0.
		/// </summary>
		public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote)
		{
			DrawPiano(g, top, left, whiteHeight, blackHeight, whiteKeyWidth, blackKeyWidth, endNote, -1);
		}

		/// <summary>
		/// Walks octaves from note 0, drawing an octave's seven white keys left to right and then
		/// its black keys over them in two groups.
		/// </summary>
		public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote, int selectedNote)
		{
			int keyPos = 0;
			int [] keyWidths = new int[7] { whiteKeyWidth - 1, whiteKeyWidth, whiteKeyWidth, whiteKeyWidth - 1, whiteKeyWidth, whiteKeyWidth, whiteKeyWidth - 1 };
			int [] notePos = new int[7] { 0, 2, 4, 5, 7, 9, 11 };
			// Pixel offsets of the white-key boundaries after C, D, F, G and A, which follow from
			// the key widths: the fourth entry, 5 * w - 2, is (w-1)+w+w+(w-1)+w.
			int [] rectPos = new int[5] { whiteKeyWidth - 1, 2 * whiteKeyWidth - 1, 4 * whiteKeyWidth - 2, 5 * whiteKeyWidth - 2, 6 * whiteKeyWidth - 2 };
			int [] blackNotePos = new int[5] { 1, 3, 6, 8, 10 };
			
			bool endFlag = false;
			// At most 11 octaves, note indexes 0 to 131; any group that reaches a note at or past
			// endNote ends the drawing.
			for (int i = 0; i < 11; i++)
			{
				int currentBase = keyPos;
				for (int j = 0; j < 7; j++)
				{
					int noteIndex = (i * 12) + notePos[j];

					Rectangle r = Rectangle.FromLTRB(left + keyPos, top, left + keyPos + keyWidths[j], top + whiteHeight);
					// A white key at selectedNote is filled gray instead of white.
					if (noteIndex == selectedNote)
						g.FillRectangle(Brushes.Gray, r);
					else
						g.FillRectangle(Brushes.White, r);
					g.DrawRectangle(Pens.Black, r);

					keyPos += keyWidths[j];
					if (noteIndex >= endNote)
					{
						endFlag = true;
						break;
					}
				}

				// C# and D#, indexes 1 and 3 of the octave, placed on the first two boundaries.
				for (int j = 1; j < 3; j++)
				{
					int noteIndex = (i * 12) + blackNotePos[j - 1];

					// The black key is centered on its boundary: with whiteKeyWidth 10 and
					// blackKeyWidth 6, C# spans currentBase + 6 to currentBase + 12.
					Rectangle r = Rectangle.FromLTRB(left + currentBase + rectPos[j - 1] - (blackKeyWidth >> 1), top, left + currentBase + rectPos[j - 1] - (blackKeyWidth >> 1) + blackKeyWidth, top + blackHeight);
					if (noteIndex == selectedNote)
						g.FillRectangle(Brushes.Gray, r);
					else
						g.FillRectangle(Brushes.Black, r);

					if (noteIndex >= endNote)
					{
						endFlag = true;
						break;
					}
				}

				// F#, G# and A#, indexes 6, 8 and 10, placed on the last three boundaries.
				for (int j = 4; j < 7; j++)
				{
					Rectangle r = Rectangle.FromLTRB(left + currentBase + rectPos[j - 2] - (blackKeyWidth >> 1), top, left + currentBase + rectPos[j - 2] - (blackKeyWidth >> 1) + blackKeyWidth, top + blackHeight);
					g.FillRectangle(Brushes.Black, r);
					if ((i * 12) + blackNotePos[j - 2] >= endNote)
					{
						endFlag = true;
						break;
					}
				}

				// Stops after finishing the octave in which any group reached endNote.
				if (endFlag)
					return;
			}
		}
		#endregion
	}
}
