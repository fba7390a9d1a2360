/*
 * Describes a tree-list control for the layout editor. It holds back, item, selected-item and
 * scroll-bar styles, item and scroll-bar metrics, sort and multi-select flags, and a folder image.
 * The XML constructor scales numeric attributes through the skin and resolves style and image
 * names. Save writes them back, and CreateClone rescales them for pasting. Draw works out an inner
 * item area, optionally a scroll bar, and two sample rows. GetObjectiveCInitParameters appends all
 * these settings to the base initializer string.
 */
using System;
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
    public class CTreeView : CControl
    {
        /// <summary>
        /// Draw shrinks the item area and paints the scroll bar only when this flag is true.
        /// </summary>
        private bool m_bScrollbarEnabled;
        /// <summary>
        /// Draw recomputes this inner area on each call: the control's bounds inset by the back
        /// style's top-left corner radius.
        /// </summary>
        RectangleF m_itemsRect = Rectangle.Empty;
        /// <summary>
        /// Draw sets this on each call: a strip scrollBarWidth wide at the right edge, inset by
        /// scrollBarSpacing at the top, right and bottom.
        /// </summary>
        RectangleF m_scrollBarRect = Rectangle.Empty;
        RectangleF m_scrollButtonRect = Rectangle.Empty;
        /// <summary>
        /// Height in pixels of one row in the preview; it also sets the vertical offset of the
        /// selected sample row.
        /// </summary>
        int m_itemHeight = 12;
        /// <summary>
        /// Gap applied around each preview row, both inside the item area and between the two rows.
        /// </summary>
        int m_itemSpacing = 1;
        int m_scrollBarWidth = 8;
        int m_scrollBarSpacing = 1;
        bool m_sorted;
        CImage m_folderImage;

        CStyle m_backStyle;
        CStyle m_itemStyle;
        CStyle m_selectedItemStyle;
        CStyle m_scrollBarStyle;
        bool m_allowMultipleSelections;

        [System.ComponentModel.Category("CTreeView")]
        public bool Sorted { get { return m_sorted; } set { m_sorted = value; } }
        [System.ComponentModel.Category("CTreeView")]
        public int ItemHeight { get { return m_itemHeight; } set { m_itemHeight = value; } }
        [System.ComponentModel.Category("CTreeView")]
        public int ItemSpacing { get { return m_itemSpacing; } set { m_itemSpacing = value; } }
        [System.ComponentModel.Category("CTreeView"), System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle BackStyle { get { return m_backStyle; } set { m_backStyle = value; } }
        [System.ComponentModel.Category("CTreeView"), System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle ItemStyle { get { return m_itemStyle; } set { m_itemStyle = value; } }
        [System.ComponentModel.Category("CTreeView"), System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle SelectedItemStyle { get { return m_selectedItemStyle; } set { m_selectedItemStyle = value; } }
        [System.ComponentModel.Category("CTreeView"), System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle ScrollBarStyle { get { return m_scrollBarStyle; } set { m_scrollBarStyle = value; } }
        [System.ComponentModel.Category("CTreeView")]
        public bool AllowMultipleSelections { get { return m_allowMultipleSelections; } set { m_allowMultipleSelections = value; } }
        [System.ComponentModel.Category("CTreeView")]
        public int ScrollBarWidth { get { return m_scrollBarWidth; } set { m_scrollBarWidth = value; } }
        [System.ComponentModel.Category("CTreeView")]
        public int ScrollBarSpacing { get { return m_scrollBarSpacing; } set { m_scrollBarSpacing = value; } }
        /// <summary>
        /// Setting this keeps the image's list of referencing views current. The old image drops
        /// this view before the field changes, and the new image registers it afterward, so a view
        /// never stays listed on an image it no longer uses.
        /// </summary>
        [System.ComponentModel.Category("CTreeView"), System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage FolderImage { get { return m_folderImage; } set { if (m_folderImage != null) m_folderImage.RemoveReferencingView(this, "FolderImage"); m_folderImage = value; if (m_folderImage != null) m_folderImage.AddReferencingView(this, "FolderImage"); } }

        /// <summary>
        /// Returns true if any of the four style slots equals the given style. Null slots are
        /// skipped.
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

        public CTreeView()
        {
            // The parameterless constructor sets the XML node name itself; the other constructors
            // pass "CTreeView" to the base instead.
            m_nodeName = "CTreeView";
            m_objectiveCClassType = "UITreeView";
        }

        public CTreeView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CTreeView", parent)
        {
            m_objectiveCClassType = "UITreeView";
        }

        /// <summary>
        /// Every attribute is optional, and a missing one keeps the field's default (for example,
        /// item height 12, spacing 1, scroll-bar width 8). Non-numeric or non-boolean text makes
        /// Convert throw.
        /// </summary>
        public CTreeView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UITreeView";
            
            if (node.Attributes["itemHeight"] != null)
                m_itemHeight = skin.Scale(Convert.ToInt32(node.Attributes["itemHeight"].Value), true);

            if (node.Attributes["itemSpacing"] != null)
                m_itemSpacing = skin.Scale(Convert.ToInt32(node.Attributes["itemSpacing"].Value), true);

            if (node.Attributes["itemStyle"] != null)
                m_itemStyle = m_skin.GetStyle(node.Attributes["itemStyle"].Value);

            if (node.Attributes["backStyle"] != null)
                m_backStyle = m_skin.GetStyle(node.Attributes["backStyle"].Value);

            if (node.Attributes["selectedItemStyle"] != null)
                m_selectedItemStyle = m_skin.GetStyle(node.Attributes["selectedItemStyle"].Value);

            if (node.Attributes["scrollBarStyle"] != null)
                m_scrollBarStyle = m_skin.GetStyle(node.Attributes["scrollBarStyle"].Value);

            if (node.Attributes["scrollBarWidth"] != null)
                m_scrollBarWidth = skin.Scale(Convert.ToInt32(node.Attributes["scrollBarWidth"].Value), true);

            if (node.Attributes["scrollBarSpacing"] != null)
                m_scrollBarSpacing = skin.Scale(Convert.ToInt32(node.Attributes["scrollBarSpacing"].Value), true);

            if (node.Attributes["allowMultipleSelections"] != null)
                m_allowMultipleSelections = Convert.ToBoolean(node.Attributes["allowMultipleSelections"].Value);

            if (node.Attributes["sorted"] != null)
                m_sorted = Convert.ToBoolean(node.Attributes["sorted"].Value);

            if (node.Attributes["folderImage"] != null)
                this.FolderImage = m_skin.GetImage(node.Attributes["folderImage"].Value);
        }

        /// <summary>
        /// Unlike the text box, this extends the base argument list. Boolean values are written as
        /// the lowercase literals true and false.
        /// </summary>
        protected override string GetObjectiveCInitParameters()
        {
            return base.GetObjectiveCInitParameters()
                + " BackgroundStyle:" + CView.GetObjectiveCStyleCode(m_backStyle)
                + " ItemStyle:" + CView.GetObjectiveCStyleCode(m_itemStyle)
                + " SelectedItemStyle:" + CView.GetObjectiveCStyleCode(m_selectedItemStyle)
                + " ScrollbarStyle:" + CView.GetObjectiveCStyleCode(m_scrollBarStyle)
                + " ItemHeight:" + m_itemHeight.ToString()
                + " ItemSpacing:" + m_itemSpacing.ToString()
                + " ScrollbarWidth:" + m_scrollBarWidth.ToString()
                + " ScrollbarSpacing:" + m_scrollBarSpacing.ToString()
                + " AllowMultipleSelections:" + (m_allowMultipleSelections == true ? "true" : "false")
                + " Sorted:" + (m_sorted == true ? "true" : "false");
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement thisElement = base.Save(parentElement);

            // Numeric settings and flags are always written. Style attributes are written only
            // when a style is set.
            thisElement.SetAttribute("itemHeight", m_itemHeight.ToString());
            thisElement.SetAttribute("itemSpacing", m_itemSpacing.ToString());

            if (m_backStyle != null)
                thisElement.SetAttribute("backStyle", m_backStyle.Name);

            if (m_itemStyle != null)
                thisElement.SetAttribute("itemStyle", m_itemStyle.Name);

            if (m_selectedItemStyle != null)
                thisElement.SetAttribute("selectedItemStyle", m_selectedItemStyle.Name);

            if (m_scrollBarStyle != null)
                thisElement.SetAttribute("scrollBarStyle", m_scrollBarStyle.Name);

            thisElement.SetAttribute("scrollBarWidth", m_scrollBarWidth.ToString());
            thisElement.SetAttribute("scrollBarSpacing", m_scrollBarSpacing.ToString());
            thisElement.SetAttribute("allowMultipleSelections", m_allowMultipleSelections.ToString());
            thisElement.SetAttribute("sorted", m_sorted.ToString());

            // SaveImage writes the folderImage attribute for the current image.
            SaveImage(thisElement, "folderImage", m_folderImage);

            return thisElement;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // Without a back style, the item area is inset by one pixel on each side.
            float cornerRadius = m_backStyle != null ? m_backStyle.TopLeftCornerRadius : 1.0f;
            Rectangle rcThis = Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom);
            // For example, bounds 0,0 to 100,80 with a corner radius of 4 give an item area of 4,4
            // to 96,76.
            m_itemsRect = RectangleF.FromLTRB(rcThis.Left + cornerRadius, rcThis.Top + cornerRadius, rcThis.Right - cornerRadius, rcThis.Bottom - cornerRadius);

            // fill background
            if (m_backStyle != null)
                CStyle.DrawStringUsingStyle(g, rcThis, "", m_backStyle);

            // draw the scroll bar
            m_scrollBarRect = RectangleF.FromLTRB(rcThis.Right - m_scrollBarWidth, rcThis.Top + m_scrollBarSpacing, rcThis.Right - m_scrollBarSpacing, rcThis.Bottom - m_scrollBarSpacing);
            // Inflate with a negative width shrinks both the left and right sides by the strip's
            // width. With a 7-pixel strip, 4..96 becomes 11..89.
            if (m_bScrollbarEnabled)
                m_itemsRect.Inflate(-m_scrollBarRect.Width, 0);

            if (m_bScrollbarEnabled)
            {
                g.FillRectangle(new SolidBrush(m_scrollBarStyle.BackColor), m_scrollBarRect);
                if (m_scrollBarStyle != null)
                {
                    // The outline is drawn only when the style has a frame color other than
                    // Color.Empty.
                    if (!m_scrollBarStyle.FrameColor.Equals(Color.Empty))
                    {
                        // Five points, with the last repeating the first, so DrawLines closes the
                        // rectangle.
                        PointF[] points = new PointF[] { 
                            new PointF(m_scrollBarRect.Left, m_scrollBarRect.Bottom), 
                            new PointF(m_scrollBarRect.Left, m_scrollBarRect.Top), 
                            new PointF(m_scrollBarRect.Right, m_scrollBarRect.Top), 
                            new PointF(m_scrollBarRect.Right, m_scrollBarRect.Bottom), 
                            new PointF(m_scrollBarRect.Left, m_scrollBarRect.Bottom) 
                        };
                        g.DrawLines(new Pen(new SolidBrush(m_scrollBarStyle.FrameColor)), points);
                    }
                }

                m_scrollButtonRect = RectangleF.FromLTRB(m_scrollBarRect.Left + 1, m_scrollBarRect.Top + 1, m_scrollBarRect.Right - 1, m_scrollButtonRect.Top + 10);
                g.FillRectangle(new SolidBrush(m_scrollBarStyle.ForeColor), m_scrollButtonRect);
            }

            // draw an item
            if (m_itemStyle != null)
            {
                // The first sample row starts itemSpacing below the top of the item area. With top
                // 4, spacing 1 and height 12, it spans 5 to 17.
                RectangleF rcItem = RectangleF.FromLTRB(m_itemsRect.Left + m_itemSpacing, m_itemsRect.Top + m_itemSpacing, m_itemsRect.Right - m_itemSpacing, m_itemsRect.Top + m_itemHeight + m_itemSpacing);
                CStyle.DrawStringUsingStyle(g, Rectangle.Round(rcItem), "item", m_itemStyle);
            }

            // draw a selected item style
            if (m_selectedItemStyle != null)
            {
                // The second row sits one height plus a further spacing below the first. With the
                // same numbers, it spans 18 to 30.
                RectangleF rcItem = RectangleF.FromLTRB(m_itemsRect.Left + m_itemSpacing, m_itemsRect.Top + m_itemHeight + (2 * m_itemSpacing), m_itemsRect.Right - m_itemSpacing, m_itemsRect.Top + (2 * m_itemHeight) + (2 * m_itemSpacing));
                CStyle.DrawStringUsingStyle(g, Rectangle.Round(rcItem), "clicked", m_selectedItemStyle);
            }

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        protected override CView CreateClone()
        {
            CTreeView clone = base.CreateClone() as CTreeView;
            // Item height, item spacing and scroll-bar width are rescaled with the paste settings.
            // Scroll-bar spacing and both flags are copied unchanged.
            clone.ItemHeight = CSkin.PasteProperties.Scale(m_itemHeight);
            clone.ItemSpacing = CSkin.PasteProperties.Scale(m_itemSpacing);
            // Styles are passed through the clone's skin rather than assigned directly, so the
            // clone holds whatever that skin returns for each one.
            clone.ItemStyle = clone.Skin.GetStyle(m_itemStyle);
            clone.SelectedItemStyle = clone.Skin.GetStyle(m_selectedItemStyle);
            clone.ScrollBarSpacing = m_scrollBarSpacing;
            clone.ScrollBarStyle = clone.Skin.GetStyle(m_scrollBarStyle);
            clone.ScrollBarWidth = CSkin.PasteProperties.Scale(m_scrollBarWidth);
            clone.BackStyle = clone.Skin.GetStyle(m_backStyle);
            clone.AllowMultipleSelections = m_allowMultipleSelections;
            clone.Sorted = m_sorted;
            // Assigned through the property, so the clone registers itself with the image it
            // receives.
            clone.FolderImage = clone.Skin.GetImage(m_folderImage);

            return clone;
        }
    }
}
