/*
 * Extends the editor list box to preview product entries. DrawItem picks a style from the item
 * index, maps the index onto eight built-in sample products, and lays out a name band at the top,
 * a price band at the bottom and a centered square image between them. The name shows only when
 * more than one item fits on a page. A product with a sale description also gets its old and new
 * prices with a strike line, plus an optional sale label over the image. Four pixel sizes and a
 * sale text style are read from XML, scaled by the skin, saved and cloned.
 */
using System;
using System.Xml;
using System.Drawing;
using GUIEditor.GUI;
using GUIEditor.PropertyEditors;
using System.ComponentModel;
using System.Drawing.Design;


namespace GUIEditor.GUI
{
	//=============================================
	public class CProductListbox : CListbox
	{

		//=============================================
		#region Constructor/Destructor
		//---------------------------------------------
		public CProductListbox()
		{
			m_nodeName = "CProductListbox";
			// The parameterless constructor turns multiple selection on, while the skin-based one
			// turns it off; the XML constructor leaves whatever its base set.
			m_allowMultipleSelections = true;
		}

		//---------------------------------------------
		public CProductListbox(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, parent)
		{
			m_nodeName = "CProductListbox";
			m_allowMultipleSelections = false;
		}

		//---------------------------------------------
		public CProductListbox(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			m_nodeName = "CProductListbox";
			// int.Parse throws on non-numeric text. Scaling happens after all parsing, so the
			// defaults of missing attributes are scaled too: if Scale doubles values, the default
			// image size of 100 becomes 200.
			if (node.Attributes["saleTextStyle"] != null)
				m_saleTextStyle = m_skin.GetStyle(node.Attributes["saleTextStyle"].Value);
			if (node.Attributes["saleTextHeight"] != null)
				m_saleTextHeight = int.Parse(node.Attributes["saleTextHeight"].Value);
			if (node.Attributes["priceTextHeight"] != null)
				m_priceTextHeight = int.Parse(node.Attributes["priceTextHeight"].Value);
			if (node.Attributes["productNameTextHeight"] != null)
				m_productNameTextHeight = int.Parse(node.Attributes["productNameTextHeight"].Value);
			if (node.Attributes["productImageSize"] != null)
				m_productImageSize = int.Parse(node.Attributes["productImageSize"].Value);

			m_saleTextHeight = m_skin.Scale(m_saleTextHeight);
			m_priceTextHeight = m_skin.Scale(m_priceTextHeight);
			m_productNameTextHeight = m_skin.Scale(m_productNameTextHeight);
			m_productImageSize = m_skin.Scale(m_productImageSize);
		}

		//---------------------------------------------
		public override XmlElement Save(XmlElement parentElement)
		{
			// Heights are written as stored, that is after the Scale applied on load.
			XmlElement element = base.Save(parentElement);
			if (m_saleTextStyle != null)
				element.SetAttribute("saleTextStyle", m_saleTextStyle.Name);
			element.SetAttribute("saleTextHeight", m_saleTextHeight.ToString());
			element.SetAttribute("priceTextHeight", m_priceTextHeight.ToString());
			element.SetAttribute("productNameTextHeight", m_productNameTextHeight.ToString());
			element.SetAttribute("productImageSize", m_productImageSize.ToString());
			return element;
		}

		#endregion

		//=============================================
		#region Properties
		
		//-----------------------------------------------
		[CategoryAttribute("CProductListbox")]
		public int ProductImageSize
		{
			get { return m_productImageSize; }
			set { m_productImageSize = value; }
		}
		
		//-----------------------------------------------
		[CategoryAttribute("CProductListbox")]
		public int ProductNameTextHeight
		{
			get { return m_productNameTextHeight; }
			set { m_productNameTextHeight = value; }
		}
		
		//-----------------------------------------------
		[CategoryAttribute("CProductListbox")]
		public int PriceTextHeight
		{
			get { return m_priceTextHeight; }
			set { m_priceTextHeight = value; }
		}

