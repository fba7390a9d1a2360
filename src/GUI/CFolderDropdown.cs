/*
 * Models a folder-picker dropdown control for the editor, holding a text style, an initial folder
 * and settings for a pair of arrow symbols. The XML constructor reads these from node attributes,
 * scales the arrow measures through the skin, and then fills in any missing arrow colors; Save
 * writes the same attributes back. GetObjectiveCInitParameters turns the text style and folder
 * into code-generation parameters. Draw paints the folder text, and while the control is selected
 * it adds two arrows at the right edge.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using GUIEditor;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// List of folders that can be selected using a dropdown
    /// </summary>
    public class CFolderDropdown : CControl
    {
        /// <summary>
        /// Serves as the text style and also as the BackgroundStyle in generated code; when it is
        /// null, Draw paints neither the text nor the arrows.
        /// </summary>
        private CStyle m_textStyle;

        private bool m_showArrows = true;
        private CNamedColor m_arrowFillColor;
        private CNamedColor m_arrowFrameColor;
        /// <summary>
        /// The arrow padding, spacing and line width are pixel measures; the XML constructor passes
        /// all three through m_skin.Scale after parsing them.
        /// </summary>
        private int m_arrowPadding = 2;
        private int m_arrowSpacing = 4;
        private int m_arrowLineWidth = 1;


        /// <summary>
        /// The folder name is stored and emitted as given, and Draw also renders it as the visible
        /// label.
        /// </summary>
        private string m_initialFolder = "$Documents";

        [Category("Arrows"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor ArrowFrameColor { get { return m_arrowFrameColor; } set { m_arrowFrameColor = value; } }
        [Category("Arrows"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor ArrowFillColor { get { return m_arrowFillColor; } set { m_arrowFillColor = value; } }
        [Category("Arrows")]
        public int ArrowSpacing { get { return m_arrowSpacing; } set { m_arrowSpacing = value; } }
        [Category("Arrows")]
        public int ArrowPadding { get { return m_arrowPadding; } set { m_arrowPadding = value; } }
        [Category("Arrows")]
        public bool ShowArrows { get { return m_showArrows; } set { m_showArrows = value; } }


        [Category("CFolderDropdown"), Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle TextStyle { get { return m_textStyle; } set { m_textStyle = value; } }

        [Category("CFolderDropdown")]
        public string InitialFolder { get { return m_initialFolder; } set { m_initialFolder = value; } }

        /// <summary>
        /// Only the text style is checked, so a null m_textStyle always gives false.
        /// </summary>
        public override bool IsUsingStyle(CStyle style)
        {
            if (m_textStyle != null && m_textStyle.Equals(style))
                return true;
            return false;
        }

        /// <summary>
        /// Starts with no text style, so CreateDefaultColors assigns both arrow colors.
        /// </summary>
        public CFolderDropdown(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CFolderDropdown", parent)
        {
            m_objectiveCClassType = "UIFolderDropdown";
            CreateDefaultColors();
        }

        public CFolderDropdown(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UIFolderDropdown";
            if (node.Attributes["textStyle"] != null) m_textStyle = m_skin.GetStyle(node.Attributes["textStyle"].Value);

            if (node.Attributes["arrowFillColor"] != null) m_arrowFillColor = m_skin.GetNamedColor(node.Attributes["arrowFillColor"].Value);
            if (node.Attributes["arrowFrameColor"] != null) m_arrowFrameColor = m_skin.GetNamedColor(node.Attributes["arrowFrameColor"].Value);
            // int.Parse and bool.Parse throw on malformed attribute text, which stops construction
            // of the control.
            if (node.Attributes["arrowPadding"] != null) m_arrowPadding = int.Parse(node.Attributes["arrowPadding"].Value);
            if (node.Attributes["arrowSpacing"] != null) m_arrowSpacing = int.Parse(node.Attributes["arrowSpacing"].Value);
            if (node.Attributes["arrowLineWidth"] != null) m_arrowLineWidth = int.Parse(node.Attributes["arrowLineWidth"].Value);
            if (node.Attributes["showArrows"] != null) m_showArrows = bool.Parse(node.Attributes["showArrows"].Value);

            if (node.Attributes["initialFolder"] != null) m_initialFolder = node.Attributes["initialFolder"].Value;

            // Scaling runs after parsing, so a default value of 2 or an attribute value of 2 both
            // pass through the same skin scale.
            m_arrowPadding = m_skin.Scale(m_arrowPadding, false);
            m_arrowSpacing = m_skin.Scale(m_arrowSpacing, false);
            m_arrowLineWidth = m_skin.Scale(m_arrowLineWidth, false);


            m_renderToImage = false;
            m_renderedImageName = "";

            // Runs last so that colors read from XML win and only absent ones fall back to the
            // skin's named defaults.
            CreateDefaultColors();
        }

        protected void CreateDefaultColors()
        {
            if (m_arrowFillColor == null) m_arrowFillColor = m_skin.GetNamedColor("ArrowFillColor", Color.Gray);
            if (m_arrowFrameColor == null) m_arrowFrameColor = m_skin.GetNamedColor("ArrowFrameColor", Color.WhiteSmoke);
        }

        protected override string GetObjectiveCInitParameters()
        {
            return base.GetObjectiveCInitParameters() + " BackgroundStyle:" + GetObjectiveCStyleCode(m_textStyle) +
                " InitialFolder:" + GetObjectiveCString(m_initialFolder);
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            // Sets m_style to the list style before base.Save runs, so the base save sees that
            // value.
            m_style = (int)EnumStyles.kStyleList;
            XmlElement newElement = base.Save(parentElement);
            // The color and style attributes are written by name only when set; numeric and folder
            // attributes are always written.
            if (m_textStyle != null) newElement.SetAttribute("textStyle", m_textStyle.Name);

            if (m_arrowFillColor != null) newElement.SetAttribute("arrowFillColor", m_arrowFillColor.Name);
            if (m_arrowFrameColor != null) newElement.SetAttribute("arrowFrameColor", m_arrowFrameColor.Name);
            newElement.SetAttribute("arrowPadding", m_arrowPadding.ToString());
            newElement.SetAttribute("arrowSpacing", m_arrowSpacing.ToString());
            newElement.SetAttribute("arrowLineWidth", m_arrowLineWidth.ToString());
            newElement.SetAttribute("showArrows", m_showArrows.ToString());

            newElement.SetAttribute("initialFolder", m_initialFolder);

            return newElement;
        }

        protected override CView CreateClone()
        {
            CFolderDropdown newControl = base.CreateClone() as CFolderDropdown;
            // Looks the style up again in the clone's own skin rather than sharing the reference.
            newControl.TextStyle = newControl.Skin.GetStyle(m_textStyle);
            newControl.InitialFolder = m_initialFolder;
            return newControl;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            base.Draw(parentLeft, parentTop, g, scaleFactor);

            // The label fills the whole control rectangle and is drawn before the arrows and the
            // border.
            if (m_textStyle != null)
                CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom), m_initialFolder, "", m_textStyle);

            if (m_selected && m_showArrows && m_textStyle != null)
            {
                // Insets by the style's line width so the arrows sit inside the frame the style
                // draws.
                Rectangle r = Rectangle.FromLTRB(parentLeft + m_left + m_textStyle.LineWidth, parentTop + m_top + m_textStyle.LineWidth, parentLeft + m_right - m_textStyle.LineWidth, parentTop + m_bottom - m_textStyle.LineWidth);

                int x2 = r.Right - m_arrowPadding;
                int y2 = r.Top + m_arrowPadding;
                int y1 = r.Bottom - m_arrowPadding;
                // Each arrow is a square as wide as the inset height minus both paddings. Example:
                // top 10, bottom 40, right 200, padding 2, spacing 4 give y2=12, y1=38, w=26,
                // x2=198, x1=172, x4=168, x3=142.
                int d = y1 - y2;
                int w = d;
                int x1 = x2 - w;
                int x4 = x1 - m_arrowSpacing;
                int x3 = x4 - w;
                Rectangle leftArrowRect = System.Drawing.Rectangle.FromLTRB(x3, y2, x4, y1);
                Rectangle rightArrowRect = System.Drawing.Rectangle.FromLTRB(x1, y2, x2, y1);


                // A pen or brush is passed as null when its color is null.
                System.Drawing.Pen colorFrame = m_arrowFrameColor == null ? null : new Pen(m_arrowFrameColor.Color, m_arrowLineWidth);
                System.Drawing.Brush colorFill = m_arrowFillColor == null ? null : new SolidBrush(m_arrowFillColor.Color);

                GUIHelpers.DrawSymbol(g, leftArrowRect, colorFrame, colorFill, "&<|");
                GUIHelpers.DrawSymbol(g, rightArrowRect, colorFrame, colorFill, "&|>");
            }
            // The border is drawn last so it sits above the text and arrows.
            DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
