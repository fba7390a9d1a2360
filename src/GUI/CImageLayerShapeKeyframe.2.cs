/*
 * Shape keyframe that adds optional fill and stroke brushes and a line width to the base keyframe.
 * Each flag tells whether its brush exists. Only the brush setters change the flags, and Load and
 * Save use the flags to decide which brush child elements to read or write. The XML constructor
 * reads the brush children by position: fill first, then stroke. Save writes them in that same
 * order, so the two must stay in step. The copy constructor makes separate brush copies by sending
 * each brush through XML.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    public class CImageLayerShapeKeyframe : CImageLayerKeyframe
    {
        protected CImageBrush       m_strokeBrush;
        protected CImageBrush       m_fillBrush;
        protected bool              m_drawStroked = false;
        protected bool              m_drawFilled = false;
        protected int               m_lineWidth = 1;

        public CImageLayerShapeKeyframe(CImageLayer parent, string nodeName)
            : base(parent, nodeName)
        {
        }

        public CImageLayerShapeKeyframe(CImageLayer parent, XmlNode node)
            : base(parent, node)
        {
            // Counts the brush child elements used so far, so the stroke brush is read from the
            // next child after an optional fill brush.
            int index = 0;
            m_drawStroked = Convert.ToBoolean(node.Attributes["drawStroked"].Value);
            m_drawFilled = Convert.ToBoolean(node.Attributes["drawFilled"].Value);
            m_lineWidth = Convert.ToInt32(node.Attributes["lineWidth"].Value);

            // Fill is read before stroke to match the order Save writes them.
            if (m_drawFilled)
                m_fillBrush = CImageBrush.CreateBrush(this, node.ChildNodes[index++]);
            if (m_drawStroked)
                m_strokeBrush = CImageBrush.CreateBrush(this, node.ChildNodes[index++]);
        }

        /// <summary>
        /// Copies the flags, line width and brushes from the source; each brush is a separate copy
        /// owned by this keyframe.
        /// </summary>
        public CImageLayerShapeKeyframe(CImageLayer parent, string nodeName, int frameIndex, CImageLayerShapeKeyframe source)
            : base(parent, nodeName)
        {
            // Set after the base constructor, which gives the new keyframe the full parent image
            // rectangle.
            m_frameIndex = frameIndex;
            if (source != null)
            {
                m_drawStroked = source.m_drawStroked;
                m_drawFilled = source.m_drawFilled;
                m_lineWidth = source.m_lineWidth;
                if (m_drawFilled)
                    m_fillBrush = CopyBrush(source.m_fillBrush);
                if (m_drawStroked)
                    m_strokeBrush = CopyBrush(source.m_strokeBrush);
            }
        }

        /// <summary>
        /// Makes a separate brush owned by this keyframe by writing the given brush to XML and reading it back.
        /// </summary>
        private CImageBrush CopyBrush(CImageBrush brush)
        {
            XmlDocument doc = new XmlDocument();
            // The holder element gives brush.Save an owner document to create its element in.
            XmlElement holder = doc.CreateElement("brush");
            doc.AppendChild(holder);
            brush.Save(holder);
            // The copy is read from the holder's first child, which is the element brush.Save just
            // appended.
            return CImageBrush.CreateBrush(this, holder.FirstChild);
        }

        /// <summary>
        /// Checks the fill brush first and then the stroke brush; a missing brush counts as not
        /// using the colour.
        /// </summary>
        public override bool IsUsingColor(CNamedColor color)
        {
            if (m_fillBrush != null && m_fillBrush.IsUsingColor(color))
                return true;
            else
            if (m_strokeBrush != null && m_strokeBrush.IsUsingColor(color))
                return true;
            else
                return false;
        }


        /// <summary>
        /// Both brushes are updated independently, so a colour used by both is replaced in each.
        /// </summary>
        public override void ReplaceColor(CNamedColor oldColor, CNamedColor newColor)
        {
            if (m_fillBrush != null) m_fillBrush.ReplaceColor(oldColor, newColor);
            if (m_strokeBrush != null) m_strokeBrush.ReplaceColor(oldColor, newColor);
        }

        /// <summary>
        /// Read-only; the flag changes only through StrokeBrush, which sets it from whether the new
        /// brush is null.
        /// </summary>
        [Category("Shape")]
        public bool DrawStroked
        {
            get
            {
                return m_drawStroked;
            }
        }

        [Category("Shape")]
        public bool DrawFilled
        {
            get
            {
                return m_drawFilled;
            }
        }

        public int LineWidth
        {
            set
            {
                m_lineWidth = value;
            }
            get
            {
                return m_lineWidth;
            }
        }

        [Editor(typeof(CImageBrushPropertyEditor), typeof(UITypeEditor))]
        public CImageBrush StrokeBrush
        {
            // Assigning null clears the stroke flag, so Save then writes no stroke brush.
            set 
            {
                m_strokeBrush = value;
                m_drawStroked = (value != null);
            }
            get { return m_strokeBrush; }
        }

        [Editor(typeof(CImageBrushPropertyEditor), typeof(UITypeEditor))]
        public CImageBrush FillBrush
        {
            // Assigning null clears the fill flag, so Save then writes no fill brush.
            set 
            { 
                m_fillBrush = value;
                m_drawFilled = (value != null);
            }
            get 
            { 
                return m_fillBrush;
            }
        }

        public override XmlElement Save(XmlNode parentElement)
        {
            XmlElement result = base.Save(parentElement);
            result.SetAttribute("drawStroked", m_drawStroked.ToString());
            result.SetAttribute("drawFilled", m_drawFilled.ToString());
            result.SetAttribute("lineWidth", m_lineWidth.ToString());

            // Fill is written before stroke; the XML constructor reads the children in this order.
            if (m_drawFilled) m_fillBrush.Save(result);
            if (m_drawStroked) m_strokeBrush.Save(result);

            return result;
        }
    }
}
