using System;
using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A keyframe that points a bitmap layer at a skin image.
    /// </summary>
    public class CImageLayerBitmapKeyframe : CImageLayerKeyframe
    {
        protected bool m_drawShadow = false;
        protected CImage m_image = null;

        // CCTOR
        public CImageLayerBitmapKeyframe(CImageLayer parent)
            : base(parent, "BitmapKeyframe") { }

        // CCTOR
        public CImageLayerBitmapKeyframe(CImageLayer parent, XmlNode node)
            : base(parent, node)
        {
            // The image attribute is absent when no image was chosen. Its value is resolved by name in the owning skin.
            XmlAttribute imageAttr = node.Attributes["image"];
            m_image = imageAttr != null ? parent.ParentImage.Skin.GetImage(imageAttr.Value) : null;
        }

        // CCTOR
        public CImageLayerBitmapKeyframe(CImageLayer parent, int frameIndex, CImageLayerBitmapKeyframe source)
            : base(parent, "BitmapKeyframe")
        {
            m_frameIndex = frameIndex;
            if (source != null)
            {
                // The copy shares the source's CImage reference. A null source gives a keyframe
                // with no image.
                m_image = source.m_image;
            }
        }

        // Properties
        [System.ComponentModel.Editor(typeof(global::GUIEditor.PropertyEditors.CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage Image { get { return m_image; } set { m_image = value; } }

        // Methods
        public override XmlElement Save(XmlNode parentElement)
        {
            XmlElement element = base.Save(parentElement);
            // The attribute is written only when m_image is set. The string written here is read back
            // through GetImage on load.
            if (m_image != null)
                element.SetAttribute("image", m_image.ToString());
            return element;
        }

        public override bool IsUsingImage(CImage image)
        {
            if (m_image != null && m_image.Equals(image))
            {
                return true;
            }
            return false;
        }
    }
}
