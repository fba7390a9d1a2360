/*
 * Draws a module container the same way as its base view container, except for how its children
 * are drawn. A preset dropdown child is shown only while the container or the dropdown itself is
 * selected. Rendering and background-only skin modes further limit which children are drawn.
 */
using System.Xml;
using System.Drawing;

namespace GUIEditor.GUI
{
    public class CModuleContainer : CViewContainer
    {
        /// <summary>
        /// This constructor sets only the node name and passes nothing to the base.
        /// </summary>
        public CModuleContainer() { m_nodeName = "CModuleContainer"; }
        public CModuleContainer(CSkin skin, CLayout layout, CDialog dialog)
            : base(skin, layout, dialog, "CModuleContainer", null) { }
        public CModuleContainer(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CModuleContainer", parent) { }
        public CModuleContainer(CSkin skin, CLayout layout, CDialog dialog, string className, CView parent)
            : base(skin, layout, dialog, className, parent) { }
        public CModuleContainer(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent) { }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            base.Draw(parentLeft, parentTop, g, scaleFactor);
        }

        protected override void DrawChildren(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            for (int i = 0; i < base.m_views.Count; i++)
            {
                // A null or invisible child is skipped.
                bool draw = m_views[i] != null && m_views[i].Visible ? true : false;
                // For example, a visible CPresetDropdown inside an unselected container draws only
                // if the dropdown itself is selected.
                if (m_views[i] is CPresetDropdown)
                    if (draw)
                        draw = Selected || m_views[i].Selected;
                if (draw)
                    if (!m_skin.IsRendering || (m_views[i].RenderedImageName == "" && (m_views[i].RenderToImage == true)))
                        if (!m_skin.DrawBackgroundsOnly || m_views[i].isContainer())
                            m_views[i].Draw(parentLeft + m_left - m_scrollLeft, parentTop + m_top - m_scrollTop, g, scaleFactor);
            }
        }
    }
}
