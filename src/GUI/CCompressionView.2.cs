/*
 * Models an editor view of a compression display. The XML constructor reads up to six color names
 * from the node's attributes and resolves them through the skin, and CreateDefaultColors fills any
 * that are still null with skin defaults. Save writes the same attribute names back, so a saved
 * view reloads with the same colors. CreateClone re-resolves every color through the clone's skin.
 * Draw paints a preview from these colors over a fixed dB range, and the Objective-C methods build
 * tag names from the parameter group and an init string from the colors.
 */
using System.Drawing;
using System.Xml;
using GUIEditor.PropertyEditors;
using GUIEditor.Description;
using System.ComponentModel;
using System.Drawing.Design;


namespace GUIEditor.GUI
{
    public class CCompressionView:CControlGroup
    {

        private CNamedColor m_axisColor=null;

        private CNamedColor m_gridColor=null;
   
        private CNamedColor m_lineColor=null;
        
        private CNamedColor m_lineColor2=null;

        private CNamedColor m_backColor=null;
        
        private CNamedColor m_frameColor=null;

        /// <summary>
        /// The grid spans -42 to 12 dB in 6 dB steps, which is (12 - -42) / 6 = 9 steps, giving 10
        /// grid lines in each direction. The same range is used for both axes.
        /// </summary>
        private int m_axisMinDb=-42;

        private int m_axisMaxDb=12;

