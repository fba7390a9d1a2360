/*
 * A rounded-rectangle keyframe: it adds four corner radii to the shape keyframe's stroke and fill
 * settings. Each of its three constructors first runs the shape base, then sets the radii. One
 * constructor keeps them at zero, one reads them from XML attributes, and one copies them from a
 * source keyframe. Save writes the base attributes first and then adds the radii to the same
 * element.
 */
using GUIEditor.PropertyEditors;
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;

namespace GUIEditor.GUI
{
    public class CImageLayerRectangleKeyframe : CImageLayerShapeKeyframe
    {
        protected int                           m_topLeftRadius      = 0;
        protected int                           m_topRightRadius     = 0;
        protected int                           m_bottomLeftRadius   = 0;
        protected int                           m_bottomRightRadius  = 0;

        public CImageLayerRectangleKeyframe(CImageLayer parent)
            : base(parent, "RectangleKeyframe")
        {
        }

        /// <summary>
        /// The base constructors have already read the shared attributes and brush children, so
        /// only the radii are read here; all four attributes are required.
        /// </summary>
        public CImageLayerRectangleKeyframe(CImageLayer parent, XmlNode node)
            : base(parent, node)
        {
            m_topLeftRadius         = Convert.ToInt32(node.Attributes["topLeftRadius"].Value);
            m_topRightRadius        = Convert.ToInt32(node.Attributes["topRightRadius"].Value);
            m_bottomLeftRadius      = Convert.ToInt32(node.Attributes["bottomLeftRadius"].Value);
            m_bottomRightRadius     = Convert.ToInt32(node.Attributes["bottomRightRadius"].Value);
        }

        /// <summary>
        /// Used to derive a new keyframe at frameIndex from an existing one. The source is
        /// converted with "as", so the radii are read from a rectangle keyframe.
        /// </summary>
        public CImageLayerRectangleKeyframe(CImageLayer parent, string nodeName, int frameIndex, CImageLayerShapeKeyframe source)
            : base(parent, nodeName, frameIndex, source)
        {
            if (source != null)
            {
                CImageLayerRectangleKeyframe keyframe = source as CImageLayerRectangleKeyframe;
                m_topLeftRadius = keyframe.m_topLeftRadius;
                m_topRightRadius = keyframe.m_topRightRadius;
                m_bottomLeftRadius = keyframe.m_bottomLeftRadius;
                m_bottomRightRadius = keyframe.m_bottomRightRadius;
            }
        }

        [Category("Rectangle")]
        public int TopLeftRadius
        {
            set
            {
                m_topLeftRadius = value;
            }
            get
            {
                return m_topLeftRadius;
            }
        }

        [Category("Rectangle")]
        public int TopRightRadius
        {
            set
            {
                m_topRightRadius = value;
            }
            get
            {
                return m_topRightRadius;
            }
        }

        [Category("Rectangle")]
        public int BottomLeftRadius
        {
            set
            {
                m_bottomLeftRadius = value;
            }
            get
            {
                return m_bottomLeftRadius;
            }
        }

        [Category("Rectangle")]
        public int BottomRightRadius
        {
            set
            {
                m_bottomRightRadius = value;
            }
            get
            {
                return m_bottomRightRadius;
            }
        }

        public override XmlElement Save(XmlNode parentElement)
        {
            // The radii go onto the element the base Save returns, which already holds the shared
            // and shape attributes.
            XmlElement result = base.Save(parentElement);
            result.SetAttribute("topLeftRadius", m_topLeftRadius.ToString());
            result.SetAttribute("topRightRadius", m_topRightRadius.ToString());
            result.SetAttribute("bottomLeftRadius", m_bottomLeftRadius.ToString());
            result.SetAttribute("bottomRightRadius", m_bottomRightRadius.ToString());
            return result;
        }
    }
}
