/*
 * Keyframe for filled or outlined shapes: it adds optional fill and stroke brushes, a line width
 * and two flags that say whether each brush is drawn. The brush setters keep each flag equal to
 * whether its brush is non-null. In XML the brushes are child elements in a fixed order, fill
 * first and then stroke, and the loader reads them by position. Save writes them in the same
 * order. The copy constructor clones brushes through an XML round trip, so the new keyframe gets
 * its own brush objects.
 */
using System;
using System.Globalization;
using System.Xml;

namespace GUIEditor.GUI
{
    public class CImageLayerShapeKeyframe : CImageLayerKeyframe
    {
        protected bool m_drawStroked = false;
        protected bool m_drawFilled = false;
        protected CImageBrush m_strokeBrush = null;
        protected CImageBrush m_fillBrush = null;
        protected float m_lineWidth = 1.0f;


        /// <summary>
        /// The fill brush is checked first, then the stroke brush; either match returns true.
        /// </summary>
        public override bool IsUsingColor(CNamedColor color)
        {
            if (m_fillBrush != null)
            {
                if (m_fillBrush.IsUsingColor(color))
                {
                    return true;
                }
            }
            if (m_strokeBrush != null)
            {
                if (m_strokeBrush.IsUsingColor(color))
                {
                    return true;
                }
            }
            return false;
        }
        
        public override void ReplaceColor(CNamedColor oldColor, CNamedColor newColor)
        {
            if (m_fillBrush != null)
            {
                m_fillBrush.ReplaceColor(oldColor, newColor);
            }
            if (m_strokeBrush != null)
            {
                m_strokeBrush.ReplaceColor(oldColor, newColor);
            }
        }



        public CImageLayerShapeKeyframe(CImageLayer parent, string nodeName)
            : base(parent, nodeName)
        {
        }


        public CImageLayerShapeKeyframe(CImageLayer parent, XmlNode node)
            : base(parent, node)
        {
            // Counts the brush children already read. The fill brush is child 0 when present, and
            // the stroke brush comes next. Example: drawFilled false and drawStroked true means
            // the stroke brush is read from child 0.
            int childIndex = 0;
            m_drawStroked = Convert.ToBoolean(node.Attributes["drawStroked"].Value);
            m_drawFilled = Convert.ToBoolean(node.Attributes["drawFilled"].Value);
            m_lineWidth = Convert.ToSingle(node.Attributes["lineWidth"].Value, CultureInfo.InvariantCulture);
            if (m_drawFilled)
            {
                m_fillBrush = CImageBrush.CreateBrush(this, node.ChildNodes[childIndex++]);
            }
            if (m_drawStroked)
            {
                m_strokeBrush = CImageBrush.CreateBrush(this, node.ChildNodes[childIndex++]);
            }
        }

        /// <summary>
        /// Only the draw flags, line width and brushes come from the source. The rectangle starts
        /// as the whole parent image from the base constructor, and opacity keeps its default.
        /// </summary>
        public CImageLayerShapeKeyframe(CImageLayer parent, string nodeName, int frameIndex, CImageLayerShapeKeyframe source)
            : base(parent, nodeName)
        {
            m_frameIndex = frameIndex;
            if (source != null)
            {
                m_drawStroked = source.m_drawStroked;
                m_drawFilled = source.m_drawFilled;
                m_lineWidth = source.m_lineWidth;
                // A brush is copied only when its flag is set, and then the source's brush must
                // not be null.
                if (m_drawFilled)
                {
                    m_fillBrush = CopyBrush(source.m_fillBrush);
                }
                if (m_drawStroked)
                {
                    m_strokeBrush = CopyBrush(source.m_strokeBrush);
                }
            }
        }

        /// <summary>
        /// Makes a separate brush owned by this keyframe by writing the given brush to XML and reading it back.
        /// </summary>
        private CImageBrush CopyBrush(CImageBrush brush)
        {
            var doc = new XmlDocument();
            var holder = doc.CreateElement("brush");
            doc.AppendChild(holder);
            brush.Save(holder);
            // The clone is built with this keyframe as its owner, not the source keyframe.
            return CImageBrush.CreateBrush(this, holder.FirstChild);
        }

        /// <summary>
        /// Read-only. The flag changes only through the StrokeBrush setter or on load.
        /// </summary>
        [System.ComponentModel.Category("Shape")]
        public bool DrawStroked
        {
            get
            {
                return m_drawStroked;
            }
        }

        [System.ComponentModel.Category("Shape")]
        public bool DrawFilled
        {
            get
            {
                return m_drawFilled;
            }
        }

        public float LineWidth
        {
            get
            {
                return m_lineWidth;
            }
            set
            {
                m_lineWidth = value;
            }
        }

        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CImageBrushPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImageBrush StrokeBrush
        {
            get
            {
                return m_strokeBrush;
            }
            // Setting null turns stroking off, so Save then writes no stroke child.
            set
            {
                m_strokeBrush = value;
                m_drawStroked = (value == null) ? false : true ;            
            }
        }

        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CImageBrushPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImageBrush FillBrush
        {
            get
            {
                return m_fillBrush;
            }
            set
            {
                m_fillBrush = value;
                m_drawFilled = (value == null) ? false : true;
            }
        }

        /// <summary>
        /// Writes fill before stroke, which is the order the XML constructor reads them by
        /// position.
        /// </summary>
        public override XmlElement Save(XmlNode parentElement)
        {
            var element = base.Save(parentElement);
            element.SetAttribute("drawStroked", m_drawStroked.ToString());
            element.SetAttribute("drawFilled", m_drawFilled.ToString());
            element.SetAttribute("lineWidth", m_lineWidth.ToString(CultureInfo.InvariantCulture));

            if (m_drawFilled)
            {
                m_fillBrush.Save(element);
            }
            if (m_drawStroked)
            {
                m_strokeBrush.Save(element);
            }

            return element;
        }
    }
}
