/*
 * A dropdown control whose entries come from the "OscPitchOctaves" value list in
 * CParameterMetadata. When kNoTextStyle is set, which Draw forces whenever the background image
 * has more than one frame, the default value picks a frame row of the background image. Otherwise
 * the first frame is drawn and a list entry's text is drawn over it with the text style. The text
 * style is kept in the "class" XML attribute. For rendered images, each list entry gets its own
 * row of background and text. Generated Objective-C init parameters add that style as
 * BackgroundStyle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
  public class COctaveDropdown : CControl
  {
    #region Properties

    private CStyle m_textStyle = null;
    [Category("COctaveDropdown")]
    [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
    public CStyle TextStyle
    {
      get { return m_textStyle; }
      set { m_textStyle = value; }
    }

    public override bool IsUsingStyle(CStyle style)
    {
      if (m_textStyle != null && m_textStyle.Equals(style))
        return true;

      return false;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Name of the value list used by every lookup in this class: frame selection, rendered image
    /// count, rendered rows and preview text.
    /// </summary>
    private string m_listName = "OscPitchOctaves";

    #endregion

    #region Constructor
    public COctaveDropdown(CSkin skin, CLayout layout, CDialog dialog, CView parent)
      : base(skin, layout, dialog, "COctaveDropdown", parent)
    {
      m_objectiveCClassType = "UIOctaveDropdown";
    }

    public COctaveDropdown(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      // The "class" attribute holds the text style's name and is resolved through the skin.
      if (node.Attributes["class"] != null)
        m_textStyle = m_skin.GetStyle(node.Attributes["class"].Value);

      m_objectiveCClassType = "UIOctaveDropdown";
      FixSizeFromBackgroundImage();
    }
    #endregion
    #region Save/Load
    public override XmlElement Save(XmlElement parentElement)
    {
      // The saved style is always kStyleList. This replaces any bits set earlier, including the
      // kNoTextStyle bit that Draw may have added.
      m_style = (int)EnumStyles.kStyleList;
      XmlElement viewElement = base.Save(parentElement);

      if (m_textStyle != null)
        viewElement.SetAttribute("class", m_textStyle.Name);

      return viewElement;
    }
    #endregion
    #region Objective-C Code Generation

    protected override string GetObjectiveCInitParameters()
    {
      string result = base.GetObjectiveCInitParameters();
      // Adds the text style's code after the base parameters, labelled BackgroundStyle.
      result += " BackgroundStyle:" + CView.GetObjectiveCStyleCode(m_textStyle);
      return result;
    }

    #endregion

    #region Drawing

    public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
    {
      // Frame selection runs only in no-text mode. In text mode the offset stays at row 0, so the
      // first frame is shown.
      if ((m_style & (int)eControlStyle.kNoTextStyle) > 0)
      {
        int index = 0;
        CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);

        // A non-empty m_defaultValue text is looked up in the list; when it is empty, the
        // bound parameter's numeric DefaultValue, if any, is used as the index instead.
        if (m_defaultValue != "")
          index = list.IndexOf(m_defaultValue);
        else if (m_parameter != null)
          index = m_parameter.DefaultValue;

        // The row offset is index times control height: a 24-pixel-high control at index 3 copies
        // from Y = 72.
        m_backOffset.Y = index * (m_bottom - m_top);
      }
      else
      {
        m_backOffset.Y = 0;
      }

      if (m_backgroundImage != null)
      {
        int destLeft = parentLeft + m_left;
        int destWidth = m_right - m_left;
        int destTop = parentTop + m_top;
        int destHeight = m_bottom - m_top;
        int srcLeft = m_backOffset.X;
        int srcTop = m_backOffset.Y;
        // The bitmap is selected into the compatible DC for the copy and the previous bitmap is
        // selected back afterwards, so the DC is returned in its original state.
        IntPtr hOldBitmap = CWin32Helpers.SelectObject(hCompatibleDC, m_backgroundImage.HBitmap);
        CWin32Helpers.BitBlt(hDC, destLeft, destTop, destWidth, destHeight, hCompatibleDC, srcLeft, srcTop, CWin32Helpers.TernaryRasterOperations.SRCCOPY);
        CWin32Helpers.SelectObject(hCompatibleDC, hOldBitmap);
      }
    }

    #endregion

    /// <summary>
    /// One image per list value when a parameter is bound and the list exists; otherwise a single
    /// image.
    /// </summary>
    protected override int GetNumberOfRenderedImages()
    {
      if (Parameter != null)
      {
        CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);

        if (list != null)
          return list.Values.Count;
      }

      return 1;
    }

    protected override void RenderImageFile(Graphics g, int scaleFactor)
    {
      // Each list value is drawn into its own row, one control height apart. The background is
      // copied into the row only when the image is a single frame of exactly the control's height.
      if (m_parameter != null && m_textStyle != null)
      {
        CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);

        int index;
        for (index = 0; index < list.Values.Count; index++)
        {
          string longText = list.Values[index].Text;
          string shortText = list.Values[index].ShortText;
          // For example, Height 20 and index 2 give a row top of 40; at scaleFactor 2 that row
          // spans 80 to 120 in the output.
          int currentTop = index * this.Height;

          if (m_backgroundImage != null && m_backgroundImage.Image.Height == this.Height)
          {
            g.DrawImage(m_backgroundImage.Image,
              Rectangle.FromLTRB(0, (currentTop) * scaleFactor, Width * scaleFactor, (currentTop + this.Height) * scaleFactor),
              m_backOffset.X, m_backOffset.Y, Width, this.Height,
              GraphicsUnit.Pixel);
          }

          CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, (currentTop) * scaleFactor, Width * scaleFactor, (currentTop + this.Height) * scaleFactor), longText, shortText, m_textStyle, scaleFactor, false);
        }

      }
    }
    protected override CView CreateClone()
    {
      COctaveDropdown copy = base.CreateClone() as COctaveDropdown;
      copy.TextStyle = copy.Skin.GetStyle(m_textStyle);

      return copy;
    }
    /// <summary>
    /// Draws the control.
    /// </summary>
    public override void Draw(int parentLeft, int parentTop, Graphics g,
      int scaleFactor)
    {
      // A multi-frame background switches the control to no-text mode, and the bit is not cleared
      // again here.
      if (m_backgroundImage != null && m_backgroundImage.NumberOfImages > 1)
        m_style |= (int)eControlStyle.kNoTextStyle;

      // Reset so the base draw shows the first frame of the background.
      m_backOffset.Y = 0;
      base.Draw(parentLeft, parentTop, g, scaleFactor);

      if ((m_style & (int)eControlStyle.kNoTextStyle) == 0)
      {
        // The preview text always comes from the list entry at index 3.
        int index = 3;
        string longText = "";
        string shortText = "";

        if (m_parameter != null)
        {
          CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
          longText = list.Values[index].Text;
          shortText = list.Values[index].ShortText;
        }

        // While the skin renders this control into an image, the text is blanked, so only the
        // style is drawn into the frame.
        if (m_skin.IsRendering && m_renderToImage)
        {
          longText = "";
          shortText = "";
        }

        int m = m_margin;
        Rectangle rect = Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom);
        Rectangle textRect = Rectangle.FromLTRB(rect.Left + m, rect.Top + m, rect.Right - m, rect.Bottom - m);

        CStyle.DrawStringUsingStyle(g, textRect, longText, shortText, m_textStyle);
      }

      DrawBorderAroundControl(parentLeft, parentTop, g);
    }
  }
}
