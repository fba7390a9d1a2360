using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A skin: the folder holding interface.xml and its bitmaps. It owns the named colours, fonts,
    /// macro variables, images and styles that views look up by name, and its layouts.
    /// </summary>
    public class CSkin
    {
        public static readonly string DIRECTORY_SEPARATOR = System.IO.Path.DirectorySeparatorChar.ToString();
        const string FILE_NAME = "interface.xml";

        static PasteProperties s_pasteProperties = new PasteProperties();
        static bool m_applyStyleConstraintsToControls;
        static bool m_centerImageWhenChanged;
        static bool m_clearStylesForRenderedImages;
        static bool m_controlSizeSameAsImage;
        static bool m_preserveHeightWidthSetting;
        static CSkin m_globalSkin;

        string m_name = "New Skin";
        string m_path;
        string m_rootPath;
        int m_scaleFactor = 100;
        List<CNamedColor> m_namedColors = new List<CNamedColor>();
        List<CNamedFont> m_namedFonts = new List<CNamedFont>();
        List<CMacroVariable> m_macroVariables = new List<CMacroVariable>();
        List<CImage> m_images = new List<CImage>();
        List<CStyle> m_styles = new List<CStyle>();
        List<CLayout> m_layouts = new List<CLayout>();
        bool m_drawBorderAroundControls = true;
        bool m_drawBackgroundsOnly;
        bool m_convertRenderedImagesToBackgroundWhenLoading;
        bool m_isRendering;

        /// <summary>
        /// An empty skin, to be filled by Load.
        /// </summary>
        public CSkin()
        {
        }

        /// <summary>
        /// A new skin with one layout, a main dialog and its frame. Its folder is
        /// rootPath/Name, created when it is first saved.
        /// </summary>
        public CSkin(string rootPath)
        {
            m_rootPath = rootPath;
            m_layouts.Add(new CLayout(this));
            GlobalSkin = this;
        }

        #region Settings

        /// <summary>
        /// Settings that the views read while they are loaded or edited.
        /// </summary>
        public static bool ApplyStyleConstraintsToControls
        {
            get { return m_applyStyleConstraintsToControls; }
            set { m_applyStyleConstraintsToControls = value; }
        }

        public static bool CenterImageWhenChanged
        {
            get { return m_centerImageWhenChanged; }
            set { m_centerImageWhenChanged = value; }
        }

        public static bool ClearStylesForRenderedImages
        {
            get { return m_clearStylesForRenderedImages; }
            set { m_clearStylesForRenderedImages = value; }
        }

        public static bool ControlSizeSameAsImage
        {
            get { return m_controlSizeSameAsImage; }
            set { m_controlSizeSameAsImage = value; }
        }

        public static bool PreserveHeightWidthSetting
        {
            get { return m_preserveHeightWidthSetting; }
            set { m_preserveHeightWidthSetting = value; }
        }

        /// <summary>
        /// The paste settings shared by every clone.
        /// </summary>
        public static PasteProperties PasteProperties { get { return s_pasteProperties; } }

        /// <summary>
        /// The skin loaded or created last; editors without a view take their resources from it.
        /// </summary>
        public static CSkin GlobalSkin
        {
            get { return m_globalSkin; }
            set { m_globalSkin = value; }
        }

        [Category("Editor")]
        public bool DrawBorderAroundControls
        {
            get { return m_drawBorderAroundControls; }
            set { m_drawBorderAroundControls = value; }
        }

        [Category("Editor")]
        public bool DrawBackgroundsOnly
        {
            get { return m_drawBackgroundsOnly; }
            set { m_drawBackgroundsOnly = value; }
        }

        [Category("Editor")]
        public bool ConvertRenderedImagesToBackgroundWhenLoading
        {
            get { return m_convertRenderedImagesToBackgroundWhenLoading; }
            set { m_convertRenderedImagesToBackgroundWhenLoading = value; }
        }

        [Browsable(false)]
        public bool IsRendering
        {
            get { return m_isRendering; }
            set { m_isRendering = value; }
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// The skin folder, without a trailing separator.
        /// </summary>
        public string Path
        {
            get { return m_path != null ? m_path : m_rootPath + DIRECTORY_SEPARATOR + m_name; }
        }

        /// <summary>
        /// Percent applied to the coordinates and sizes read from the file (100 = as saved).
        /// </summary>
        public int ScaleFactor
        {
            get { return m_scaleFactor; }
        }

        [Browsable(false)]
        public CFrame Frame
        {
            get { return m_layouts[0].Frame; }
        }

        public List<CNamedColor> NamedColors { get { return m_namedColors; } }
        public List<CNamedFont> NamedFonts { get { return m_namedFonts; } }
        public List<CMacroVariable> MacroVariables { get { return m_macroVariables; } }
        [Browsable(false)]
        public List<CImage> Images { get { return m_images; } }
        [Browsable(false)]
        public List<CStyle> Styles { get { return m_styles; } }

        public override string ToString()
        {
            return m_name;
        }

        #endregion

        #region Load, save, copy, delete

        /// <summary>
        /// Reads folder/interface.xml: colours, fonts, macro variables, images, styles, then the
        /// layouts with their views.
        /// </summary>
        public void Load(string folder)
        {
            m_path = folder.TrimEnd('/', '\\');
            GlobalSkin = this;
            XmlDocument document = new XmlDocument();
            document.Load(System.IO.Path.Combine(m_path, FILE_NAME));
            XmlElement root = document.DocumentElement;
            m_name = root.GetAttribute("name");
            if (m_name == "")
                m_name = System.IO.Path.GetFileName(m_path);
            if (root.HasAttribute("scaleFactor"))
                m_scaleFactor = int.Parse(root.GetAttribute("scaleFactor"));

            foreach (XmlNode node in root.SelectNodes("NamedColors/NamedColor"))
                m_namedColors.Add(new CNamedColor(this, node));
            foreach (XmlNode node in root.SelectNodes("NamedFonts/NamedFont"))
                m_namedFonts.Add(new CNamedFont(this, node));
            foreach (XmlNode node in root.SelectNodes("MacroVariables/MacroVariable"))
                m_macroVariables.Add(new CMacroVariable(this, node));
            foreach (XmlNode node in root.SelectNodes("Images/*"))
                m_images.Add(node.Name == "RenderedImage" ? new CRenderedImage(this, node) : new CImage(this, node));
            foreach (XmlNode node in root.SelectNodes("Styles/Style"))
                m_styles.Add(new CStyle(this, node));
            foreach (XmlNode node in root.SelectNodes("Layout"))
                m_layouts.Add(new CLayout(this, node));
        }

        /// <summary>
        /// Writes the skin to Path/interface.xml, creating the folder if needed.
        /// </summary>
        public void Save()
        {
            m_path = Path;
            Directory.CreateDirectory(m_path);
            Write(m_path, m_name);
        }

        /// <summary>
        /// The coordinates written are the scaled ones, so the file is written with scale 100.
        /// </summary>
        void Write(string folder, string name)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = document.CreateElement("Skin");
            document.AppendChild(root);
            root.SetAttribute("name", name);
            root.SetAttribute("scaleFactor", "100");

            XmlElement list = AppendList(root, "NamedColors");
            foreach (CNamedColor color in m_namedColors)
                color.Save(list);
            list = AppendList(root, "NamedFonts");
            foreach (CNamedFont font in m_namedFonts)
                font.Save(list);
            list = AppendList(root, "MacroVariables");
            foreach (CMacroVariable variable in m_macroVariables)
                variable.Save(list);
            list = AppendList(root, "Images");
            foreach (CImage image in m_images)
                image.Save(list);
            list = AppendList(root, "Styles");
            foreach (CStyle style in m_styles)
                style.Save(list);
            foreach (CLayout layout in m_layouts)
                layout.Save(root);

            document.Save(System.IO.Path.Combine(folder, FILE_NAME));
        }

        static XmlElement AppendList(XmlElement root, string name)
        {
            XmlElement list = root.OwnerDocument.CreateElement(name);
            root.AppendChild(list);
            return list;
        }

        /// <summary>
        /// Makes "Name Copy" (or "Name Copy 2", ...) beside this skin's folder: this skin as it is
        /// now, with the other files of the folder, loaded as a new skin.
        /// </summary>
        public CSkin Copy()
        {
            string parent = Directory.GetParent(Path).FullName;
            string name = m_name + " Copy";
            for (int i = 2; Directory.Exists(System.IO.Path.Combine(parent, name)); i++)
                name = m_name + " Copy " + i;
            string folder = System.IO.Path.Combine(parent, name);
            Directory.CreateDirectory(folder);
            Write(folder, name);
            foreach (string file in Directory.GetFiles(Path))
            {
                string fileName = System.IO.Path.GetFileName(file);
                if (fileName != FILE_NAME)
                    File.Copy(file, System.IO.Path.Combine(folder, fileName));
            }
            CSkin copy = new CSkin();
            copy.Load(folder);
            return copy;
        }

        /// <summary>
        /// Removes the skin folder with everything in it.
        /// </summary>
        public void Delete()
        {
            Directory.Delete(Path, true);
        }

        #endregion

        #region Views

        /// <summary>
        /// A new view of the class named viewType in the main dialog, or null for a name that is no
        /// view class. The caller adds it to the parent.
        /// </summary>
        public CView CreateView(string viewType, CViewContainer parent)
        {
            return m_layouts[0].Dialogs[0].CreateView(viewType, parent);
        }

        #endregion

        #region Scaling

        /// <summary>
        /// Applies ScaleFactor to a size; round selects rounding to the nearest pixel over
        /// truncation.
        /// </summary>
        public int Scale(int value, bool round)
        {
            if (round)
                return (int)Math.Round(value * m_scaleFactor / 100.0);
            return value * m_scaleFactor / 100;
        }

        /// <summary>
        /// Applies ScaleFactor to a position.
        /// </summary>
        public int ScaleCoordinate(int value, bool round)
        {
            return Scale(value, round);
        }

        #endregion

        #region Resources

        /// <summary>
        /// Adds the image file (copied into the skin folder if it is elsewhere) and returns it. An
        /// empty path (a new skin without background) adds nothing and returns null.
        /// </summary>
        public CImage AddImage(string path)
        {
            if (path == "")
                return null;
            Directory.CreateDirectory(Path);
            CImage image = new CImage(this, path);
            AddImage(image);
            return image;
        }

        /// <summary>
        /// Adds the image, replacing an image with the same id.
        /// </summary>
        public void AddImage(CImage image)
        {
            for (int i = m_images.Count - 1; i >= 0; i--)
            {
                if (m_images[i].Id == image.Id)
                    m_images.RemoveAt(i);
            }
            m_images.Add(image);
        }

        /// <summary>
        /// The image with this id, or null.
        /// </summary>
        public CImage GetImage(string id)
        {
            foreach (CImage image in m_images)
            {
                if (image.Id == id)
                    return image;
            }
            return null;
        }

        /// <summary>
        /// The image of this skin with the id of an image of another skin; a missing one is copied
        /// into this skin (with its file).
        /// </summary>
        public CImage GetImage(CImage image)
        {
            if (image == null)
                return null;
            CImage result = GetImage(image.Id);
            if (result != null)
                return result;
            XmlDocument document = new XmlDocument();
            XmlElement list = document.CreateElement("Images");
            document.AppendChild(list);
            image.Save(list);
            if (image is CRenderedImage)
            {
                result = new CRenderedImage(this, list.FirstChild);
            }
            else
            {
                string file = System.IO.Path.Combine(Path, image.FileName);
                if (!File.Exists(file))
                    File.Copy(System.IO.Path.Combine(image.Skin.Path, image.FileName), file);
                result = new CImage(this, list.FirstChild);
            }
            m_images.Add(result);
            return result;
        }

        /// <summary>
        /// The named colour, or null.
        /// </summary>
        public CNamedColor GetNamedColor(string name)
        {
            foreach (CNamedColor color in m_namedColors)
            {
                if (color.Name == name)
                    return color;
            }
            return null;
        }

        /// <summary>
        /// The named colour, or a colour of that name with defaultColor that is not added to the
        /// skin.
        /// </summary>
        public CNamedColor GetNamedColor(string name, Color defaultColor)
        {
            CNamedColor color = GetNamedColor(name);
            if (color != null)
                return color;
            color = new CNamedColor();
            color.Name = name;
            color.Color = defaultColor;
            return color;
        }

        /// <summary>
        /// The colour of this skin named as a colour of another skin; a missing one is added.
        /// </summary>
        public CNamedColor GetNamedColor(CNamedColor color)
        {
            if (color == null)
                return null;
            return GetNamedColorAddIfMissing(color.Name, color.Color);
        }

        /// <summary>
        /// The named colour; a missing one is added with the given colour.
        /// </summary>
        public CNamedColor GetNamedColorAddIfMissing(string name, Color color)
        {
            CNamedColor result = GetNamedColor(name);
            if (result == null)
            {
                result = GetNamedColor(name, color);
                m_namedColors.Add(result);
            }
            return result;
        }

        /// <summary>
        /// The named font, or null.
        /// </summary>
        public CNamedFont GetNamedFont(string name)
        {
            foreach (CNamedFont font in m_namedFonts)
            {
                if (font.Name == name)
                    return font;
            }
            return null;
        }

        /// <summary>
        /// The style, or null.
        /// </summary>
        public CStyle GetStyle(string name)
        {
            foreach (CStyle style in m_styles)
            {
                if (style.Name == name)
                    return style;
            }
            return null;
        }

        /// <summary>
        /// The style; with addIfMissing a missing one is added as a new default style, otherwise
        /// null is returned.
        /// </summary>
        public CStyle GetStyle(string name, bool addIfMissing)
        {
            CStyle style = GetStyle(name);
            if (style == null && addIfMissing)
            {
                style = new CStyle(this, name);
                m_styles.Add(style);
            }
            return style;
        }

        /// <summary>
        /// The style of this skin named as a style of another skin; a missing one is copied.
        /// </summary>
        public CStyle GetStyle(CStyle style)
        {
            if (style == null)
                return null;
            CStyle result = GetStyle(style.Name);
            if (result == null)
            {
                result = new CStyle(this, style);
                m_styles.Add(result);
            }
            return result;
        }

        /// <summary>
        /// The macro variable; a missing one falls back to defaultName (added with defaultValue if
        /// that is missing too).
        /// </summary>
        public CMacroVariable GetMacroVariable(string name, string defaultName, int defaultValue)
        {
            CMacroVariable variable = FindMacroVariable(name);
            if (variable != null)
                return variable;
            return GetMacroVariable(defaultName, defaultValue);
        }

        /// <summary>
        /// The macro variable; a missing one is added with defaultValue.
        /// </summary>
        public CMacroVariable GetMacroVariable(string name, int defaultValue)
        {
            CMacroVariable variable = FindMacroVariable(name);
            if (variable == null)
            {
                variable = new CMacroVariable(this, name, defaultValue);
                m_macroVariables.Add(variable);
            }
            return variable;
        }

        CMacroVariable FindMacroVariable(string name)
        {
            foreach (CMacroVariable variable in m_macroVariables)
            {
                if (variable.Name == name)
                    return variable;
            }
            return null;
        }

        #endregion
    }
}
