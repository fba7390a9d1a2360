/*
 * Three editor controls for a GUI skin: a tab header, a label that shows one of several texts, and
 * an octave dropdown. Each one loads its settings from XML attributes in a constructor and writes
 * the same attributes back in Save. Each copies itself in CreateClone, where styles, colours and
 * images are looked up again through the clone's skin. IsUsingStyle and IsUsingColor report which
 * skin resources the control refers to. Draw paints a GDI+ preview from the current bounds and may
 * also change some fields, such as the tab button width or the label bounds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
	public class CTabHeader : CControl
	{
		/// <summary>
		/// Copies the header's settings onto the base clone. Arrow and button widths go through the
		/// paste scaling, while padding is copied as it stands. Styles, colour and images are
		/// looked up by name in the clone's skin so that they belong to that skin.
		/// </summary>
		protected override CView CreateClone()
		{
			CTabHeader obj = base.CreateClone() as CTabHeader;
			
			obj.ArrowWidth = CSkin.PasteProperties.Scale(ArrowWidth);
			obj.ButtonWidth = CSkin.PasteProperties.Scale(ButtonWidth);
			obj.Padding = Padding;
			obj.NormalStyle = obj.Skin.GetStyle(NormalStyle);
			obj.SelectedStyle = obj.Skin.GetStyle(SelectedStyle);
			obj.MenuBackStyle = obj.Skin.GetStyle(MenuBackStyle);
			obj.MenuItemStyle = obj.Skin.GetStyle(MenuItemStyle);
			obj.MenuSelectedItemStyle = obj.Skin.GetStyle(MenuSelectedItemStyle);
			obj.HighlightColor = obj.Skin.GetNamedColor(HighlightColor);
			obj.LayerIndex = LayerIndex;
			obj.DragImage = obj.Skin.GetImage(DragImage);
			obj.ButtonImage = obj.Skin.GetImage(ButtonImage);

            obj.ViewType = ViewType;

			// The multiview link is copied as an id, not as a reference. The substring swap lets a
			// pasted header point at a matching view. For example, id "Osc1Tabs" with the pair
			// "Osc1"/"Osc2" becomes "Osc2Tabs", and the MultiViewId setter then finds that id in
			// the clone's dialog.
			if (MultiViewControl != null)
			{
                string replacementId = MultiViewControl.Id;
                // The id is rewritten only when both replacement strings are non-empty; otherwise
                // the original id is kept.
                if (CSkin.PasteProperties.ViewIdsToBeReplaced != "" && CSkin.PasteProperties.ViewIdsToReplace != "")
                    replacementId = replacementId.Replace(CSkin.PasteProperties.ViewIdsToBeReplaced, CSkin.PasteProperties.ViewIdsToReplace);

                obj.MultiViewId = replacementId;
			}

			// New CTabButton objects are built so the clone and the source never share button
			// instances; only these four fields carry over.
			foreach (CTabButton tabButton in m_tabButtons)
			{
				CTabButton newTabButton = new CTabButton();
				newTabButton.ModulationSource = tabButton.ModulationSource;
				newTabButton.MultiViewIndex = tabButton.MultiViewIndex;
				newTabButton.Name = tabButton.Name;
				newTabButton.Category = tabButton.Category;
				obj.TabButtons.Add(newTabButton);
			}
			return obj;
		}
		
		public CTabHeader()
		{
			m_nodeName = "CTabHeader";
		}
	
		public CTabHeader(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CTabHeader", parent)
		{
		}

		/// <summary>
		/// Loading reads each attribute only when it is present, so missing ones keep the field
		/// defaults. A non-numeric size makes int.Parse throw, and an unknown viewType name makes
		/// Enum.Parse throw.
		/// </summary>
		public CTabHeader(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			// The link is resolved at once through the dialog's control table. If the target view
			// is not registered yet, the link is left null.
			if (node.Attributes["multiViewId"] != null)
				MultiViewId = node.Attributes["multiViewId"].Value;
			if (node.Attributes["highlightColor"] != null)
				m_highlightColor = m_skin.GetNamedColor(node.Attributes["highlightColor"].Value);
			if (node.Attributes["menuBackStyle"] != null)
				m_menuBackStyle = skin.GetStyle(node.Attributes["menuBackStyle"].Value);
			if (node.Attributes["menuSelectedItemStyle"] != null)
				m_menuSelectedItemStyle = skin.GetStyle(node.Attributes["menuSelectedItemStyle"].Value);
			if (node.Attributes["menuItemStyle"] != null)
				m_menuItemStyle = skin.GetStyle(node.Attributes["menuItemStyle"].Value);
			if (node.Attributes["normalStyle"] != null)
				m_normalStyle = skin.GetStyle(node.Attributes["normalStyle"].Value);
			if (node.Attributes["selectedStyle"] != null)
				m_selectedStyle = skin.GetStyle(node.Attributes["selectedStyle"].Value);
			// Button width, padding and arrow width pass through the skin's scaling on load;
			// layerIndex does not.
			if (node.Attributes["buttonWidth"] != null)
				m_buttonWidth = skin.Scale(int.Parse(node.Attributes["buttonWidth"].Value), true);
			if (node.Attributes["padding"] != null)
				m_padding = skin.Scale(int.Parse(node.Attributes["padding"].Value), true);
			if (node.Attributes["arrowWidth"] != null)
				m_arrowWidth = skin.Scale(int.Parse(node.Attributes["arrowWidth"].Value), true);
			if (node.Attributes["layerIndex"] != null)
				m_layerIndex = int.Parse(node.Attributes["layerIndex"].Value);

            if (node.Attributes["viewType"] != null)
                m_viewType = (TabViewType)Enum.Parse(m_viewType.GetType(), node.Attributes["viewType"].Value);
            
            DragImage = LoadImage(node, "dragImage");
            ButtonImage = LoadImage(node, "buttonImage");

            // Each child of the first child node becomes one CTabButton, in document order.
            XmlNode tabsNode = node.FirstChild;
			if (tabsNode != null)
			{
				XmlNodeList l = tabsNode.ChildNodes;
				for (int i = 0; i < l.Count; i++)
				{
					CTabButton tabButton = new CTabButton(l[i]);
					m_tabButtons.Add(tabButton);
				}
			}
		}

		/// <summary>
		/// Writes the attributes the XML constructor reads. Style and colour names are written only
		/// when set, while the numeric sizes and viewType are always written. The buttons are
		/// nested in a new Tabs element appended to this control's element.
		/// </summary>
		public override System.Xml.XmlElement Save(System.Xml.XmlElement parentElement)
		{
			XmlElement n = base.Save(parentElement);
			if (m_multiViewControl != null)
				n.SetAttribute("multiViewId", m_multiViewControl.Id);
			if (m_menuBackStyle != null)
				n.SetAttribute("menuBackStyle", m_menuBackStyle.Name);
			if (m_menuItemStyle != null)
				n.SetAttribute("menuItemStyle", m_menuItemStyle.Name);
			if (m_menuSelectedItemStyle != null)
				n.SetAttribute("menuSelectedItemStyle", m_menuSelectedItemStyle.Name);
			if (m_selectedStyle != null)
				n.SetAttribute("selectedStyle", m_selectedStyle.Name);
			if (m_normalStyle != null)
				n.SetAttribute("normalStyle", m_normalStyle.Name);
			if (m_highlightColor != null)
				n.SetAttribute("highlightColor", m_highlightColor.Name);

            SaveImage(n, "dragImage", m_dragImage);
            SaveImage(n, "buttonImage", m_btnImage);

            // m_buttonWidth may have been overwritten by Draw from the button image width, so that
            // value is what gets saved.
            n.SetAttribute("buttonWidth", m_buttonWidth.ToString());
			n.SetAttribute("padding", m_padding.ToString());
			n.SetAttribute("arrowWidth", m_arrowWidth.ToString());
			n.SetAttribute("layerIndex", m_layerIndex.ToString());

            n.SetAttribute("viewType", m_viewType.ToString());

            XmlElement tabsNode = parentElement.OwnerDocument.CreateElement("Tabs");
			foreach (CTabButton tabButton in m_tabButtons)
			{
				tabButton.Save(tabsNode);
			}
			n.AppendChild(tabsNode);
			return n;
		}

		//--------------------------------------------------------------------
		//-- public methods and properties
		//--------------------------------------------------------------------

		public int SelectedIndex
		{
			get { return m_selectedIndex; }
			set { m_selectedIndex = value; }
		}

        public TabViewType ViewType
        {
            get { return m_viewType; }
            set { m_viewType = value; }
        }

		public int LayerIndex
		{
			get { return m_layerIndex; }
			set { m_layerIndex = value; }
		}
        
		public int ArrowWidth
		{
			get { return m_arrowWidth; }
			set { m_arrowWidth = value; }
		}

		public int Padding
		{
			get { return m_padding; }
			set { m_padding = value; }
		}

		public int ButtonWidth
		{
			get { return m_buttonWidth; }
			set { m_buttonWidth = value; }
		}

		/// <summary>
		/// Tab view compares this against each button's MultiViewIndex to choose the selected
		/// style.
		/// </summary>
		public int MultiviewIndex
		{
			get { return m_multiviewIndex; }
			set { m_multiviewIndex = value; }
		}

        [Editor(typeof(CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage DragImage
        {
            get { return m_dragImage; }
            // Moves the image's back-reference from the old image to the new one so each CImage
            // knows which views use it under the "dragImage" key.
            set
            {
                if (m_dragImage != null)
                    m_dragImage.RemoveReferencingView(this, "dragImage");
                m_dragImage = value;
                if (m_dragImage != null)
                    m_dragImage.AddReferencingView(this, "dragImage");
            }
        }

        [Editor(typeof(CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage ButtonImage
        {
            get { return m_btnImage; }
            // Same reference bookkeeping as DragImage, registered under the "ButtonImage" key.
            set
            {
                if (m_btnImage != null)
                    m_btnImage.RemoveReferencingView(this, "ButtonImage");
                m_btnImage = value;
                if (m_btnImage != null)
                    m_btnImage.AddReferencingView(this, "ButtonImage");
            }
        }
        
        [Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor HighlightColor
		{
			get { return m_highlightColor; }
			set { m_highlightColor = value; }
		}
        
        [Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle NormalStyle
		{
			get { return m_normalStyle; }
			set { m_normalStyle = value; }
		}
        
        [Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle MenuBackStyle
		{
			get { return m_menuBackStyle; }
			set { m_menuBackStyle = value; }
		}
        
        [Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle MenuItemStyle
		{
			get { return m_menuItemStyle; }
			set { m_menuItemStyle = value; }
		}
        
        [Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle MenuSelectedItemStyle
		{
			get { return m_menuSelectedItemStyle; }
			set { m_menuSelectedItemStyle = value; }
		}
        
        [Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle SelectedStyle
		{
			get { return m_selectedStyle; }
			set { m_selectedStyle = value; }
		}

		public List<CTabButton> TabButtons
		{
			get { return m_tabButtons; }
		}

		[Browsable(false)]
		public CView MultiViewControl
		{
			get { return m_multiViewControl; }
			set { m_multiViewControl = value; }
		}
        
        [Editor(typeof(CMultiviewPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string MultiViewId
		{
			// Returns "" when no view is linked, rather than null.
			get
			{
				if (m_multiViewControl != null)
					return m_multiViewControl.Id;
				else
					return "";
			}
			set
			{
				// Any id that is not in the dialog's controls, including a mistyped one, clears
				// the link.
				if (m_dialog.Controls.ContainsKey(value))
					m_multiViewControl = m_dialog.Controls[value];
				else
					m_multiViewControl = null;
			}
		}
		
		/// <summary>
		/// Only the highlight colour counts; the styles are reported by IsUsingStyle.
		/// </summary>
		public override bool IsUsingColor(CNamedColor color)
		{
			if (m_highlightColor != null && m_highlightColor.Equals(color))
				return true;
			else
				return false;
		}

		/// <summary>
		/// True when the style equals any of the five style fields; null fields are skipped.
		/// </summary>
		public override bool IsUsingStyle(CStyle style)
		{
			// handle special cases for styles
			if (m_selectedStyle != null && m_selectedStyle.Equals(style))
				return true;
			else if (m_normalStyle != null && m_normalStyle.Equals(style))
				return true;
			else if (m_menuBackStyle != null && m_menuBackStyle.Equals(style))
				return true;
			else if (m_menuItemStyle != null && m_menuItemStyle.Equals(style))
				return true;
			else if (m_menuSelectedItemStyle != null && m_menuSelectedItemStyle.Equals(style))
				return true;
			else
				return false;
		}

		public override CView HitTest(int mouseX, int mouseY)
		{
			return base.HitTest(mouseX, mouseY);
		}

		/// <summary>
		/// Paints either a row of tab buttons with scroll arrows or one button per category, then
		/// the control border. The view type decides which.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			int tabLeft = (parentLeft + m_left);
			int tabRight = tabLeft + (m_right - m_left);
			int tabTop = (parentTop + m_top);
			int tabBottom = tabTop + (m_bottom - m_top);

			// A button image with exactly two frames marks the single-button layout, where the
			// image's own width becomes the button width for this and later draws.
			bool singleButtonTab = (m_btnImage != null && m_btnImage.NumberOfImages == 2);

			// Orientation is worked out again on every draw from the current size; a square
			// control counts as vertical.
			m_horizontal = this.Width > this.Height;

			if (singleButtonTab)
				m_buttonWidth = m_btnImage.Image.Width;
			

			// Tab view: lays out buttons left to right, each m_buttonWidth wide with m_padding
			// between them.
			if (m_viewType == TabViewType.eViewTabs)
			{
				// check how many tab buttons will fit into the width of the header
				int numButtinsThatFit = Width / (m_buttonWidth + m_padding);

				int numberOfTabButtons = m_tabButtons.Count;

				int buttonWidth = m_buttonWidth;

				// Example: Width 200, button width 30, padding 2 gives 200 / 32 = 6 buttons that
				// fit. With 8 tabs this is true and only 6 are drawn; the reduced width is (200 -
				// 60 - 2) / 6 - 2 = 21.
				bool scrollingNeedingTabs = numButtinsThatFit < numberOfTabButtons;

				if (scrollingNeedingTabs)
				{
					// if the tab buttons don't all fit, some will need arrows
					buttonWidth = numButtinsThatFit > 0 ? (Width - m_arrowWidth * 2 - m_padding) / numButtinsThatFit - m_padding : 0;
					m_numberOfVisibleButtons = numButtinsThatFit;
				}
				else
				{
					// if they all fit, let them fit!
					m_numberOfVisibleButtons = numberOfTabButtons;
				}

				int left = tabLeft;
				int right = tabLeft + m_buttonWidth;
				int top = tabTop;
				int bottom = tabBottom;

				// m_numberOfVisibleButtons never exceeds the tab count, so indexing m_tabButtons
				// stays in range.
				for (int i = 0; i < m_numberOfVisibleButtons; i++)
				{
					Rectangle r = Rectangle.FromLTRB(left, top, right, bottom);
					CStyle s = m_tabButtons[i].MultiViewIndex == m_multiviewIndex ? m_selectedStyle : m_normalStyle;
					CStyle.DrawStringUsingStyle(g, r, m_tabButtons[i].Name, s);
					left += m_buttonWidth + m_padding;
					right += m_buttonWidth + m_padding;
				}

                // The two arrow boxes follow straight after the last drawn button, each arrowWidth
                // wide and separated by padding. They are drawn whether or not scrolling is
                // needed.
                Rectangle leftArrowRect = Rectangle.FromLTRB(left, top, left + m_arrowWidth, bottom);
                Rectangle rightArrowRect = Rectangle.FromLTRB(left + m_arrowWidth + m_padding, top, left + m_arrowWidth + m_arrowWidth + m_padding, bottom);
                CStyle.DrawStringUsingStyle(g, leftArrowRect, "<", m_normalStyle);
				CStyle.DrawStringUsingStyle(g, rightArrowRect, ">", m_normalStyle);
			}
			else
			{
				// Category view: one button per run of same-category tabs, with the selected tab
				// chosen by m_selectedIndex in m_tabButtons.
				List<string> tabCategories = GetTabCategories();

				int numberOfTabButtons = tabCategories.Count;

				int selectedIndex = m_selectedIndex;
				
				CTabButton selectedTab = m_tabButtons.Count > 0 ? m_tabButtons[m_selectedIndex] : null;

				if (m_horizontal)
				{
					// Example without the single-button image: Width 200, 3 categories, padding 2
					// gives (200 - 2 * 2) / 3 = 65 pixels per button. With no categories the width
					// is 0.
					int buttonWidth = singleButtonTab ? m_buttonWidth : (numberOfTabButtons > 0 ? (Width - (numberOfTabButtons - 1) * m_padding) / numberOfTabButtons : 0);
					int left = tabLeft;
					int right = left + buttonWidth;
					int top = tabTop;
					int bottom = tabBottom;

					for (int i = 0; i < numberOfTabButtons; i++)
					{
						// A category is selected when it equals the selected tab's category. The
						// fallback of the first category applies only when there are no tab
						// buttons.
						bool selected = selectedTab != null ? selectedTab.Category == tabCategories[i] : i == 0;
						CStyle s = selected ? m_selectedStyle : m_normalStyle;
						Rectangle r = Rectangle.FromLTRB(left, top, right, bottom);

						// The selected category shows the selected tab's name, with the drag image
						// on the left, vertically centred.
						if (selected && selectedTab != null && m_dragImage != null)
						{
							// Example: row height 24 and drag frame height 16 give an offset of
							// (24 - 16) / 2 = 4 from the top.
							int dragBoxTop = r.Top + (r.Height - m_dragImage.SingleImageHeight) / 2;
							int dragBoxLeft = r.Left + s.TopLeftCornerRadius + s.LineWidth;
							// Text starts one pixel after the drag image, measured from a left
							// edge already inset by the style's corner radius and line width.
							int textLeft = dragBoxLeft + m_dragImage.Image.Width + 1;
							int textRight = r.Right - s.TopRightCornerRadius;

							Rectangle srcRect = Rectangle.FromLTRB(0, 0, m_dragImage.Image.Width, m_dragImage.SingleImageHeight);
							Rectangle dstRect = Rectangle.FromLTRB(r.Left, dragBoxTop, r.Left + m_dragImage.Image.Width, dragBoxTop + m_dragImage.SingleImageHeight);
							Rectangle textRect = Rectangle.FromLTRB(textLeft, r.Top, textRight, r.Bottom);

							string buttonText = selectedTab.Name;

							if (m_btnImage != null)
							{
								int btnTop = r.Top;
								int btnLeft = r.Left + s.TopLeftCornerRadius + s.LineWidth;
								// The source rectangle takes the second frame of the button image,
								// from SingleImageHeight to twice that.
								Rectangle srcRect2 = Rectangle.FromLTRB(0, m_btnImage.SingleImageHeight, m_btnImage.Image.Width, m_btnImage.SingleImageHeight * 2);
								Rectangle dstRect2 = Rectangle.FromLTRB(r.Left, dragBoxTop, r.Left + m_btnImage.Image.Width, dragBoxTop + m_btnImage.SingleImageHeight);
								g.DrawImage(m_btnImage.Image, dstRect2, srcRect2, GraphicsUnit.Pixel);

								CStyle.DrawStringUsingStyle(g, textRect, buttonText, s, 1, true);
							}
							else
							{
								// Drawing an empty string paints only the style's background and
								// frame before the text goes on top.
								CStyle.DrawStringUsingStyle(g, r, "", s);
								CStyle.DrawStringUsingStyle(g, textRect, buttonText, s, 1, true);
							}

							// The drag image is drawn last so it sits over the button background.
							g.DrawImage(m_dragImage.Image, dstRect, srcRect, GraphicsUnit.Pixel);
						}
						else
							GUIHelpers.DrawButton(g, r, tabCategories[i], selectedTab.Name, m_normalStyle, m_selectedStyle, m_btnImage, selected);						


						left += buttonWidth + m_padding;
						right = left + buttonWidth;
					}
				}
				else
				{
					// Vertical layout splits the height the same way the horizontal layout splits
					// the width, stacking buttons downwards.
					int buttonHeight = numberOfTabButtons > 0 ? (Height - (numberOfTabButtons - 1) * m_padding) / numberOfTabButtons : 0;
					int left = tabLeft;
					int right = tabRight;
					int top = tabTop;
					int bottom = top + buttonHeight;

					for (int i = 0; i < numberOfTabButtons; i++)
					{
						bool selected = selectedTab != null ? selectedTab.Category == tabCategories[i] : i == 0;
						CStyle s = selected ? m_selectedStyle : m_normalStyle;
						Rectangle r = Rectangle.FromLTRB(left, top, right, bottom);


						if (selected && selectedTab != null && m_dragImage != null)
						{
							int dragBoxTop = r.Top + (r.Height - m_dragImage.SingleImageHeight) / 2;
							int dragBoxLeft = r.Left + s.TopLeftCornerRadius + s.LineWidth;
							int textLeft = dragBoxLeft + m_dragImage.Image.Width + 1;
							int textRight = r.Right - s.TopRightCornerRadius;

							Rectangle srcRect = Rectangle.FromLTRB(0, 0, m_dragImage.Image.Width, m_dragImage.SingleImageHeight);
							Rectangle dstRect = Rectangle.FromLTRB(r.Left, dragBoxTop, r.Left + m_dragImage.Image.Width, dragBoxTop + m_dragImage.SingleImageHeight);
							Rectangle textRect = Rectangle.FromLTRB(textLeft, r.Top, textRight, r.Bottom);

							string buttonText = selectedTab.Name;
							CStyle.DrawStringUsingStyle(g, r, "", s);
							CStyle.DrawStringUsingStyle(g, textRect, buttonText, s, 1, true);
							g.DrawImage(m_dragImage.Image, dstRect, srcRect, GraphicsUnit.Pixel);                            
						}

						else
							CStyle.DrawStringUsingStyle(g, r, tabCategories[i], s);


						top += buttonHeight + m_padding;
						bottom = top + buttonHeight;
					}
				}
			}

			base.DrawBorderAroundControl(parentLeft, parentTop, g);
		}


        /// <summary>
        /// Builds the category list by collapsing adjacent runs only. Categories A, A, B, A give A,
        /// B, A, so a category that comes back later gets a second button. Leading buttons with an
        /// empty category add no entry, because the previous value starts as "".
        /// </summary>
        private List<string> GetTabCategories()
        {
            List<string> cats = new List<string>();
            string prevCategory = "";
            foreach (CTabButton button in m_tabButtons)
            {
                if (button.Category != prevCategory)
                    cats.Add(button.Category);
                prevCategory = button.Category;
            }
            return cats;
        }

		private CStyle m_normalStyle;
		private CStyle m_selectedStyle;
		private CStyle m_menuBackStyle;
		private CStyle m_menuItemStyle;
		private CStyle m_menuSelectedItemStyle;
		private CNamedColor m_highlightColor;
		private CImage m_dragImage;
		private CImage m_btnImage;

		/// <summary>
		/// Resolved from the multiViewId attribute or the MultiViewId property; null when no
		/// matching control exists.
		/// </summary>
		private CView m_multiViewControl = null;

		private List<CTabButton> m_tabButtons = new List<CTabButton>();
		
		private int m_layerIndex = 0;
		/// <summary>
		/// Defaults apply only when the XML omits the attribute; loaded sizes are in the skin's
		/// scaled units.
		/// </summary>
		private int m_buttonWidth = 30;
		private int m_padding = 2;
		private int m_arrowWidth = 30;
		/// <summary>
		/// Written by Draw in tab view as the number of buttons actually painted.
		/// </summary>
		private int m_numberOfVisibleButtons = 0;
		/// <summary>
		/// Index into m_tabButtons, not into the category list.
		/// </summary>
		private int m_selectedIndex = 0;

		private int m_multiviewIndex = 0;

		private bool m_horizontal = true;

		private TabViewType m_viewType = TabViewType.eViewTabs;
    }


	public class CMultiLabel : CControl
	{

		/// <summary>
		/// Each entry is one text state, edited through the designer's string collection editor.
		/// </summary>
		[System.ComponentModel.Category("CMultiLabel")]
		[System.ComponentModel.Editor("System.Windows.Forms.Design.StringCollectionEditor,System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		public List<string> Texts
		{
			get { return m_texts; }
		}
		[Category("CMultiLabel")]
		[Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			// Assigning a non-null style also copies its alignments, overwriting any alignment set
			// earlier. A null style leaves the alignments as they were.
			set
			{
				m_textStyle = value;
				if (m_textStyle != null)
				{
					m_horizontalAlignment = m_textStyle.HorizontalAlignment;
					m_verticalAlignment = m_textStyle.VerticalAlignment;
				}
			}
		}
		[Category("CMultiLabel")]
		public eHorizontalTextAlignment HorizontalAlignment
		{
			get { return m_horizontalAlignment; }
			set { m_horizontalAlignment = value; }
		}
		[Category("CMultiLabel")]
		public eVerticalTextAlignment VerticalAlignment
		{
			get { return m_verticalAlignment; }
			set { m_verticalAlignment = value; }
		}

		public override bool IsUsingStyle(CStyle style)
		{
			// handle special cases for styles
			if (m_textStyle != null && m_textStyle.Equals(style))
				return true;
			else
				return false;
		}

		protected eHorizontalTextAlignment m_horizontalAlignment = eHorizontalTextAlignment.kCenterText;
		protected eVerticalTextAlignment m_verticalAlignment = eVerticalTextAlignment.kCenterTextVertical;
		protected CStyle m_textStyle = null;
		protected List<string> m_texts = new List<string>();

		public CMultiLabel()
		{
			m_nodeName = "CMultiLabel";
		}

		public CMultiLabel(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CMultiLabel", parent)
		{
		}

		public CMultiLabel(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			// The style is assigned before the alignment attributes are read, so explicit
			// alignment attributes override the ones the style supplies.
			if (node.Attributes["texts"] != null)
				SplitStringToList(node.Attributes["texts"].Value);
			if (node.Attributes["textStyle"] != null)
				TextStyle = Skin.GetStyle(node.Attributes["textStyle"].Value);
			if (node.Attributes["horizontalAlignment"] != null)
				m_horizontalAlignment = (eHorizontalTextAlignment)Enum.Parse(m_horizontalAlignment.GetType(), node.Attributes["horizontalAlignment"].Value);
			if (node.Attributes["verticalAlignment"] != null)
				m_verticalAlignment = (eVerticalTextAlignment)Enum.Parse(m_verticalAlignment.GetType(), node.Attributes["verticalAlignment"].Value);
		}

		public override System.Xml.XmlElement Save(System.Xml.XmlElement parentElement)
		{
			XmlElement n = base.Save(parentElement);
			// Alignments are written only together with a style, so without a style they return to
			// their defaults on reload.
			if (m_texts.Count > 0)
				n.SetAttribute("texts", JoinListToString());
			if (m_textStyle != null)
			{
				n.SetAttribute("textStyle", m_textStyle.Name);
				n.SetAttribute("horizontalAlignment", m_horizontalAlignment.ToString());
				n.SetAttribute("verticalAlignment", m_verticalAlignment.ToString());
			}
			return n;
		}
		/// <summary>
		/// Texts are copied one by one into the clone's own list. The alignments are set after
		/// TextStyle, because assigning the style resets them from the style's values.
		/// </summary>
		protected override CView CreateClone()
		{
			CMultiLabel obj = base.CreateClone() as CMultiLabel;
			
			foreach(string text in m_texts)
			{
				obj.Texts.Add(text);
			}
			
			obj.TextStyle = obj.Skin.GetStyle(m_textStyle);
			obj.HorizontalAlignment = HorizontalAlignment;
			obj.VerticalAlignment = VerticalAlignment;
			return obj;
		}
		protected override int GetNumberOfRenderedImages()
		{
			return m_texts.Count;
		}
		/// <summary>
		/// Stacks each text in its own horizontal strip of the output image. Example: Height 20 and
		/// scale 2 put the texts at y = 0, 40, 80.
		/// </summary>
		protected override void RenderImageFile(Graphics g, int scaleFactor)
		{
			if (RenderToImage && RenderedImageName != "")
			{
				int top = 0;
				for (int i = 0; i < m_texts.Count; i++)
				{
					CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, top, Width * scaleFactor, top + Height * scaleFactor), m_texts[i], m_textStyle, scaleFactor);
					top += Height * scaleFactor;
				}
			}
		}
		/// <summary>
		/// Before painting, widens or heightens the control's bounds so the measured size of every
		/// text fits, then draws the text at the parameter's default index.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			if (m_texts.Count > 0 && m_textStyle != null)
			{
				foreach (string text in m_texts)
				{
					int widthDif = 0;
					SizeF ss = CStyle.MeasureString(g, text, m_textStyle);

					// Measured sizes are rounded to the nearest pixel by adding 0.5 before
					// conversion.
					int height = Convert.ToInt32(ss.Height + 0.5f);
					int width = Convert.ToInt32(ss.Width + 0.5f);

					if (height > Height)
					{
						// Extra height is added at the bottom only, so the top edge stays fixed.
						Bottom += height - Height;
					}
					if (width > Width)
					{
						widthDif = (width - Width);
						// Extra width is spread according to alignment. Example: text 120 wide in
						// a 100 wide control grows 10 on each side when centred, 20 to the right
						// when left-aligned and 20 to the left when right-aligned.
						switch (m_horizontalAlignment)
						{
							case eHorizontalTextAlignment.kCenterText:
								m_left -= widthDif / 2;
								m_right += widthDif / 2;
								break;
							case eHorizontalTextAlignment.kLeftText:
								m_right += widthDif;
								break;
							case eHorizontalTextAlignment.kRightText:
								m_left -= widthDif;
								break;
						}
					}
				}
			}

			// Set the text to be displayed
			// We select the text that is selected by the default
			string displayText = Parameter != null && m_texts.Count > 0 && m_texts.Count > Parameter.DefaultValue ? m_texts[m_parameter.DefaultValue] : "";
			
			// draw the border & background image
			base.Draw(parentLeft, parentTop, g, scaleFactor);

			// draw the text with the margins
			Rectangle control = Rectangle.FromLTRB((parentLeft + m_left) * scaleFactor, (parentTop + m_top) * scaleFactor, (parentLeft + m_right) * scaleFactor, (parentTop + m_bottom) * scaleFactor);

			// The margin is scaled together with the rectangle so the inset keeps its proportion
			// at any render scale.
			int margin = m_margin * scaleFactor;
			Rectangle inner = Rectangle.FromLTRB(control.Left + margin, control.Top + margin, control.Right - margin, control.Bottom - margin);

			CStyle.DrawStringUsingStyle(g, inner, displayText, null, m_textStyle, scaleFactor, false, m_horizontalAlignment, m_verticalAlignment);

			// The border is drawn only when the skin's border flag is on.
			if (m_skin.DrawBorderAroundControls)
				DrawBorderAroundControl(parentLeft, parentTop, g);
		}

		//--------------------------------------------------------------------
		//-- protected methods
		//--------------------------------------------------------------------

		protected void SplitStringToList(string values)
		{
			// Entries are appended to any texts already in the list; the list is not cleared
			// first.
			string[] items = values.Split('%');
			for (int i = 0; i < items.Length; i++)
			{
				m_texts.Add(items[i]);
			}
		}

		/// <summary>
		/// Joins with the same '%' separator SplitStringToList uses, so a text that itself contains
		/// '%' comes back as more than one entry on reload.
		/// </summary>
		protected string JoinListToString()
		{
			string[] items = m_texts.ToArray();
			return string.Join("%", items);
		}
    }


	public class COctaveDropdown : CControl
	{
		private CStyle m_textStyle;

		[System.ComponentModel.Category("COctaveDropdown")]
		[Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			set { m_textStyle = value; }
		}

		public override bool IsUsingStyle(CStyle style)
		{
			// handle special cases for styles
			if (m_textStyle != null && m_textStyle.Equals(style))
				return true;
			else
				return false;
		}
		
		/// <summary>
		/// Name of the value list looked up in the parameter metadata for the octave texts and
		/// frame indices.
		/// </summary>
		private string m_listName = "OscPitchOctaves";

		public COctaveDropdown(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "COctaveDropdown", parent)
		{
			m_objectiveCClassType = "UIOctaveDropdown";
		}

		/// <summary>
		/// The text style is read from the "class" attribute. The size is adjusted from the
		/// background image after the base class has loaded the image.
		/// </summary>
		public COctaveDropdown(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			if (node.Attributes["class"] != null) m_textStyle = m_skin.GetStyle(node.Attributes["class"].Value);
			m_objectiveCClassType = "UIOctaveDropdown";
			

			// Need to adjust sizes based on image
			FixSizeFromBackgroundImage();
		}

		public override XmlElement Save(XmlElement parentElement)
		{
			// m_style is reset before the base writes it, which also clears the 2048 bit that Draw
			// sets.
			m_style = 512;

			XmlElement n = base.Save(parentElement);
			if (m_textStyle != null) 
				n.SetAttribute("class", m_textStyle.Name);
			
			return n;
		}

		protected override string GetObjectiveCInitParameters()
		{
			return base.GetObjectiveCInitParameters() + " BackgroundStyle:" + GetObjectiveCStyleCode(m_textStyle);
		}

		/// <summary>
		/// With the 2048 bit set, the background is treated as a strip of frames, and the frame for
		/// the default value is copied with BitBlt.
		/// </summary>
		public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
		{
			if ((m_style & 2048) > 0)
			{
				int defaultValueIndex = 0;
				CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
				// An explicit default string is looked up by its position in the value list;
				// otherwise the parameter's numeric default is used.
				if (m_defaultValue != "") defaultValueIndex = list.IndexOf(m_defaultValue);
				else if (m_parameter != null) defaultValueIndex = m_parameter.DefaultValue;
				// Example: a control 24 high with default index 3 reads its frame from y = 72 in
				// the bitmap.
				m_backOffset.Y = defaultValueIndex * (m_bottom - m_top);
			}
			else
			{
				m_backOffset.Y = 0;
			}

			if (m_backgroundImage != null)
			{
				int left = parentLeft + m_left;
				int width = m_right - m_left;
				int top = parentTop + m_top;
				int height = m_bottom - m_top;
				int srcX = m_backOffset.X;
				int srcY = m_backOffset.Y;
				// The previously selected bitmap is put back into the compatible DC after the
				// copy.
				IntPtr hPlacard = CWin32Helpers.SelectObject(hCompatibleDC, m_backgroundImage.HBitmap);
				CWin32Helpers.BitBlt(hDC, left, top, width, height, hCompatibleDC, srcX, srcY, CWin32Helpers.TernaryRasterOperations.SRCCOPY);
				CWin32Helpers.SelectObject(hCompatibleDC, hPlacard);
			}
		}

		/// <summary>
		/// One rendered image per octave value when a parameter and the list exist, otherwise one.
		/// </summary>
		protected override int GetNumberOfRenderedImages()
		{
			if (Parameter != null)
			{
				// Get data from layout
				CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
				if (list != null)
					return list.Values.Count;
			}
			return 1;
		}

		/// <summary>
		/// Renders every list value into its own strip of Height pixels, scaled. The background is
		/// drawn behind a value only when the image is exactly one control high, a single frame.
		/// </summary>
		protected override void RenderImageFile(Graphics g, int scaleFactor)
		{
			if (m_parameter != null && m_textStyle != null)
			{
				// Get data from layout
				CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
				for (int i = 0; i < list.Values.Count; i++)
				{
					string text = list.Values[i].Text;
					string alternateText = list.Values[i].ShortText;
					int offset = i * Height;

					// Draw the background if it matches the control height
					if (m_backgroundImage != null && m_backgroundImage.Image.Height == Height)
					{
						g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB(0, offset * scaleFactor, Width * scaleFactor, (offset + Height) * scaleFactor), m_backOffset.X, m_backOffset.Y, Width, Height, GraphicsUnit.Pixel);
					}
					CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, offset * scaleFactor, Width * scaleFactor, (offset + Height) * scaleFactor), text, alternateText, m_textStyle, scaleFactor, false);
				}
			}
		}

		protected override CView CreateClone()
		{
			COctaveDropdown obj = base.CreateClone() as COctaveDropdown;
			obj.TextStyle = obj.Skin.GetStyle(m_textStyle);
			return obj;
		}

		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// A background with more than one frame sets the 2048 bit, which makes DrawBackground
			// choose a frame and skips the text drawing below.
			if (m_backgroundImage != null && m_backgroundImage.NumberOfImages > 1)
				m_style |= 2048;

			m_backOffset.Y = 0;

			base.Draw(parentLeft, parentTop, g, scaleFactor);

			// Only single-frame backgrounds get drawn text, taken from the list entry at
			// defaultInt.
			if ((m_style & 2048) == 0)
			{
				int defaultInt = 3;
				string text = "";
				string alternateText = "";
				if (m_parameter != null)
				{
					CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
					text = list.Values[defaultInt].Text;
					alternateText = list.Values[defaultInt].ShortText;
				}

				// While the skin is rendering and this control renders to an image, the text is
				// blanked so the live preview shows no text.
				if (m_skin.IsRendering && m_renderToImage)
				{
					text = "";
					alternateText = "";
				}

				int margin = m_margin;
				Rectangle control = Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom);
				Rectangle inner = Rectangle.FromLTRB(control.Left + margin, control.Top + margin, control.Right - margin, control.Bottom - margin);

				CStyle.DrawStringUsingStyle(g, inner, text, alternateText, m_textStyle);
			}
			
			DrawBorderAroundControl(parentLeft, parentTop, g);
		}
	}
}