		//-----------------------------------------------
		[CategoryAttribute("CProductListbox"),
		EditorAttribute(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle SaleTextStyle
		{
			get { return m_saleTextStyle; }
			set { m_saleTextStyle = value; }
		}
		
		//-----------------------------------------------
		[CategoryAttribute("CProductListbox")]
		public int SaleTextHeight
		{
			get { return m_saleTextHeight; }
			set { m_saleTextHeight = value; }
		}
		#endregion

		//=============================================
		#region Methods
		//---------------------------------------------
		public override bool IsUsingStyle(CStyle style)
		{
			// Checks the five list box styles this class uses plus the sale text style, returning
			// at the first match; unset slots are skipped.
			if (m_itemStyle != null && m_itemStyle.Equals(style))
				return true;
			if (m_selectedItemStyle != null && m_selectedItemStyle.Equals(style))
				return true;
			if (m_backStyle != null && m_backStyle.Equals(style))
				return true;
			if (m_scrollBarStyle != null && m_scrollBarStyle.Equals(style))
				return true;
			if (m_doubleClickedItemStyle != null && m_doubleClickedItemStyle.Equals(style))
				return true;
			if (m_saleTextStyle != null && m_saleTextStyle.Equals(style))
				return true;
			return false;
		}
		
		//---------------------------------------------
		protected override CView CreateClone()
		{
			CProductListbox productListbox = base.CreateClone() as CProductListbox;
			productListbox.SaleTextStyle = productListbox.Skin.GetStyle(m_saleTextStyle);
			// The sizes are copied as they are, without CSkin.PasteProperties.Scale, while the
			// sale style is looked up in the clone's skin.
			productListbox.SaleTextHeight = m_saleTextHeight;
			productListbox.PriceTextHeight = m_priceTextHeight;
			productListbox.ProductImageSize = m_productImageSize;
			productListbox.ProductNameTextHeight = m_productNameTextHeight;

			return productListbox;
		}
		
		//---------------------------------------------
		protected bool IsProductNameVisible()
		{
			// With one item per page the name is hidden and its space goes to the image instead.
			return m_itemsPerPage > 1;
		}
			
		//---------------------------------------------
		protected override void DrawItem(Graphics g, Rectangle itemRect, int itemIndex)
		{
			// Index 1 previews the selected style and index 2 the double-clicked style, each
			// falling back to the item style when unset; with no style at all the item is not
			// drawn.
			CStyle style = m_itemStyle;
			if (itemIndex == 1)
			{
				if (m_selectedItemStyle != null)
					style = m_selectedItemStyle;
			}
			else if (itemIndex == 2)
			{
				if (m_doubleClickedItemStyle != null)
					style = m_doubleClickedItemStyle;
			}

			if (style == null)
				return;

			// Masking with 0x7 keeps the low three bits, so any index maps onto the eight sample
			// entries; index 10 shows entry 2.
			int productID = itemIndex & 0x7;
			int radius = style.TopLeftCornerRadius;
			// The usable area is inset by the style's corner radius on every side.
			Rectangle itemUsableRect = Rectangle.FromLTRB(itemRect.Left + radius, itemRect.Top + radius, itemRect.Right - radius, itemRect.Bottom - radius);
			bool productNameVisible = IsProductNameVisible();
			int productNameHeight = productNameVisible ? m_productNameTextHeight : 0;
			// When the name is hidden, its height is added to the image size; with the defaults
			// 100 and 20 the image becomes 120 pixels square.
			int productImageHeight = productNameVisible ? m_productImageSize : m_productImageSize + m_productNameTextHeight;
	
			// Parameters
			int nameTextLeft = itemUsableRect.Left, nameTextRight = itemUsableRect.Right;
			// The name band starts one item spacing below the usable top; the price band ends one
			// spacing above the usable bottom and is m_priceTextHeight tall.
			int nameTextTop = itemUsableRect.Top + m_itemSpacing, nameTextBottom = nameTextTop + productNameHeight;
			int priceTextBottom = itemUsableRect.Bottom - m_itemSpacing, priceTextTop = priceTextBottom - m_priceTextHeight;
			int saleTextLeft = itemUsableRect.Left, saleTextRight = itemUsableRect.Right;
			Rectangle nameRect = Rectangle.FromLTRB(nameTextLeft, nameTextTop, nameTextRight, nameTextBottom);
			string productSaleDescription = m_productSaleDescriptions[productID];
			bool bSaleDescriptionVisible = productSaleDescription.Length > 0;
			string productNameText = m_productListboxItems[productID];
			string productPrice = m_productPrices[productID];
			string productPriceOld = m_productPricesOld[productID];
			// On sale the text shows the old and the new price separated by a space, so the old
			// part can be struck through.
			string priceText = bSaleDescriptionVisible ? productPriceOld + " " + productPrice : productPrice;

			// Draw background
			CStyle.DrawStyleBackground(g, itemRect, style, 1, false);
			// Draw product name
			if (productNameVisible)
				CStyle.DrawStringUsingStyle(g, nameRect, productNameText, productNameText, style, 1, true);
			if (bSaleDescriptionVisible)
			{
				// Draw horizontal strikethrough line
				Pen strikethroughLine = new Pen(new SolidBrush(style.ForeColor), 1F);
				// Widths are rounded to whole pixels by adding 0.49 and truncating. The price text
				// is centered by hand so the strike line's start is known: with a usable width of
				// 100 and a text width of 40 the text begins 30 pixels in, and the line covers
				// only the old price's width at the band's vertical middle.
				int oldPriceTextWidth = (int)(g.MeasureString(productPriceOld, style.GetFont(1)).Width + 0.49F);
				int totalPriceWidth = (int)(g.MeasureString(priceText, style.GetFont(1)).Width + 0.49F);
				int strikethroughLineY = (priceTextTop + priceTextBottom) / 2;
				saleTextLeft = itemUsableRect.Left + (itemUsableRect.Width - totalPriceWidth) / 2;
				saleTextRight = saleTextLeft + totalPriceWidth;
				Rectangle priceRect = Rectangle.FromLTRB(saleTextLeft, priceTextTop, saleTextRight, priceTextBottom);

				CStyle.DrawStringUsingStyle(g, priceRect, priceText, priceText, style, 1, true);
				g.DrawLine(strikethroughLine, saleTextLeft, strikethroughLineY, saleTextLeft + oldPriceTextWidth, strikethroughLineY);
			} // End if (productSaleDescription.Length > 0)
			else
			{
				// Without a sale the price band spans the whole usable width.
				Rectangle priceRect = Rectangle.FromLTRB(saleTextLeft, priceTextTop, saleTextRight, priceTextBottom);
				CStyle.DrawStringUsingStyle(g, priceRect, priceText, priceText, style, 1, true);
			}
			
			if (m_itemImage != null)
			{
				// Render item image
				int itemImageLeft = itemUsableRect.Left + (itemUsableRect.Width - productImageHeight) / 2; // Center image
				// The image starts below the name band plus two item spacings; a usable top of 10,
				// name height 20 and spacing 1 give a top of 32.
				int itemImageTop  = itemUsableRect.Top + productNameHeight + m_itemSpacing * 2;
				int itemImageRight = itemImageLeft + productImageHeight;
				int itemImageBottom = itemImageTop + productImageHeight;
				Rectangle itemImageRect = Rectangle.FromLTRB(itemImageLeft, itemImageTop, itemImageRight, itemImageBottom);
            	g.DrawImage(m_itemImage.Image, itemImageRect);
				// Render sale labels
				if (m_saleTextStyle != null && bSaleDescriptionVisible)
				{
					int saleLabelLeft = itemUsableRect.Left + (itemUsableRect.Width - productImageHeight) / 2; // Center image
            		int saleLabelTop = itemImageBottom - m_saleTextHeight;
            		int saleLabelRight = itemImageRight;
            		int saleLabelBottom = itemImageBottom;
	            	Rectangle saleLabelRect = Rectangle.FromLTRB(saleLabelLeft, saleLabelTop, saleLabelRight, saleLabelBottom);
	            	CStyle.DrawStringUsingStyle(g, saleLabelRect, productSaleDescription, m_saleTextStyle);
            	} // End if ((m_saleTextStyle != null) && bSaleDescriptionVisible)
           	} 
		} // End DrawItem

		#endregion

		//=============================================
		#region Variables
		private string[] m_productListboxItems = {
										"MiveNo One",
										"MiveNo 3",
										"MiveNo 3 Player",
										"MiveNo Producer Bundle",
										"MiveNo Everything Bundle",
										"Northfield Audio Cinematic Sounds Volume 1", 
										"Northfield Audio Synthwave Sounds Volume 1",
										"Northfield Audio Psytrance Sounds Volume 1"
									};
		/// <summary>
		/// Parallel to the name array above and to both price arrays, all indexed by the masked
		/// item index. An empty entry means no sale, so DrawItem shows only the current price; a
		/// non-empty one switches on the combined price text, its strike line and the sale label.
		/// </summary>
		private string[] m_productSaleDescriptions = {
										"",
										"",
										"",
										"",
										"",
										"40% OFF until September 8", 
										"40% OFF until September 8",
										"40% OFF until September 8"
									};
		/// <summary>
		/// Old prices appear only for products whose sale description is non-empty.
		/// </summary>
		private string[] m_productPricesOld = {
										"$29",
										"$59",
										"$29",
										"$89",
										"$149",
										"$15", 
										"$15",
										"$15"
									};
		private string[] m_productPrices = {
										"$29",
										"$59",
										"$29",
										"$89",
										"$149",
										"$9", 
										"$9",
										"$9"
									};
		/// <summary>
		/// Default sizes in pixels, scaled by the XML constructor whether or not their attributes
		/// are present.
		/// </summary>
		int m_productImageSize = 100;
		int m_productNameTextHeight = 20;
		int m_saleTextHeight = 20;
		int m_priceTextHeight = 20;
		CStyle m_saleTextStyle;
		#endregion
	} // End CProductListbox

} // End namespace GUIEditor
