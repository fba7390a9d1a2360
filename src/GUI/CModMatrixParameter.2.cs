/*
 * A designer control that draws a fixed text label in a chosen text style over an optional
 * background image, and stores a modulation index alongside it. The XML constructor reads the
 * "textStyle" and "modulationIndex" attributes. Save writes them back after the base attributes,
 * so a saved element reloads into the same settings. Draw paints the background, then the text,
 * then the border, and it skips the text while no style is set. Cloning hands the current style to
 * the clone's own skin to resolve.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using GUIEditor.Controls;
using GUIEditor.PropertyEditors;
using GUIEditor.Images;
using System.Xml;

namespace GUIEditor.GUI
{
  public class CModMatrixParameter : CControl
  {
    #region data

    /// <summary>
    /// Null means no style: Draw then skips the label and Save omits the textStyle attribute.
    /// </summary>
    CStyle m_textStyle = null;

    int m_modulationIndex = 0;

    /// <summary>
    /// Nothing here changes this text, so every instance draws the same label.
    /// </summary>
    string m_text = "Layer 1 : Volume";

    #endregion

    #region properties

    [Category("CModMatrixParameter")]
    public int ModulationIndex
    {
      get { return m_modulationIndex; }
      set { m_modulationIndex = value; }
    }

    [Category("CModMatrixParameter"),
    Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public CStyle TextStyle
    {
      get { return m_textStyle; }
      set
      {
        m_textStyle = value;
      }
    }

    #endregion

    #region constructors

    public CModMatrixParameter()
    {
      m_nodeName = "CModMatrixParameter";
    }


    public CModMatrixParameter(CSkin skin, CView parent)
      : base(skin, "CModMatrixParameter", parent)
    {

    }


    public CModMatrixParameter(CSkin skin, XmlNode node, CView parent)
      : base(skin, node, parent)
    {
      if (node.Attributes["textStyle"] != null)
      {
        m_textStyle = skin.GetStyle(node.Attributes["textStyle"].Value);
      }

      if (node.Attributes["modulationIndex"] != null)
      {
        // int.Parse throws a FormatException on non-integer text, which aborts loading this
        // control.
        m_modulationIndex = int.Parse(node.Attributes["modulationIndex"].Value);
      }
    }

    #endregion

    #region methods

    //--------------------------------------------------------------------------------
    /// <summary>
    /// Saves the specified parent Element
    /// </summary>
    /// <param name="parentElement">parent XmlElement</param>
    /// <returns>XmlElement representing this control</returns>
    //--------------------------------------------------------------------------------
    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement ele = base.Save(parentElement);

      // Only the style's name is stored; the XML constructor turns it back into a style through
      // skin.GetStyle.
      if (m_textStyle != null) ele.SetAttribute("textStyle", m_textStyle.Name);
      // Written even when zero, unlike textStyle, so the attribute is always present.
      ele.SetAttribute("modulationIndex", m_modulationIndex.ToString());

      return ele;
    }


    //--------------------------------------------------------------------------------
    /// <summary>
    /// Draws the view
    /// </summary>
    /// <param name="parentLeft">X offset</param>
    /// <param name="parentTop">Y offset</param>
    /// <param name="g">graphics device</param>
    //--------------------------------------------------------------------------------
    public override void Draw(int parentLeft, int parentTop, Graphics g)
    {
      int x1 = parentLeft + m_left;
      // x2 works out to parentLeft + m_right; for example, parentLeft 10, m_left 5 and m_right 45
      // give x1 15 and x2 55.
      int x2 = x1 + ((m_right - m_left));
      int y1 = parentTop + m_top;
      int y2 = y1 + ((m_bottom - m_top));
      Rectangle rectSurface = Rectangle.FromLTRB(x1, y1, x2, y2);

      if (m_backgroundImage != null)
      {
        // The source region starts at m_backOffset and has the control's own size, so only that
        // part of the image is copied, at 1:1 pixels.
        g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom), m_backOffset.X, m_backOffset.Y, m_right - m_left, m_bottom - m_top, GraphicsUnit.Pixel);
      }

      if (m_textStyle != null)
      {
        CStyle.DrawStringUsingStyle(g, rectSurface, m_text, m_textStyle);
      }

      // The border is drawn last so it sits on top of the image and the text.
      DrawBorderAroundControl(parentLeft, parentTop, g);
    }


    protected override CView CreateClone()
    {
      CModMatrixParameter clone = base.CreateClone() as CModMatrixParameter;
      // The current style is passed to the clone's skin, which supplies the style the clone will
      // use.
      clone.TextStyle = clone.Skin.GetStyle(m_textStyle);
      return clone;
    }

    #endregion
  }
}
