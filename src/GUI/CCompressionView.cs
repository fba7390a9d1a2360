/*
 * Models a compression display control in the skin editor. It resolves six named colors from
 * optional XML attributes, then fills any still missing from skin defaults. It saves those colors
 * back under the same attribute names and re-resolves them through the clone's skin when copied.
 * It paints a preview grid over a fixed dB range and produces the Objective-C tags and init text
 * for the control. Defaults must be applied after attribute parsing, because CreateDefaultColors
 * only fills fields that are still null.
 */
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using GUIEditor.PropertyEditors;


namespace GUIEditor.GUI
{
	public class CCompressionView : CControlGroup
	{
        /// <summary>
        /// Each color stays null until an XML attribute or CreateDefaultColors sets it; Draw paints
        /// the body only when all six are non-null.
        /// </summary>
        private CNamedColor m_axisColor;
        private CNamedColor m_gridColor;
        private CNamedColor m_lineColor;
        private CNamedColor m_lineColor2;


        private CNamedColor m_backColor;
        private CNamedColor m_frameColor;

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor GridColor { get { return m_gridColor; } set { m_gridColor = value; } }
        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor AxisColor { get { return m_axisColor; } set { m_axisColor = value; } }

        
        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor FrameColor { get { return m_frameColor; } set { m_frameColor = value; } }
        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor BackColor { get { return m_backColor; } set { m_backColor = value; } }


        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor { get { return m_lineColor; } set { m_lineColor = value; } }
        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor2 { get { return m_lineColor2; } set { m_lineColor2 = value; } }

        /// <summary>
        /// The preview spans -42 to 12 dB with a line every 6 dB. The span of 54 divides evenly by
        /// 6, so the loops visit -42, -36, … 6, 12, giving ten grid lines per direction with both
        /// ends included.
        /// </summary>
        private int m_axisMinDb = -42; 
        private int m_axisMaxDb = 12; 
        private int m_axisGridDb = 6; 

		/// <summary>
		/// Builds the view from a saved XML node; the base constructor runs first, so
		/// m_parameterGroupId and m_parent are already set here.
		/// </summary>
		public CCompressionView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{

            m_objectiveCClassType = "UICompressionView";

            // With no group id, the parent is cast to CViewContainer and its data chunk's group
            // with the empty id is used.
            if (m_parameterGroupId == "")
            {
                m_parameterGroup = (m_parent as CViewContainer).DataChunk.GetParameterGroup("");

            }

            // Every color attribute is optional; a missing one leaves its field null so the
            // default step below can fill it.
            if (node.Attributes["axisColor"] != null)
            {
                m_axisColor = m_skin.GetNamedColor(node.Attributes["axisColor"].Value);
            }

            if (node.Attributes["gridColor"] != null)
            {
                m_gridColor = m_skin.GetNamedColor(node.Attributes["gridColor"].Value);
            }


            if (node.Attributes["lineColor"] != null)
            {
                m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
            }
            if (node.Attributes["lineColor2"] != null)
            {
                m_lineColor2 = m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
            }
            if (node.Attributes["backColor"] != null)
            {
                m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
            }
            if (node.Attributes["frameColor"] != null)
            {
                m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
            }

            // Runs last so colors given in the node are kept and only absent ones get skin
            // defaults.
            CreateDefaultColors();
		}
		//---------------------------------------------------------------------
            public CCompressionView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			// Used when a control is created without XML, so the base fields are assigned directly
			// here and no parameter group is looked up.
			m_parent = parent;
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;

			m_nodeName = "CCompressionView";
            m_objectiveCClassType = "UICompressionView";

            CreateDefaultColors();
		}

        /// <summary>
        /// Fills only null colors, asking the skin for a named entry and passing a system color
        /// alongside the name.
        /// </summary>
        protected void CreateDefaultColors()
        {
            if (m_axisColor == null)
            {
                m_axisColor = m_skin.GetNamedColor("SpectrumAxisColor", Color.Black);
            }
            if (m_gridColor == null)
            {
                m_gridColor = m_skin.GetNamedColor("SpectrumGridColor", Color.DarkGray);
            }
            if (m_lineColor == null)
            {
                m_lineColor = m_skin.GetNamedColor("SpectrumLineColor", Color.Gray);
            }
            if (m_lineColor2 == null)
            {
                m_lineColor2 = m_skin.GetNamedColor("SpectrumLineColor2", Color.Gray);
            }
            if (m_backColor == null)
            {
                m_backColor = m_skin.GetNamedColor("SpectrumBackColor", Color.Silver);
            }
            if (m_frameColor == null)
            {
                m_frameColor = m_skin.GetNamedColor("SpectrumFrameColor", Color.LightGray);
            }
        }

        protected override CView CreateClone()
        {
            // The base clone is cast back to this type, and each color is looked up again in the
            // clone's own skin rather than shared by reference.
            CCompressionView clone = base.CreateClone() as CCompressionView;

            clone.AxisColor = clone.Skin.GetNamedColor(m_axisColor);
            clone.GridColor = clone.Skin.GetNamedColor(m_gridColor);
            clone.BackColor = clone.Skin.GetNamedColor(m_backColor);
            clone.FrameColor = clone.Skin.GetNamedColor(m_frameColor);
            clone.LineColor = clone.Skin.GetNamedColor(m_lineColor);
            clone.LineColor2= clone.Skin.GetNamedColor(m_lineColor2);

            return clone;
        }


