using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using GUIEditor.PropertyEditors;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.GUI
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // CSynthModulesTabView
    ////////////////////////////////////////////////////////////////////////////////////////////////////
	// This CSynthModulesTabView class describes the GUI for the tabs allowing the user to switch between
	// groups of synth modules.
    public class CSynthModulesTabView : CControlGroup
    {
        private SynthModuleFilter   m_moduleFilter = SynthModuleFilter.SynthModuleGenerator; 
        private CStyle              m_selectedTabStyle = null;
        private CStyle              m_tabStyle = null;
        private CMultiView          m_multiView = null;
        private CView               m_templateView = null;
        private CImage				m_settingsImage = null;
        private CImage				m_tabImage = null;
        private CImage				m_showImage = null;
        private CTemplate			m_tabTemplate = null;
        private CTemplateContainer	m_tabTemplateContainer = null;
        private int                 m_tabPadding = 2;
        private int                 m_tabWidth = 36;
        private int                 m_tabHeight = 24;
        private int                 m_arrowWidth = 20;
        private int                 m_arrowHeight = 20;

        /// <summary>
        /// Constructor CSynthModulesTabView() with no arguments for XML deserialization
        /// </summary>
        public CSynthModulesTabView()
        {
            m_nodeName = "CSynthModulesTabView";
        }

        /// <summary>
        /// Constructor CSynthModulesTabView() from CDialog
        /// </summary>
        public CSynthModulesTabView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CSynthModulesTabView", parent)
        {
        }

        /// <summary>
        /// Constructor CSynthModulesTabView() from XML node
        /// </summary>
        public CSynthModulesTabView(CSkin skin, CLayout layout, CDialog dialog, System.Xml.XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // The view ids are resolved against the dialog's controls right away, so a template or
            // multi view that is not yet in m_dialog.Controls when this node is read leaves the
            // reference null and it is not written back on the next save.
            if (node.Attributes["templateViewId"] != null)
                TemplateViewId = node.Attributes["templateViewId"].Value;
            if (node.Attributes["multiViewId"] != null)
                MultiViewId = node.Attributes["multiViewId"].Value;
            if (node.Attributes["selectedTabStyle"] != null)
                m_selectedTabStyle = skin.GetStyle(node.Attributes["selectedTabStyle"].Value);
            if (node.Attributes["tabStyle"] != null)
                m_tabStyle = skin.GetStyle(node.Attributes["tabStyle"].Value);
            // Sizes are scaled by the skin on load, and Save writes the scaled values back into a
            // skin file written at scale 100, so a reload gives the same sizes.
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
            // An unknown filter name makes TryParse write the enum's default into m_moduleFilter,
            // not keep the SynthModuleGenerator initial value.
            if (node.Attributes["moduleFilter"] != null)
                Enum.TryParse<SynthModuleFilter>(node.Attributes["moduleFilter"].Value, out m_moduleFilter);
            SettingsImage = LoadImage(node, "settingsImage");
            ShowImage = LoadImage(node, "showImage");
            // TabImage is loaded after tabWidth and tabHeight, and its setter replaces both with
            // the image's size, so the image wins over the attributes whenever it is present.
            TabImage = LoadImage(node, "tabImage");
            // Loading the template through the property also builds the shared
            // m_tabTemplateContainer that Draw uses.
            TabTemplate = LoadTemplate(node, "tabTemplate");
        }

        /// <summary>
        /// XML serialization
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement xmlChild = base.Save(parentElement);

            if (m_templateView != null)
                xmlChild.SetAttribute("templateViewId", m_templateView.Id);
            if (m_multiView != null)
                xmlChild.SetAttribute("multiViewId", m_multiView.Id);
            if (m_selectedTabStyle != null)
                xmlChild.SetAttribute("selectedTabStyle", m_selectedTabStyle.Name);
            if (m_tabStyle != null)
                xmlChild.SetAttribute("tabStyle", m_tabStyle.Name);
            // The filter and all sizes are always written, even at their defaults, while the ids
            // and styles are written only when set.
            xmlChild.SetAttribute("moduleFilter", m_moduleFilter.ToString());
            xmlChild.SetAttribute("tabWidth", m_tabWidth.ToString());
            xmlChild.SetAttribute("tabHeight", m_tabHeight.ToString());
            xmlChild.SetAttribute("tabPadding", m_tabPadding.ToString());
            xmlChild.SetAttribute("arrowWidth", m_arrowWidth.ToString());
            xmlChild.SetAttribute("arrowHeight", m_arrowHeight.ToString());
            SaveImage(xmlChild, "settingsImage", m_settingsImage);
            SaveImage(xmlChild, "showImage", m_showImage);
            SaveImage(xmlChild, "tabImage", m_tabImage);
            SaveTemplate(xmlChild, "tabTemplate", m_tabTemplate);

            return xmlChild;
        }

        /// <summary>
        /// Check if this control is using this style
        /// </summary>
        /// <param name="style">The style to check</param> 
        public override bool IsUsingStyle(CStyle style)
        {
            // Only the two tab styles count; styles referenced inside the tab template are not
            // checked here.
            if (m_tabStyle != null && m_tabStyle.Equals(style))
                return true;
            else if (m_selectedTabStyle != null && m_selectedTabStyle.Equals(style))
                return true;
            else
                return false;
        }

		// Draw() uses m_tabImage if it is assigned, otherwise it uses the tab Style to draw the
		// tabs.  Tab widths and heights are determined by m_tabWidth and m_tabHeight.  The tab,
		// internal padding, arrow width and height are determined by m_tabPadding, m_arrowWidth
		// and m_arrowHeight.  If a tab template is defined, draw the template on top of the tab.
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            int left = parentLeft + m_left;
            int right = left + m_right - m_left;
            int top = parentTop + m_top;
            int bottom = top + m_bottom - m_top;
            // A wider-than-tall control lays the tabs out left to right with the fixed m_tabWidth
            // and the full control height; otherwise they stack top to bottom with the full width
            // and m_tabHeight. A square control counts as vertical.
            bool isHorizontal = Width > Height;
            int tabWidth = isHorizontal ? m_tabWidth : Width;
            int tabHeight = isHorizontal ? Height : m_tabHeight;
            // The designer preview always shows two tabs with the first selected, whatever the
            // filter or the number of real module groups.
            int numTabs = 2;
            int selectedTab = 0;
            int x = left;
            int y = top;
            int templateWidth = 0;
            int templateHeight = 0;
            int templateLeftOffset = 0;
            int templateTopOffset = 0;

            // Prepare the template to be drawn inside each of the tabs
            if (m_tabStyle != null && m_tabTemplateContainer != null)
            {
                // The template is inset past the frame line and the rounded corner so it does not
                // overlap the border. For example, LineWidth 1 and corner radius 4 give a left
                // inset of 5 and a top inset of 2, so a 36 by 24 tab leaves a 26 by 20 template
                // area.
                templateLeftOffset = Math.Max(m_tabStyle.LineWidth, m_tabStyle.TopLeftCornerRadius) + 1;
                templateTopOffset = m_tabStyle.LineWidth + 1;
                // A small tab with a large corner radius can make these sizes zero or negative;
                // the values are passed to the container as they are.
                templateWidth = tabWidth - templateLeftOffset * 2;
                templateHeight = tabHeight - templateTopOffset * 2;

                // Set the size of the template container once; it is shared by all the tabs.
                m_tabTemplateContainer.Width = templateWidth;
                m_tabTemplateContainer.Height = templateHeight;
            }

            // Only two tabs are drawn, with the first one shown as selected.
            for (int tabIndex = 0; tabIndex < numTabs; ++tabIndex)
            {
                int tabLeft = x;
                int tabRight = x + tabWidth;
                int tabTop = y;
                int tabBottom = y + tabHeight;
                int templateLeft = tabLeft + templateLeftOffset;
                int templateTop = tabTop + templateTopOffset;
                Rectangle tabRectangle = Rectangle.FromLTRB(tabLeft, tabTop, tabRight, tabBottom);
                bool isSelected = tabIndex == selectedTab;
                if (m_tabImage != null)
                {
                    // The tab image is a strip of states stacked vertically, the unselected one at
                    // the top and the selected one a single image height below it.
                    int offsetY = isSelected ? m_tabImage.SingleImageHeight : 0;
                    // The source height is the tab height, not SingleImageHeight, so the two match
                    // only while the TabImage setter's override of m_tabHeight is in force and the
                    // layout is vertical.
                    Rectangle imageRectangle = Rectangle.FromLTRB(0, offsetY, m_tabImage.Image.Width, offsetY + tabHeight);
                    g.DrawImage(m_tabImage.Image, tabRectangle, imageRectangle, GraphicsUnit.Pixel);
                }
                else
                {
                    CStyle style = isSelected ? m_selectedTabStyle : m_tabStyle;
                    if (style != null)
                        CStyle.DrawStringUsingStyle(g, tabRectangle, "", style);
                }
                // The same container is drawn at each tab's offset, so every tab shows the
                // identical template content.
                if (m_tabTemplateContainer != null)
                    m_tabTemplateContainer.Draw(templateLeft, templateTop, g, scaleFactor);
                if (isHorizontal)
                    x += tabWidth + m_tabPadding;
                else
                    y += tabHeight + m_tabPadding;
            }

            // The settings button sits right after the last tab, one padding past it, and is drawn
            // only when a tab style exists, even if a settings image is set.
            if (m_tabStyle != null)
            {
                int settingsLeft = x;
                int settingsRight = x + m_arrowWidth;
                int settingsTop = y;
                // The button height uses m_tabHeight even in the horizontal layout, where the tabs
                // themselves use the control height.
                int settingsBottom = y + m_tabHeight;
                Rectangle settingsRectangle = Rectangle.FromLTRB(settingsLeft, settingsTop, settingsRight, settingsBottom);
                CStyle.DrawStringUsingStyle(g, settingsRectangle, "", m_tabStyle);
                if (m_settingsImage != null)
                {
                    int bitmapWidth = m_settingsImage.Image.Width;
                    int bitmapHeight = m_settingsImage.SingleImageHeight;
                    // The settings image is centred in the button; an image larger than the button
                    // gets a negative offset and extends past it. For example, a 20 by 24 button
                    // and a 12 by 12 image give offsets of 4 and 6.
                    int imageLeft = settingsRectangle.Left + (settingsRectangle.Width - bitmapWidth) / 2;
                    int imageTop = settingsRectangle.Top + (settingsRectangle.Height - bitmapHeight) / 2;
                    int imageRight = imageLeft + m_settingsImage.Image.Width;
                    int imageBottom = imageTop + m_settingsImage.SingleImageHeight;
                    Rectangle imageRectangle = Rectangle.FromLTRB(imageLeft, imageTop, imageRight, imageBottom);
                    g.DrawImage(m_settingsImage.Image, imageRectangle, 0, 0, imageRectangle.Width, imageRectangle.Height, GraphicsUnit.Pixel);
                }
            }

            // Draw the border around the container
            DrawBorderAroundControl(parentLeft, parentTop, g);
         }

		// CopyToRenderedImage() uses the tab Style and SelectedTabStyle properties to autogenerate
		// the image assigned to the TabImage property.  The two style properties are used for the
		// non-selected and selected state.  Tab widths and heights are determined by m_tabWidth and
		// m_tabHeight.
        public override void CopyToRenderedImage(bool recursive)
        {
            // The tab image is rendered only when none is assigned, so one already set, rendered
            // or hand made, is never replaced; the recursive flag is not used.
            if (m_tabImage == null)
            {
                CRenderedImage image = null;
                CopyToRenderedImage("TabImage", ref image);
                if (image != null)
                {
                    image.RenderImage();
                    // The rendered image is registered with the skin before it is assigned, so the
                    // TabImage setter then resizes the tabs to the rendered size.
                    m_skin.AddImage(image);
                    this.TabImage = image;
                }
            }
        }

		// CopyToRenderedImage() uses the tab Style and SelectedTabStyle properties to autogenerate
		// the image assigned to the TabImage property.  The two style properties are used for the
		// non-selected and selected state.  Tab widths and heights are determined by m_tabWidth and
		// m_tabHeight.  Overloaded version is called by the CRenderedImage which will be generated.
        public override void CopyToRenderedImage(string propertyName, ref CRenderedImage image)
        {
            // Both states are needed to fill the two frames, so nothing is rendered and the ref
            // image stays as it was when either style is missing.
            if (m_tabStyle == null || m_selectedTabStyle == null)
                return;

            bool isHorizontal = Width > Height;
            int tabWidth = isHorizontal ? m_tabWidth : Width;
            int tabHeight = isHorizontal ? Height : m_tabHeight;

            CImageLayer imageLayer;
            CImageLayerRectangleKeyframe rectKeyframe;
            bool noFill;
            CImageLayerRectangleKeyframe rectKeyframeSelected;
            bool noFillSelected;
            int numTabs = 2;

            if (image == null)
            {
                string fileName = "tabbutton_";

                // A filter value outside these four cases leaves the name as just the prefix plus
                // the sizes.
                switch (m_moduleFilter)
                {
                    case SynthModuleFilter.SynthModuleGenerator:
                        fileName += "layerosc";
                        break;
                    case SynthModuleFilter.SynthModuleEffect:
                        fileName += "layerfilter";
                        break;
                    case SynthModuleFilter.SynthModuleLayer:
                        fileName += "layers";
                        break;
                    case SynthModuleFilter.SynthModuleModulationSource:
                        fileName += "layermodsrc";
                        break;
                }

                // Add the dimensions so that views of the same size share one rendered image.
                fileName = fileName + "_" + tabWidth.ToString() + "_" + tabHeight.ToString();

                image = new CRenderedImage(m_skin, fileName, tabWidth, tabHeight, numTabs);
            }

            // When an existing image is passed in, this adds another rectangle layer to it instead
            // of starting a fresh image.
            imageLayer = image.AddLayer("RectangleLayer");

            // Draw the non-selected tab rectangle
            rectKeyframe = imageLayer.AddKeyframe(null, 0) as CImageLayerRectangleKeyframe;
            // When this style bit is set the rectangle gets no stroke brush or line width; the
            // fill brush is assigned either way.
            noFill = (m_tabStyle.Style & 16384) > 0;

            // The colours go through named skin colours keyed by style name, created from the
            // style's current colour when missing, so an existing named colour takes precedence
            // over the style's colour.
            rectKeyframe.FillBrush = new CSolidImageBrush(rectKeyframe, m_skin.GetNamedColorAddIfMissing(m_tabStyle.Name + "FillColor", m_tabStyle.BackColor));
            rectKeyframe.Left = 0;
            rectKeyframe.Top = 0;
            rectKeyframe.Right = tabWidth;
            rectKeyframe.Bottom = tabHeight;
            rectKeyframe.TopLeftRadius = m_tabStyle.TopLeftCornerRadius;
            rectKeyframe.TopRightRadius = m_tabStyle.TopRightCornerRadius;
            rectKeyframe.BottomLeftRadius = m_tabStyle.BottomLeftCornerRadius;
            rectKeyframe.BottomRightRadius = m_tabStyle.BottomRightCornerRadius;

            if (!noFill)
            {
                rectKeyframe.StrokeBrush = new CSolidImageBrush(rectKeyframe, m_skin.GetNamedColorAddIfMissing(m_tabStyle.Name + "FrameColor", m_tabStyle.FrameColor));
                rectKeyframe.LineWidth = m_tabStyle.LineWidth;
            }

            // Draw the selected tab rectangle
            rectKeyframeSelected = imageLayer.AddKeyframe(null, 1) as CImageLayerRectangleKeyframe;
            noFillSelected = (m_selectedTabStyle.Style & 16384) > 0;

            // This fill brush is constructed with the unselected keyframe as its owner, unlike the
            // stroke brush below.
            rectKeyframeSelected.FillBrush = new CSolidImageBrush(rectKeyframe, m_skin.GetNamedColorAddIfMissing(m_selectedTabStyle.Name + "FillColor", m_selectedTabStyle.BackColor));
            rectKeyframeSelected.Left = 0;
            rectKeyframeSelected.Top = 0;
            rectKeyframeSelected.Right = tabWidth;
            rectKeyframeSelected.Bottom = tabHeight;
            rectKeyframeSelected.TopLeftRadius = m_selectedTabStyle.TopLeftCornerRadius;
            rectKeyframeSelected.TopRightRadius = m_selectedTabStyle.TopRightCornerRadius;
            rectKeyframeSelected.BottomLeftRadius = m_selectedTabStyle.BottomLeftCornerRadius;
            rectKeyframeSelected.BottomRightRadius = m_selectedTabStyle.BottomRightCornerRadius;

            if (!noFillSelected)
            {
                rectKeyframeSelected.StrokeBrush = new CSolidImageBrush(rectKeyframeSelected, m_skin.GetNamedColorAddIfMissing(m_selectedTabStyle.Name + "FrameColor", m_selectedTabStyle.FrameColor));
                rectKeyframeSelected.LineWidth = m_selectedTabStyle.LineWidth;
            }
        }

        /// <summary>
        /// Get or set the group of synth modules the tabs switch between
        /// </summary>
        public SynthModuleFilter ModuleFilter
        {
            get { return m_moduleFilter; }
            set { m_moduleFilter = value; }
        }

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
        /// Get or set the id of the template view
        /// </summary>
        [Editor(typeof(CNamedViewPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string TemplateViewId
        {
            set 
            {
                if (m_dialog.Controls.ContainsKey(value))
                    m_templateView = m_dialog.Controls[value];
                else m_templateView = null;
            }
            get 
            {
                if (m_templateView != null)
                    return m_templateView.Id;
                else return "";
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
                if (m_dialog.Controls.ContainsKey(value))
                    m_multiView = m_dialog.Controls[value] as CMultiView;
                else
                    m_multiView = null;
            }
            get 
            {
                if (m_multiView != null)
                    return m_multiView.Id;
                else return "";
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // TabTemplate Property
        ////////////////////////////////////////////////////////////////////////////////////////////////////
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate TabTemplate
        {
            get { return m_tabTemplate; }
            set
            {
                m_tabTemplate = value;
                // A new container is made on every non-null assignment, and clearing the template
                // drops the container so Draw skips the template.
                if (value != null)
                {
                    m_tabTemplateContainer = new CTemplateContainer(m_skin, m_layout, m_dialog, (CView)this);
                    m_tabTemplateContainer.Template = m_tabTemplate;
                    m_tabTemplateContainer.DataChunk = m_tabTemplate.DataChunk;
                }
                else
                {
                    m_tabTemplateContainer = null;
                }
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
        /// The image drawn centered on the settings button after the tabs.
        /// </summary>
        [Editor(typeof(CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage SettingsImage
        {
            get { return m_settingsImage; }
            set
            {
                // Images keep a list of the views referencing them under a role name, so the old
                // image is released before the new one is registered; assigning the same image
                // removes and re-adds it.
                if (m_settingsImage != null)
                    m_settingsImage.RemoveReferencingView(this, "Settings");
                m_settingsImage = value;
                if (m_settingsImage != null)
                    m_settingsImage.AddReferencingView(this, "Settings");
            }
        }

        /// <summary>
        /// The show image of the tab view
        /// </summary>
        [Editor(typeof(CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage ShowImage
        {
            get { return m_showImage; }
            set
            {
                if (m_showImage != null)
                    m_showImage.RemoveReferencingView(this, "Show");
                m_showImage = value;
                if (m_showImage != null)
                    m_showImage.AddReferencingView(this, "Show");
            }
        }

        /// <summary>
        /// Set this image once at design-time to assemble the two widgets (off and on tabs) into one image
        /// and to be overlayed on top of other widgets.
        /// </summary>
        [Editor(typeof(CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage TabImage
        {
            get { return m_tabImage; }
            set
            {
                if (m_tabImage != null)
                    m_tabImage.RemoveReferencingView(this, "Tab");
                m_tabImage = value;
                if (m_tabImage != null)
                {
                    m_tabImage.AddReferencingView(this, "Tab");
                    // Override the tab width/height values if a tab image is assigned.
                    m_tabHeight = m_tabImage.SingleImageHeight;
                    m_tabWidth = m_tabImage.Image.Width;
                }
            }
        }

        /// <summary>
        /// Clone this view
        /// </summary>
        protected override CView CreateClone()
        {
            // Only the base class copy is made here; the tab template container and image
            // references are not set up again for the clone.
            CSynthModulesTabView view = base.CreateClone() as CSynthModulesTabView;
            return view;
        }
    }
}
