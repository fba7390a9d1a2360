using System.Drawing;
using System.ComponentModel;
using System.Xml;
using GUIEditor.PropertyEditors;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.GUI
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
    // CModulationSourcesTabView
    ////////////////////////////////////////////////////////////////////////////////////////////////////
	// This CModulationSourcesTabView class describes the GUI for the tabs allowing the user to switch
	// between the modulation sources.
    internal class CModulationSourcesTabView : CControlGroup
    {
        private CStyle              m_selectedTabStyle = null;
        private CStyle              m_tabStyle = null;
        private CMultiView          m_multiView = null;
        private string              m_multiViewId = null;
        private int                 m_tabPadding = 2;
        private int                 m_tabWidth = 36;
        private int                 m_tabHeight = 24;
        private int                 m_arrowWidth = 20;
        private int                 m_arrowHeight = 20;

        /// <summary>
        /// The style used to draw the unselected tabs.
        /// </summary>
        [Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle TabStyle
        {
            get { return m_tabStyle; }
            set
            {
                m_tabStyle = value;
            }
        }

        /// <summary>
        /// The style used to draw the selected tab.
        /// </summary>
        [Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle SelectedTabStyle
        {
            get { return m_selectedTabStyle; }
            set
            {
                m_selectedTabStyle = value;
            }
        }

        /// <summary>
        /// Get or set the id of the CMultiView belonging to these tabs.
        /// </summary>
        [Editor(typeof(CNamedViewPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string MultiViewId
        {
            set
            {
                m_multiViewId = value;
                if (m_dialog.Controls.ContainsKey(value))
                    m_multiView = m_dialog.Controls[value] as CMultiView;
                else
                    m_multiView = null;
            }
            get
            {
                if (m_multiView == null && !string.IsNullOrEmpty(m_multiViewId) && m_dialog.Controls.ContainsKey(m_multiViewId))
                    m_multiView = m_dialog.Controls[m_multiViewId] as CMultiView;
                if (m_multiView != null)
                    return m_multiView.Id;
                else return "";
            }
        }

        public int TabPadding
        {
            get { return m_tabPadding; }
            set { m_tabPadding = value; }
        }

        public int TabWidth
        {
            get { return m_tabWidth; }
            set { m_tabWidth = value; }
        }

        public int TabHeight
        {
            get { return m_tabHeight; }
            set { m_tabHeight = value; }
        }

        public int ArrowWidth
        {
            get { return m_arrowWidth; }
            set { m_arrowWidth = value; }
        }

        public int ArrowHeight
        {
            get { return m_arrowHeight; }
            set { m_arrowHeight = value; }
        }

        /// <summary>
        /// Clone this view
        /// </summary>
        protected override CView CreateClone()
        {
            CModulationSourcesTabView view = base.CreateClone() as CModulationSourcesTabView;
            return view;
        }
       
        /// <summary>
        /// Constructor CModulationSourcesTabView() with no arguments for XML deserialization
        /// </summary>
        public CModulationSourcesTabView()
        {
            m_nodeName = "CModulationSourcesTabView";
        }

        /// <summary>
        /// Constructor CModulationSourcesTabView() from CDialog
        /// </summary>
        public CModulationSourcesTabView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            :base(skin, layout, dialog, "CModulationSourcesTabView", parent)
        {
        }

        /// <summary>
        /// Constructor CModulationSourcesTabView() from XML node
        /// </summary>
        public CModulationSourcesTabView(CSkin skin, CLayout layout, CDialog dialog, System.Xml.XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // The multi view id is kept and resolved against the dialog when first needed, so a
            // multi view that appears later in the XML is still found.
            if (node.Attributes["multiViewId"] != null)
                MultiViewId = node.Attributes["multiViewId"].Value;
            if (node.Attributes["selectedTabStyle"] != null)
                m_selectedTabStyle = skin.GetStyle(node.Attributes["selectedTabStyle"].Value);
            if (node.Attributes["tabStyle"] != null)
                m_tabStyle = skin.GetStyle(node.Attributes["tabStyle"].Value);
            // Sizes are scaled on load and saved scaled, into a skin file written at scale 100, so
            // a reload gives the same sizes.
            if (node.Attributes["tabWidth"] != null)
                m_tabWidth = skin.Scale(int.Parse(node.Attributes["tabWidth"].Value), true);
            if (node.Attributes["tabHeight"] != null)
                m_tabHeight = skin.Scale(int.Parse(node.Attributes["tabHeight"].Value), true);
            if (node.Attributes["tabPadding"] != null)
                m_tabPadding = skin.Scale(int.Parse(node.Attributes["tabPadding"].Value), true);
            if (node.Attributes["arrowWidth"] != null)
                m_arrowWidth = skin.Scale(int.Parse(node.Attributes["arrowWidth"].Value), true);
            if (node.Attributes["arrowHeight"] != null)
                m_arrowHeight = skin.Scale(int.Parse(node.Attributes["arrowHeight"].Value), true);
        }

        /// <summary>
        /// XML serialization
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement xmlChild = base.Save(parentElement);

            if (MultiViewId != "")
                xmlChild.SetAttribute("multiViewId", MultiViewId);
            if (m_selectedTabStyle != null)
                xmlChild.SetAttribute("selectedTabStyle", m_selectedTabStyle.Name);
            if (m_tabStyle != null)
                xmlChild.SetAttribute("tabStyle", m_tabStyle.Name);
            xmlChild.SetAttribute("tabWidth", m_tabWidth.ToString());
            xmlChild.SetAttribute("tabHeight", m_tabHeight.ToString());
            xmlChild.SetAttribute("tabPadding", m_tabPadding.ToString());
            xmlChild.SetAttribute("arrowWidth", m_arrowWidth.ToString());
            xmlChild.SetAttribute("arrowHeight", m_arrowHeight.ToString());

            return xmlChild;
        }

		// Draw() uses the tab Style to draw the tabs.  Tab widths and heights are determined by
		// m_tabWidth and m_tabHeight.  The tab, internal padding, arrow width and height are
		// determined by m_tabPadding, m_arrowWidth and m_arrowHeight.
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            int left = parentLeft + m_left;
            int right = left + m_right - m_left;
            int top = parentTop + m_top;
            int bottom = top + m_bottom - m_top;
            // A control wider than it is tall lays the tabs out in a row with the fixed
            // m_tabWidth; otherwise they stack with the full width and m_tabHeight, and a square
            // control counts as vertical.
            bool isHorizontal = Width > Height;
            int tabWidth = isHorizontal ? m_tabWidth : Width;
            int tabHeight = isHorizontal ? Height : m_tabHeight;
            int numTabs = 2;
            int selectedTab = 0;
            int x = left;
            int y = top;

            // The preview draws these fixed labels and ignores numTabs; only the first is shown as
            // selected.
            string[] tabNames = { "ADSR", "MSEG", "LFO", "SEQ", "Keyscaler" };

            // Render the tab names
            for (int i = 0; i < tabNames.Length; ++i)
            {
                string name = tabNames[i];
                int tabLeft = x;
                int tabRight = x + tabWidth;
                int tabTop = y;
                int tabBottom = y + tabHeight;

                Rectangle tabRectangle = Rectangle.FromLTRB(tabLeft, tabTop, tabRight, tabBottom);
                CStyle style = (i == selectedTab) ? m_selectedTabStyle : m_tabStyle;
                // Without a style the slot is left blank but still takes up space, so the plus
                // button keeps its position.
                if (style != null)
                    CStyle.DrawStringUsingStyle(g, tabRectangle, name, style);
                if (isHorizontal)
                    x += tabWidth + m_tabPadding;
                else
                    y += tabHeight + m_tabPadding;
            }

            // Render the + button which allows the user to insert new modulation sources
            if (m_tabStyle != null)
            {
                // The plus button sits one padding past the last tab, uses the arrow width, and is
                // drawn only with an unselected tab style.
                int plusLeft = x;
                int plusRight = x + m_arrowWidth;
                int plusTop = y;
                // The button height is m_tabHeight even in the horizontal layout, where the tabs
                // use the control height.
                int plusBottom = y + m_tabHeight;
                Rectangle plusRectangle = Rectangle.FromLTRB(plusLeft, plusTop, plusRight, plusBottom);
                CStyle.DrawStringUsingStyle(g, plusRectangle, "+", m_tabStyle);
            }

            // Draw the border around the container
            DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