		//---------------------------------------------------------------------
		public override XmlElement Save(XmlElement parentElement)
		{
			// Attribute names match those read in the XML constructor, so a saved node loads back
			// to the same colors; null colors are not written.
			XmlElement node = base.Save(parentElement);

			if (m_backColor != null) node.SetAttribute("backColor", m_backColor.Name);
            if (m_gridColor != null) node.SetAttribute("gridColor", m_gridColor.Name);
            if (m_frameColor != null) node.SetAttribute("frameColor", m_frameColor.Name);
            if (m_lineColor != null) node.SetAttribute("lineColor", m_lineColor.Name);
            if (m_lineColor2 != null) node.SetAttribute("lineColor2", m_lineColor2.Name);
            if (m_axisColor != null) node.SetAttribute("axisColor", m_axisColor.Name);
 
			return node;
		}
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
            // Shrinks the control's bounds by the margin on every side before offsetting by the
            // parent position.
            int left = m_left + m_margin;
            int top = m_top + m_margin;
            int right = m_right - m_margin;
            int bottom = m_bottom - m_margin;


            // workRect sits one pixel inside borderRect on each side, so grid and axes stay within
            // the frame.
            Rectangle workRect = Rectangle.FromLTRB(left+parentLeft + 1, top+parentTop + 1, right+parentLeft-1, bottom+parentTop-1);
            Rectangle borderRect = Rectangle.FromLTRB(left+parentLeft, top+parentTop, right+parentLeft, bottom+parentTop);


			// If any color is missing, the fill, grid and axes are skipped and only the control
			// border below is drawn.
			if (m_backColor != null
                && m_frameColor != null
                && m_axisColor!=null 
                && m_gridColor!=null 
                && m_lineColor!=null 
                && m_lineColor2!=null)
            {
                System.Drawing.Brush backBrush = new SolidBrush(m_backColor.Color);
                System.Drawing.Pen framePen = new Pen(m_frameColor.Color);
                System.Drawing.Pen axisPen = new Pen(m_axisColor.Color,2);
                System.Drawing.Pen gridPen = new Pen(m_gridColor.Color);
                System.Drawing.Pen workingLinePen = new Pen(m_lineColor.Color,2);
                System.Drawing.Pen imageLinePen = new Pen(m_lineColor2.Color);

                g.FillRectangle(backBrush, borderRect);
                g.DrawRectangle(framePen, borderRect);

                int tempDb;   int tempDbPos;
                for (tempDb =m_axisMinDb; tempDb <= m_axisMaxDb; tempDb += m_axisGridDb)
                {
                    // Maps each dB value across the work rectangle's width, giving vertical grid
                    // lines from left (min dB) to right (max dB).
                    tempDbPos =GUIHelpers.transformCoordinate(tempDb, m_axisMinDb, m_axisMaxDb, workRect.Left, workRect.Right);

                    g.DrawLine(gridPen, tempDbPos, workRect.Top,tempDbPos,workRect.Bottom );
                }
                 
                for (tempDb=m_axisMinDb; tempDb<= m_axisMaxDb;tempDb +=m_axisGridDb)
                {
                    // Top and Bottom are passed in reverse so higher dB values land nearer the
                    // top, giving horizontal lines.
                    tempDbPos =GUIHelpers.transformCoordinate(tempDb, m_axisMinDb, m_axisMaxDb, workRect.Bottom,  workRect.Top );

                    g.DrawLine(gridPen, workRect.Left,tempDbPos , workRect.Right, tempDbPos );
                }

                // Bottom and left axes are drawn, then a diagonal from bottom-left to top-right.
                // Both axes share one dB range, so the diagonal joins points whose horizontal and
                // vertical dB values are equal.
                g.DrawLine(axisPen, workRect.Left, workRect.Bottom, workRect.Right, workRect.Bottom);
                g.DrawLine(axisPen, workRect.Left, workRect.Top, workRect.Left, workRect.Bottom);
                g.DrawLine(axisPen, workRect.Left, workRect.Bottom, workRect.Right, workRect.Top);

                // Each brush and pen created above is disposed once painting ends.
                backBrush.Dispose();
                framePen.Dispose();
                axisPen.Dispose();
                gridPen.Dispose();
                workingLinePen.Dispose();
                imageLinePen.Dispose();

            }
            
                // Drawn whether or not the colored body was painted.
                DrawBorderAroundControl(parentLeft, parentTop, g);
		}


        /// <summary>
        /// Forms three tags from the parameter group id; an id of "comp" yields "comp.kn",
        /// "comp.th" and "comp.rt". m_parameterGroup must be set before this is called.
        /// </summary>
        public override string[] GetObjectiveCTagsArray()
        {
            return new string[3] 
            { 
                m_parameterGroup.Id+".kn",
                m_parameterGroup.Id+".th",
                m_parameterGroup.Id+".rt"
            };
        }


        protected override string GetObjectiveCInitParameters()
        {
            // Appends the six colors as labelled pairs after the base parameters, in a fixed
            // order.
            return   base.GetObjectiveCInitParameters()  
                +" BackColor:"+CView.GetObjectiveCColorCode(m_backColor)
                +" FrameColor:"+CView.GetObjectiveCColorCode(m_frameColor)
                +" LineColor:"+CView.GetObjectiveCColorCode(m_lineColor)
                +" LineColor2:"+CView.GetObjectiveCColorCode(m_lineColor2)
                +" GridColor:"+CView.GetObjectiveCColorCode(m_gridColor)
                +" AxisColor:"+CView.GetObjectiveCColorCode(m_axisColor);
        }

	}
}
