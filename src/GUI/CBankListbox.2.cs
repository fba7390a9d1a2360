/*
 * Represents a bank list box in the layout editor. Its XML constructor reads optional size, style,
 * image and color attributes, Save writes the same attribute names back, and CreateClone copies
 * them onto a paste target. Styles and images are held as skin objects but serialized by name, so
 * loading and cloning both resolve them again through a skin. Draw renders a fixed preview rather
 * than real content: an optional background, then up to two sample rows for the normal and the
 * selected item style, inside an area inset by the background's corner radius.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using GUIEditor;
using GUIEditor.Properties;
using GUIEditor.GUI;
using GUIEditor.PropertyEditors;
using System.ComponentModel;


//-----------------
namespace GUIEditor.GUI
{
	//=============================================
	public class CBankListbox : CControl
	{

		//=============================================
		#region Constructor/Destructor
		//=============================================
		public CBankListbox() 
		{
			// The parameterless constructor has no base call that supplies the node name, so it
			// sets it here; the skin-based constructor passes the same name to its base instead.
			m_nodeName = "CBankListbox";
			m_objectiveCClassType = "UIBankListbox";
		}

		//---------------------------------------------
		public CBankListbox(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CBankListbox", parent) 
		{
			m_objectiveCClassType = "UIBankListbox";
		}

		//---------------------------------------------
		public CBankListbox(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent) 
		{
			m_objectiveCClassType = "UIBankListbox";
			// Every attribute is optional, and a missing one keeps the field default. Pixel sizes
			// (item height, item spacing, scroll bar width and spacing) go through skin.Scale,
			// while columns and the line-number flag are taken as written. Convert.ToInt32 and
			// Convert.ToBoolean throw on text they cannot parse, which aborts loading this
			// control.
			if (node.Attributes["itemHeight"] != null)
				m_itemHeight = skin.Scale(Convert.ToInt32(node.Attributes["itemHeight"].Value));
			if (node.Attributes["itemSpacing"] != null)
				m_itemSpacing = skin.Scale(Convert.ToInt32(node.Attributes["itemSpacing"].Value));
			if (node.Attributes["columns"] != null)
				m_columns = Convert.ToInt32(node.Attributes["columns"].Value);
			if (node.Attributes["itemStyle"] != null)
				m_itemStyle = m_skin.GetStyle(node.Attributes["itemStyle"].Value);
			if (node.Attributes["backStyle"] != null)
				m_backStyle = m_skin.GetStyle(node.Attributes["backStyle"].Value);
			if (node.Attributes["selectedItemStyle"] != null)
				m_selectedItemStyle = m_skin.GetStyle(node.Attributes["selectedItemStyle"].Value);
			if (node.Attributes["scrollBarStyle"] != null)
				m_scrollBarStyle = m_skin.GetStyle(node.Attributes["scrollBarStyle"].Value);
			if (node.Attributes["scrollBarWidth"] != null)
				m_scrollBarWidth = skin.Scale(Convert.ToInt32(node.Attributes["scrollBarWidth"].Value));
			if (node.Attributes["scrollBarSpacing"] != null)
				m_scrollBarSpacing = skin.Scale(Convert.ToInt32(node.Attributes["scrollBarSpacing"].Value));
			if (node.Attributes["showLineNumber"] != null)
				m_bShowLineNumber = Convert.ToBoolean(node.Attributes["showLineNumber"].Value);
			// Images are assigned through their properties rather than the fields, so each image
			// records this view as referencing it; styles and the separator color are looked up by
			// name in the skin and stored directly.
			if (node.Attributes["shopImage"] != null)
				ShopImage = m_skin.GetImage(node.Attributes["shopImage"].Value);
			if (node.Attributes["playImage"] != null)
				PlayImage = m_skin.GetImage(node.Attributes["playImage"].Value);
			if (node.Attributes["separatorColor"] != null)
				m_separatorColor = skin.GetNamedColor(node.Attributes["separatorColor"].Value);
		}

		//---------------------------------------------
		public override XmlElement Save(XmlElement parentElement)
		{
			// Numeric values are written as stored, with no reverse of the Scale applied on load;
			// styles and the separator color are written by name and only when set, so a reload
			// finds them again through the skin.
			XmlElement element = base.Save(parentElement);
			element.SetAttribute("itemHeight", m_itemHeight.ToString());
			element.SetAttribute("itemSpacing", m_itemSpacing.ToString());
			element.SetAttribute("columns", m_columns.ToString());
			if (m_backStyle != null)
				element.SetAttribute("backStyle", m_backStyle.Name);
			if (m_itemStyle != null)
				element.SetAttribute("itemStyle", m_itemStyle.Name);
			if (m_selectedItemStyle != null)
				element.SetAttribute("selectedItemStyle", m_selectedItemStyle.Name);
			if (m_scrollBarStyle != null)
				element.SetAttribute("scrollBarStyle", m_scrollBarStyle.Name);
			if (m_separatorColor != null)
				element.SetAttribute("separatorColor", m_separatorColor.Name);
			// Images use the shared SaveImage helper with the same attribute names the XML
			// constructor reads.
			SaveImage(element, "shopImage", m_shopImage);
			SaveImage(element, "playImage", m_playImage);
			element.SetAttribute("scrollBarWidth", m_scrollBarWidth.ToString());
			element.SetAttribute("scrollBarSpacing", m_scrollBarSpacing.ToString());
			element.SetAttribute("showLineNumber", m_bShowLineNumber.ToString());
			return element;
		}

		#endregion

		//=============================================
		#region Properties

		//-----------------------------------------------
		[CategoryAttribute("CBankListbox")]
		public bool ShowLineNumber
		{
			get { return m_bShowLineNumber;}
			set { m_bShowLineNumber = value;}
		}
		
		//-----------------------------------------------
		[CategoryAttribute("CBankListbox")]
		public int ItemHeight
		{
			get { return m_itemHeight; }
			set { m_itemHeight = value; }
		}
		
		//-----------------------------------------------
		[CategoryAttribute("CBankListbox")]
		public int ItemSpacing
		{
			get { return m_itemSpacing; }
			set { m_itemSpacing = value; }
		}

		//---------------------------------------------
		[CategoryAttribute("CBankListbox"),
		EditorAttribute(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle BackStyle
		{
			get { return m_backStyle; }
			set { m_backStyle = value; }
		}

		//---------------------------------------------
		[CategoryAttribute("CBankListbox"),
		EditorAttribute(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle ItemStyle
		{
			get { return m_itemStyle; }
			set { m_itemStyle = value; }
		}

		//---------------------------------------------
		[CategoryAttribute("CBankListbox"),
		EditorAttribute(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle SelectedItemStyle
		{
			get { return m_selectedItemStyle; }
			set { m_selectedItemStyle = value; }
		}

		//-----------------------------------------------
		[CategoryAttribute("CBankListbox")]
		public int Columns
		{
			get { return m_columns; }
			set { m_columns = value; }
		}

		//---------------------------------------------
		[CategoryAttribute("BankListbox"),
		EditorAttribute(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor SeparatorColor
		{
			get { return m_separatorColor; }
			set { m_separatorColor = value; }
		}

		//---------------------------------------------
		[CategoryAttribute("CBankListbox"),
		EditorAttribute(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage ShopImage
		{
			get { return m_shopImage; }
			set 
			{ 
				// Unregistering from the old image before the swap and registering with the new
				// one keeps each image's list of referencing views in step with what this control
				// holds; assigning null only unregisters.
				if( m_shopImage != null )
					m_shopImage.RemoveReferencingView(this, "ShopImage");
				m_shopImage = value;
				if( m_shopImage != null )
					m_shopImage.AddReferencingView(this, "ShopImage");
			}
		}

		//---------------------------------------------
		[CategoryAttribute("CBankListbox"),
		EditorAttribute(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage PlayImage
		{
			get { return m_playImage; }
			set 
			{ 
				// Same bookkeeping as ShopImage, under the "PlayImage" key.
				if( m_playImage != null )
					m_playImage.RemoveReferencingView(this, "PlayImage");
				m_playImage = value;
				if( m_playImage != null )
					m_playImage.AddReferencingView(this, "PlayImage");
			}
		}

		//---------------------------------------------
		[CategoryAttribute("CBankListbox"),
		EditorAttribute(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle ScrollBarStyle
		{
			get { return m_scrollBarStyle; }
			set { m_scrollBarStyle = value; }
		}

		//-----------------------------------------------
		[CategoryAttribute("CBankListbox")]
		public int ScrollBarWidth
		{
			get { return m_scrollBarWidth; }
			set { m_scrollBarWidth = value; }
		}

		//-----------------------------------------------
		[CategoryAttribute("CBankListbox")]
		public int ScrollBarSpacing
		{
			get { return m_scrollBarSpacing; }
			set { m_scrollBarSpacing = value; }
		}
		#endregion

		//=============================================
		#region Methods
		//---------------------------------------------
		public override bool IsUsingStyle(CStyle style)
		{
			// Checks the four style slots in turn and returns true at the first one equal to the
			// given style; empty slots are skipped, so a control with no styles reports false.
			if (m_itemStyle != null && m_itemStyle.Equals(style))
				return true;
			if (m_selectedItemStyle != null && m_selectedItemStyle.Equals(style))
				return true;
			if (m_backStyle != null && m_backStyle.Equals(style))
				return true;
			if (m_scrollBarStyle != null && m_scrollBarStyle.Equals(style))
				return true;
			return false;
		}
		
		//---------------------------------------------
		public override bool IsUsingColor(CNamedColor color)
		{
			// The separator color is the only named color this control holds.
			if (m_separatorColor != null && m_separatorColor.Equals(color))
				return true;
			return false;
		}
		
		//-----------------------------------------------
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// Without a background style the inset defaults to 1 pixel. Example: parent at (10,
			// 20) with m_left 5, m_top 5, m_right 105 and m_bottom 65 gives bankRect
			// (15,25)-(115,85); a corner radius of 4 then gives m_itemsRect (19,29)-(111,81). None
			// of these rectangles are multiplied by scaleFactor.
			int backRadius = m_backStyle != null ? m_backStyle.TopLeftCornerRadius : 1;
			int shopImageWidth = m_shopImage != null ? m_shopImage.Image.Width + 1 : 0;
			int playImageWidth = m_playImage != null ? m_playImage.Image.Width + 1 : 0;
			Rectangle bankRect = Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom);

			m_itemsRect = Rectangle.FromLTRB(bankRect.Left + backRadius, bankRect.Top + backRadius, 
											 bankRect.Right - backRadius, bankRect.Bottom - backRadius);
			// The back style is drawn over the whole control rectangle with empty text, so no text
			// appears over the background.
			if (m_backStyle != null)
				CStyle.DrawStringUsingStyle(g, bankRect, "", m_backStyle);

			// The scroll bar sits against the right edge, starting m_scrollBarWidth in from it,
			// and is inset by m_scrollBarSpacing at the top, bottom and right; with the defaults
			// (width 8, spacing 1) it is 7 pixels wide. The rectangle is stored again on every
			// draw.
			m_scrollBarRect = Rectangle.FromLTRB(bankRect.Right - m_scrollBarWidth, bankRect.Top + m_scrollBarSpacing,
												 bankRect.Right - m_scrollBarSpacing, bankRect.Bottom - m_scrollBarSpacing);
			if (m_bScrollbarEnabled)
				m_itemsRect.Inflate(-m_scrollBarRect.Width, 0);

			if (m_bScrollbarEnabled) 
			{
				g.FillRectangle(new SolidBrush(m_scrollBarStyle.BackColor), m_scrollBarRect);
				if (m_scrollBarStyle != null && !m_scrollBarStyle.FrameColor.Equals(Color.Empty))
				{
					Point[] outline = new Point[] {
						new Point(m_scrollBarRect.Left, m_scrollBarRect.Bottom),
						new Point(m_scrollBarRect.Left, m_scrollBarRect.Top),
						new Point(m_scrollBarRect.Right, m_scrollBarRect.Top),
						new Point(m_scrollBarRect.Right, m_scrollBarRect.Bottom),
						new Point(m_scrollBarRect.Left, m_scrollBarRect.Bottom),
					};

					g.DrawLines(new Pen(new SolidBrush(m_scrollBarStyle.FrameColor)), outline);
				}

				m_scrollButtonRect = Rectangle.FromLTRB(m_scrollBarRect.Left + 1, m_scrollBarRect.Top + 1,
														 m_scrollBarRect.Right - 1, m_scrollButtonRect.Top + 10);
				g.FillRectangle(new SolidBrush(m_scrollBarStyle.ForeColor), m_scrollButtonRect);
			}

			if (m_itemStyle != null)
			{
				// The first sample row previews normal items: its top and sides are inset by
				// m_itemSpacing and it is m_itemHeight tall, so with an items top of 29, height 12
				// and spacing 1 it spans y 30 to 42. The "1: " prefix previews line numbering.
				string itemName = m_bShowLineNumber ? "1: item" : "item";
				Rectangle itemRect = Rectangle.FromLTRB(m_itemsRect.Left + m_itemSpacing, m_itemsRect.Top + m_itemSpacing, m_itemsRect.Right - m_itemSpacing, m_itemsRect.Top + m_itemHeight + m_itemSpacing);

				CStyle.DrawStringUsingStyle(g, itemRect, itemName, m_itemStyle);
			}
			if (m_selectedItemStyle != null)
			{
				// The second row previews the selected style one item height plus one more spacing
				// lower; with the same numbers it spans y 43 to 55. Its position is fixed, so it
				// leaves a gap above it when no item style is set and the first row is skipped.
				string itemName = m_bShowLineNumber ? "2: clicked" : "clicked";
				Rectangle itemRect = Rectangle.FromLTRB(m_itemsRect.Left + m_itemSpacing, m_itemsRect.Top + m_itemHeight + 2 * m_itemSpacing, m_itemsRect.Right - m_itemSpacing, m_itemsRect.Top + 2 * m_itemHeight + 2 * m_itemSpacing);

				CStyle.DrawStringUsingStyle(g, itemRect, itemName, m_selectedItemStyle);
			}
	
			// The control border is drawn unconditionally and last, so it stays on top of the
			// preview.
			DrawBorderAroundControl(parentLeft, parentTop, g);
		}// End Draw()
		
		//---------------------------------------------
		protected override CView CreateClone()
		{
			CBankListbox bankListbox = base.CreateClone() as CBankListbox;

			// Pixel sizes are rescaled for the paste target, while styles and images are looked up
			// in the clone's own skin by the source's entries.
			bankListbox.ItemHeight = CSkin.PasteProperties.Scale(m_itemHeight);
			// Columns and ShowLineNumber carry no pixel size, so they are copied without scaling.
			bankListbox.Columns = m_columns;
			bankListbox.SeparatorColor = bankListbox.Skin.GetNamedColor(m_separatorColor);
			bankListbox.ItemSpacing = CSkin.PasteProperties.Scale(m_itemSpacing);
			bankListbox.ItemStyle = bankListbox.Skin.GetStyle(m_itemStyle);
			bankListbox.SelectedItemStyle = bankListbox.Skin.GetStyle(m_selectedItemStyle);
			bankListbox.ScrollBarSpacing = CSkin.PasteProperties.Scale(m_scrollBarSpacing);
			bankListbox.ScrollBarStyle = bankListbox.Skin.GetStyle(m_scrollBarStyle);
			bankListbox.ScrollBarWidth = CSkin.PasteProperties.Scale(m_scrollBarWidth);
			bankListbox.BackStyle = bankListbox.Skin.GetStyle(m_backStyle);
			bankListbox.ShowLineNumber = m_bShowLineNumber;
			// Assigning through the properties makes the clone's images register the clone, not
			// the source, as a referencing view.
			bankListbox.ShopImage = bankListbox.Skin.GetImage(m_shopImage);
			bankListbox.PlayImage = bankListbox.Skin.GetImage(m_playImage);
			
			return bankListbox;
		}

		#endregion

		//=============================================
		#region Variables

		private Rectangle m_itemsRect = Rectangle.Empty;
		/// <summary>
		/// These layout rectangles are recomputed by every Draw call and hold the positions from
		/// the last draw.
		/// </summary>
		private Rectangle m_scrollBarRect = Rectangle.Empty;
		private Rectangle m_scrollButtonRect = Rectangle.Empty;
		private bool m_bScrollbarEnabled = false;
		private bool m_bShowLineNumber = true;
		/// <summary>
		/// These defaults stay unscaled when the matching attribute is absent, because Scale is
		/// applied only to values read from the node.
		/// </summary>
		private int m_itemHeight = 12;
		private int m_itemSpacing = 1;
		private int m_columns = 1;
		private int m_scrollBarSpacing = 1;
		private int m_scrollBarWidth = 8;
		private CStyle m_selectedItemStyle;
		private CStyle m_itemStyle;
		private CStyle m_backStyle;
		private CImage m_shopImage;
		private CImage m_playImage;
		private CNamedColor m_separatorColor;
		private CStyle m_scrollBarStyle;
		#endregion
	} // End CBankListbox

} // End namespace GUIEditor
