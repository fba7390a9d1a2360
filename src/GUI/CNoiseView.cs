using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Exposes properties of the corresponding iOS object. This is the visual representation.
	/// </summary>
	public class CNoiseView : CControlGroup
	{
		CNamedColor m_lineColor;
		CNamedColor m_lineColor2;
		CNamedColor m_backColor;
		CNamedColor m_frameColor;
		CNamedColor m_axisColor;
		CMacroVariable m_graphLineWidth;
		CMacroVariable m_lineWidth;
		CMacroVariable m_roundRectRadius;
		#region Properties
		/// <summary>
		/// Gets/sets the width of the line that is drawn around the round rectangle of the object.
		/// </summary>
		[Category("Macros")]
		[Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
		public CMacroVariable LineWidth
		{
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}
		/// <summary>
		/// Gets/sets the width of the line that is drawn for lineColor.
		/// </summary>
		[Category("Macros")]
		[Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
		public CMacroVariable GraphLineWidth
		{
			get { return m_graphLineWidth; }
			set { m_graphLineWidth = value; }
		}
		/// <summary>
		/// Gets/sets the radius of the round rectangle part that the object uses to draw itself
		/// </summary>
		[Category("Macros")]
		[Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
		public CMacroVariable RoundRectRadius
		{
			get { return m_roundRectRadius; }
			set { m_roundRectRadius = value; }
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
		/// Gets/sets the axisColor that the object draws the x/y axis line with.
		/// </summary>
		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor AxisColor
		{
			get { return m_axisColor; }
			set { m_axisColor = value; }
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
		#endregion Properties 

		#region Member functions

		/// <summary>
		/// CNoiseView Constructor.
		/// </summary>
		public CNoiseView()
		{
			m_nodeName = "CNoiseView";
			m_objectiveCClassType = "UICurveView";
			CreateDefaultColors();
		}

		/// <summary>
		/// Constructs a CNoiseView from a skin node.
		/// </summary>
		/// <param name="skin">The CSkin object that this virtualized object will be used for.</param>
		/// <param name="node">The node describing the settings of the object to be created.</param>
		/// <param name="parent">The CView parent view that this object is in.</param>
		public CNoiseView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) : base(skin, layout, dialog, node, parent)
		{
			// Every constructor sets "UICurveView" as the class type.
			m_objectiveCClassType = "UICurveView";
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
			m_lineWidth = LoadMacroVariable(node, "lineWidth", "LineWidth", 2);
			m_graphLineWidth = LoadMacroVariable(node, "graphLineWidth", "GraphLineWidth", 2);
			m_roundRectRadius = LoadMacroVariable(node, "roundRectRadius", "RoundRectRadius", 4);

			// Runs after the attributes are read, so only colours absent from the node fall back
			// to the Envelope named colours. axisColor has no default.
			CreateDefaultColors();
		}

		/// <summary>
		/// Copies values for colors not explicity assigned during construction.
		/// </summary>
		protected void CreateDefaultColors()
		{
			// Use common defaults for unspecified values.
			if(m_lineColor == null)
			{
				m_lineColor = m_skin.GetNamedColor("EnvelopeLineColor");
			}
			if (m_lineColor2 == null)
			{
				m_lineColor2 = m_skin.GetNamedColor("EnvelopeLineColor2");
			}
			if (m_backColor == null)
			{
				m_backColor = m_skin.GetNamedColor("EnvelopeBackColor");
			}
			if(m_frameColor == null)
			{
				m_frameColor = m_skin.GetNamedColor("EnvelopeFrameColor");
			}
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="skin">The CSkin that this CNoiseView will be used in.</param>
		/// <param name="parent">The parent CView of the CNoiseView.</param>
		public CNoiseView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			// Sets the base fields directly, m_skin before CreateDefaultColors, which looks
			// colours up in it.
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_parent = parent;
			m_nodeName = "CNoiseView";
			m_objectiveCClassType = "UICurveView";
			CreateDefaultColors();
		}
		/// <summary>
		/// Saves to skin XML using the appropriate parent element.
		/// </summary>
		/// <param name="parentElement">Skin XML node that will be the parent element.</param>
		/// <returns>The node to use as the parent element for children.</returns>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement xmlElement = base.Save(parentElement);

			// The four colours given defaults are not null-checked here. axisColor has no default
			// and may be null.
			if(m_backColor.Equals(Color.Empty) == false)
			{
				xmlElement.SetAttribute("backColor", m_backColor.Name);
			}	
			if(m_frameColor.Equals(Color.Empty) == false)
			{
				xmlElement.SetAttribute("frameColor", m_frameColor.Name);
			}	
			if(m_lineColor.Equals(Color.Empty) == false)
			{
				xmlElement.SetAttribute("lineColor", m_lineColor.Name);
			}
			if (m_lineColor2.Equals(Color.Empty) == false)
			{
				xmlElement.SetAttribute("lineColor2", m_lineColor2.Name);
			}	
			if(m_axisColor != null && m_axisColor.Equals(Color.Empty) == false)
			{
				xmlElement.SetAttribute("axisColor", m_axisColor.Name);
			}
			SaveMacroVariable(xmlElement, "lineWidth", m_lineWidth);
			SaveMacroVariable(xmlElement, "graphLineWidth", m_graphLineWidth);
			SaveMacroVariable(xmlElement, "roundRectRadius", m_roundRectRadius);
			return xmlElement;
		}

		#endregion Member functions

		// Copying and pasting
		protected override CView CreateClone()
		{
			// After the base copy, each colour is looked up again in the clone's skin by the
			// source colour, axisColor included.
			CNoiseView clone = base.CreateClone() as CNoiseView;

			// Don't need to clone colors since they're not actually owned by the 
			// parent at this point.
			clone.BackColor = clone.Skin.GetNamedColor(this.m_backColor);
			clone.FrameColor = clone.Skin.GetNamedColor(this.m_frameColor);
			clone.LineColor = clone.Skin.GetNamedColor(this.m_lineColor);
			clone.LineColor2 = clone.Skin.GetNamedColor(this.m_lineColor2);
			clone.AxisColor = clone.Skin.GetNamedColor(this.m_axisColor);
			return clone;
		}

		/// <summary>
		/// Draws the object on the parent.
		/// </summary>
		/// <param name="parentLeft">The parent's left edge</param>
		/// <param name="parentTop">The parent's top edge</param>
		/// <param name="g">The Graphics object to be used for drawing.</param>
		public override void Draw(int parentLeft, int parentTop, System.Drawing.Graphics g, int scaleFactor)
		{
			// Both fall back to 2 here when the macro gives no value. The four colours used below
			// must be set; CreateDefaultColors supplies them from the skin's Envelope colours.
			int lineWidth = CMacroVariable.GetMacroValueInt(m_lineWidth, 2);
			int roundRectRadius = CMacroVariable.GetMacroValueInt(m_roundRectRadius, 2);

			// smaller rect with no borders
			Rectangle rect1 = Rectangle.FromLTRB(m_left + parentLeft+1, m_top + parentTop+1, m_right + parentLeft-1, m_bottom + parentTop-1);
			// larger rect with borders.
			Rectangle rect2 = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_right + parentLeft, m_bottom + parentTop);

			// Set up pens and brushes we'll need
			var backColorBrush = new SolidBrush(m_backColor.Color);
			var frameColorPen = new Pen(m_frameColor.Color, lineWidth);
			var lineColorPen = new Pen(m_lineColor.Color, 2);
			var lineColor2Pen = new Pen(m_lineColor2.Color, 1);

			// Draw background
			if (roundRectRadius > 1)
			{
				// Radii of 0 or 1 take the plain rectangle path below instead of the rounded one.
				GUIHelpers.FillRoundedRectangle(g, rect2, backColorBrush, roundRectRadius, roundRectRadius, roundRectRadius, roundRectRadius);
				GUIHelpers.DrawRoundedRectangle(g, rect2, frameColorPen, roundRectRadius, roundRectRadius, roundRectRadius, roundRectRadius, lineWidth);
			}
			else
			{
				// The fill uses rect1, inset one pixel on each side, while the frame uses rect2.
				// For a control spanning 0 to 100, the fill covers 1 to 99 and the frame is drawn
				// on 0 to 100.
				g.FillRectangle(backColorBrush, rect1);
				g.DrawRectangle(frameColorPen, rect2);
			}

			// Now draw a border around this rectangle.
			this.DrawBorderAroundControl(parentLeft, parentTop, g);
		}
	}
}
