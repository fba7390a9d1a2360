/*
 * Keyframe of a bitmap layer that holds a reference to a skin image. It is built empty, from an
 * XML node, or for a given frame from a source keyframe whose image it reuses. When loading, the
 * image is looked up by the "image" attribute's value through the skin. When saving, that
 * attribute is written from m_image.ToString(), so loading and saving round-trip the image by that
 * text.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;

namespace GUIEditor.GUI
{
    public class CImageLayerBitmapKeyframe : CImageLayerKeyframe
    {
		protected CImage m_image;
		protected bool m_drawShadow = false;


        public CImageLayerBitmapKeyframe(CImageLayer parent)
            : base(parent, "BitmapKeyframe")
        {
        }


        public CImageLayerBitmapKeyframe(CImageLayer parent, XmlNode node)
            : base(parent, node)
        {
			// The image attribute is absent when no image was chosen.
			XmlAttribute imageAttr = node.Attributes["image"];
			// A missing attribute leaves the keyframe without an image instead of asking the skin
			// for one.
			m_image = imageAttr != null ? parent.ParentImage.Skin.GetImage(imageAttr.Value) : null;
        }


		/// <summary>
		/// Only the image reference is taken from source, and the same CImage object is shared. The
		/// base constructor gets just the parent and the element name.
		/// </summary>
		public CImageLayerBitmapKeyframe(CImageLayer parent, int frameIndex, CImageLayerBitmapKeyframe source)
			: base(parent, "BitmapKeyframe")
		{
			m_frameIndex = frameIndex;
			if (source != null)
				m_image = source.m_image;
		}


		[Editor(typeof(GUIEditor.PropertyEditors.CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage Image
        {
            get { return m_image; }
            set { m_image = value; }
        }


        public override XmlElement Save(XmlNode parentElement)
        {
            XmlElement childElement = base.Save(parentElement);
			// The attribute is written only when m_image is set.
			if (m_image != null)
				childElement.SetAttribute("image", m_image.ToString());
			return childElement;
        }

        /// <summary>
        /// Returns true only when an image is set and equals the one asked about; a keyframe
        /// without an image matches nothing.
        /// </summary>
        public override bool IsUsingImage(CImage image)
        {
            if (m_image != null && m_image.Equals(image))
                return true;
            else
                return false;
        }
    }
}
