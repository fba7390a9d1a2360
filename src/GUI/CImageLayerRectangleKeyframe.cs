/*
 * Shape keyframe that adds four corner radii, held as floats. The radii are read and written as
 * invariant-culture attributes on top of what the shape and base keyframes store. It can be built
 * empty, loaded from XML or copied from another keyframe at a new frame index.
 */
using System;
using System.Globalization;
using System.Xml;

namespace GUIEditor.GUI
{
    public class CImageLayerRectangleKeyframe : CImageLayerShapeKeyframe
    {
        protected float m_topLeftRadius = 0.0f;
        protected float m_topRightRadius = 0.0f;
        protected float m_bottomLeftRadius = 0.0f;
        protected float m_bottomRightRadius = 0.0f;

        public CImageLayerRectangleKeyframe(CImageLayer parent)
            : base(parent, "RectangleKeyframe")
        {
        }


        public CImageLayerRectangleKeyframe(CImageLayer parent, XmlNode node)
            : base(parent, node)
        {
            // The base constructor has already read the rectangle, the shape attributes and the
            // brush children. All four radius attributes are required; a missing one throws a
            // NullReferenceException.
            m_topLeftRadius = Convert.ToSingle(node.Attributes["topLeftRadius"].Value, CultureInfo.InvariantCulture);
            m_topRightRadius = Convert.ToSingle(node.Attributes["topRightRadius"].Value, CultureInfo.InvariantCulture);
            m_bottomLeftRadius = Convert.ToSingle(node.Attributes["bottomLeftRadius"].Value, CultureInfo.InvariantCulture);
            m_bottomRightRadius = Convert.ToSingle(node.Attributes["bottomRightRadius"].Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The source must be null or a rectangle keyframe, because the radii are read from the
        /// cast result directly. The base constructor copies the draw flags, line width and
        /// brushes.
        /// </summary>
        public CImageLayerRectangleKeyframe(CImageLayer parent, string nodeName, int frameIndex, CImageLayerShapeKeyframe source)
            : base(parent, nodeName, frameIndex, source)
        {
            if (source != null)
            {
                var shapeKf = source as CImageLayerRectangleKeyframe;
                m_topLeftRadius = shapeKf.m_topLeftRadius;
                m_topRightRadius = shapeKf.m_topRightRadius;
                m_bottomLeftRadius = shapeKf.m_bottomLeftRadius;
                m_bottomRightRadius = shapeKf.m_bottomRightRadius;
            }

        }

        /// <summary>
        /// No range check is made on any radius.
        /// </summary>
        [System.ComponentModel.Category("Rectangle")]
        public float TopLeftRadius
        {
            get
            {
                return m_topLeftRadius;
            }
            set
            {
                m_topLeftRadius = value;
            }
        }

       
        [System.ComponentModel.Category("Rectangle")]
        public float TopRightRadius
        {
            get
            {
                return m_topRightRadius ;
            }
            set
            {
                m_topRightRadius = value;
            }
        }

        [System.ComponentModel.Category("Rectangle")]
        public float BottomLeftRadius
        {
            get
            {
                return m_bottomLeftRadius ;
            }
            set
            {
                m_bottomLeftRadius = value;
            }
        }

        [System.ComponentModel.Category("Rectangle")]
        public float BottomRightRadius
        {
            get
            {
                return m_bottomRightRadius ;
            }
            set
            {
                m_bottomRightRadius = value;
            }
        }

        public override XmlElement Save(XmlNode parentElement)
        {
            // The base writes the keyframe and shape attributes and appends the brush children;
            // the radii are added as attributes on that same element.
            var element = base.Save(parentElement);
            // Radii are written in the invariant culture's decimal format, matching Convert.ToSingle
            // on load.
            element.SetAttribute("topLeftRadius", m_topLeftRadius.ToString(CultureInfo.InvariantCulture));
            element.SetAttribute("topRightRadius", m_topRightRadius.ToString(CultureInfo.InvariantCulture));
            element.SetAttribute("bottomLeftRadius", m_bottomLeftRadius.ToString(CultureInfo.InvariantCulture));
            element.SetAttribute("bottomRightRadius", m_bottomRightRadius.ToString(CultureInfo.InvariantCulture));
            return element;
        }
    }
}
