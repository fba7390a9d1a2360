/*
 * Container view that adds a bypass colour and an overlay switch to CViewContainer. The node
 * constructor loads the colour from the "bypassColor" attribute, Save writes it back and
 * IsUsingColor reports it. Draw paints the background, then the children, then the colour over
 * them when the overlay is on. The overlay flag itself is not read from or written to XML here.
 */
using System;
using System.Xml;
using System.Drawing;
using GUIEditor.PropertyEditors;

using System.ComponentModel.Design;
using System.ComponentModel;


namespace GUIEditor.GUI
{
    public class CBypassContainer : CViewContainer
    {
        private CNamedColor m_bypassColor;
        private bool m_showBypassOverlay;

        /// <summary>
        /// The property grid edits this colour with CNamedColorPropertyEditor.
        /// </summary>
        [CategoryAttribute("CBypassContainer"),
        EditorAttribute(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor BypassColor
        {
            get { return m_bypassColor; }
            set { m_bypassColor = value; }
        }

        [CategoryAttribute("CBypassContainer")]
        public bool ShowBypassOverlay
        {
            get { return m_showBypassOverlay; }
            set { m_showBypassOverlay = value; }
        }

        public CBypassContainer()
        {
            m_nodeName = "CBypassContainer";
        }

        /// <summary>
        /// Views created in the editor start with bounds of 0,0 to 100,100; the XML constructor
        /// leaves bounds to the base class.
        /// </summary>
        public CBypassContainer(CSkin skin, CLayout layout, CDialog dialog)
            : base(skin, layout, dialog, "CBypassContainer", null)
        {
            m_left = 0;
            m_top = 0;
            m_right = 100;
            m_bottom = 100;
        }

        public CBypassContainer(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CBypassContainer", parent)
        {
            m_left = 0;
            m_top = 0;
            m_right = 100;
            m_bottom = 100;
        }

        public CBypassContainer(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // The colour is looked up by name in the skin; without the attribute it stays null,
            // which both Draw and IsUsingColor check for.
            if (node.Attributes["bypassColor"] != null) m_bypassColor = skin.GetNamedColor(node.Attributes["bypassColor"].Value);
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement xml = base.Save(parentElement);
            // The base attributes are written first, then the colour is added to the same element.
            SaveColor(xml, "bypassColor", m_bypassColor);
            return xml;
        }

        public override bool IsUsingColor(CNamedColor color)
        {
            // Checks this container's colour and then each child recursively, so a colour used
            // anywhere in the subtree counts as in use.
            if (m_bypassColor != null && m_bypassColor.Equals(color)) return true;
            for (int index = 0; index < m_views.Count; ++index)
            {
                if (m_views[index].IsUsingColor(color)) return true;
            }
            return false;
        }

        public override void Draw(int parentLeft, int parentTop, System.Drawing.Graphics g, int scaleFactor)
        {
            if (m_backgroundImage != null)
            {
                // The source size is the unscaled view size, taken from the image at the
                // background offset, while the destination is scaled.
                g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB((parentLeft + m_left) * scaleFactor, (parentTop + m_top) * scaleFactor, (parentLeft + m_right) * scaleFactor, (parentTop + m_bottom) * scaleFactor), m_backOffset.X, m_backOffset.Y, m_right - m_left, m_bottom - m_top, GraphicsUnit.Pixel);
            }
            else if (m_backgroundStyle != null)
            {
                // An empty string makes the style draw only its background, inset by the margin.
                CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB((parentLeft + m_left + m_margin) * scaleFactor, (parentTop + m_top + m_margin) * scaleFactor, (parentLeft + m_right - m_margin) * scaleFactor, (parentTop + m_bottom - m_margin) * scaleFactor), "", m_backgroundStyle, scaleFactor);
            }
            DrawChildren(parentLeft, parentTop, g, scaleFactor);
            // The background style is required because the overlay takes its corner radii from it;
            // the fill comes after the children so it covers them.
            if (m_showBypassOverlay && m_backgroundStyle != null && m_bypassColor != null)
            {
                using (SolidBrush brush = new SolidBrush(m_bypassColor.Color))
                {
                    GUIHelpers.FillRoundedRectangle(g, Rectangle.FromLTRB((parentLeft + m_left + m_margin) * scaleFactor, (parentTop + m_top + m_margin) * scaleFactor, (parentLeft + m_right - m_margin) * scaleFactor, (parentTop + m_bottom - m_margin) * scaleFactor), brush, m_backgroundStyle.TopLeftCornerRadius, m_backgroundStyle.TopRightCornerRadius, m_backgroundStyle.BottomLeftCornerRadius, m_backgroundStyle.BottomRightCornerRadius);
                }
            }
            // The border goes last so it sits above the overlay.
            DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
