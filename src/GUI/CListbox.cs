/*
 * Keeps the listbox's five style slots, item image, spacing macro variable, page size and
 * multiple-selection flag, reads each from its own XML attribute and writes them back on the base
 * element. CreateClone rebinds styles and image to the clone's skin by name. Draw lays out the
 * page and hands each row to DrawItem, which subclasses can override.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Listbox preview: the back style over the whole control and ItemsPerPage items stacked in
    /// equal rows, each drawn by DrawItem. Item 1 shows the selected style and item 2 the
    /// double-clicked style, when set. Styles, images and macro variables are saved by name.
    /// </summary>
    public class CListbox : CControl
    {
        protected bool m_allowMultipleSelections;
        protected CStyle m_itemStyle;
        protected CStyle m_selectedItemStyle;
        protected CStyle m_doubleClickedItemStyle;
        protected CStyle m_backStyle;
        protected CStyle m_scrollBarStyle;
        protected CImage m_itemImage;
        protected CMacroVariable m_itemSpacing;
        /// <summary>
        /// Starts at 3; values set through ItemsPerPage are raised to at least 1.
        /// </summary>
        protected int m_itemsPerPage = 3;

        [Category("CListbox"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle ItemStyle { get { return m_itemStyle; } set { m_itemStyle = value; } }

        [Category("CListbox"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle SelectedItemStyle { get { return m_selectedItemStyle; } set { m_selectedItemStyle = value; } }

        [Category("CListbox"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle DoubleClickedItemStyle { get { return m_doubleClickedItemStyle; } set { m_doubleClickedItemStyle = value; } }

        [Category("CListbox"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle BackStyle { get { return m_backStyle; } set { m_backStyle = value; } }

        [Category("CListbox"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle ScrollBarStyle { get { return m_scrollBarStyle; } set { m_scrollBarStyle = value; } }

        [Category("CListbox"), Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage ItemImage { get { return m_itemImage; } set { m_itemImage = value; } }

        [Category("CListbox"), Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable ItemSpacing { get { return m_itemSpacing; } set { m_itemSpacing = value; } }

        /// <summary>
        /// At least 1, since Draw divides the height by it.
        /// </summary>
        [Category("CListbox")]
        public int ItemsPerPage { get { return m_itemsPerPage; } set { m_itemsPerPage = Math.Max(1, value); } }

        [Category("CListbox")]
        public bool AllowMultipleSelections { get { return m_allowMultipleSelections; } set { m_allowMultipleSelections = value; } }

        public CListbox()
        {
            m_nodeName = "CListbox";
        }

        public CListbox(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CListbox", parent)
        {
            // CSkin.GetMacroVariable adds ListboxItemSpacing with value 2 if the skin lacks it, so
            // every new listbox shares one skin-wide spacing variable.
            m_itemSpacing = m_skin.GetMacroVariable("ListboxItemSpacing", 2);
        }

        public CListbox(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_itemStyle = LoadStyle(node, "itemStyle", skin);
            m_selectedItemStyle = LoadStyle(node, "selectedItemStyle", skin);
            m_doubleClickedItemStyle = LoadStyle(node, "doubleClickedItemStyle", skin);
            m_backStyle = LoadStyle(node, "backStyle", skin);
            m_scrollBarStyle = LoadStyle(node, "scrollBarStyle", skin);
            m_itemImage = LoadImage(node, "itemImage");
            m_itemSpacing = LoadMacroVariable(node, "itemSpacing", "ListboxItemSpacing", 2);
            // Goes through the setter so a stored 0 or negative count becomes 1; int.Parse throws
            // on a non-numeric value.
            if (node.Attributes["itemsPerPage"] != null)
                ItemsPerPage = int.Parse(node.Attributes["itemsPerPage"].Value);
            if (node.Attributes["allowMultipleSelections"] != null)
                m_allowMultipleSelections = bool.Parse(node.Attributes["allowMultipleSelections"].Value);
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            // The base writes the element and its common attributes; the listbox attributes are
            // added to that same element.
            XmlElement element = base.Save(parentElement);
            SaveStyle(element, "itemStyle", m_itemStyle);
            SaveStyle(element, "selectedItemStyle", m_selectedItemStyle);
            SaveStyle(element, "doubleClickedItemStyle", m_doubleClickedItemStyle);
            SaveStyle(element, "backStyle", m_backStyle);
            SaveStyle(element, "scrollBarStyle", m_scrollBarStyle);
            SaveImage(element, "itemImage", m_itemImage);
            SaveMacroVariable(element, "itemSpacing", m_itemSpacing);
            // Written even when it is the default 3, so a reload never depends on the default.
            element.SetAttribute("itemsPerPage", m_itemsPerPage.ToString());
            element.SetAttribute("allowMultipleSelections", m_allowMultipleSelections.ToString());
            return element;
        }

        protected override CView CreateClone()
        {
            CListbox clone = base.CreateClone() as CListbox;
            // The clone may belong to another skin; GetStyle finds the style there by name and
            // copies it in when missing, so the clone never points at a foreign skin's style.
            clone.ItemStyle = clone.Skin.GetStyle(m_itemStyle);
            clone.SelectedItemStyle = clone.Skin.GetStyle(m_selectedItemStyle);
            clone.DoubleClickedItemStyle = clone.Skin.GetStyle(m_doubleClickedItemStyle);
            clone.BackStyle = clone.Skin.GetStyle(m_backStyle);
            clone.ScrollBarStyle = clone.Skin.GetStyle(m_scrollBarStyle);
            clone.ItemImage = clone.Skin.GetImage(m_itemImage);
            // Unlike the styles and image, the spacing is not looked up in the clone's skin; the
            // clone holds this same macro variable object.
            clone.ItemSpacing = m_itemSpacing;
            // The setter's minimum of 1 still holds, though the source value already meets it.
            clone.ItemsPerPage = m_itemsPerPage;
            clone.AllowMultipleSelections = m_allowMultipleSelections;
            return clone;
        }

        public override bool IsUsingStyle(CStyle style)
        {
            // True when any of the five slots, the scroll bar style included, matches; empty slots
            // are skipped.
            return (m_itemStyle != null && m_itemStyle.Equals(style)) ||
                (m_selectedItemStyle != null && m_selectedItemStyle.Equals(style)) ||
                (m_doubleClickedItemStyle != null && m_doubleClickedItemStyle.Equals(style)) ||
                (m_backStyle != null && m_backStyle.Equals(style)) ||
                (m_scrollBarStyle != null && m_scrollBarStyle.Equals(style));
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // m_left, m_top, m_right and m_bottom are relative to the parent, so the parent
            // offsets give drawing coordinates.
            Rectangle rect = Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom);
            // The back style is drawn with empty text, under the items.
            if (m_backStyle != null)
                CStyle.DrawStringUsingStyle(g, rect, "", m_backStyle);

            // With a height of 100, spacing 2 and 3 items, rows start every 32 pixels (at 2, 34 and
            // 66) and are 30 high, so the spacing separates them.
            int spacing = (int)m_itemSpacing.Value;
            // Integer division leaves any remainder unused at the bottom: height 100, spacing 2, 3
            // items gives 98 / 3 = 32 with 2 pixels left over.
            int rowHeight = (rect.Height - spacing) / m_itemsPerPage;
            for (int i = 0; i < m_itemsPerPage; i++)
            {
                int top = rect.Top + spacing + i * rowHeight;
                // Each row is inset by the spacing on the left and right and shortened by it at
                // the bottom.
                DrawItem(g, Rectangle.FromLTRB(rect.Left + spacing, top, rect.Right - spacing, top + rowHeight - spacing), i);
            }

            // Drawn after the items, so the border lies over them.
            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        /// <summary>
        /// Draws "Item n" (n from 1) in the style for that index; an item without a style is not
        /// drawn.
        /// </summary>
        protected virtual void DrawItem(Graphics g, Rectangle itemRect, int itemIndex)
        {
            CStyle itemStyle = m_itemStyle;
            // With ItemsPerPage 1 only index 0 is drawn, so the selected and double-clicked styles
            // never show; with 2 only the selected one does.
            if (itemIndex == 1 && m_selectedItemStyle != null) itemStyle = m_selectedItemStyle;
            else if (itemIndex == 2 && m_doubleClickedItemStyle != null) itemStyle = m_doubleClickedItemStyle;

            if (itemStyle != null)
                CStyle.DrawStringUsingStyle(g, itemRect, "Item " + (itemIndex + 1), itemStyle);
        }
    }
}
