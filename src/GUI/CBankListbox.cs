/*
 * Models a bank listbox control for the editor: it reads its styles, images, separator color,
 * column count and sizing variables from XML attributes, writes them back in Save, and draws a
 * static preview in Draw. Styles, colors and images are held as skin objects, looked up by name on
 * load and written back by their Name. Draw recomputes the items, scrollbar and scroll-button
 * rectangles on every call from the current sizes, then paints up to two sample rows. CreateClone
 * looks up every skin reference again through the clone's own skin instead of assigning the source
 * objects directly.
 */
using System;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    public class CBankListbox : CControl
    {
        /// <summary>
        /// Area inside the border where the sample rows are laid out; Draw rebuilds it on every
        /// call and narrows it further when the scrollbar section runs.
        /// </summary>
        private RectangleF m_itemsRect = Rectangle.Empty;
        /// <summary>
        /// Scrollbar track, recomputed by Draw from the control's right edge, the scrollbar width
        /// and the scrollbar spacing.
        /// </summary>
        private RectangleF m_scrollBarRect = Rectangle.Empty;
        private RectangleF m_scrollButtonRect =  Rectangle.Empty;
        /// <summary>
        /// Gates the whole scrollbar section of Draw, including the narrowing of the items area;
        /// the track rectangle is still computed when this is false.
        /// </summary>
        private bool m_bScrollbarEnabled = false;

        [CategoryAttribute("CListbox"), Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable ScrollBarWidth { get { return m_scrollBarWidth; } set { m_scrollBarWidth = value; } }

        [CategoryAttribute("CListbox"), Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable ScrollBarSpacing { get { return m_scrollBarSpacing; } set { m_scrollBarSpacing = value; } }

        [CategoryAttribute("CListbox"), Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable ItemHeight { get { return m_itemHeight; } set { m_itemHeight = value; } }

        [CategoryAttribute("CListbox"), Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable ItemSpacing { get { return m_itemSpacing; } set { m_itemSpacing = value; } }

        private CStyle m_selectedItemStyle=null;
        private CStyle m_itemStyle=null;
        private CStyle m_backStyle=null;
        
        private CImage m_shopImage=null;
        private CImage m_playImage=null;

        private CNamedColor m_separatorColor = null;
        private bool m_bShowLineNumber=true;

        [CategoryAttribute("CBankListbox")]
        public bool ShowLineNumber { get { return m_bShowLineNumber; } set { m_bShowLineNumber = value; } }

        [CategoryAttribute("CBankListbox"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle BackStyle { get { return m_backStyle; } set { m_backStyle = value; } }

        [CategoryAttribute("CBankListbox"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle ItemStyle { get { return m_itemStyle; } set { m_itemStyle = value; } }

        [CategoryAttribute("CBankListbox"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle SelectedItemStyle { get { return m_selectedItemStyle; } set { m_selectedItemStyle = value; } }

        [CategoryAttribute("CBankListbox")]
        public int Columns { get { return m_columns; } set { m_columns = value; } }

        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor)), CategoryAttribute("BankListbox")]
        public CNamedColor SeparatorColor
        {
            get { return m_separatorColor; }
            set { m_separatorColor = value; }
        }

        [CategoryAttribute("CBankListbox"), Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage ShopImage
        {
            get { return m_shopImage; }
            set
            {
                // Releases the old image's reference before switching, so the image's record of
                // views using it under "ShopImage" stays in step with what this control holds;
                // assigning null only drops the old reference.
                if (m_shopImage != null)
                    m_shopImage.RemoveReferencingView(this, "ShopImage");

                m_shopImage = value;

                if (m_shopImage != null)
                    m_shopImage.AddReferencingView(this, "ShopImage");
            }
        }

        [CategoryAttribute("CBankListbox"), Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage PlayImage
        {
            get { return m_playImage; }
            set
            {
                // Same bookkeeping as ShopImage, under the "PlayImage" key.
                if (m_playImage != null)
                    m_playImage.RemoveReferencingView(this, "PlayImage");

                m_playImage = value;

                if (m_playImage != null)
                    m_playImage.AddReferencingView(this, "PlayImage");
            }
        }

        [CategoryAttribute("CBankListbox"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle ScrollBarStyle
        {
            get { return m_scrollBarStyle; }
            set { m_scrollBarStyle = value; }
        }

        #region Unscaled GUI values
        protected CMacroVariable m_itemHeight = null;
        protected CMacroVariable m_itemSpacing = null;//the spacing between the individual items
        protected CMacroVariable m_scrollBarWidth = null;
        protected CMacroVariable m_scrollBarSpacing = null;
        private CStyle m_scrollBarStyle = null;
        /// <summary>
        /// Column count, defaulting to 1 when the node has no columns attribute; Save always writes
        /// it.
        /// </summary>
        private int m_columns = 1;

        #endregion

        #region Constructors
        /// <summary>
        /// Sets only the XML node name and the runtime class name; the four sizing variables stay
        /// null here, and Draw reads their Value directly.
        /// </summary>
        public CBankListbox()
        {
            m_nodeName = "CBankListbox";
            m_objectiveCClassType = "UIBankListbox";
        }


        //A default constructor for the listbox
        public CBankListbox(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CBankListbox", parent)
        {
            m_objectiveCClassType = "UIBankListbox";
        }

        //A constructor for the listbox specifying the skin and the XmlNode
        public CBankListbox(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UIBankListbox";

            // Every attribute is optional and absent ones keep the field defaults; Convert.ToInt32
            // throws FormatException for a non-numeric columns value.
            if (node.Attributes["columns"]!=null)
                m_columns=Convert.ToInt32(node.Attributes["columns"].Value);

            if (node.Attributes["itemStyle"] != null)
                m_itemStyle = m_skin.GetStyle(node.Attributes["itemStyle"].Value);

            if (node.Attributes["backStyle"] != null)
                m_backStyle = m_skin.GetStyle(node.Attributes["backStyle"].Value);

            if (node.Attributes["selectedItemStyle"] != null)
                m_selectedItemStyle = m_skin.GetStyle(node.Attributes["selectedItemStyle"].Value);

            if (node.Attributes["scrollBarStyle"] != null)
                m_scrollBarStyle = m_skin.GetStyle(node.Attributes["scrollBarStyle"].Value);

            // Convert.ToBoolean accepts "True" or "False" in any case, which matches what Save
            // writes with bool.ToString(); any other text throws.
            if (node.Attributes["showLineNumber"] != null)
                m_bShowLineNumber = Convert.ToBoolean(node.Attributes["showLineNumber"].Value);

            // Assigned through the property rather than the field, so the image registers this
            // control as a referencing view.
            if (node.Attributes["shopImage"] != null)
                ShopImage = m_skin.GetImage(node.Attributes["shopImage"].Value);

            if (node.Attributes["playImage"] != null)
                PlayImage = m_skin.GetImage(node.Attributes["playImage"].Value);

            if (node.Attributes["separatorColor"] != null)
                m_separatorColor = skin.GetNamedColor(node.Attributes["separatorColor"].Value);

            // The four sizing values are assigned whether or not their attributes exist, and Draw
            // uses them without null checks.
            m_itemHeight = LoadMacroVariable(node, "itemHeight", "ListboxItemHeight", 22);
            m_itemSpacing = LoadMacroVariable(node, "itemSpacing", "ListboxItemSpacing", 2);
            m_scrollBarWidth = LoadMacroVariable(node, "scrollBarWidth", "ListboxScrollbarSize", 22);
            m_scrollBarSpacing = LoadMacroVariable(node, "scrollBarSpacing", "ListboxScrollbarSpacing", 2);
        }
        #endregion

        #region Save
        public override XmlElement Save(XmlElement parentElement)
        {
            // The base writes the common attributes first; this override only appends
            // listbox-specific ones to the same element.
            XmlElement element = base.Save(parentElement);

            //Write all the required stuff to the node...
            element.SetAttribute("columns", m_columns.ToString());

            // Optional references are written by Name only when set, so reloading leaves an
            // omitted style null, as it was before saving.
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

            SaveImage(element, "shopImage", m_shopImage);
            SaveImage(element, "playImage", m_playImage);

            // Always written, as "True" or "False".
            element.SetAttribute("showLineNumber",  m_bShowLineNumber.ToString());

            SaveMacroVariable(element, "itemHeight", m_itemHeight);
            SaveMacroVariable(element, "itemSpacing", m_itemSpacing);
            SaveMacroVariable(element, "scrollBarWidth", m_scrollBarWidth);
            SaveMacroVariable(element, "scrollBarSpacing", m_scrollBarSpacing);

            return element;
        }
        #endregion

        #region Draw...
        public override void Draw(int parentLeft, int parentTop, System.Drawing.Graphics g, int scaleFactor)
        {
            // The border inset is the back style's top-left corner radius, or 1 pixel without a
            // back style, and it is applied to all four sides.
            float fBorderSize= m_backStyle != null ? m_backStyle.TopLeftCornerRadius : 1;

            int fShopWidth = (m_shopImage != null ? m_shopImage.Image.Width : 0);
            int fPlayWidth = (m_playImage != null ? m_playImage.Image.Width : 0);
            // Control bounds in the parent's coordinates: the stored edges offset by the parent
            // origin, with no scaleFactor applied.
            Rectangle rect = Rectangle.FromLTRB((parentLeft + m_left), (parentTop + m_top), (parentLeft + m_right), (parentTop + m_bottom));

            // Sizing variables are truncated to whole pixels, so a value of 22.7 becomes 22.
            int nScrollBarWidth = (int)m_scrollBarWidth.Value;
            int nScrollBarSpacing = (int)m_scrollBarSpacing.Value;
            int nItemHeight = (int)m_itemHeight.Value;
            int nItemSpacing = (int)m_itemSpacing.Value;

            // Example: with rect running from 0 to 200 across and a radius of 4, items span 4 to
            // 196.
            m_itemsRect = RectangleF.FromLTRB(rect.Left + fBorderSize, rect.Top + fBorderSize, rect.Right - fBorderSize, rect.Bottom - fBorderSize);

            // draw background
            if (m_backStyle != null)
            {
                CStyle.DrawStringUsingStyle(g, rect, "", m_backStyle);
            }

            // scrollbar background
            m_scrollBarRect = RectangleF.FromLTRB(rect.Right - nScrollBarWidth , rect.Top + nScrollBarSpacing , rect.Right - nScrollBarSpacing, rect.Bottom - nScrollBarSpacing);

            // Inflate with a negative width shrinks both the left and the right side, so a track
            // 20 wide takes 20 off each side of the items area.
            if (m_bScrollbarEnabled)
                m_itemsRect.Inflate(-m_scrollBarRect.Width, 0);

            if (m_bScrollbarEnabled)
            {
                g.FillRectangle(new SolidBrush(m_scrollBarStyle.BackColor), m_scrollBarRect);

                // draw scrollbar outline
                if (m_scrollBarStyle != null)
                {
                    // The outline is drawn only when the scrollbar style has a frame color,
                    // meaning anything other than Color.Empty.
                    if (!m_scrollBarStyle.FrameColor.Equals(Color.Empty))
                    {
                        // Five points trace the outline and return to the starting corner, so
                        // DrawLines closes the rectangle.
                        PointF[] lpts =
                        {
                            new PointF(m_scrollBarRect.Left, m_scrollBarRect.Bottom),
                            new PointF(m_scrollBarRect.Left, m_scrollBarRect.Top),
                            new PointF(m_scrollBarRect.Right, m_scrollBarRect.Top),
                            new PointF(m_scrollBarRect.Right, m_scrollBarRect.Bottom),
                            new PointF(m_scrollBarRect.Left, m_scrollBarRect.Bottom)
                        };
                        g.DrawLines(new Pen(new SolidBrush(m_scrollBarStyle.FrameColor)), lpts);
                    }
                }

                // and button on top
                m_scrollButtonRect = RectangleF.FromLTRB(m_scrollBarRect.Left + 1, m_scrollBarRect.Top + 1, m_scrollBarRect.Right - 1, m_scrollButtonRect.Top + 10);

                g.FillRectangle(new SolidBrush(m_scrollBarStyle.ForeColor), m_scrollButtonRect);
            }

            // GUI-demo 2 items to show item style and selected item style

            if (m_itemStyle != null)
            {
                // Sample rows carry a "1:" or "2:" prefix only when line numbers are shown.
                string sItem = m_bShowLineNumber ? "1: item" : "item";

                // First row: inset horizontally by the item spacing and starting one spacing below
                // the items area; with top 4, spacing 2 and height 22 it covers 6 to 28.
                RectangleF itemBounds = RectangleF.FromLTRB(
                    m_itemsRect.Left + nItemSpacing, m_itemsRect.Top + nItemSpacing,
                    m_itemsRect.Right - nItemSpacing, m_itemsRect.Top + nItemHeight + nItemSpacing);

                CStyle.DrawStringUsingStyle(g, Rectangle.Round(itemBounds), sItem, m_itemStyle);
            }

            if (m_selectedItemStyle != null)
            {
                string sItem = m_bShowLineNumber ? "2: clicked" : "clicked";

                // Second row sits one spacing below the first, covering 30 to 52 with the same
                // numbers; it is drawn whenever a selected style exists, even if the first row was
                // skipped.
                RectangleF itemBounds = RectangleF.FromLTRB(
                    m_itemsRect.Left + nItemSpacing, m_itemsRect.Top + nItemHeight + 2 * nItemSpacing,
                    m_itemsRect.Right - nItemSpacing, m_itemsRect.Top + 2 * nItemHeight + 2 * nItemSpacing);

                CStyle.DrawStringUsingStyle(g, Rectangle.Round(itemBounds), sItem, m_selectedItemStyle);
            }

            // Drawn last so the border lies over the background, scrollbar and rows.
            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        #endregion


        #region IsUsingStyle
        /// <summary>
        /// Returns true as soon as the item, selected-item, back or scrollbar style equals the
        /// given one; unset styles are skipped.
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

            return false;
        }

        /// <summary>
        /// The separator color is the only named color this control holds, so it is the only one
        /// checked.
        /// </summary>
        public override bool IsUsingColor(CNamedColor color)
        {
            if (m_separatorColor != null && m_separatorColor.Equals(color))
                return true;

            return false;
        }
        #endregion
        #region CreateClone
        /// <summary>
        /// The base builds the clone; style, color and image references are looked up again through
        /// the clone's skin, while macro variables and plain values are assigned as they stand.
        /// </summary>
        protected override CView CreateClone()
        {
            CBankListbox clone = base.CreateClone() as CBankListbox;

            clone.ItemHeight = m_itemHeight;
            clone.ItemSpacing = m_itemSpacing;
            clone.ItemStyle = clone.Skin.GetStyle(m_itemStyle);
            clone.SelectedItemStyle = clone.Skin.GetStyle(m_selectedItemStyle);
            clone.ScrollBarSpacing = m_scrollBarSpacing;
            clone.ScrollBarStyle = clone.Skin.GetStyle(m_scrollBarStyle);
            clone.ScrollBarWidth = m_scrollBarWidth;
            clone.BackStyle = clone.Skin.GetStyle(m_backStyle);
            clone.ShowLineNumber = m_bShowLineNumber;
            clone.Columns = m_columns;
            clone.SeparatorColor = clone.Skin.GetNamedColor(m_separatorColor);
            // Images go through the clone's properties so the clone is registered as a referencing
            // view of each one.
            clone.ShopImage = clone.Skin.GetImage(m_shopImage);
            clone.PlayImage = clone.Skin.GetImage(m_playImage);
            return clone;
        }

        #endregion
    }
}
