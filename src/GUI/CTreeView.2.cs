/*
 * Tree view control for the editor that holds layout metrics, selection and sort flags, four
 * styles and a folder image. It reads these from XML, writes them back in Save, emits them as
 * Objective-C init parameters and copies them in CreateClone. Draw produces a static preview: the
 * background, an optional scroll bar, one normal row labelled "item" and one selected row labelled
 * "clicked". The folder image tracks this view as a referencing view through the FolderImage
 * setter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml;

using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    public class CTreeView : CControl
    {
        /// <summary>
        /// Layout rectangles that are recomputed on every Draw and hold the result of the last one.
        /// </summary>
        Rectangle m_itemsRect = Rectangle.Empty;
        Rectangle m_scrollBarRect = Rectangle.Empty;
        Rectangle m_scrollButtonRect = Rectangle.Empty;

        private CImage m_folderImage = null;

        private bool m_bScrollbarEnabled = false;
        /// <summary>
        /// Default pixel sizes used when the XML omits them: item height 12, item spacing 1, scroll
        /// bar width 8, scroll bar spacing 1.
        /// </summary>
        private int m_itemHeight = 12;
        private int m_itemSpacing = 1;
        private bool m_sorted = false;
        private bool m_allowMultipleSelections = false;
        private int m_scrollBarWidth = 8;
        private int m_scrollBarSpacing = 1;

        private CStyle m_backStyle = null;
        private CStyle m_itemStyle = null;
        private CStyle m_selectedItemStyle;
        private CStyle m_scrollBarStyle;
        
        public CTreeView() : base()
        {
            this.m_nodeName = "CTreeView";

            this.m_objectiveCClassType = "UITreeView";
        }

        public CTreeView(CSkin skin, CLayout layout, CDialog dialog, CView parent) : 
            base (skin, layout, dialog, "CTreeView", parent)
        {
            this.m_objectiveCClassType = "UITreeView";
        }

        public CTreeView( CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent ) : 
            base( skin, layout, dialog, node, parent )
        {
            this.m_objectiveCClassType = "UITreeView";

            // The pixel sizes read from XML go through skin.Scale, and Save writes the scaled
            // values back into a skin file written at scale 100, so a reload gives the same sizes.
            if ( node.Attributes["itemHeight"] != null )
                this.m_itemHeight = skin.Scale( Convert.ToInt32( node.Attributes["itemHeight"].Value ), true );
            if ( node.Attributes["itemSpacing"] != null )
                this.m_itemSpacing = skin.Scale( Convert.ToInt32( node.Attributes["itemSpacing"].Value ), true );
            // Styles are looked up by name in the skin. Booleans are parsed with
            // Convert.ToBoolean, which accepts the "True" and "False" text that Save writes.
            if ( node.Attributes["itemStyle"] != null )
                this.m_itemStyle = this.m_skin.GetStyle( node.Attributes["itemStyle"].Value );
            if ( node.Attributes["backStyle"] != null )
                this.m_backStyle = this.m_skin.GetStyle( node.Attributes["backStyle"].Value );
            if ( node.Attributes["selectedItemStyle"] != null )
                this.m_selectedItemStyle = this.m_skin.GetStyle(node.Attributes["selectedItemStyle"].Value);
            if ( node.Attributes["scrollBarStyle"] != null )
                this.m_scrollBarStyle = this.m_skin.GetStyle(node.Attributes["scrollBarStyle"].Value);
            if ( node.Attributes["scrollBarWidth"] != null )
                this.m_scrollBarWidth = skin.Scale(Convert.ToInt32(node.Attributes["scrollBarWidth"].Value), true);
            if ( node.Attributes["scrollBarSpacing"] != null )
                this.m_scrollBarSpacing = skin.Scale(Convert.ToInt32(node.Attributes["scrollBarSpacing"].Value), true);
            if (node.Attributes["allowMultipleSelections"] != null)
                this.m_allowMultipleSelections = Convert.ToBoolean(node.Attributes["allowMultipleSelections"].Value);
            if ( node.Attributes["sorted"] != null )
                this.m_sorted = Convert.ToBoolean(node.Attributes["sorted"].Value);

            // Assigned through the property rather than the field, so this view is registered with
            // the image.
            if (node.Attributes["folderImage"] != null)
                this.FolderImage = this.m_skin.GetImage(node.Attributes["folderImage"].Value);
        }

        [Category("CTreeView")]
        public bool Sorted
        {
            // Like the other plain properties, the setter stores the value with no range check.
            get { return m_sorted; }
            set { m_sorted = value; }
        }

        [Category("CTreeView")]
        public int ItemHeight
        {
            get { return m_itemHeight; }
            set { m_itemHeight = value; }
        }

        [Category("CTreeView")]
        public int ItemSpacing
        {
            get { return m_itemSpacing; }
            set { m_itemSpacing = value; }
        }

        [Category("CTreeView")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle BackStyle
        {
            get { return this.m_backStyle; }
            set { this.m_backStyle = value; }
        }

        [Category("CTreeView")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle ItemStyle
        {
            get { return this.m_itemStyle; }
            set { this.m_itemStyle = value; }
        }

        [Category("CTreeView")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle SelectedItemStyle
        {
            get { return this.m_selectedItemStyle; }
            set { this.m_selectedItemStyle = value; }
        }

        [Category("CTreeView")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle ScrollBarStyle
        {
            get { return this.m_scrollBarStyle; }
            set { this.m_scrollBarStyle = value; }
        }

        [Category("CTreeView")]
        public bool AllowMultipleSelections
        {
            get { return m_allowMultipleSelections; }
            set { m_allowMultipleSelections = value; }
        }

        [Category("CTreeView")]
        public int ScrollBarWidth
        {
            get { return this.m_scrollBarWidth; }
            set { this.m_scrollBarWidth = value; }
        }

        [Category("CTreeView")]
        public int ScrollBarSpacing
        {
            get { return this.m_scrollBarSpacing; }
            set { this.m_scrollBarSpacing = value; }
        }

        [Category("CTreeView")]
        [Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage FolderImage
        {
            get { return this.m_folderImage; }
            set
            {
                // The view is removed from the old image before it is added to the new one, so an
                // image lists this view only while that image is assigned. Null is allowed on
                // either side.
                if ( this.m_folderImage != null )
                    this.m_folderImage.RemoveReferencingView( this, "FolderImage" );

                this.m_folderImage = value;

                if ( this.m_folderImage != null )
		            this.m_folderImage.AddReferencingView( this, "FolderImage");		
            }
        }       

        /// <summary>
        /// Checks the item, selected item, background and scroll bar styles in turn. A null style
        /// never matches.
        /// </summary>
        public override bool IsUsingStyle( CStyle style )
        {
            if ( this.m_itemStyle != null && this.m_itemStyle.Equals( style ) )
                return true;
            else if ( this.m_selectedItemStyle != null && this.m_selectedItemStyle.Equals( style ) )
                return true;
            else if ( this.m_backStyle != null && this.m_backStyle.Equals( style ) )
                return true;
            else if ( this.m_scrollBarStyle != null && this.m_scrollBarStyle.Equals( style ) )
                return true;
            else
                return false;
        }

        protected override string GetObjectiveCInitParameters()
        {
            // Appends to the base parameters. Booleans are written in lowercase here, while Save
            // writes "True" and "False".
            string initParams = base.GetObjectiveCInitParameters();

            initParams += " BackgroundStyle:" + CView.GetObjectiveCStyleCode(this.m_backStyle);
            initParams += " ItemStyle:" + CView.GetObjectiveCStyleCode(this.m_itemStyle);
            initParams += " SelectedItemStyle:" + CView.GetObjectiveCStyleCode(this.m_selectedItemStyle);
            initParams += " ScrollbarStyle:" + CView.GetObjectiveCStyleCode(this.m_scrollBarStyle);
            initParams += " ItemHeight:" + this.m_itemHeight.ToString();
            initParams += " ItemSpacing:" + this.m_itemSpacing.ToString();
            initParams += " ScrollbarWidth:" + this.m_scrollBarWidth.ToString();
            initParams += " ScrollbarSpacing:" + this.m_scrollBarSpacing.ToString();
            initParams += " AllowMultipleSelections:" + (this.m_allowMultipleSelections ? "true" : "false");
            initParams += " Sorted:" + (this.m_sorted ? "true" : "false");

            return initParams;
        }

        public override XmlElement Save( XmlElement parentElement )
        {
            XmlElement element = base.Save(parentElement);

            // Sizes and flags are always written. Styles are written only when set, and the image
            // goes through SaveImage.
            element.SetAttribute( "itemHeight", this.m_itemHeight.ToString() );
            element.SetAttribute( "itemSpacing", this.m_itemSpacing.ToString() );

            if ( this.m_backStyle != null )
                element.SetAttribute("backStyle", this.m_backStyle.Name);
            if ( this.m_itemStyle != null )
                element.SetAttribute("itemStyle", this.m_itemStyle.Name);
            if ( this.m_selectedItemStyle != null )
                element.SetAttribute("selectedItemStyle", this.m_selectedItemStyle.Name);
            if ( this.m_scrollBarStyle != null )
                element.SetAttribute("scrollBarStyle", this.m_scrollBarStyle.Name);

            element.SetAttribute("scrollBarWidth", this.m_scrollBarWidth.ToString() );
            element.SetAttribute("scrollBarSpacing", this.m_scrollBarSpacing.ToString() );
            element.SetAttribute("allowMultipleSelections", this.m_allowMultipleSelections.ToString() );
            element.SetAttribute("sorted", this.m_sorted.ToString());

		    SaveImage( element, "folderImage", this.m_folderImage);

            return element;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // Rows are inset by the back style's top-left corner radius, or by 1 without a back
            // style. For example, a 100x80 control at (0,0) with radius 4 gives an item area of
            // (4,4)-(96,76).
            int CornerRadius =  this.m_backStyle != null ? this.m_backStyle.TopLeftCornerRadius : 1;
            Rectangle activeControlRect = Rectangle.FromLTRB(parentLeft + this.m_left, parentTop + this.m_top, parentLeft + this.m_right, parentTop + this.m_bottom);
            this.m_itemsRect = Rectangle.FromLTRB(activeControlRect.Left + CornerRadius,
                                    activeControlRect.Top + CornerRadius,
                                    activeControlRect.Right - CornerRadius,
                                    activeControlRect.Bottom - CornerRadius);

            // An empty string is passed, so only the style's background and frame are painted.
            if( this.m_backStyle != null )
                CStyle.DrawStringUsingStyle(g, activeControlRect, "", this.m_backStyle);

            // The scroll bar's right edge is inset by the spacing, but its left edge is not. For
            // example, a right edge of 100 with width 8 and spacing 1 spans x 92 to 99.
            this.m_scrollBarRect = Rectangle.FromLTRB(activeControlRect.Right - this.m_scrollBarWidth,
                            (activeControlRect.Top + this.m_scrollBarSpacing),
                            (activeControlRect.Right - this.m_scrollBarSpacing), 
                            (activeControlRect.Bottom - this.m_scrollBarSpacing));

            // A negative Inflate narrows the item area by the scroll bar width on both the left
            // and the right.
            if(m_bScrollbarEnabled)
                this.m_itemsRect.Inflate(-m_scrollBarRect.Width,0);

            //...Draw the scrollbar
            if(m_bScrollbarEnabled)
            {
                g.FillRectangle(new SolidBrush(m_scrollBarStyle.BackColor), m_scrollBarRect);
                if( m_scrollBarStyle != null && ! this.m_scrollBarStyle.FrameColor.Equals(Color.Empty))
                {
                    Point[] borderPoints = new Point[]{
                        new Point(m_scrollBarRect.Left, m_scrollBarRect.Bottom),
                        new Point(m_scrollBarRect.Left, m_scrollBarRect.Top),
                        new Point(m_scrollBarRect.Right, m_scrollBarRect.Top),
                        new Point(m_scrollBarRect.Right, m_scrollBarRect.Bottom),
                        new Point(m_scrollBarRect.Left, m_scrollBarRect.Bottom)
                    };
                    g.DrawLines(new Pen(new SolidBrush(m_scrollBarStyle.FrameColor)), borderPoints );
                }

                m_scrollButtonRect = Rectangle.FromLTRB(m_scrollBarRect.Left + 1, m_scrollBarRect.Top + 1, m_scrollBarRect.Right - 1, m_scrollButtonRect.Top+10);
                g.FillRectangle(new SolidBrush(m_scrollBarStyle.ForeColor), m_scrollButtonRect);
            }

            if ( this.m_itemStyle != null )
            {
                // First preview row. With an item-area top of 4, spacing 1 and height 12, it spans
                // y 5 to 17.
                Rectangle item1Rect = Rectangle.FromLTRB(m_itemsRect.Left + this.m_itemSpacing,
                                        m_itemsRect.Top + this.m_itemSpacing,
                                        m_itemsRect.Right - this.m_itemSpacing,
                                        m_itemsRect.Top + this.m_itemHeight + this.m_itemSpacing);
                
                CStyle.DrawStringUsingStyle(g, item1Rect, "item", this.m_itemStyle);
            }

            if ( this.m_selectedItemStyle != null )
            {
                // Second row, which starts one row height plus two spacings below the item-area
                // top. With the same numbers it spans y 18 to 30, leaving one spacing gap below
                // the first row.
                Rectangle item2Rect = Rectangle.FromLTRB(m_itemsRect.Left + this.m_itemSpacing,
                        m_itemsRect.Top + this.m_itemHeight + 2*this.m_itemSpacing,
                        m_itemsRect.Right - this.m_itemSpacing,
                        m_itemsRect.Top + 2*this.m_itemHeight + 2*this.m_itemSpacing);

                CStyle.DrawStringUsingStyle(g, item2Rect, "clicked", this.m_selectedItemStyle);
            }

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        protected override CView CreateClone()
        {
            CTreeView cloneView = base.CreateClone() as CTreeView;

            // Item height, item spacing and scroll bar width go through
            // CSkin.PasteProperties.Scale. Scroll bar spacing and the flags are copied as they
            // are.
            cloneView.ItemHeight = CSkin.PasteProperties.Scale(this.m_itemHeight);
            cloneView.ItemSpacing = CSkin.PasteProperties.Scale(this.m_itemSpacing);
            // Styles and the folder image are resolved again in the clone's skin. The image is
            // assigned through its setter, so the clone is registered as a referencing view.
            cloneView.ItemStyle = cloneView.Skin.GetStyle(this.m_itemStyle);
            cloneView.SelectedItemStyle = cloneView.Skin.GetStyle(this.m_selectedItemStyle);
            cloneView.ScrollBarSpacing = this.m_scrollBarSpacing;
            cloneView.ScrollBarStyle = cloneView.Skin.GetStyle(this.m_scrollBarStyle);
            cloneView.ScrollBarWidth = CSkin.PasteProperties.Scale(this.m_scrollBarWidth);
            cloneView.BackStyle = cloneView.Skin.GetStyle(this.m_backStyle);
            cloneView.AllowMultipleSelections = this.m_allowMultipleSelections;
            cloneView.Sorted = this.m_sorted;
            cloneView.FolderImage = cloneView.Skin.GetImage(this.m_folderImage);

            return cloneView;
        }
    }
}
