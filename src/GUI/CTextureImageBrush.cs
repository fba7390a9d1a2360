/*
 * Brush that fills with a skin image as a texture. The image is saved by its Id and looked up
 * through the skin on load, and the setter raises OnPropertyChanged.
 */
using GUIEditor.PropertyEditors;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
    public class CTextureImageBrush : CImageBrush
    {
        CImage m_textureImage = null;

        /// <summary>
        /// The image object is shared with the source, not copied.
        /// </summary>
        public CTextureImageBrush(CTextureImageBrush source)
            : base(source)
        {
            m_textureImage = source.m_textureImage;
        }

        public CTextureImageBrush(CImageLayerKeyframe keyframe)
            : base(keyframe)
        {
            m_nodeName = "TextureBrush";
        }

        /// <summary>
        /// The textureImage attribute is optional; without it the brush has no image and draws
        /// nothing.
        /// </summary>
        public CTextureImageBrush(CImageLayerKeyframe keyframe, XmlNode node)
            : base(keyframe, node)
        {
            if (node.Attributes["textureImage"] != null)
            {
                m_textureImage = m_skin.GetImage(node.Attributes["textureImage"].Value);
            }
        }

        [Editor(typeof(CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage Texture
        {
            get
            {
                return m_textureImage;
            }
            set
            {
                m_textureImage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns null when no image is set. A GDI+ TextureBrush tiles by default and is aligned
        /// to the drawing surface's origin, not to layerRectangle.
        /// </summary>
        public override Brush GetBrush(RectangleF layerRectangle, float scaleFactor)
        {
            if (m_textureImage == null)
            {
                return null;
            }
            return new TextureBrush(m_textureImage.Image);
        }

        /// <summary>
        /// Writes the image Id, the same key the XML constructor passes to m_skin.GetImage.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            var element = base.Save(parentElement);
            if (m_textureImage != null)
            {
                element.SetAttribute("textureImage", m_textureImage.Id);
            }
            return element;
        }
    }
}
