using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// An image drawn from layers instead of a file. Frame n of NumberOfImages is drawn by every
    /// visible layer at frame index n and sits at n * Height in the bitmap.
    /// </summary>
    public class CRenderedImage : CImage
    {
        int m_width = 0;
        int m_height = 0;
        List<CImageLayer> m_layers = new List<CImageLayer>();

        /// <summary>
        /// A new image with no layers; RenderImage draws it.
        /// </summary>
        public CRenderedImage(CSkin skin, string name, int width, int height, int numberOfImages)
            : base(skin)
        {
            m_id = name;
            m_width = width;
            m_height = height;
            m_numberOfImages = numberOfImages;
            RenderImage();
        }

        /// <summary>
        /// Reads a RenderedImage element (id, width, height, numberOfImages) with its layer elements
        /// and renders it.
        /// </summary>
        public CRenderedImage(CSkin skin, XmlNode node)
            : base(skin)
        {
            m_id = node.Attributes["id"].Value;
            m_width = int.Parse(node.Attributes["width"].Value);
            m_height = int.Parse(node.Attributes["height"].Value);
            m_numberOfImages = int.Parse(node.Attributes["numberOfImages"].Value);
            foreach (XmlNode child in node.ChildNodes)
            {
                CImageLayer layer = CImageLayer.CreateLayer(this, child);
                if (layer != null)
                    m_layers.Add(layer);
            }
            RenderImage();
        }

        public override void Save(XmlElement parentElement)
        {
            XmlElement element = parentElement.OwnerDocument.CreateElement("RenderedImage");
            parentElement.AppendChild(element);
            element.SetAttribute("id", m_id);
            element.SetAttribute("width", m_width.ToString());
            element.SetAttribute("height", m_height.ToString());
            element.SetAttribute("numberOfImages", m_numberOfImages.ToString());
            foreach (CImageLayer layer in m_layers)
                layer.Save(element);
        }

        public override string Type { get { return "RenderedImage"; } }

        /// <summary>
        /// Width of a frame; changing it renders the image again.
        /// </summary>
        public int Width
        {
            get { return m_width; }
            set { if (m_width != value) { m_width = value; RenderImage(); } }
        }

        /// <summary>
        /// Height of a frame; changing it renders the image again.
        /// </summary>
        public int Height
        {
            get { return m_height; }
            set { if (m_height != value) { m_height = value; RenderImage(); } }
        }

        /// <summary>
        /// The layers, drawn in order; the image form's grid opens them and their keyframes.
        /// </summary>
        public List<CImageLayer> Layers { get { return m_layers; } }

        /// <summary>
        /// Adds a new empty layer of the given element name (RectangleLayer, TextLayer, BitmapLayer).
        /// </summary>
        public CImageLayer AddLayer(string layerNodeName)
        {
            CImageLayer layer = CImageLayer.CreateLayer(this, layerNodeName);
            m_layers.Add(layer);
            return layer;
        }

        /// <summary>
        /// Draws all frames into a new transparent bitmap, which becomes Image.
        /// </summary>
        public void RenderImage()
        {
            Bitmap bitmap = new Bitmap(System.Math.Max(1, m_width), System.Math.Max(1, m_height * m_numberOfImages), PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Transparent);
                for (int frame = 0; frame < m_numberOfImages; frame++)
                {
                    Rectangle frameRect = new Rectangle(0, frame * m_height, m_width, m_height);
                    foreach (CImageLayer layer in m_layers)
                    {
                        if (layer.Visible)
                        {
                            g.SetClip(frameRect);
                            layer.DrawLayer(g, frameRect, frame, 1);
                        }
                    }
                }
            }
            if (m_image != null)
                m_image.Dispose();
            m_image = bitmap;
            m_transparent = true;
            m_hBitmap = System.IntPtr.Zero;
        }
    }
}
