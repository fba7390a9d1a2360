using System;
using System.Drawing;
using System.Xml;
using System.Drawing.Imaging;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;
using System.ComponentModel;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Text button that selects a page of a linked multi-view; it can also carry a second
	/// button/page index pair for a second multi-view.
	/// </summary>
	class CTextButton : CControl
	{
		String m_text = null;
		CStyle m_normalStyle = null;
		CStyle m_selectedStyle = null;
		int m_buttonIndex = 0;
		int m_buttonIndex2 = 0;
		int m_multiViewIndex = 0;
		int m_multiViewIndex2 = 0;
		

		CView m_multiViewControl = null;
		CView m_multiViewControl2 = null;

		#region properties
		[Category("CTextButton")]
		public String Text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		[Category("CTextButton")]
		[Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle NormalStyle
		{
			get { return m_normalStyle; }
			set 
			{
				m_normalStyle = value; 
			}
		}

		[Category("CTextButton")]
		[Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle SelectedStyle
		{
			get { return m_selectedStyle; }
			set
			{
				m_selectedStyle = value;
			}
		}

		[Category("CTextButton")]
		public int ButtonIndex
		{
			get { return m_buttonIndex; }
			// Setting the button index also resets the multi-view index to match, so set
			// MultiViewIndex after ButtonIndex when the two must differ.
			set { m_buttonIndex = value; m_multiViewIndex = value; }
		}

		[Category("CTextButton")]
		public int ButtonIndex2
		{
			get { return m_buttonIndex2; }
			// Same coupling as ButtonIndex: this overwrites MultiViewIndex2.
			set { m_buttonIndex2 = value; m_multiViewIndex2 = value; }
		}

		[Category("CTextButton")]
		public int MultiViewIndex
		{
			get { return m_multiViewIndex; }
			set { m_multiViewIndex = value; }
		}

		[Category("CTextButton")]
		public int MultiViewIndex2
		{
			get { return m_multiViewIndex2; }
			set { m_multiViewIndex2 = value; }
		}

		[Browsable(false)]
		public override bool Selected
		{
			get
			{
				return m_selected;
			}
			set
			{
				// Selecting the button switches the linked multi-view to this button's page;
				// deselecting leaves the page as it is.
				m_selected = value;
				if (m_selected && m_multiViewControl != null)
				{
					(m_multiViewControl as CMultiView).Index = m_multiViewIndex;
				}
			}
		}
		[Browsable(false)]
		public CView MultiViewControl
		{
			get { return m_multiViewControl; }
			set { m_multiViewControl = value; }
		}
		[Browsable(false)]
		public CView MultiViewControl2
		{
			get { return m_multiViewControl2; }
			set { m_multiViewControl2 = value; }
		}

		[Category("CTextButton")]
		[Editor(typeof(CMultiviewPropertyEditor), typeof(UITypeEditor))]
		public String MultiViewId
		{
			get { 
				if (m_multiViewControl != null)
				{
					return m_multiViewControl.Id;
				}
				return "";
			}
			set
			{
				// The id is looked up in the skin's control list; what an unknown id yields
				// depends on that lookup.
				m_multiViewControl = m_skin.Controls[value];
			}
		}

		[Category("CTextButton")]
		[Editor(typeof(CMultiviewPropertyEditor), typeof(UITypeEditor))]
		public String MultiViewId2
		{
			get
			{
				if (m_multiViewControl2 != null)
				{
					return m_multiViewControl2.Id;
				}
				return "";
			}
			set
			{
				m_multiViewControl2 = m_skin.Controls[value];
			}
		}

		#endregion properties
		/// <summary>
		/// Creates a new CTextButton with default values
		/// </summary>
		public CTextButton()
			: base()
		{
			this.m_nodeName = "CTextButton";
		}

		/// <summary>
		/// Creates a new CTextButton.
		/// </summary>
		/// <param name="skin">Parent CSkin</param>
		/// <param name="parent">Parent CViewContainer</param>
		public CTextButton(CSkin skin, CView parent)
			: base(skin, "CTextButton", parent)
		{

		}

		/// <summary>
		/// Creates a new instance of CTextButton based on an XML node.
		/// </summary>
		/// <param name="skin">Parent CSkin</param>
		/// <param name="node">XML node containing properties.</param>
		/// <param name="parent">Parent CViewContainer</param>
		public CTextButton(CSkin skin, XmlNode node, CView parent)
			: base(skin, node, parent)
		{
			// The groupButtonIndex attribute is required here, and a missing one throws; the other
			// indices fall back to defaults.
			m_buttonIndex = Convert.ToInt32(node.Attributes["groupButtonIndex"].Value);
			if (node.Attributes["groupButtonIndex2"] != null)
			{
				m_buttonIndex2 = Convert.ToInt32(node.Attributes["groupButtonIndex2"].Value);
			}
			else
			{
				m_buttonIndex2 = 0;
			}
			
			// Older files without multiViewIndex use the button index as the page index.
			if (node.Attributes["multiViewIndex"] == null)
			{
				m_multiViewIndex = m_buttonIndex;
			}
			else
			{
				m_multiViewIndex = Convert.ToInt32(node.Attributes["multiViewIndex"].Value);
			}


			if (node.Attributes["multiViewIndex2"] == null)
			{
				m_multiViewIndex2 = m_buttonIndex2;
			}
			else
			{
				m_multiViewIndex2 = Convert.ToInt32(node.Attributes["multiViewIndex2"].Value);
			}

			if (node.Attributes["text"] != null)
			{
				m_text = node.Attributes["text"].Value;
			}

			// Resolving the id goes through the property setter, so the target multi-view must
			// already be known to the skin when this node is read.
			if (node.Attributes["MultiViewId"] != null)
			{
				MultiViewId = node.Attributes["MultiViewId"].Value;
			}

			if (node.Attributes["MultiViewId2"] != null)
			{
				MultiViewId2 = node.Attributes["MultiViewId2"].Value;
			}

			if (node.Attributes["normalStyle"] != null)
			{
				m_normalStyle = skin.GetStyle(node.Attributes["normalStyle"].Value);
			}

			if (node.Attributes["selectedStyle"] != null)
			{
				m_selectedStyle = skin.GetStyle(node.Attributes["selectedStyle"].Value);
			}
		}

		
		/// <summary>
		/// Saves the CTextButton an XML node
		/// </summary>
		/// <param name="parentElement">Parent node to store this node in.</param>
		/// <returns>Current node to write all data to.</returns>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement node = base.Save(parentElement);

			if (m_multiViewControl != null)
			{
				node.SetAttribute("MultiViewId", m_multiViewControl.Id);
			}

			if (m_multiViewControl2 != null)
			{
				node.SetAttribute("MultiViewId2", m_multiViewControl2.Id);
			}

			// The indices are always written, even when they equal their defaults, so a reload
			// never falls back to the button index.
			node.SetAttribute("groupButtonIndex", m_buttonIndex.ToString());
			node.SetAttribute("multiViewIndex", m_multiViewIndex.ToString());

			node.SetAttribute("groupButtonIndex2", m_buttonIndex2.ToString());
			node.SetAttribute("multiViewIndex2", m_multiViewIndex2.ToString());

			if (m_selectedStyle != null)
			{
				node.SetAttribute("selectedStyle", m_selectedStyle.Name);
			}

			if (m_normalStyle != null)
			{
				node.SetAttribute("normalStyle", m_normalStyle.Name);
			}
			// A null text is not equal to "", so SetAttribute is reached with null as well as with
			// real text.
			if (m_text != "")
			{
				node.SetAttribute("text", m_text);
			}

			return node;
		}

		/// <summary>Get the unique name for the rendered image.
		/// This is used to determine image name. There is only a single rendered image
		/// per control. If different styles are used for the text button, a new rendered image will be needed.
		/// </summary>
		/// <returns>A unique name for the rendered image</returns>
		protected override String GetRenderedImageName()
		{
			if(m_normalStyle == null || m_selectedStyle == null)
			{
				return "";
			}
			// The name depends on both styles, text and size, so any change to them gives a new
			// image name and a fresh render.
			String str = m_normalStyle.Name + "_" + m_selectedStyle.Name + "_" + m_text + "_" + Height + "_" + Width;
			int nameInt = str.GetHashCode();
			// The sign is encoded as an "m" prefix so the name holds no minus sign; for example a
			// hash of -42 gives "m42".
			if (nameInt < 0)
			{
				nameInt = -nameInt;
				return "m" + nameInt.ToString();
			}
			return nameInt.ToString();
		}
		
		/// <summary>
		/// Get the characteristics of the rendered image.
		/// </summary>
		/// <param name="height">Returns the height of the rendered image</param>
		/// <param name="width">Returns the width of the rendered image</param>
		/// <param name="format">Returns the pixel format of the rendered image</param>
		protected override void GetRenderedImageInfo(ref int height, ref int width, ref PixelFormat format)
		{
			// The rendered image stacks two frames vertically: normal on top, selected below, each
			// one control high.
			height = 2 * Height;
			width = Width;
			format = PixelFormat.Format32bppArgb;
		}

		/// <summary>
		/// Renders the control to an image using a Graphics object.
		/// </summary>
		/// <param name="g">Graphics object to render with.</param>
		protected override void RenderImage(Graphics g)
		{
			if(m_normalStyle == null || m_selectedStyle == null)
			{
				return;
			}
			Rectangle normalRect = Rectangle.FromLTRB(0, 0, Width, Height);
			Rectangle selectedRect = Rectangle.FromLTRB(0, Height, Width, 2 * Height);
			CStyle.DrawStringUsingStyle(g, normalRect, m_text, m_normalStyle);
			CStyle.DrawStringUsingStyle(g, selectedRect, m_text, m_selectedStyle);
		}

		/// <summary>
		/// Draws the control to a Graphics object based on the 
		/// absolute position of the control.
		/// </summary>
		/// <param name="parentLeft">Offset for the control</param>
		/// <param name="parentTop">Offset for the control</param>
		/// <param name="g">Graphics object to draw to</param>
		public override void Draw(int parentLeft, int parentTop, Graphics g)
		{
			bool selected = false;

			// Once a background image has been rendered, drawing switches to live text and drops
			// that image.
			if(m_backgroundImage != null && m_backgroundImage.Rendered)
			{
				m_renderToImage = false;
				m_backgroundImage = null;
			}
			// select if the corresponding MultiView element is selected
			if (m_multiViewControl != null)
			{
				if ((m_multiViewControl as CMultiView).Index == m_multiViewIndex)
				{
					selected = true;
				}
			}
			// select if the currently selected parameter value matches the button press value
			if (m_parameter != null)
			{
				if (m_parameter.DefaultValue == m_buttonIndex)
				{
					selected = true;
				}
			}

			if (selected )
			{
				// The offset picks the lower (selected) frame of a two-frame background image.
				m_backOffset.Y = Height;
			}
			else
			{
				m_backOffset.Y = 0;
			}

			if (m_renderToImage)
			{
				RenderImage();
				if (m_backgroundImage != null)
				{
					g.DrawImage(m_backgroundImage.Image,
						Rectangle.FromLTRB(
						parentLeft + m_left,
						parentTop + m_top,
						parentLeft + m_right,
						parentTop + m_bottom),
						m_backOffset.X, m_backOffset.Y, m_right - m_left, m_bottom - m_top, GraphicsUnit.Pixel);
				}

			}
			else
			{
				int left = parentLeft + m_left;
				int right = left + m_right - m_left;
				int top = parentTop + m_top;
				int bottom = top + m_bottom - m_top;

				Rectangle rect = Rectangle.FromLTRB(left, top, right, bottom);
				if (m_backgroundImage != null)
				{
					g.DrawImage(m_backgroundImage.Image,
						Rectangle.FromLTRB(
						parentLeft + m_left,
						parentTop + m_top,
						parentLeft + m_right,
						parentTop + m_bottom),
						m_backOffset.X, m_backOffset.Y, m_right-m_left, m_bottom-m_top, GraphicsUnit.Pixel);
				}


				if (selected && m_selectedStyle != null)
				{
					CStyle.DrawStringUsingStyle(g, rect, m_text, m_selectedStyle);
				}
				else if(m_normalStyle != null)
				{
					CStyle.DrawStringUsingStyle(g, rect, m_text, m_normalStyle);
				}
			}

			// draw a border around the control for easy selection
			DrawBorderAroundControl(parentLeft, parentTop, g);
		}



		/// <summary>
		/// Only the first button and page index pair and the first multi-view link are copied to
		/// the clone.
		/// </summary>
		protected override CView CreateClone()
		{
			CTextButton clone;
			clone = base.CreateClone() as CTextButton;

			clone.Text = m_text;
			clone.NormalStyle = m_normalStyle;
			clone.SelectedStyle = m_selectedStyle;

			clone.ButtonIndex = m_buttonIndex;
			clone.MultiViewIndex = m_multiViewIndex;

			if (m_multiViewControl != null)
			{
				string mvId = m_multiViewControl.Id;
				// The id substitution is applied only when both paste replacement strings are
				// non-empty, so a paste can retarget the copy to a matching multi-view.
				if (CSkin.PasteProperties.ViewIdsToBeReplaced != "" && CSkin.PasteProperties.ViewIdsToReplace != "")
				{
					mvId = mvId.Replace(CSkin.PasteProperties.ViewIdsToBeReplaced, CSkin.PasteProperties.ViewIdsToReplace);
				}
				clone.MultiViewId = mvId;
			}
			return clone;
		}
	}
}
