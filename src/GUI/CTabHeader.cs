/*
 * Holds an editor tab header control: an ordered list of tab buttons, five styles, a highlight
 * color, two images and a link to a multiview control found by id among the dialog's controls. The
 * XML constructor reads these from node attributes and builds one tab button per child of the
 * node's first child, and Save writes them back as attributes plus a Tabs element holding each
 * button. CreateClone copies the settings for pasting, scaling the widths and rewriting the
 * multiview id through the paste properties. Draw lays the buttons out either as fixed-width cells
 * followed by two arrow cells, or as one cell per run of equal categories, placed across or down
 * depending on the control's shape.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
  public class CTabHeader : CControl
  {
    private CView                m_multiViewControl;
    private CStyle               m_normalStyle;
    private CStyle               m_selectedStyle;
    private CStyle               m_menuBackStyle;
    private CStyle               m_menuItemStyle;
    private CStyle               m_menuSelectedItemStyle;
    private CNamedColor          m_highlightColor;
    private CImage               m_dragImage;
    private CImage               m_btnImage;
    /// <summary>
    /// Saved and read back as a plain number; unlike the width fields it is not passed through skin
    /// scaling when loaded.
    /// </summary>
    private int                  m_layerIndex;
    /// <summary>
    /// Written only by the static layout in Draw, which then draws exactly this many buttons,
    /// starting from the front of the list.
    /// </summary>
    private int                  m_numberOfVisibleButtons;
    /// <summary>
    /// Index into m_tabButtons used by the category layout in Draw: the button at this index
    /// decides which category cell is highlighted and whose name that cell shows.
    /// </summary>
    private int                  m_selectedIndex;
    /// <summary>
    /// Compared with each button's MultiViewIndex in the static layout; the buttons that match are
    /// drawn with the selected style.
    /// </summary>
    private int                  m_multiviewIndex;
    private TabViewType          m_viewType;

    protected override CView CreateClone ()
    {
      CTabHeader tabHeaderClone;
      
      // The base clone creates the copy; the lines below copy the header-specific settings,
      // scaling the pixel widths for the paste while padding and layer index are copied unchanged.
      tabHeaderClone                       = base.CreateClone() as CTabHeader;
      tabHeaderClone.ArrowWidth            = CSkin.PasteProperties.Scale(m_arrowWidth);
      tabHeaderClone.ButtonWidth           = CSkin.PasteProperties.Scale(m_buttonWidth);
      tabHeaderClone.Padding               = m_padding;
      // Styles, the color and the images are each passed through the clone's own skin lookup, so
      // the clone holds whatever that skin returns for them.
      tabHeaderClone.NormalStyle           = tabHeaderClone.Skin.GetStyle(m_normalStyle);
      tabHeaderClone.SelectedStyle         = tabHeaderClone.Skin.GetStyle(m_selectedStyle);
      tabHeaderClone.MenuBackStyle         = tabHeaderClone.Skin.GetStyle(m_menuBackStyle);
      tabHeaderClone.MenuItemStyle         = tabHeaderClone.Skin.GetStyle(m_menuItemStyle);
      tabHeaderClone.MenuSelectedItemStyle = tabHeaderClone.Skin.GetStyle(m_menuSelectedItemStyle);
      tabHeaderClone.HighlightColor        = tabHeaderClone.Skin.GetNamedColor(m_highlightColor);
      tabHeaderClone.LayerIndex            = m_layerIndex;
      tabHeaderClone.DragImage             = tabHeaderClone.Skin.GetImage(m_dragImage);
      tabHeaderClone.ButtonImage           = tabHeaderClone.Skin.GetImage(m_btnImage);
      tabHeaderClone.ViewType              = m_viewType;
      
      if (m_multiViewControl != null)
      {
        string multiviewId = m_multiViewControl.Id;
        
        // The id is rewritten only when both replacement strings are non-empty. For example, with
        // the pair "X" and "Y", the id "X_view" becomes "Y_view"; MultiViewId then resolves that
        // id in the clone's dialog, and the link becomes null if no such control exists.
        if (CSkin.PasteProperties.ViewIdsToBeReplaced != "" && CSkin.PasteProperties.ViewIdsToReplace != "")
        {
          multiviewId = multiviewId.Replace(CSkin.PasteProperties.ViewIdsToBeReplaced, CSkin.PasteProperties.ViewIdsToReplace);
        }
        tabHeaderClone.MultiViewId = multiviewId;
      }

      // Each button is rebuilt as a new CTabButton carrying over only ModulationSource,
      // MultiViewIndex, Name and Category, so the source and the clone do not share button
      // objects.
      foreach (CTabButton tabButton in m_tabButtons)
      {
        CTabButton tabButtonClone    = new CTabButton();

        tabButtonClone.ModulationSource = tabButton.ModulationSource;
        tabButtonClone.MultiViewIndex   = tabButton.MultiViewIndex;
        tabButtonClone.Name             = tabButton.Name;
        tabButtonClone.Category         = tabButton.Category;
        
        tabHeaderClone.TabButtons.Add(tabButtonClone);
      }

      return tabHeaderClone;
    }

    /// <summary>
    /// List order matters: GetTabCategories groups adjacent buttons by category, and the static
    /// layout draws buttons from the front of this list.
    /// </summary>
    private System.Collections.Generic.List<CTabButton> m_tabButtons = new System.Collections.Generic.List<CTabButton>();
    /// <summary>
    /// The widths and padding are pixel sizes; when loaded from XML they go through skin scaling.
    /// Draw overwrites m_buttonWidth with the button image's width whenever that image has two
    /// frames, so a later Save writes that width.
    /// </summary>
    private int                  m_buttonWidth = 30;
    private int                  m_padding     = 2;
    private int                  m_arrowWidth  = 30;
    /// <summary>
    /// Recomputed on every Draw as Width &gt; Height, so a square control takes the vertical
    /// layout.
    /// </summary>
    private bool                 m_horizontal  = true;

    public CTabHeader()
    {
      m_nodeName = "CTabHeader";
    }
    
    public CTabHeader(CSkin skin, CLayout layout, CDialog dialog, CView parent)
      : base(skin, layout, dialog, "CTabHeader", parent)
    {
    }

    /// <summary>
    /// Each attribute is optional, and an absent one leaves the field's default. A present but
    /// non-numeric value makes Int32.Parse throw, and an unknown view type name makes Enum.Parse
    /// throw.
    /// </summary>
    public CTabHeader(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      // Goes through the MultiViewId setter, so the id is resolved to a control in the dialog
      // right away; an id with no match leaves the link null.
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

      // Button width, padding and arrow width are scaled by the skin on load; layer index below is
      // not.
      if (node.Attributes["buttonWidth"] != null)
        m_buttonWidth = skin.Scale(Int32.Parse(node.Attributes["buttonWidth"].Value), true);

      if (node.Attributes["padding"] != null)
        m_padding = skin.Scale(Int32.Parse(node.Attributes["padding"].Value), true);

      if (node.Attributes["arrowWidth"] != null)
        m_arrowWidth = skin.Scale(Int32.Parse(node.Attributes["arrowWidth"].Value), true);

      if (node.Attributes["layerIndex"] != null)
        m_layerIndex = Int32.Parse(node.Attributes["layerIndex"].Value);

      if (node.Attributes["viewType"] != null)
        m_viewType = (TabViewType) Enum.Parse(m_viewType.GetType(), node.Attributes["viewType"].Value);

      // Assigned through the properties rather than the fields, so each loaded image registers
      // this view as one of its referencing views.
      DragImage     = LoadImage(node, "dragImage");
      ButtonImage   = LoadImage(node, "buttonImage");
      
      // The first child is treated as the container written by Save, and each of its children
      // becomes one tab button, in document order.
      XmlNode rootTabsNode = node.FirstChild;
      
      if (rootTabsNode != null)
      {
        XmlNodeList tabButtonList = rootTabsNode.ChildNodes;
        
        for (int i = 0; i < tabButtonList.Count; i++)
        {
          CTabButton tabButton = new CTabButton(tabButtonList[i]);
          
          m_tabButtons.Add(tabButton);
        }
      }
    }

    /// <summary>
    /// Optional references are written only when they are set, by name, so the constructor can look
    /// them up again. The numeric values and the view type are always written.
    /// </summary>
    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement myself = base.Save(parentElement);
      
      if (m_multiViewControl != null)
        myself.SetAttribute("multiViewId", m_multiViewControl.Id);
      
      if (m_menuBackStyle != null)
        myself.SetAttribute("menuBackStyle", m_menuBackStyle.Name);

      if (m_menuItemStyle != null)
        myself.SetAttribute("menuItemStyle", m_menuItemStyle.Name);

      if (m_menuSelectedItemStyle != null)
        myself.SetAttribute("menuSelectedItemStyle", m_menuSelectedItemStyle.Name);

      if (m_selectedStyle != null)
        myself.SetAttribute("selectedStyle", m_selectedStyle.Name);

      if (m_normalStyle != null)
        myself.SetAttribute("normalStyle", m_normalStyle.Name);

      if (m_highlightColor != null)
        myself.SetAttribute("highlightColor", m_highlightColor.Name);

      SaveImage(myself, "dragImage", m_dragImage);
      SaveImage(myself, "buttonImage", m_btnImage);

      myself.SetAttribute("buttonWidth", m_buttonWidth.ToString());
      myself.SetAttribute("padding", m_padding.ToString());
      myself.SetAttribute("arrowWidth", m_arrowWidth.ToString());
      myself.SetAttribute("layerIndex", m_layerIndex.ToString());
      myself.SetAttribute("viewType", m_viewType.ToString());
      
      // The Tabs element is created from the parent's owning document and filled by each button's
      // Save. It is then appended to this element, where the constructor reads it back as the
      // first child.
      XmlElement rootTabNode = parentElement.OwnerDocument.CreateElement("Tabs");
      foreach (CTabButton tabButton in m_tabButtons)
      {
        tabButton.Save(rootTabNode);
      }
      myself.AppendChild(rootTabNode);

      return myself;
    }

    /// <summary>
    /// The index of the selected tab button in the tab header
    /// </summary>
    public int SelectedIndex
    {
      get { return m_selectedIndex; }
      set { m_selectedIndex = value; }
    }

    /// <summary>
    /// The view type of the TabHeader
    /// </summary>
    public TabViewType ViewType
    {
      get { return m_viewType; }
      set { m_viewType = value; }
    }

    /// <summary>
    /// The CLayer index of the highlight graphics
    /// </summary>
    public int LayerIndex
    {
      get { return m_layerIndex; }
      set { m_layerIndex = value; }
    }

    /// <summary>
    /// The arrow width.
    /// </summary>
    public int ArrowWidth
    {
      get { return m_arrowWidth; }
      set { m_arrowWidth = value; }
    }

    /// <summary>
    /// The padding between the tab button views.
    /// </summary>
    public int Padding
    {
      get { return m_padding; }
      set { m_padding = value; }
    }

    /// <summary>
    /// The tab button width.
    /// </summary>
    public int ButtonWidth
    {
      get { return m_buttonWidth; }
      set { m_buttonWidth = value; }
    }

    /// <summary>
    /// Multiview index.
    /// </summary>
    public int MultiviewIndex
    {
      get { return m_multiviewIndex; }
      set { m_multiviewIndex = value; }
    }

    /// <summary>
    /// The image drawn beside the name of the selected tab.
    /// </summary>
    [Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
    public CImage DragImage
    {
      get { return m_dragImage; }
      set {
        // The old image drops this view under the same key that the new one is registered with, so
        // the image's record of referencing views stays paired.
        if (m_dragImage != null)
        {
          m_dragImage.RemoveReferencingView(this, "dragImage");
        }
        m_dragImage = value;
        
        if (m_dragImage != null)
        {
          m_dragImage.AddReferencingView(this, "dragImage");
        }
      }
    }

    /// <summary>
    /// The tab button image, holding a normal and a highlighted frame.
    /// </summary>
    [Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
    public CImage ButtonImage
    {
      get { return m_btnImage; }
      set {
        // Same detach-then-attach order as DragImage, using the key "ButtonImage".
        if (m_btnImage != null)
        {
          m_btnImage.RemoveReferencingView(this, "ButtonImage");
        }
        m_btnImage = value;
        
        if (m_btnImage != null)
        {
          m_btnImage.AddReferencingView(this, "ButtonImage");
        }
      }
    }
    
    /// <summary>
    /// The highlight color.
    /// </summary>
    [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
    public CNamedColor HighlightColor
    {
      get { return m_highlightColor; }
      set { m_highlightColor = value; }
    }

    /// <summary>
    /// The normal style.
    /// </summary>
    [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
    public CStyle NormalStyle
    {
      get { return m_normalStyle; }
      set { m_normalStyle = value; }
    }

    /// <summary>
    /// The menu background style.
    /// </summary>
    [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
    public CStyle MenuBackStyle
    {
      get { return m_menuBackStyle; }
      set { m_menuBackStyle = value; }
    }

    /// <summary>
    /// The menu item style.
    /// </summary>
    [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
    public CStyle MenuItemStyle
    {
      get { return m_menuItemStyle; }
      set { m_menuItemStyle = value; }
    }

    /// <summary>
    /// The highlight item style for popup menu layouts.
    /// </summary>
    [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
    public CStyle MenuSelectedItemStyle
    {
      get { return m_menuSelectedItemStyle; }
      set { m_menuSelectedItemStyle = value; }
    }

    /// <summary>
    /// The selected style.
    /// </summary>
    [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
    public CStyle SelectedStyle
    {
      get { return m_selectedStyle; }
      set { m_selectedStyle = value; }
    }
    
    /// <summary>
    /// The list of individual tab buttons.
    /// </summary>
    public System.Collections.Generic.List<CTabButton> TabButtons
    {
      get { return m_tabButtons; }
    }
    
    /// <summary>
    /// The multiview control.
    /// </summary>
    [Browsable(false)]
    public CView MultiViewControl
    {
      get { return m_multiViewControl; }
      set { m_multiViewControl = value; }
    }

    /// <summary>
    /// The multiview control id.
    /// </summary>
    [Editor(typeof(CMultiviewPropertyEditor), typeof(UITypeEditor))]
    public string MultiViewId
    {
      // Returns an empty string when no multiview control is linked. The setter looks the id up in
      // the dialog's controls and clears the link for an unknown id.
      get { return (m_multiViewControl != null ? m_multiViewControl.Id : ""); }
      set 
      {
        if (m_dialog.Controls.ContainsKey(value))
        {
          m_multiViewControl = m_dialog.Controls[value];
        }
        else
        {
          m_multiViewControl = null;
        }
      }
    }

    /// <summary>
    /// Checks if the view is using the givent named color
    /// </summary>
    /// <param name="color">The named color to look for</param>
    /// <returns>True if the view is using the color, false otherwise</returns>
    public override bool IsUsingColor(CNamedColor color)
    {
      // Only the highlight color counts here. Colors held inside the styles are not inspected.
      if (m_highlightColor != null && m_highlightColor.Equals(color))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Checks if the view is using the givent style
    /// </summary>
    /// <param name="style">The style to look for</param>
    /// <returns>True if the view is using the style, false otherwise</returns>
    public override bool IsUsingStyle(CStyle style)
    {
      // Checks all five style fields; a match on any one of them makes the style count as used.
      if (m_selectedStyle != null && m_selectedStyle.Equals(style))
      {
        return true;
      }

      if (m_normalStyle != null && m_normalStyle.Equals(style))
      {
        return true;
      }

      if (m_menuBackStyle != null && m_menuBackStyle.Equals(style))
      {
        return true;
      }

      if (m_menuItemStyle != null && m_menuItemStyle.Equals(style))
      {
        return true;
      }

      if (m_menuSelectedItemStyle != null && m_menuSelectedItemStyle.Equals(style))
      {
        return true;
      }

      return false;
    }
    
    /// <summary>
    /// Returns the topmost grandchild that contains the given point.
    /// </summary>
    /// <param name="mouseX">Horizontal mouse position.</param>
    /// <param name="mouseY">Vertical mouse position.</param>
    /// <returns>The topmost grandchild if it contains the point, null otherwise.</returns>
    public override CView HitTest(int mouseX, int mouseY)
    {
      // Adds nothing to the base hit test.
      return base.HitTest(mouseX, mouseY);
    }

    /// <summary>
    /// Draws this view in the editor.
    /// </summary>
    /// <param name="parentLeft">The parent CViewContainers screen x position.</param>
    /// <param name="parentTop">The parent CViewContainers screen y position.</param>
    /// <param name="g">The graphics to use.</param>
    public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
    {
      // Screen-space bounds of this control: the parent's screen origin plus the control's own
      // edges, so right - left equals Width.
      int     left      = parentLeft + m_left;
      int     right     = left       + m_right - m_left;
      int     top       = parentTop  + m_top;
      int     bottom    = top        + m_bottom - m_top;
      // The button image is used for layout only when it holds exactly two frames, read as the
      // normal frame followed by the highlighted one.
      bool    useBtnImg = m_btnImage != null && m_btnImage.NumberOfImages == 2;
      
      m_horizontal = Width > Height;

      if (useBtnImg == true)
        m_buttonWidth = m_btnImage.Image.Width;
      
      if (ViewType == TabViewType.Static)
      {
        // Buttons that fit at full width plus padding. Example: Width 200, button width 30,
        // padding 2 gives 200 / 32 = 6; with 8 buttons only 6 are drawn, and with 4 buttons all 4
        // are.
        int numVisiableButtons  = Width / (m_buttonWidth + m_padding);
        int numButtons          = m_tabButtons.Count;
        int eachButtonWidth     = m_buttonWidth;
        
        if (numVisiableButtons < numButtons)
        {
          int totalButtonWidth = (Width - m_arrowWidth * 2 - m_padding);  /* left and right arrow buttons*/
          
          eachButtonWidth =  numVisiableButtons > 0 ? totalButtonWidth / numVisiableButtons : 0;
          
          m_numberOfVisibleButtons = numVisiableButtons;
        }
        else
        {
          m_numberOfVisibleButtons = numButtons;
        }
        
        int buttonLeft   = left;
        int buttonRight  = left + m_buttonWidth;
        int buttonTop    = top;
        int buttonBottom = bottom;
        
        // Cells advance by button width plus padding, so each cell starts where the previous one's
        // padding ends.
        for (int i = 0; i < m_numberOfVisibleButtons; i++)
        {
          Rectangle  rect  = Rectangle.FromLTRB(buttonLeft, buttonTop, buttonRight, buttonBottom);
          CStyle     style = ((m_tabButtons[i].MultiViewIndex == m_multiviewIndex) ? m_selectedStyle : m_normalStyle);

          CStyle.DrawStringUsingStyle(g, rect, m_tabButtons[i].Name, style);
          
          buttonLeft       += (m_buttonWidth + m_padding);
          buttonRight      += (m_buttonWidth + m_padding);
        }
        
        // The two arrow cells follow directly after the last drawn button, each arrowWidth wide
        // with padding between them, and use the normal style.
        Rectangle rect1 = Rectangle.FromLTRB(buttonLeft, buttonTop, buttonLeft + m_arrowWidth, buttonBottom);
        Rectangle rect2 = Rectangle.FromLTRB(buttonLeft + m_arrowWidth + m_padding, buttonTop, buttonLeft + m_arrowWidth + m_arrowWidth + m_padding, buttonBottom);
        
        CStyle.DrawStringUsingStyle(g, rect1, "<", m_normalStyle);
        CStyle.DrawStringUsingStyle(g, rect2, ">", m_normalStyle);
        
      }
      else if (m_tabButtons.Count > 0)
      {
        System.Collections.Generic.List<string> tabCategories = GetTabCategories();
        int     numTabCategories  = tabCategories.Count;
        int     selectedIndex     = m_selectedIndex;
        // This branch runs only when the list is non-empty. The selected button supplies the
        // highlighted category and the name shown in its cell.
        CTabButton tabButton      = (m_tabButtons.Count > 0) ? m_tabButtons[m_selectedIndex] : null;
        
        if (m_horizontal == true)
        {
          // With a two-frame button image, each cell is the image's width. Otherwise the width is
          // shared evenly after padding: Width 200, 3 categories, padding 2 gives (200 - 4) / 3 =
          // 65, so the cells span 0-65, 67-132 and 134-199, and integer division leaves the last
          // pixel empty.
          int buttonWidth = useBtnImg == true ? m_buttonWidth : (Width - (numTabCategories - 1) * m_padding) / Math.Max(numTabCategories, 1);
          int buttonLeft   = left;
          int buttonRight  = buttonLeft + buttonWidth;
          int buttonTop    = top;
          int buttonBottom = bottom;
          
          for (int i = 0; i < numTabCategories; i++)
          {
            // A cell is highlighted when its category matches the selected button's. Highlighted
            // cells without a drag image, like all other cells, go through GUIHelpers.DrawButton
            // with both styles and the button image.
            bool     isHi   = tabButton != null ? (tabButton.Category == tabCategories[i]) : (i == 0);
            CStyle   style  = (isHi == true) ? m_selectedStyle : m_normalStyle;
            Rectangle tempRect = Rectangle.FromLTRB(buttonLeft, buttonTop, buttonRight, buttonBottom);

            // The highlighted button shows the selected tab's name, inset past the corner radius,
            // line width and drag image. Other buttons show their category.
            if (isHi == true && tabButton != null && m_dragImage != null)
            {
              // The drag image's first frame is centered vertically in the cell and drawn at its
              // left edge. The label starts after the corner radius, line width, drag image width
              // and one more pixel, and ends before the top-right corner radius.
              int   bitmapTop     = tempRect.Top + (tempRect.Height - m_dragImage.SingleImageHeight) / 2;
              int   labelLeft     = tempRect.Left + Convert.ToInt32(style.TopLeftCornerRadius + style.LineWidth) + m_dragImage.Image.Width + 1;
              int   textRight     = tempRect.Right - Convert.ToInt32(style.TopRightCornerRadius);
              Rectangle srcRect   = Rectangle.FromLTRB(0, 0, m_dragImage.Image.Width, m_dragImage.SingleImageHeight);
              Rectangle destRect  = Rectangle.FromLTRB(tempRect.Left, bitmapTop, tempRect.Left + m_dragImage.Image.Width, bitmapTop + m_dragImage.SingleImageHeight);
              Rectangle textRect  = Rectangle.FromLTRB(labelLeft, tempRect.Top, textRight, tempRect.Bottom);
              string    name      = tabButton.Name;
               
              if (m_btnImage != null)
              {
                int y      = tempRect.Top;
                int x      = tempRect.Left;
                int radius = Convert.ToInt32(style.TopLeftCornerRadius + style.LineWidth);
                
                // Draws the button image's second frame (rows SingleImageHeight to twice that) as
                // the highlighted background, placed at the drag image's centered top.
                Rectangle  btnSrcRect   = Rectangle.FromLTRB(0, m_btnImage.SingleImageHeight, m_btnImage.Image.Width, m_btnImage.SingleImageHeight * 2);
                Rectangle  btnDestRect  = Rectangle.FromLTRB(tempRect.Left, bitmapTop, tempRect.Left + m_btnImage.Image.Width, bitmapTop + m_btnImage.SingleImageHeight);

                g.DrawImage(m_btnImage.Image, btnDestRect, btnSrcRect, GraphicsUnit.Pixel);
                
                CStyle.DrawStringUsingStyle(g, textRect, name, style, 1, true);
              }
              else
              {
                // Without a button image, the style is first drawn over the whole cell with an
                // empty label, then again with the name in the inset text rectangle.
                CStyle.DrawStringUsingStyle(g, tempRect, "", style);
                CStyle.DrawStringUsingStyle(g, textRect, name, style, 1, true);
              }

              // The drag image is drawn last so that it sits above the background and the label.
              g.DrawImage(m_dragImage.Image, destRect, srcRect, GraphicsUnit.Pixel);
            }
            else
              GUIHelpers.DrawButton(g, tempRect, tabCategories[i], tabButton.Name, m_normalStyle, m_selectedStyle, m_btnImage, isHi);

            buttonLeft += buttonWidth + m_padding;
            buttonRight = buttonLeft + buttonWidth;
          }
          
        }
        else
        {
          // The vertical layout always shares the height evenly, as the text-only horizontal case
          // does, and does not use the button image for sizing.
          int buttonHeight = (Height - (numTabCategories - 1) * m_padding) / Math.Max(numTabCategories, 1);
          int buttonLeft   = left;
          int buttonRight  = right;
          int buttonTop    = top;
          int buttonBottom = buttonTop + buttonHeight;
          
          for (int i = 0; i < numTabCategories; i++)
          {
            bool     isHi   = tabButton != null ? (tabButton.Category == tabCategories[i]) : (i == 0);
            CStyle   style  = (isHi == true) ? m_selectedStyle : m_normalStyle;
            Rectangle tempRect = Rectangle.FromLTRB(buttonLeft, buttonTop, buttonRight, buttonBottom);

            if (isHi == true && tabButton != null && m_dragImage != null)
            {
              int   bitmapTop     = tempRect.Top + (tempRect.Height - m_dragImage.SingleImageHeight) / 2;
              int   textLeft      = tempRect.Left + Convert.ToInt32(style.TopLeftCornerRadius + style.LineWidth) + m_dragImage.Image.Width + 1;
              int   textRight     = tempRect.Right - Convert.ToInt32(style.TopRightCornerRadius);
              Rectangle srcRect   = Rectangle.FromLTRB(0, 0, m_dragImage.Image.Width, m_dragImage.SingleImageHeight);
              Rectangle destRect  = Rectangle.FromLTRB(tempRect.Left, bitmapTop, tempRect.Left + m_dragImage.Image.Width, bitmapTop + m_dragImage.SingleImageHeight);
              Rectangle textRect  = Rectangle.FromLTRB(textLeft, tempRect.Top, textRight, tempRect.Bottom);
              string    name      = tabButton.Name;
              
              CStyle.DrawStringUsingStyle(g, tempRect, "", style);
              CStyle.DrawStringUsingStyle(g, textRect, name, style, 1, true);

              g.DrawImage(m_dragImage.Image, destRect, srcRect, GraphicsUnit.Pixel);
            }
            else
              CStyle.DrawStringUsingStyle(g, tempRect, tabCategories[i], style);
            
            // Steps down by the cell height plus padding; integer division can leave a few pixels
            // unused at the bottom.
            buttonTop    += buttonHeight + m_padding;
            buttonBottom  = buttonTop + buttonHeight;
          }
        }
        
      }
      
      DrawBorderAroundControl(parentLeft, parentTop, g);
    }
    
    /// <summary>
    /// Collapses runs of adjacent buttons with equal categories into one entry each, keeping order,
    /// so categories A, A, B, A give [A, B, A]. Because lastCategory starts as an empty string, a
    /// leading run of buttons whose category is the empty string adds no entry.
    /// </summary>
    private List<string> GetTabCategories()
    {
      List<string>  categories    = new List<string>();
      string        lastCategory  = "";
      
      if (m_tabButtons.Count > 0)
      {
        foreach (CTabButton tabButton in m_tabButtons)
        {
          if (tabButton.Category != lastCategory)
          {
            categories.Add(tabButton.Category);
          }

          lastCategory = tabButton.Category;
        }
      }
      
      return categories;
    }
   
  }
  
}
