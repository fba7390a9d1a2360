/*
 * Editor preview of a product listbox built on CListbox, where the DrawItem override paints each
 * item as a product tile with a name, image, price and optional sale text taken from fixed sample
 * arrays. The four sample arrays are parallel, eight entries each, and are indexed by the item
 * index wrapped to 0 through 7. Tile sizes are read from XML and scaled through the skin on load,
 * saved as held, and copied on clone. The sale text style is the one extra style this class adds
 * to the base set in IsUsingStyle.
 */
using System;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    public class CProductListbox : CListbox
    {
        private CStyle m_saleTextStyle = null;

        /// <summary>
        /// Names, sale texts, old prices and current prices are parallel arrays; where the sale
        /// text is empty, the old price is not shown.
        /// </summary>
        private string[] m_productListboxItems = { "MiveNo One", "MiveNo 3", "MiveNo 3 Player",  "MiveNo Producer Bundle",   "MiveNo Everything Bundle", "Contoso Audio Cinematic Sounds Volume 1", 
                                                    "Contoso Audio Synthwave Sounds Volume 1", "Contoso Audio Psytrance Sounds Volume 1" };
        private string[] m_productSaleDescriptions = { "", "", "", "", "", "40% OFF until September 8", "40% OFF until September 8", "40% OFF until September 8", };
        private string[] m_productPricesOld = { "$29", "$59", "$29", "$89", "$149", "$15", "$15", "$15" };
        private string[] m_productPrices = { "$29", "$59", "$29", "$89", "$149", "$9", "$9", "$9" };
        /// <summary>
        /// Pixel sizes of the tile parts; values loaded from XML are scaled by the skin in the
        /// constructor.
        /// </summary>
        private int m_productImageSize = 100;
        private int m_productNameTextHeight = 20;
        private int m_saleTextHeight = 20;
        private int m_priceTextHeight = 20;
        
        [CategoryAttribute("CProductListbox")]
        public int ProductImageSize { get { return m_productImageSize; } set { m_productImageSize = value; } }

        [CategoryAttribute("CProductListbox")]
        public int ProductNameTextHeight { get { return m_productNameTextHeight; } set { m_productNameTextHeight = value; } }

        [CategoryAttribute("CProductListbox")]
        public int PriceTextHeight { get { return m_priceTextHeight; } set { m_priceTextHeight = value; } }

        [CategoryAttribute("CProductListbox"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle SaleTextStyle { get { return m_saleTextStyle; } set { m_saleTextStyle = value; } }

        [CategoryAttribute("CProductListbox")]
        public int SaleTextHeight { get { return m_saleTextHeight; } set { m_saleTextHeight = value; } }

        #region IsUsingStyle

        /// <summary>
        /// Checks the base listbox styles plus the double-clicked item style and the sale text
        /// style; any match returns true.
        /// </summary>
        public override bool IsUsingStyle(CStyle style)
        {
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
        #endregion

        #region Constructors
        /// <summary>
        /// This constructor enables multiple selections while the skin constructor disables them;
        /// the XML constructor leaves whatever the base set.
        /// </summary>
        public CProductListbox()
        {
            m_nodeName = "CProductListbox";
            m_allowMultipleSelections = true;
        }


        //A default constructor for the listbox
        public CProductListbox(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CProductListbox";
            m_allowMultipleSelections = false;
        }

        //A constructor for the listbox specifying the skin and the XmlNode
        public CProductListbox(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_nodeName = "CProductListbox";

            if (node.Attributes["saleTextStyle"] != null)
                m_saleTextStyle = m_skin.GetStyle(node.Attributes["saleTextStyle"].Value);

            // Attributes are optional and missing ones keep their defaults; Int32.Parse throws
            // FormatException for non-numeric text.
            if (node.Attributes["saleTextHeight"] != null)
                m_saleTextHeight = Int32.Parse(node.Attributes["saleTextHeight"].Value);
            if (node.Attributes["priceTextHeight"] != null)
                m_priceTextHeight = Int32.Parse(node.Attributes["priceTextHeight"].Value);
            if (node.Attributes["productNameTextHeight"] != null)
                m_productNameTextHeight = Int32.Parse(node.Attributes["productNameTextHeight"].Value);
            if (node.Attributes["productImageSize"] != null)
                m_productImageSize = Int32.Parse(node.Attributes["productImageSize"].Value);

            // All four sizes are scaled after loading, defaults included, so a missing
            // productImageSize is still passed through Scale starting from 100.
            m_saleTextHeight = m_skin.Scale(m_saleTextHeight,true);
            m_priceTextHeight = m_skin.Scale(m_priceTextHeight, true);
            m_productNameTextHeight = m_skin.Scale(m_productNameTextHeight, true);
            m_productImageSize = m_skin.Scale(m_productImageSize, true);
        }
        #endregion

        #region Save...
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            //Write all the required stuff to the node...
            if (m_saleTextStyle != null)
                element.SetAttribute("saleTextStyle", m_saleTextStyle.Name);

            // The four sizes are always written, as currently held.
            element.SetAttribute("saleTextHeight",  m_saleTextHeight.ToString());
            element.SetAttribute("priceTextHeight",  m_priceTextHeight.ToString());
            element.SetAttribute("productNameTextHeight",  m_productNameTextHeight.ToString());
            element.SetAttribute("productImageSize",  m_productImageSize.ToString());
            return element;
        }
        #endregion

        #region Clone
        protected override CView CreateClone()
        {
            CProductListbox clone = base.CreateClone() as CProductListbox;
            clone.SaleTextStyle = clone.Skin.GetStyle(m_saleTextStyle);
            clone.SaleTextHeight = m_saleTextHeight;
            clone.PriceTextHeight = m_priceTextHeight;
            clone.ProductImageSize = m_productImageSize;
            clone.ProductNameTextHeight = m_productNameTextHeight;
            return clone;
        }
        #endregion

        /// <summary>
        /// The name row appears only when the base reports more than one item per page; with a
        /// single item, its height goes to the image instead.
        /// </summary>
        protected bool IsProductNameVisible()
        {
            return m_itemsPerPage > 1;
        }

        protected override void DrawItem(Graphics g, Rectangle itemRect, int itemIndex)
        {
            CStyle itemStyle = m_itemStyle;
            // Items 1 and 2 preview the selected and double-clicked states when those styles
            // exist; every other index, or a missing state style, falls back to the item style.
            if (itemIndex == 1 && m_selectedItemStyle != null) itemStyle = m_selectedItemStyle;
            else if (itemIndex == 2 && m_doubleClickedItemStyle != null) itemStyle = m_doubleClickedItemStyle;

            // items without a style aren't drawn
            if (itemStyle == null) return;

            int nItemSpacing = (int)m_itemSpacing.Value;
            // For any index this stays inside the eight-entry arrays; for example, 13 maps to
            // entry 5.
            int itemNumber = (itemIndex & 7); // remainder of division by 8
            // Inner area is inset by the item style's corner radius on all four sides.
            float fBorderSize = itemStyle.TopLeftCornerRadius;
            RectangleF innerRect = RectangleF.FromLTRB(itemRect.Left + fBorderSize, itemRect.Top + fBorderSize, itemRect.Right - fBorderSize, itemRect.Bottom - fBorderSize);
            bool drawListboxName = IsProductNameVisible();
            int nameHeight = drawListboxName ? m_productNameTextHeight : 0;
            // With the name hidden, its height is given to the image: sizes 100 and 20 give a
            // 120-pixel image instead of 100.
            int imageHeight = drawListboxName ? m_productImageSize : m_productImageSize + m_productNameTextHeight;

            float textRectNameLeft = innerRect.Left;
            float textRectNameRight = innerRect.Right;
            float textRectNameTop = innerRect.Top + nItemSpacing;
            float textRectNameBottom = textRectNameTop + nameHeight;

            float textRectPriceLeft = innerRect.Left;
            float textRectPriceRight = innerRect.Right;
            // The price row is anchored to the bottom of the inner area, one item spacing above it
            // and priceTextHeight pixels tall.
            float textRectPriceTop = innerRect.Bottom - nItemSpacing - m_priceTextHeight;
            float textRectPriceBottom = innerRect.Bottom - nItemSpacing;

            RectangleF textRectName = RectangleF.FromLTRB(textRectNameLeft, textRectNameTop, textRectNameRight, textRectNameBottom);

            string textRectSaleText = m_productSaleDescriptions[itemNumber];
            bool hasSaleText = textRectSaleText.Length > 0;
            string textRectNameText = m_productListboxItems[itemNumber];
            string textRectPriceText = m_productPrices[itemNumber];
            string textRectPriceTextOld = m_productPricesOld[itemNumber];
            // When on sale, the text reads the old price, a space and then the new price, and the
            // old part is struck through below.
            string combinedPriceText =  hasSaleText ? textRectPriceTextOld + " " + textRectPriceText : textRectPriceText;

            CStyle.DrawStyleBackground(g, itemRect, itemStyle, 1, false);

            if (drawListboxName)
            {
                CStyle.DrawStringUsingStyle(g, Rectangle.Round(textRectName), textRectNameText, textRectNameText, itemStyle, 1, true,
                       eHorizontalTextAlignment.kCenterText, eVerticalTextAlignment.kCenterTextVertical, eTextDirection.kTextDirectionLeftRight, 0);
            }

            if (hasSaleText)
            {
                Pen strikeoutPen = new Pen(new SolidBrush(itemStyle.ForeColor), 1);
                // Widths use the style's font and are rounded by adding 0.49 and truncating, so
                // 57.6 becomes 58 and 57.4 stays 57.
                float oldPriceWidth = (int)(g.MeasureString(textRectPriceTextOld, itemStyle.GetFont(1)).Width + 0.49f);
                float newPriceWidth = (int)(g.MeasureString(combinedPriceText, itemStyle.GetFont(1)).Width + 0.49f);
                // The strike line runs halfway down the price row.
                float strikeoutPosY = (textRectPriceTop + textRectPriceBottom) / 2;
                // The price box is narrowed to the combined width and centered: inner width 200
                // and text width 80 give a left offset of 60, so a strike line starting at that
                // edge covers just the old price.
                textRectPriceLeft = innerRect.Left + (innerRect.Width - newPriceWidth) / 2;
                textRectPriceRight = textRectPriceLeft + newPriceWidth;
                RectangleF textRectPrice = RectangleF.FromLTRB(textRectPriceLeft, textRectPriceTop, textRectPriceRight, textRectPriceBottom);

                CStyle.DrawStringUsingStyle(g,Rectangle.Round(textRectPrice), combinedPriceText, combinedPriceText, itemStyle, 1, true,
                    eHorizontalTextAlignment.kCenterText, eVerticalTextAlignment.kCenterTextVertical, eTextDirection.kTextDirectionLeftRight, 0);

                g.DrawLine(strikeoutPen, textRectPriceLeft, strikeoutPosY, textRectPriceLeft + oldPriceWidth, strikeoutPosY);
            }
            else
            {
                RectangleF textRectPrice = RectangleF.FromLTRB(textRectPriceLeft, textRectPriceTop, textRectPriceRight, textRectPriceBottom);

                CStyle.DrawStringUsingStyle(g, Rectangle.Round(textRectPrice), combinedPriceText, combinedPriceText, itemStyle, 1, true,
                    eHorizontalTextAlignment.kCenterText, eVerticalTextAlignment.kCenterTextVertical, eTextDirection.kTextDirectionLeftRight, 0);
            }

            if (m_itemImage != null)
            {
                // The image is square, centered across the tile and placed two item spacings below
                // the name row, or below the inner top when the name is hidden and nameHeight is
                // 0.
                int imageLeft = Convert.ToInt32(innerRect.Left + (innerRect.Width - imageHeight) / 2);
                int imageTop = Convert.ToInt32(innerRect.Top + nameHeight + nItemSpacing * 2);
                int imageRight = imageLeft + imageHeight;
                int imageBottom = imageTop + imageHeight;

                Rectangle imageRect = Rectangle.FromLTRB(imageLeft, imageTop, imageRight, imageBottom);

                g.DrawImage(m_itemImage.Image, imageRect);

                // The sale text overlays the bottom saleTextHeight pixels of the image, and only
                // when there is an item image, a sale style and sale text.
                if (m_saleTextStyle != null & hasSaleText)
                {
                    Rectangle detailArea = Rectangle.FromLTRB(imageLeft, imageBottom - m_saleTextHeight, imageRight, imageBottom);
                    CStyle.DrawStringUsingStyle(g, detailArea, textRectSaleText, m_saleTextStyle);                
                }
            }
        }
    }
}
