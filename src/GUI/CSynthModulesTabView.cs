/*
 * Two editor controls that draw a preview of a synth tab strip and read and write their settings
 * as XML attributes. Each XML constructor reads its attributes through the same properties that
 * the designer uses, and Save writes them back under the same names. CSynthModulesTabView draws
 * two tabs and then a header bar with right-aligned icons. It can also build a two-frame tab image
 * from its normal and selected styles. CModulationSourcesTabView draws five text tabs and a "+"
 * cell. Image properties tell each image which view uses it and under which role, so only one role
 * entry per property is registered at a time.
 */
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;
using System.Collections.Generic;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Draws a fixed two-tab preview, with the first tab selected. Each tab is drawn from a tab
	/// image, or from a style when there is no tab image, and an optional template is drawn inside
	/// it.
	/// </summary>
	public class CSynthModulesTabView : CControlGroup
	{
		private CMultiView        m_multiView = null;
		/// <summary>
		/// Holds the id as given, even if no control had it yet, so the MultiViewId getter can
		/// resolve it later.
		/// </summary>
		private string            m_multiViewId = null;
		/// <summary>
		/// This is the control found in the dialog under TemplateViewId. It stays null when the id
		/// is unknown.
		/// </summary>
		private CView             m_templateView = null;
		private CTemplate         m_tabTemplate = null;
		/// <summary>
		/// Built again on each non-null TabTemplate assignment. Draw uses it both to size the
		/// template and to draw it in every tab.
		/// </summary>
		private CTemplateContainer m_tabTemplateContainer = null;

        private CStyle            m_selectedTabStyle = null;
		private CStyle            m_tabStyle = null;
		private CImage            m_settingsImage = null;
		private CImage            m_showImage = null;
        private CImage            m_addImage = null;
        private CImage            m_deleteImage = null;
        private CImage            m_prevImage = null;
        private CImage            m_nextImage = null;
        private CImage            m_tabImage = null;


		[Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage SettingsImage
		{
			get { return m_settingsImage; }
			set 
			{
                // The old image drops this view's "Settings" reference before the new one is
                // registered. Assigning the same image again therefore removes the entry and adds
                // it back, and assigning null just removes it.
                if (m_settingsImage != null)
                {
                    m_settingsImage.RemoveReferencingView(this, "Settings" );
                }
                m_settingsImage = value;
                if (m_settingsImage != null)
                {
                    m_settingsImage.AddReferencingView(this, "Settings");
                }
			}
		}

		[Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage ShowImage
		{
			get { return m_showImage; }
			set 
			{
                if (m_showImage != null)
                {
                    m_showImage.RemoveReferencingView(this, "Show");
                }
                m_showImage = value;
                if (m_showImage != null)
                {
                    m_showImage.AddReferencingView(this, "Show");
                }
			}
		}

        [Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage AddImage
        {
            get { return m_addImage; }
            set
            {
                if (m_addImage != null)
                {
                    m_addImage.RemoveReferencingView(this, "Add");
                }
                m_addImage = value;
                if (m_addImage != null)
                {
                    m_addImage.AddReferencingView(this, "Add");
                }
            }
        }


        [Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage DeleteImage
        {
            get { return m_deleteImage; }
            set
            {
                if (m_deleteImage != null)
                {
                    m_deleteImage.RemoveReferencingView(this, "Delete");
                }
                m_deleteImage = value;
                if (m_deleteImage != null)
                {
                    m_deleteImage.AddReferencingView(this, "Delete");
                }
            }
        }


        [Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage PrevImage
        {
            get { return m_prevImage; }
            set
            {
                if (m_prevImage != null)
                {
                    m_prevImage.RemoveReferencingView(this, "Prev");
                }
                m_prevImage = value;
                if (m_prevImage != null)
                {
                    m_prevImage.AddReferencingView(this, "Prev");
                }
            }
        }


        [Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage NextImage
        {
            get { return m_nextImage; }
            set
            {
                if (m_nextImage != null)
                {
                    m_nextImage.RemoveReferencingView(this, "Next");
                }
                m_nextImage = value;
                if (m_nextImage != null)
                {
                    m_nextImage.AddReferencingView(this, "Next");
                }
            }
        }


        [Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage TabImage
        {
            get { return m_tabImage; }
            set
            {
                if (m_tabImage != null)
                {
                    m_tabImage.RemoveReferencingView(this, "Tab");
                }
                m_tabImage = value;
                if (m_tabImage != null)
                {
                    // A tab image also sets the tab size. The height is one frame, not the whole
                    // image, because Draw picks the normal or selected frame by offsetting the
                    // source rectangle by SingleImageHeight.
                    m_tabImage.AddReferencingView(this, "Tab");
                    m_tabHeight = m_tabImage.SingleImageHeight;
                    m_tabWidth = m_tabImage.Image.Width;
                }
            }
        }

        /// <summary>
        /// Chooses the name stem of the rendered tab image in CopyToRenderedImage. It is always
        /// written by Save.
        /// </summary>
        private SynthModuleFilter m_moduleFilter = SynthModuleFilter.SynthModuleGenerator;
        public SynthModuleFilter ModuleFilter
		{
            get { return m_moduleFilter;  }
            set { m_moduleFilter = value;  }
		}


		[Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle TabStyle
		{
			get { return m_tabStyle;  }
            set { m_tabStyle = value;  }
		}


		[Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle SelectedTabStyle
		{
            get { return m_selectedTabStyle; }
            set { m_selectedTabStyle = value; }
		}



		[Editor(typeof(CNamedViewPropertyEditor), typeof(UITypeEditor))]
		public string TemplateViewId
		{
			get
			{
				if (m_templateView != null)
				{
					return m_templateView.Id;
				}
				else
				{
					// An empty string, not null, means no template view. Save checks the field
					// instead and omits the attribute.
					return "";
				}
			}

			set
			{
				// The view is looked up once, at assignment time. An id that is not yet among the
				// dialog's controls leaves no template view, and the id is not kept.
				if (m_dialog.Controls.ContainsKey(value))
				{
					m_templateView = m_dialog.Controls[value];
				}
				else
				{
					m_templateView = null;
				}
			}
		}

		[Editor(typeof(CNamedViewPropertyEditor), typeof(UITypeEditor))]
		public string MultiViewId
		{
			get
			{
				// The id is kept and resolved when first needed, so a multi view that appears
				// later in the XML is still found.
				if (m_multiView == null && !string.IsNullOrEmpty(m_multiViewId) && m_dialog.Controls.ContainsKey(m_multiViewId))
				{
					m_multiView = m_dialog.Controls[m_multiViewId] as CMultiView;
				}
				if (m_multiView != null)
				{
					return m_multiView.Id;
				}
				else
				{
					return "";
				}
			}

			set
			{
				// The id is stored before the lookup. A failed lookup, or a control that is not a
				// CMultiView, leaves the getter to try again on its next call.
				m_multiViewId = value;
				if (m_dialog.Controls.ContainsKey(value))
				{
					m_multiView = m_dialog.Controls[value] as CMultiView;
				}
				else
				{
					m_multiView = null;
				}
			}
		}


		[Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate TabTemplate
		{
			get { return m_tabTemplate; }
			set 
			{
				m_tabTemplate = value;
				// Assigning a new template replaces the container, so nothing from the old
				// template's container carries over. A null template turns off template sizing and
				// drawing in Draw.
				if( value != null )
				{
					m_tabTemplateContainer = new CTemplateContainer( m_skin, m_layout, m_dialog, this );
					m_tabTemplateContainer.Template = m_tabTemplate;
					// The container gets the template's data chunk directly from the template, not
					// from any earlier container.
					m_tabTemplateContainer.DataChunk = m_tabTemplate.DataChunk;
				}
				else
				{
					m_tabTemplateContainer = null;
				}
			}
		}
		private int m_tabPadding = 2;
		public int TabPadding
		{
			get { return m_tabPadding; }
			set { m_tabPadding = value; }
		}

		private int m_tabWidth = 36;
		public int TabWidth
		{
			get { return m_tabWidth; }
			set { m_tabWidth = value; }
		}

		private int m_tabHeight = 24;
		public int TabHeight
		{
			get { return m_tabHeight; }
			set { m_tabHeight = value; }
		}


        private int m_arrowWidth = 20;
        public int ArrowWidth
		{
            get { return m_arrowWidth; }
            set { m_arrowWidth = value; }
		}


        private int m_arrowHeight = 20;
        public int ArrowHeight
        {
            get { return m_arrowHeight; }
            set { m_arrowHeight = value; }
        }



		
		/// <summary>
		/// Sets only the node name. The skin, layout and dialog are left to the base class, so
		/// properties that use m_dialog must not be set through this instance before those exist.
		/// </summary>
		public CSynthModulesTabView()
		{
            m_nodeName = "CSynthModulesTabView";
		}


        public CSynthModulesTabView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CSynthModulesTabView", parent )
		{
		}



        public CSynthModulesTabView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			// Attributes are optional. Each missing attribute keeps the field's default, for
			// example 36×24 tabs with 2 pixels of padding.
			if (node.Attributes["templateViewId"] != null)
			{
				TemplateViewId = node.Attributes["templateViewId"].Value;
			}

			if (node.Attributes["multiViewId"] != null)
			{
				// This may run before the target multi view has been read from the XML. The stored
				// id lets a later MultiViewId get find it.
				MultiViewId = node.Attributes["multiViewId"].Value;
			}

			if (node.Attributes["selectedTabStyle"] != null)
			{
                m_selectedTabStyle = skin.GetStyle(node.Attributes["selectedTabStyle"].Value);
			}

			if (node.Attributes["tabStyle"] != null)
			{
                m_tabStyle = skin.GetStyle(node.Attributes["tabStyle"].Value);
			}

			if (node.Attributes["tabWidth"] != null)
			{
                // int.Parse throws on text that is not numeric. The parsed number is passed
                // through skin.Scale, so the field holds scaled pixels.
                m_tabWidth = skin.Scale( int.Parse(node.Attributes["tabWidth"].Value), true);
			}

			if (node.Attributes["tabHeight"] != null)
			{
                m_tabHeight = skin.Scale( int.Parse(node.Attributes["tabHeight"].Value), true);
			}

			if (node.Attributes["tabPadding"] != null)
			{
                m_tabPadding = skin.Scale( int.Parse(node.Attributes["tabPadding"].Value), true);
			}

			if (node.Attributes["arrowWidth"] != null)
			{
				m_arrowWidth = skin.Scale(int.Parse(node.Attributes["arrowWidth"].Value), true);
			}

			if (node.Attributes["arrowHeight"] != null)
			{
				m_arrowHeight = skin.Scale(int.Parse(node.Attributes["arrowHeight"].Value), true);
			}


            if( node.Attributes[ "moduleFilter" ] != null )
            {
                SynthModuleFilter msf;
                // If the text names no member, TryParse still sets msf, to the enum's zero value,
                // and that value replaces the default filter.
                System.Enum.TryParse<SynthModuleFilter>(node.Attributes[ "moduleFilter" ].Value, out msf );
                m_moduleFilter = msf;
			}
			

			// LoadImage is called for each role even when the attribute is missing. The results go
			// through the setters so that reference registration happens.
			SettingsImage = LoadImage(node, "settingsImage");
			ShowImage = LoadImage(node, "showImage");
			// TabImage is loaded after tabWidth and tabHeight are parsed, so an image's size
			// overrides those attributes.
			TabImage = LoadImage(node, "tabImage");
            AddImage = LoadImage(node, "addImage");
            DeleteImage = LoadImage(node, "deleteImage");
            PrevImage = LoadImage(node, "prevImage");
            NextImage = LoadImage(node, "nextImage");
            TabTemplate = LoadTemplate(node, "tabTemplate");

        }


        public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement nodeElement = base.Save(parentElement);
			if (m_templateView != null)
			{
				nodeElement.SetAttribute("templateViewId", m_templateView.Id);
			}
			
			// The getter is used here, not the stored id, so an id that still resolves to no multi
			// view is left out of the XML.
			if (MultiViewId != "")
			{
				nodeElement.SetAttribute("multiViewId", MultiViewId);
			}

			if (m_selectedTabStyle != null)
			{
                nodeElement.SetAttribute("selectedTabStyle", m_selectedTabStyle.Name);
			}

			if (m_tabStyle != null)
			{
                nodeElement.SetAttribute("tabStyle", m_tabStyle.Name);
			}

            nodeElement.SetAttribute("moduleFilter", m_moduleFilter.ToString());
            
            // The sizes are written as they are held, which is the scaled values, and they are
            // written even when they equal the defaults.
            nodeElement.SetAttribute("tabWidth", m_tabWidth.ToString());
			nodeElement.SetAttribute("tabHeight", m_tabHeight.ToString());
			nodeElement.SetAttribute("tabPadding", m_tabPadding.ToString());

            nodeElement.SetAttribute("arrowWidth", m_arrowWidth.ToString());
            nodeElement.SetAttribute("arrowHeight", m_arrowHeight.ToString());


            // SaveImage and SaveTemplate receive null fields as well. Whether an attribute is then
            // written is left to them.
            SaveImage(nodeElement, "settingsImage", m_settingsImage);
            SaveImage(nodeElement, "showImage", m_showImage);
            SaveImage(nodeElement, "tabImage", m_tabImage);
            SaveImage(nodeElement, "addImage", m_addImage);
            SaveImage(nodeElement, "deleteImage", m_deleteImage);
            SaveImage(nodeElement, "prevImage", m_prevImage);
            SaveImage(nodeElement, "nextImage", m_nextImage);
            SaveTemplate(nodeElement, "tabTemplate", m_tabTemplate);
			return nodeElement;
		}
		
		protected override CView CreateClone()
		{
			CSynthModulesTabView newView = base.CreateClone() as CSynthModulesTabView;
			
			newView.SelectedTabStyle = m_selectedTabStyle;
			newView.TabStyle = m_tabStyle;
			newView.TabPadding = m_tabPadding;
			newView.TabWidth = m_tabWidth;
			// The clone shares this template but gets its own container, bound to the clone, from
			// the setter.
			newView.TabTemplate = m_tabTemplate;
			newView.TabHeight = m_tabHeight;
			// The clone goes through the setters, so it registers itself as a referencing view of
			// each shared image.
			newView.SettingsImage = m_settingsImage;
			newView.ShowImage = m_showImage;
			newView.AddImage = m_addImage;
			newView.DeleteImage = m_deleteImage;
			newView.PrevImage = m_prevImage;
			newView.NextImage = m_nextImage;
			// TabImage is set last, so a non-null image resizes the clone's tabs and overrides the
			// TabWidth and TabHeight copied above.
			newView.TabImage = m_tabImage;
			
			return newView;
		}
		
		
		public override bool IsUsingStyle( CStyle style )
		{
			// Only the two tab styles are checked, compared with Equals. The base class's answer
			// is not consulted.
			if( m_tabStyle != null && m_tabStyle.Equals( style ) )
			{
				return true;
			}
			if( m_selectedTabStyle != null && m_selectedTabStyle.Equals( style ) )
			{
				return true;
			}
			return false;
		}		
		
		
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			int left = parentLeft + m_left;
			// right is the control's absolute right edge. It is a float because the icon layout
			// below moves it leftward.
			float right = left + m_right - m_left;
			int top = parentTop + m_top;

			// A control wider than it is tall lays tabs out left to right, each m_tabWidth wide
			// and as tall as the control. Otherwise tabs stack downward, each as wide as the
			// control and m_tabHeight tall.
			bool horizontal = Width > Height;

			int thisWidth = horizontal ? m_tabWidth : Width;
			int thisHeight = horizontal ? Height : m_tabHeight;
        

            // The preview always shows two tabs with the first one selected. These values are
            // fixed and not read from any data.
            int numTabs = 2;
			int selectedTabIndex = 0;
			
			int x = left;
			int y = top;

			float drawWidth = 0;
			float drawHeight = 0;

			float drawOffsetX = 0;
			float drawOffsetY = 0;
			
			
			if( m_tabStyle != null && m_tabTemplateContainer != null )
			{
				// The template is inset so that it clears the tab's frame and rounded corner. For
				// example, a line width of 1 and a corner radius of 4 give an X inset of 5 and a Y
				// inset of 2, so a 36×24 tab holds a 26×20 template.
				drawOffsetX = System.Math.Max( m_tabStyle.LineWidth, m_tabStyle.TopLeftCornerRadius ) + 1;
			    drawOffsetY = m_tabStyle.LineWidth + 1;
					
				drawWidth = thisWidth - drawOffsetX*2.0f;
				drawHeight = thisHeight - drawOffsetY*2.0f;
				
				m_tabTemplateContainer.Width = System.Convert.ToInt32( drawWidth );
				m_tabTemplateContainer.Height = System.Convert.ToInt32( drawHeight );
			}
			
			// After the loop, x or y points one padding past the last tab. For example, 36-pixel
			// tabs with padding 2 starting at left=10 end at x=86. The header bar starts there.
			for (int i = 0; i < numTabs; i++)
			{
				int left2 = x;
				int right2 = x + thisWidth;
				int top2 = y;
				int bottom2 = y + thisHeight;
                
                // The inset is 0 when there is no tab style or template container, but in that
                // case no template is drawn.
                int left3 = left2 + System.Convert.ToInt32(drawOffsetX);
                int top3 = top2 + System.Convert.ToInt32(drawOffsetY);

                Rectangle destRect = Rectangle.FromLTRB( left2, top2, right2, bottom2 );
				bool selected = (i == selectedTabIndex);
				if (m_tabImage != null)
				{
					// Frames are stacked vertically: frame 0 is the normal tab and frame 1 is the
					// selected one. The source height is the tab height rather than the frame
					// height, so they match only when the tab size came from the image.
					int srcTop = selected ? m_tabImage.SingleImageHeight : 0;
                    Rectangle srcRect = Rectangle.FromLTRB(0, srcTop, m_tabImage.Image.Width, srcTop + thisHeight);
					g.DrawImage(m_tabImage.Image, destRect, srcRect, GraphicsUnit.Pixel);
				}
				else
				{
					// A style-drawn tab gets an empty string, so only the style's box is drawn.
					CStyle style = selected ? m_selectedTabStyle : m_tabStyle;
					if (style != null)
					{
						CStyle.DrawStringUsingStyle(g, destRect, "", style);
					}
				}
				
				if (m_tabTemplateContainer != null)
				{
					// The template is drawn at the inset origin, with the absolute coordinates
					// passed as the parent position.
					m_tabTemplateContainer.Draw(left3, top3, g, scaleFactor);
				}
				
			
				if (horizontal)
				{
					// Padding goes between tabs, and after the last one before the bar.
					x += thisWidth + m_tabPadding;
				}
				else
				{
					y += thisHeight + m_tabPadding;
				}

			}

			if (m_tabStyle != null)
			{	
				// The bar runs from the end of the tabs to the control's right edge and is
				// m_tabHeight tall. In vertical layout x is back at the left edge, so the bar
				// spans the full width below the tabs.
				RectangleF tr = RectangleF.FromLTRB(x, y, right, y + m_tabHeight);
				CStyle.DrawStringUsingStyle(g, Rectangle.Round(tr), "", m_tabStyle);

				// Icons are kept inside the bar's frame line. For example, a right edge at 210
				// with a line width of 1 gives 209.
				right -= m_tabStyle.LineWidth;



				// Each icon is placed one padding left of the current right edge, and then that
				// edge moves to the icon's left side. For example, with right=209, padding 2 and a
				// 16-pixel icon, the icon spans 191 to 207, and the next icon ends at 189.
				if( m_settingsImage != null )
				{
                    int dw = m_settingsImage.Image.Width;
					int dh = m_settingsImage.SingleImageHeight;
					
					int iconRight = System.Convert.ToInt32( right ) - m_tabPadding;
					int iconLeft = iconRight - dw;

					// The icon is centred vertically in the bar. A 24-pixel bar and a 16-pixel
					// frame give a top offset of 4.
					int t = System.Convert.ToInt32(tr.Top + ((tr.Height - dh)/2));
					int b = t + dh;
                    
                    Rectangle theseBounds = Rectangle.FromLTRB(iconLeft,t,iconRight,b);
                    // Only the top-left frame-sized area of the image is copied, which is the
                    // first frame.
                    g.DrawImage(m_settingsImage.Image, theseBounds, 0,0, theseBounds.Width, theseBounds.Height, GraphicsUnit.Pixel);
					right = iconLeft;
				}
			
			
				if( m_showImage != null )
				{
					int dw = m_showImage.Image.Width;
					int dh = m_showImage.SingleImageHeight;
					
					int iconRight = System.Convert.ToInt32( right ) - m_tabPadding;
					int iconLeft = iconRight - dw;

					int t = System.Convert.ToInt32(tr.Top + ((tr.Height - dh)/2));
					int b = t + dh;
                    
					Rectangle theseBounds = Rectangle.FromLTRB(iconLeft,t,iconRight,b);
					g.DrawImage(m_showImage.Image, theseBounds, 0,0, theseBounds.Width, theseBounds.Height, GraphicsUnit.Pixel);
					right = iconLeft;
				}

                // The icons go right to left in this order: settings, show, next, prev, delete,
                // add. Any null image takes no space.
                if( m_nextImage != null )
				{
					int dw = m_nextImage.Image.Width;
					int dh = m_nextImage.SingleImageHeight;
					
					int iconRight = System.Convert.ToInt32( right ) - m_tabPadding;
					int iconLeft = iconRight - dw;

					int t = System.Convert.ToInt32(tr.Top + ((tr.Height - dh)/2));
					int b = t + dh;
                    
					Rectangle theseBounds = Rectangle.FromLTRB(iconLeft,t,iconRight,b);
					g.DrawImage(m_nextImage.Image, theseBounds, 0,0, theseBounds.Width, theseBounds.Height, GraphicsUnit.Pixel);
					right = iconLeft;
				}

                if (m_prevImage != null)
				{
					int dw = m_prevImage.Image.Width;
					int dh = m_prevImage.SingleImageHeight;
					
					int iconRight = System.Convert.ToInt32( right ) - m_tabPadding;
					int iconLeft = iconRight - dw;

					int t = System.Convert.ToInt32(tr.Top + ((tr.Height - dh)/2));
					int b = t + dh;
                    
					Rectangle theseBounds = Rectangle.FromLTRB(iconLeft,t,iconRight,b);
					g.DrawImage(m_prevImage.Image, theseBounds, 0,0, theseBounds.Width, theseBounds.Height, GraphicsUnit.Pixel);
					right = iconLeft;
				}

                if (m_deleteImage != null)
				{
					int dw = m_deleteImage.Image.Width;
					int dh = m_deleteImage.SingleImageHeight;
					
					int iconRight = System.Convert.ToInt32( right ) - m_tabPadding;
					int iconLeft = iconRight - dw;

					int t = System.Convert.ToInt32(tr.Top + ((tr.Height - dh)/2));
					int b = t + dh;
                    
					Rectangle theseBounds = Rectangle.FromLTRB(iconLeft,t,iconRight,b);
					g.DrawImage(m_deleteImage.Image, theseBounds, 0,0, theseBounds.Width, theseBounds.Height, GraphicsUnit.Pixel);
					right = iconLeft;
				}

                if (m_addImage != null)
				{
					int dw = m_addImage.Image.Width;
					int dh = m_addImage.SingleImageHeight;
					
					int iconRight = System.Convert.ToInt32( right ) - m_tabPadding;
					int iconLeft = iconRight - dw;

					int t = System.Convert.ToInt32(tr.Top + ((tr.Height - dh)/2));
					int b = t + dh;
                    
					Rectangle theseBounds = Rectangle.FromLTRB(iconLeft,t,iconRight,b);
					g.DrawImage(m_addImage.Image, theseBounds, 0,0, theseBounds.Width, theseBounds.Height, GraphicsUnit.Pixel);
					right = iconLeft;
				}
			}
			
			DrawBorderAroundControl( parentLeft, parentTop, g );
		}



		public override void CopyToRenderedImage(bool recursive)
		{
            // An existing tab image is kept. An image is generated only when there is none.
            if (m_tabImage == null)
            {
                CRenderedImage image = null;
                // The image comes back null when either tab style is missing, and then nothing is
                // added to the skin.
                CopyToRenderedImage("TabImage", ref image);
                if (image != null)
                {
                    image.RenderImage();
                    m_skin.AddImage(image);
                    // Going through the setter registers the reference and resizes the tabs to the
                    // rendered image's frame.
                    TabImage = image;
                }
            }
		}

        public override void CopyToRenderedImage(string propertyName, ref CRenderedImage image)
        {
            // Both frames need a style, so with either style missing the image ref is left
            // unchanged.
            if (m_tabStyle == null || m_selectedTabStyle == null)
            {
                return;
            }

			bool horizontal = Width > Height;

			int thisWidth = horizontal ? m_tabWidth : Width;
			int thisHeight = horizontal ? Height : m_tabHeight;
        

            if( image == null )
            {
                // There are two frames: frame 0 is the normal tab and frame 1 is the selected one,
                // the same order Draw uses.
                int numImages = 2;

                string name = "tabbutton_";
                // Each listed filter adds its own stem. A filter not listed here adds nothing,
                // giving for example "tabbutton__36_24".
                switch( m_moduleFilter )
                {
                    case SynthModuleFilter.SynthModuleGenerator:
                        name += "layerosc";
                        break;
                    case SynthModuleFilter.SynthModuleEffect:
                        name += "layerfilter";
                        break;
                    case SynthModuleFilter.SynthModuleLayer:
                        name += "layers";
                        break;
                    case SynthModuleFilter.SynthModuleModulationSource:
                        name += "layermodsrc";
                        break;
                }

                // For a horizontal control with the generator filter and 36×24 tabs, the name is
                // "tabbutton_layerosc_36_24".
                name += "_" + thisWidth.ToString() + "_" + thisHeight.ToString();

                // A new image is only created when the caller passes null. Otherwise the rectangle
                // layer is added to the image given.
                image = new CRenderedImage(m_skin, name, thisWidth, thisHeight, numImages);
            }

            CImageLayer layer = null;
            CImageLayerRectangleKeyframe rKF = null;
            CImageLayerRectangleKeyframe rKF2 = null;

            layer = image.AddLayer("RectangleLayer");
			// Keyframe 0 is drawn from the normal tab style and fills the whole tab, from 0,0 to
			// thisWidth by thisHeight.
			rKF = layer.AddKeyframe(null, 0) as CImageLayerRectangleKeyframe;
			bool noFill = (m_tabStyle.Style & (int)StateStyle.NO_FILL ) > 0;
			// Colours are taken from skin named colours, such as "<style name>FillColor". A
			// missing name is added with the style's current colour.
			rKF.FillBrush = new CSolidImageBrush(rKF, m_skin.GetNamedColorAddIfMissing( m_tabStyle.Name + "FillColor", m_tabStyle.BackColor));
			rKF.Left = 0;
			rKF.Top = 0;
			rKF.Right = thisWidth;
			rKF.Bottom = thisHeight;
			rKF.TopLeftRadius = m_tabStyle.TopLeftCornerRadius;
			rKF.TopRightRadius = m_tabStyle.TopRightCornerRadius;
			rKF.BottomLeftRadius = m_tabStyle.BottomLeftCornerRadius;
			rKF.BottomRightRadius = m_tabStyle.BottomRightCornerRadius;
			// When the style's NO_FILL bit is set, no stroke brush or line width is given. The
			// fill brush is set either way.
			if(!noFill)
			{
				rKF.StrokeBrush = new CSolidImageBrush(rKF, m_skin.GetNamedColorAddIfMissing( m_tabStyle.Name + "FrameColor", m_tabStyle.FrameColor));
				rKF.LineWidth = m_tabStyle.LineWidth;
			}

			// Keyframe 1 repeats the same rectangle with the selected style's colours and corner
			// radii.
			rKF2 = layer.AddKeyframe(null, 1) as CImageLayerRectangleKeyframe;
			bool noFill2 = (m_selectedTabStyle.Style & (int)StateStyle.NO_FILL ) > 0;
			rKF2.FillBrush = new CSolidImageBrush(rKF, m_skin.GetNamedColorAddIfMissing( m_selectedTabStyle.Name + "FillColor", m_selectedTabStyle.BackColor));
			rKF2.Left = 0;
			rKF2.Top = 0;
			rKF2.Right = thisWidth;
			rKF2.Bottom = thisHeight;
			rKF2.TopLeftRadius = m_selectedTabStyle.TopLeftCornerRadius;
			rKF2.TopRightRadius = m_selectedTabStyle.TopRightCornerRadius;
			rKF2.BottomLeftRadius = m_selectedTabStyle.BottomLeftCornerRadius;
			rKF2.BottomRightRadius = m_selectedTabStyle.BottomRightCornerRadius;
			if(!noFill2)
			{
				rKF2.StrokeBrush = new CSolidImageBrush(rKF2, m_skin.GetNamedColorAddIfMissing( m_selectedTabStyle.Name + "FrameColor", m_selectedTabStyle.FrameColor));
				rKF2.LineWidth = m_selectedTabStyle.LineWidth;
			}
		}


	}
	
	
	
	/// <summary>
	/// Draws a fixed preview of five labelled tabs, with the first selected, followed by a "+"
	/// cell. Unlike the synth modules view, it has no images or template.
	/// </summary>
	class CModulationSourcesTabView : CControlGroup
	{
		private CMultiView        m_multiView = null;
		/// <summary>
		/// Keeps the id for late resolution in the MultiViewId getter, the same scheme as the synth
		/// modules view.
		/// </summary>
		private string            m_multiViewId = null;
		private CStyle            m_selectedTabStyle = null;
		private CStyle            m_tabStyle = null;
		


		[Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle TabStyle
		{
			get { return m_tabStyle;  }
            set { m_tabStyle = value;  }
		}


		[Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle SelectedTabStyle
		{
            get { return m_selectedTabStyle; }
            set { m_selectedTabStyle = value; }
		}


		[Editor(typeof(CNamedViewPropertyEditor), typeof(UITypeEditor))]
		public string MultiViewId
		{
			get
			{
				// The id is kept and resolved when first needed, so a multi view that appears
				// later in the XML is still found.
				if (m_multiView == null && !string.IsNullOrEmpty(m_multiViewId) && m_dialog.Controls.ContainsKey(m_multiViewId))
				{
					m_multiView = m_dialog.Controls[m_multiViewId] as CMultiView;
				}
				if (m_multiView != null)
				{
					return m_multiView.Id;
				}
				else
				{
					return "";
				}
			}

			set
			{
				// The id is kept even when no CMultiView matches yet, so a later get can still
				// find one.
				m_multiViewId = value;
				if (m_dialog.Controls.ContainsKey(value))
				{
					m_multiView = m_dialog.Controls[value] as CMultiView;
				}
				else
				{
					m_multiView = null;
				}
			}
		}

		private int m_tabPadding = 2;
		public int TabPadding
		{
			get { return m_tabPadding; }
			set { m_tabPadding = value; }
		}

		private int m_tabWidth = 36;
		public int TabWidth
		{
			get { return m_tabWidth; }
			set { m_tabWidth = value; }
		}

		private int m_tabHeight = 24;
		public int TabHeight
		{
			get { return m_tabHeight; }
			set { m_tabHeight = value; }
		}


        private int m_arrowWidth = 20;
        public int ArrowWidth
		{
            get { return m_arrowWidth; }
            set { m_arrowWidth = value; }
		}


        private int m_arrowHeight = 20;
        public int ArrowHeight
        {
            get { return m_arrowHeight; }
            set { m_arrowHeight = value; }
        }



		
        public CModulationSourcesTabView()
		{
            m_nodeName = "CModulationSourcesTabView";
		}


        public CModulationSourcesTabView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CModulationSourcesTabView", parent )
		{
		}



        public CModulationSourcesTabView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			// Attributes are optional. Missing ones keep the defaults, and the sizes are scaled
			// through the skin as they are read.
			if (node.Attributes["multiViewId"] != null)
			{
				MultiViewId = node.Attributes["multiViewId"].Value;
			}

			if (node.Attributes["selectedTabStyle"] != null)
			{
                m_selectedTabStyle = skin.GetStyle(node.Attributes["selectedTabStyle"].Value);
			}

			if (node.Attributes["tabStyle"] != null)
			{
                m_tabStyle = skin.GetStyle(node.Attributes["tabStyle"].Value);
			}

			if (node.Attributes["tabWidth"] != null)
			{
                m_tabWidth = skin.Scale( int.Parse(node.Attributes["tabWidth"].Value), true);
			}

			if (node.Attributes["tabHeight"] != null)
			{
                m_tabHeight = skin.Scale( int.Parse(node.Attributes["tabHeight"].Value), true);
			}

			if (node.Attributes["tabPadding"] != null)
			{
                m_tabPadding = skin.Scale( int.Parse(node.Attributes["tabPadding"].Value), true);
			}

			if (node.Attributes["arrowWidth"] != null)
			{
				m_arrowWidth = skin.Scale(int.Parse(node.Attributes["arrowWidth"].Value), true);
			}

			if (node.Attributes["arrowHeight"] != null)
			{
				m_arrowHeight = skin.Scale(int.Parse(node.Attributes["arrowHeight"].Value), true);
			}


        }


        public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement nodeElement = base.Save(parentElement);
			
			// An id that still resolves to no multi view comes back as "" and is not written.
			if (MultiViewId != "")
			{
				nodeElement.SetAttribute("multiViewId", MultiViewId);
			}

			if (m_selectedTabStyle != null)
			{
                nodeElement.SetAttribute("selectedTabStyle", m_selectedTabStyle.Name);
			}

			if (m_tabStyle != null)
			{
                nodeElement.SetAttribute("tabStyle", m_tabStyle.Name);
			}

            
            nodeElement.SetAttribute("tabWidth", m_tabWidth.ToString());
			nodeElement.SetAttribute("tabHeight", m_tabHeight.ToString());
			nodeElement.SetAttribute("tabPadding", m_tabPadding.ToString());

            nodeElement.SetAttribute("arrowWidth", m_arrowWidth.ToString());
            nodeElement.SetAttribute("arrowHeight", m_arrowHeight.ToString());

			return nodeElement;
		}
		
		protected override CView CreateClone()
		{
			// Only the base class clone is made. Styles, sizes and the multi view id are not
			// copied here.
			CModulationSourcesTabView newView = base.CreateClone() as CModulationSourcesTabView;
			return newView;
		}
		
		
		
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			int left = parentLeft + m_left;
			int top = parentTop + m_top;

			bool horizontal = Width > Height;

			// This uses the same layout rule as the synth modules view: horizontal when the
			// control is wider than it is tall.
			int thisWidth = horizontal ? m_tabWidth : Width;
			int thisHeight = horizontal ? Height : m_tabHeight;
        

			int selectedTabIndex = 0;
			
			int x = left;
			int y = top;


            // The labels are fixed, so the preview always shows these five tabs in this order.
            List<string> modTypes = new List<string>();
            modTypes.Add( "ADSR" );
			modTypes.Add( "MSEG" );
			modTypes.Add( "LFO" );
			modTypes.Add( "SEQ" );
			modTypes.Add( "Keyscaler" );

			for (int i = 0; i < modTypes.Count; i++)
			{
				int left2 = x;
				int right2 = x + thisWidth;
				int top2 = y;
				int bottom2 = y + thisHeight;
                

                string text = modTypes[i];
                bool selected = ( i == selectedTabIndex );
				CStyle style = selected ? m_selectedTabStyle : m_tabStyle;
                // A tab whose style is null is skipped, but its space and padding are still kept.
                if ( style != null)
				{
					Rectangle destRect = Rectangle.FromLTRB( left2, top2, right2, bottom2 );
					CStyle.DrawStringUsingStyle(g, destRect, text , style);
				}
				
			
				if (horizontal)
				{
					x += thisWidth + m_tabPadding;
				}
				else
				{
					y += thisHeight + m_tabPadding;
				}

			}

			// The "+" cell sits one padding after the last tab. It is m_arrowWidth wide and
			// m_tabHeight tall in both layouts, and it is drawn only when the normal tab style is
			// set.
			if (m_tabStyle != null)
			{	
				int left2 = x;
				int right2 = x + m_arrowWidth;
				int top2 = y;
				int bottom2 = y + m_tabHeight;
                

				Rectangle destRect = Rectangle.FromLTRB(left2, top2, right2, bottom2);
				CStyle.DrawStringUsingStyle(g, destRect, "+" , m_tabStyle);
			}
			
			DrawBorderAroundControl( parentLeft, parentTop, g );
			
		}


		
	}
}
