using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Xml;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A skin image: a bitmap file in the skin folder holding NumberOfImages frames stacked
    /// vertically, known to views by its Id. An optional "name@2x.ext" file beside it is the retina
    /// image. Bitmaps are read into memory, so the files stay unlocked.
    /// </summary>
    public class CImage
    {
        protected CSkin m_skin = null;
        protected string m_id = "";
        protected string m_fileName = "";
        protected int m_numberOfImages = 1;
        protected bool m_transparent = false;
        protected Image m_image = null;
        protected Image m_retinaImage = null;
        protected IntPtr m_hBitmap = IntPtr.Zero;
        protected List<CView> m_referencingViews = new List<CView>();

        protected CImage(CSkin skin)
        {
            m_skin = skin;
        }

        /// <summary>
        /// Reads an Image element: id and file are required; numberOfImages defaults to 1 and
        /// transparent to whether the bitmap has an alpha channel.
        /// </summary>
        public CImage(CSkin skin, XmlNode node)
        {
            m_skin = skin;
            m_id = node.Attributes["id"].Value;
            if (node.Attributes["numberOfImages"] != null)
                m_numberOfImages = int.Parse(node.Attributes["numberOfImages"].Value);
            FileName = node.Attributes["file"].Value;
            if (node.Attributes["transparent"] != null)
                m_transparent = bool.Parse(node.Attributes["transparent"].Value);
        }

        /// <summary>
        /// Adds an image from any file; a file outside the skin folder is copied into it. The id is
        /// the file name without extension.
        /// </summary>
        public CImage(CSkin skin, string filePath)
        {
            m_skin = skin;
            filePath = filePath.Replace('\\', '/');
            string fileName = System.IO.Path.GetFileName(filePath);
            string destination = skin.Path + "/" + fileName;
            if (System.IO.Path.GetFullPath(filePath) != System.IO.Path.GetFullPath(destination))
                File.Copy(filePath, destination, true);
            m_id = System.IO.Path.GetFileNameWithoutExtension(fileName);
            FileName = fileName;
        }

        /// <summary>
        /// Appends an Image element to parentElement.
        /// </summary>
        public virtual void Save(XmlElement parentElement)
        {
            XmlElement element = parentElement.OwnerDocument.CreateElement("Image");
            parentElement.AppendChild(element);
            element.SetAttribute("id", m_id);
            element.SetAttribute("file", m_fileName);
            element.SetAttribute("numberOfImages", m_numberOfImages.ToString());
            element.SetAttribute("transparent", m_transparent.ToString());
        }

        public override string ToString()
        {
            return m_id;
        }

        /// <summary>
        /// Reads a bitmap from a stream in memory, so the file is not kept open.
        /// </summary>
        protected static Bitmap LoadBitmap(string path)
        {
            return new Bitmap(new MemoryStream(File.ReadAllBytes(path)));
        }

        #region Properties

        [Browsable(false)]
        public CSkin Skin { get { return m_skin; } }

        [ReadOnly(true)]
        public string Id { get { return m_id; } }

        public virtual string Type { get { return "Image"; } }

        /// <summary>
        /// The file in the skin folder; setting it loads the bitmap and its @2x file if there is one.
        /// </summary>
        [Editor(typeof(CImageFileNameEditor), typeof(UITypeEditor))]
        public string FileName
        {
            get
            {
                return m_fileName;
            }
            set
            {
                m_fileName = value.Replace('\\', '/');
                string path = m_skin.Path + "/" + m_fileName;
                m_image = LoadBitmap(path);
                m_transparent = Image.IsAlphaPixelFormat(m_image.PixelFormat);
                string retinaPath = System.IO.Path.ChangeExtension(path, null) + "@2x" + System.IO.Path.GetExtension(path);
                m_retinaImage = File.Exists(retinaPath) ? LoadBitmap(retinaPath) : null;
                m_hBitmap = IntPtr.Zero;
            }
        }

        [Browsable(false)]
        public Image Image { get { return m_image; } }

        [Browsable(false)]
        public Image RetinaImage { get { return m_retinaImage; } }

        public int NumberOfImages { get { return m_numberOfImages; } set { m_numberOfImages = value; } }

        /// <summary>
        /// The height of one frame.
        /// </summary>
        public int SingleImageHeight { get { return m_image.Height / m_numberOfImages; } }

        /// <summary>
        /// True if the bitmap is drawn with its alpha channel.
        /// </summary>
        public bool Transparent { get { return m_transparent; } set { m_transparent = value; } }

        /// <summary>
        /// A GDI bitmap handle of the image, made on first use.
        /// </summary>
        [Browsable(false)]
        public IntPtr HBitmap
        {
            get
            {
                if (m_hBitmap == IntPtr.Zero)
                    m_hBitmap = ((Bitmap)m_image).GetHbitmap(Color.FromArgb(0));
                return m_hBitmap;
            }
        }

        #endregion

        public void AddReferencingView(CView view, string propertyName)
        {
            if (!m_referencingViews.Contains(view))
                m_referencingViews.Add(view);
        }

        public void RemoveReferencingView(CView view, string propertyName)
        {
            m_referencingViews.Remove(view);
        }
    }
}