        private int m_axisGridDb=6;

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor GridColor
        {
            get { return m_gridColor;}
            set
            {
                m_gridColor = value;
            }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor AxisColor
        {
            get { return m_axisColor;}
            set
            {
                m_axisColor = value;
            }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor FrameColor
        {
            get { return m_frameColor;}
            set
            {
                m_frameColor = value;
            }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor BackColor
        {
            get { return m_backColor;}
            set
            {
                m_backColor = value;
            }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor
        {
            get { return m_lineColor;}
            set
            {
                m_lineColor = value;
            }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor2
        {
            get { return m_lineColor2;}
            set
            {
                m_lineColor2 = value;
            }
        }

        /// <summary>
        /// Attributes are read before CreateDefaultColors runs, so defaults only fill colors the
        /// node leaves out. An attribute present in the node always wins over the skin default.
        /// </summary>
        public CCompressionView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) :base(skin, layout, dialog, node, parent)
        {
             m_objectiveCClassType = "UICompressionView";
 
               // When no parameter group id is set, the parent container's DataChunk supplies the
               // group registered under the empty id. GetObjectiveCTagsArray reads this group's
               // Id.
               if (m_parameterGroupId == "") m_parameterGroup=(m_parent as CViewContainer).DataChunk.GetParameterGroup(""); 
                     
                      if (node.Attributes["axisColor"] != null)
                             m_axisColor=m_skin.GetNamedColor(node.Attributes["axisColor"].Value);

                      if (node.Attributes["gridColor"] != null)
                             m_gridColor=m_skin.GetNamedColor(node.Attributes["gridColor"].Value);

                 if (node.Attributes["lineColor"] != null)
                            m_lineColor=m_skin.GetNamedColor(node.Attributes["lineColor"].Value);

                        if (node.Attributes["lineColor2"] != null)
                               m_lineColor2=m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);

                          if (node.Attributes["backColor"] != null)
                                    m_backColor=m_skin.GetNamedColor(node.Attributes["backColor"].Value);

                               if (node.Attributes["frameColor"] != null)
                                          m_frameColor=m_skin.GetNamedColor(node.Attributes["frameColor"].Value);

            CreateDefaultColors();

        }
        /// <summary>
        /// Builds a view with no XML node by setting the context fields directly. All six colors
        /// therefore come from CreateDefaultColors.
        /// </summary>
        public CCompressionView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
        { 
            m_parent=parent;

            m_skin = skin;
            
            m_layout = layout;
            
            m_dialog = dialog;
               
            m_nodeName = "CCompressionView";

            m_objectiveCClassType = "UICompressionView";

            CreateDefaultColors();
        }

 
        /// <summary>
        /// Only fields that are still null are touched, so colors loaded from XML are kept. Each
        /// missing color is looked up by a skin key, with a System.Drawing color also passed in.
        /// </summary>
        protected void CreateDefaultColors()
        {
            if (m_axisColor == null)
                m_axisColor = m_skin.GetNamedColor("SpectrumAxisColor", Color.Black);

            if (m_gridColor == null)
                m_gridColor = m_skin.GetNamedColor("SpectrumGridColor", Color.DarkGray);

            if (m_lineColor == null)
                m_lineColor = m_skin.GetNamedColor("SpectrumLineColor", Color.Gray);

            if (m_lineColor2 == null)
                m_lineColor2 = m_skin.GetNamedColor("SpectrumLineColor2", Color.Gray);

            if (m_backColor == null)
                m_backColor = m_skin.GetNamedColor("SpectrumBackColor", Color.Silver);

            if (m_frameColor == null)
                m_frameColor = m_skin.GetNamedColor("SpectrumFrameColor", Color.LightGray);
        }
        /// <summary>
        /// Each color is resolved again through the clone's own Skin instead of reusing this view's
        /// reference. The clone's properties then point at colors from the clone's skin.
        /// </summary>
        protected override CView CreateClone()
        {
            CCompressionView ret= base.CreateClone() as CCompressionView;

            
            ret.AxisColor = ret.Skin.GetNamedColor(m_axisColor);

            ret.GridColor = ret.Skin.GetNamedColor(m_gridColor);



            ret.BackColor = ret.Skin.GetNamedColor(m_backColor);
            ret.FrameColor = ret.Skin.GetNamedColor(m_frameColor);
            ret.LineColor = ret.Skin.GetNamedColor(m_lineColor);
            ret.LineColor2 = ret.Skin.GetNamedColor(m_lineColor2);

            return ret;
        }

        /// <summary>
        /// Only non-null colors are written, and each is stored by its Name. The attribute names
        /// match the ones the XML constructor reads.
        /// </summary>
        public override System.Xml.XmlElement Save(System.Xml.XmlElement parentElement)
        {
            XmlElement e= base.Save(parentElement);
            if (m_backColor!=null)
                e.SetAttribute("backColor", m_backColor.Name);
            
            if (m_gridColor!=null)
                e.SetAttribute("gridColor",m_gridColor.Name);
            if (m_frameColor!=null)
                e.SetAttribute("frameColor",m_frameColor.Name);
            if (m_lineColor!=null)
                e.SetAttribute("lineColor",  m_lineColor.Name);
            if (m_lineColor2!=null)
                e.SetAttribute("lineColor2",  m_lineColor2.Name);
            if (m_axisColor!=null)
                e.SetAttribute("axisColor",  m_axisColor.Name);

            return e;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // gridRect is inset by one pixel on every side of clientRect, so grid and axis lines
            // fall inside the frame outline.
            Rectangle gridRect = Rectangle.FromLTRB(m_left + parentLeft + 1, m_top + parentTop + 1, m_right + parentLeft - 1, m_bottom + parentTop - 1); 

            Rectangle clientRect = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_right + parentLeft, m_bottom + parentTop); 

            // The chart is drawn only when all six colors are set. Otherwise only the control
            // border below is drawn.
            if (m_backColor != null && m_frameColor != null && m_axisColor!=null && m_gridColor!=null
                && m_lineColor!=null && m_lineColor2!=null)
            { 
                Brush background = new SolidBrush(m_backColor.Color); 

                Pen frame = new Pen(m_frameColor.Color);

                Pen axis = new Pen(m_axisColor.Color,2);

                Pen grid = new Pen(m_gridColor.Color);

                Pen line = new Pen(m_lineColor.Color,2);

                Pen line2 = new Pen(m_lineColor2.Color);
 
                

                g.FillRectangle(background, clientRect);

                g.DrawRectangle(frame, clientRect);

                // Vertical grid lines run at -42, -36, … 12 dB, which is 10 lines. The horizontal
                // pixel span is passed Left then Right.
                for (int xpos = m_axisMinDb; xpos <= m_axisMaxDb; xpos += m_axisGridDb)
                {
                    int x = GUIHelpers.transformCoordinate(xpos, m_axisMinDb, m_axisMaxDb, gridRect.Left, gridRect.Right);

                    g.DrawLine(grid, x, gridRect.Top, x, gridRect.Bottom);
                }

                // Horizontal grid lines use the same 10 dB values. Here the pixel span is passed
                // Bottom then Top, the reverse order of the x loop.
                for (int ypos = m_axisMinDb; ypos <= m_axisMaxDb; ypos += m_axisGridDb)
                {
                    int y = GUIHelpers.transformCoordinate(ypos, m_axisMinDb, m_axisMaxDb, gridRect.Bottom,gridRect.Top);

                    g.DrawLine(grid, gridRect.Left, y, gridRect.Right, y);
                }

                // The axes are the bottom edge and the left edge of gridRect, each drawn with the
                // 2-pixel axis pen.
                g.DrawLine(axis, gridRect.Left, gridRect.Bottom, gridRect.Right, gridRect.Bottom);

                g.DrawLine(axis, gridRect.Left, gridRect.Top, gridRect.Left, gridRect.Bottom);

                // The diagonal runs from bottom-left to top-right. Because both axes share one dB
                // range, it joins the points where the x and y values are equal.
                g.DrawLine(axis, gridRect.Left, gridRect.Bottom, gridRect.Right, gridRect.Top);

            
            }
            // The border is drawn even when the chart itself was skipped.
            DrawBorderAroundControl(parentLeft, parentTop,g);

        }
        /// <summary>
        /// Three tags are built from the parameter group's Id with fixed suffixes. For example, an
        /// Id of "c1" yields "c1.kn", "c1.th" and "c1.rt".
        /// </summary>
        public override string[] GetObjectiveCTagsArray()
        {
            string[] result = { m_parameterGroup.Id+".kn" , m_parameterGroup.Id+".th" , m_parameterGroup.Id+".rt" };
            return result;
        }
        /// <summary>
        /// Six " Name:code" segments are appended after the base parameters in a fixed order: back,
        /// frame, line, line2, grid, axis.
        /// </summary>
        protected override string GetObjectiveCInitParameters()
        {
            
            string ret= base.GetObjectiveCInitParameters();

            ret+= " BackColor:"+GetObjectiveCColorCode(m_backColor);

            ret+= " FrameColor:"+GetObjectiveCColorCode(m_frameColor);

            ret+= " LineColor:"+GetObjectiveCColorCode(m_lineColor);

            ret+= " LineColor2:"+GetObjectiveCColorCode(m_lineColor2);

            ret+= " GridColor:"+GetObjectiveCColorCode(m_gridColor);

            ret+= " AxisColor:"+GetObjectiveCColorCode(m_axisColor);

            return ret;
        }


    }

}
