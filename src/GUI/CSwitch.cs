/*
 * A switch whose background image holds NumberOfImages frames stacked vertically. The count is
 * read from and saved to the "numberOfImages" attribute, which the XML constructor requires to be
 * present and numeric. DrawBackground picks a frame from the numeric default value, then lets the
 * base class draw it.
 */
using System;
using System.Drawing;
using System.Xml;
using System.ComponentModel;

namespace GUIEditor.GUI
{
  public class CSwitch : CControl
  {
    [Category("CSwitch")]
    public int NumberOfImages
    {
      get
      {
        return m_numberOfImages;
      }
      set
      {
        m_numberOfImages = value;
      }
    }
    private int m_numberOfImages = 1;

    public CSwitch()
    {
      m_nodeName = "CSwitch";
    }
    public CSwitch(CSkin skin, CLayout layout, CDialog dialog, CView parent)
      : base(skin, layout, dialog, "CSwitch", parent)
    {
    }
    public CSwitch(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      m_numberOfImages = System.Convert.ToInt32(node.Attributes["numberOfImages"].Value);
    }

    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement result = base.Save(parentElement);

      result.SetAttribute("numberOfImages", m_numberOfImages.ToString());

      return result;
    }

    public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
    {
      if (m_backgroundImage != null)
      {
        // Frame height is the image height split evenly by the count. For example, a 120-pixel
        // image with 4 images gives 30, and a default of "2" gives offset 60.
        int height = (m_backgroundImage.Image.Height / m_numberOfImages);

        int frameIndex = 0;
        // An empty default shows the first frame; anything else must parse as an integer.
        if ( m_defaultValue != "" )
        {
          frameIndex = Int32.Parse(m_defaultValue);
        }
        m_backOffset.Y = height * frameIndex;

        base.DrawBackground(parentLeft, parentTop, hDC, hCompatibleDC);
      }
    }
  }
}
