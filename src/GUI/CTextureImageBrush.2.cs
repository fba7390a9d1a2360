/*
 * Brush that fills with a skin image used as a texture. The image is resolved by its Id through
 * the skin on load and written back by that Id. When no image is set, GetBrush returns null.
 */
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using GUIEditor.PropertyEditors;
using System.Drawing.Design;

namespace GUIEditor.GUI
{
    public class CTextureImageBrush : CImageBrush
    {
        CImage      m_textureImage;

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

        public CTextureImageBrush(CImageLayerKeyframe keyframe, XmlNode node)
            : base(keyframe, node)
        {
            if (node.Attributes["textureImage"] != null)
                m_textureImage = m_skin.GetImage(node.Attributes["textureImage"].Value);
        }

        [Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage Texture
        {
            set
            {
                m_textureImage = value;
                OnPropertyChanged();
            }
            get { return m_textureImage; }
        }

        public override Brush GetBrush(Rectangle layerRectangle, float scaleFactor)
        {
            if (m_textureImage == null)
                return null;

            // TextureBrush tiles the image from the drawing origin; the layer rectangle is not
            // used to place or scale it.
            Brush brush = new TextureBrush(m_textureImage.Image);
            return brush;
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement result = base.Save(parentElement); 
            // Saved by the image's Id, the same value the XML constructor passes to
            // m_skin.GetImage.
            if (m_textureImage != null) result.SetAttribute("textureImage", m_textureImage.Id);
            return result;
        }
    }
}
