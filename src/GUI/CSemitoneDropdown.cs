/*
 * A dropdown control for the designer that takes its value labels from the parameter value list
 * "OscPitchSemitones", fetched from CParameterMetadata. The text style is read from the node's
 * "class" attribute and written back to it on save. Draw sets the image-displays-value style bit
 * when the background image holds more than one image. When that bit is off, Draw writes the first
 * list entry's label over the control. DrawBackground picks a vertical strip of the background
 * bitmap from the default value and copies it with GDI. RenderImageFile stacks one labelled frame
 * per list entry, the same count GetNumberOfRenderedImages reports.
 */
using GUIEditor.PropertyEditors;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.ComponentModel;

namespace GUIEditor.GUI
{
  public class CSemitoneDropdown : CControl
  {
    [Category("CSemitoneDropdown")]
    [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
    public CStyle TextStyle
    {
      get
      {
        return m_textStyle;
      }
      set
      {
        m_textStyle = value;
      }
    }
    private CStyle m_textStyle;

    /// <summary>
    /// Only a non-null text style that equals the given style counts as a match, so a control with
    /// no text style never matches.
    /// </summary>
    public override bool IsUsingStyle(CStyle style)
    {
      if (m_textStyle != null && m_textStyle.Equals(style))
        return true;

      return false;
    }

    /// <summary>
    /// Key for every value-list lookup in this class; each lookup asks CParameterMetadata for the
    /// list under this name.
    /// </summary>
    private string m_listName = "OscPitchSemitones";

    public CSemitoneDropdown(CSkin skin, CLayout layout, CDialog dialog, CView parent)
      : base(skin, layout, dialog, "CSemitoneDropdown", parent)
    {
      m_objectiveCClassType = "UISemitoneDropdown";
    }
    public CSemitoneDropdown(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      // The attribute is optional; when it is absent, the text style stays null and saving writes
      // no "class" attribute.
      if ( node.Attributes["class"] != null )
        m_textStyle = m_skin.GetStyle(node.Attributes["class"].Value);

      m_objectiveCClassType = "UISemitoneDropdown";

      FixSizeFromBackgroundImage();
    }
    protected override String GetObjectiveCInitParameters()
    {
      // The text style's code is appended as BackgroundStyle after whatever the base class
      // produces.
      return base.GetObjectiveCInitParameters() + " BackgroundStyle:" + GetObjectiveCStyleCode(m_textStyle);
    }
    public override XmlElement Save(XmlElement parentElement)
    {
      // The style is overwritten before the base save, so the saved style is always kStyleList,
      // even if Draw has added the image-displays-value bit. Draw adds that bit again on its next
      // call.
      m_style = (int)EnumStyles.kStyleList;

      XmlElement result = base.Save(parentElement);
      if ( m_textStyle != null )
        result.SetAttribute("class", m_textStyle.Name);

      return result;
    }
    public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
    {
      // Only a background flagged as multi-state has its frame chosen by value; any other
      // background is read from offset zero.
      if ((m_style & (int)EnumStyles.kStyleImageDisplaysValue) > 0)
      {
        int index = 0;
        CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
        // A non-empty default value string wins and is turned into a position by searching the
        // list. Without one, the bound parameter's default value is used as the index directly.
        // With neither, the index stays 0.
        if (m_defaultValue != "")
        {
          index = list.IndexOf(m_defaultValue);
        }
        else if (m_parameter != null)
          index = m_parameter.DefaultValue;
        // Each frame is one control height tall. For example, a control 20 high with index 3 reads
        // from source Y 60.
        m_backOffset.Y = index * (m_bottom - m_top);
      }
      else
        m_backOffset.Y = 0;

      if (m_backgroundImage != null)
      {
        int drawLeft = parentLeft + m_left;
        int drawWidth = m_right - m_left;
        int drawTop = parentTop + m_top;
        int drawHeight = m_bottom - m_top;

        int xsrc = m_backOffset.X;
        int ysrc = m_backOffset.Y;

        // The bitmap is selected into the compatible DC and a control-sized block is copied from
        // the chosen offset with SRCCOPY. The previously selected object is then put back, leaving
        // the DC as it was.
        IntPtr oldBitmap = CWin32Helpers.SelectObject(hCompatibleDC, m_backgroundImage.HBitmap);
        CWin32Helpers.BitBlt(hDC, drawLeft, drawTop, drawWidth, drawHeight, hCompatibleDC, xsrc, ysrc, CWin32Helpers.TernaryRasterOperations.SRCCOPY);
        CWin32Helpers.SelectObject(hCompatibleDC, oldBitmap);
      }
    }
    protected override int GetNumberOfRenderedImages()
    {
      // One image per list entry when a parameter is bound and the list exists; in every other
      // case a single image.
      if (Parameter != null)
      {
        CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
        if ( list != null )
          return list.Values.Count;
      }
        return 1;
    }
    protected override void RenderImageFile(Graphics g, int scaleFactor)
    {
      // Nothing is rendered unless both a parameter and a text style are set.
      if ( m_parameter != null && m_textStyle != null )
      {
        CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
        for ( int i = 0; i < list.Values.Count; i++ )
        {
          string label = list.Values[i].Text;
          string shortlabel = list.Values[i].ShortText;

          // Frames are stacked vertically, with frame i starting at i times Height in control
          // units, then scaled. For example, Height 20 and scale 2 place frame 1 between Y 40 and
          // Y 80.
          int offset = i * this.Height;

          // draw the background
          if ( m_backgroundImage != null && m_backgroundImage.Image.Height == Height )
          {
            // The background is copied only when its image is exactly one control high. The source
            // is read at the back offset in pixels and the destination rectangle is scaled.
            Rectangle rect = Rectangle.FromLTRB(0, (offset) * scaleFactor, Width * scaleFactor, (offset + Height) * scaleFactor);
            
            g.DrawImage(m_backgroundImage.Image, rect, m_backOffset.X, m_backOffset.Y, Width, Height, GraphicsUnit.Pixel);
          }
          
          // draw the parameter's text
          CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, offset * scaleFactor, Width * scaleFactor, (offset + Height) * scaleFactor), label, shortlabel, m_textStyle, scaleFactor,
            false);
        }
      }
    }
    protected override CView CreateClone()
    {
      // The style is resolved through the clone's own skin, so the clone refers to that skin's
      // style object.
      CSemitoneDropdown clone = base.CreateClone() as CSemitoneDropdown;

      clone.TextStyle = clone.Skin.GetStyle(m_textStyle);

      return clone;
    }
    public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
    {
      // allow this switch to be a multi-stated one
      if ( m_backgroundImage != null )
      {
        // The bit is only ever set here, never cleared, so a control stays multi-state once its
        // image has several images.
        if ( m_backgroundImage.NumberOfImages > 1 )
          m_style |= (int)EnumStyles.kStyleImageDisplaysValue;
      }

      // Any frame offset that DrawBackground left behind is cleared before base.Draw runs.
      m_backOffset.Y = 0;
      base.Draw(parentLeft, parentTop, g, scaleFactor);

      // draw a simple descriptor of our settings in the designer window if we don't have a multi-state bitmap
      if ((m_style & (int)EnumStyles.kStyleImageDisplaysValue) == 0)
      {
        // The index never changes from 0, so the label shown is always the first list entry.
        int index = 0;
        // get the default value of the parameter that this switch is connected to
        string defaultValue = "";
        string defaultShortValue = "";
        if ( m_parameter != null )
        {
          CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
          defaultValue = list.Values[index].Text;
          defaultShortValue = list.Values[index].ShortText;
        }
        // While the skin renders to images, the label is blanked, so the text in rendered frames
        // comes only from RenderImageFile.
        if (m_skin.IsRendering && m_renderToImage)
        {
          defaultValue = "";
          defaultShortValue = ""; 
        }

        CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom), defaultValue, defaultShortValue, m_textStyle);
      }

      // The border is drawn last, on top of the background and text.
      DrawBorderAroundControl(parentLeft, parentTop, g);
    }
  }
}
