/*
 * A dropdown control that draws its background image slice and, unless the kNoTextStyle bit is
 * set, the text "New" in an optional text style. The style is stored by name in the "textStyle"
 * attribute, resolved through the skin on load, and looked up again in the clone's skin when
 * copying.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
  public class CNewPresetDropdown : CControl
  {
    #region Properties

    private CStyle m_textStyle = null;
    [Category("CNewPresetDropdown")]
    [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
    public CStyle TextStyle
    {
      get { return m_textStyle; }
      set { m_textStyle = value; }
    }

    /// <summary>
    /// A control with no text style never reports a style as in use.
    /// </summary>
    public override bool IsUsingStyle(CStyle style)
    {
      if (m_textStyle != null && m_textStyle.Equals(style))
        return true;

      return false;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Not assigned anywhere else in this class, so the drawn text is always "New".
    /// </summary>
    private string m_text = "New";

    #endregion

    #region Constructor

    public CNewPresetDropdown()
    {
      m_nodeName = "CNewPresetDropdown";
    }

    public CNewPresetDropdown(CSkin skin, CLayout layout, CDialog dialog, CView parent)
      : base(skin, layout, dialog, "CNewPresetDropdown", parent)
    { }

    public CNewPresetDropdown(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      // The style is found by name through the skin, so it must already exist in the skin when
      // this control loads.
      if (node.Attributes["textStyle"] != null)
        m_textStyle = skin.GetStyle(node.Attributes["textStyle"].Value);
    }

    #endregion

    #region Save/Load

    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement viewElement = base.Save(parentElement);

      if (m_textStyle != null)
        viewElement.SetAttribute("textStyle", m_textStyle.Name);

      return viewElement;
    }

    #endregion

    #region Drawing

    public override void Draw(int parentLeft, int parentTop, Graphics g,
      int scaleFactor)
    {
      int left = parentLeft + m_left;
      int right = left + (m_right - m_left);
      int top = parentTop + m_top;
      int bottom = top + (m_bottom - m_top);
      // With this bit set, only the background and border are drawn; the text step is skipped.
      bool renderColumnDropdown = (m_style & (int)eControlStyle.kNoTextStyle) > 0;

      Rectangle rect = Rectangle.FromLTRB(left, top, right, bottom);

      if (m_backgroundImage != null)
      {
        // Copies a control-sized block from the image starting at m_backOffset. For example, a
        // 80x20 control with offset (0,20) shows the second 20-pixel row of the image.
        g.DrawImage(m_backgroundImage.Image,
          Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom),
          m_backOffset.X, m_backOffset.Y, (m_right - m_left), (m_bottom - m_top),
          GraphicsUnit.Pixel);
      }

      if (m_textStyle != null && renderColumnDropdown == false)
      {
        // The text is inset by the margin on every side: margin 2 on a 100x20 rect leaves a 96x16
        // text area.
        int m = m_margin;
        Rectangle textRect = Rectangle.FromLTRB(rect.Left + m, rect.Top + m, rect.Right - m, rect.Bottom - m);
        CStyle.DrawStringUsingStyle(g, textRect, m_text, m_textStyle);
      }

      DrawBorderAroundControl(parentLeft, parentTop, g);
    }

    #endregion

    protected override CView CreateClone()
    {
      CNewPresetDropdown copy = base.CreateClone() as CNewPresetDropdown;
      // The style is looked up again in the clone's skin rather than copying the reference, so the
      // copy points at that skin's matching style.
      copy.TextStyle = copy.Skin.GetStyle(m_textStyle);

      return copy;
    }
  }
}
