/*
 * A textbox control that holds text-entry settings (length, multi-line, numeric range, rounding)
 * along with a text style and horizontal alignment. Setting the style, by object or by name,
 * copies the style's alignment. Save writes the alignment only when it differs from the style, so
 * loading the style first and then the explicit alignment restores both. When bound to a
 * continuous parameter, Draw forces numeric mode with preset limits and shows a number computed
 * from the parameter's default; otherwise it shows "Textbox". Cloning copies every setting,
 * scaling only the text height.
 */
using GUIEditor.PropertyEditors;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.ComponentModel;

namespace GUIEditor.GUI
{
  public class CTextbox : CControl
  {
    [Category("CTextbox")]
    [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
    public CNamedColor ValueColor
    {
      get
      {
        return m_valueColor;
      }
      set
      {
        m_valueColor = value;
      }
    }
    /// <summary>
    /// Saved only when the bound parameter is continuous.
    /// </summary>
    protected CNamedColor m_valueColor;

    [Category("CTextbox")]
    public bool MultiLine
    {
      get
      {
        return m_multiLine;
      }
      set
      {
        m_multiLine = value;
      }
    }
    private bool m_multiLine;

    [Category("CTextbox")]
    public bool IsNumber
    {
      get
      {
        return m_isNumber;
      }
      set
      {
        m_isNumber = value;
      }
    }
    private bool m_isNumber;

    [Category("CTextbox")]
    public int RoundDigits
    {
      get
      {
        return m_roundDigits;
      }
      set
      {
        m_roundDigits = value;
      }
    }
    private int m_roundDigits;

    [Category("CTextbox")]
    public int MinValue
    {
      get
      {
        return m_minValue;
      }
      set
      {
        m_minValue = value;
      }
    }
    private int m_minValue;

    [Category("CTextbox")]
    public int MaxValue
    {
      get
      {
        return m_maxValue;
      }
      set
      {
        m_maxValue = value;
      }
    }
    private int m_maxValue;

    /// <summary>
    /// Holds 63 until it is loaded or set.
    /// </summary>
    private int m_maxChars = 63;
    [Category("CTextbox")]
    public int MaxChars
    {
      get
      {
        return m_maxChars;
      }
      set
      {
        m_maxChars = value;
      }
    }
    private int m_textHeight;
    [Category("CTextbox")]
    public int TextHeight
    {
      get
      {
        return m_textHeight;
      }
      set
      {
        m_textHeight = value;
      }
    }
    protected eHorizontalTextAlignment m_horizontalAlignment = eHorizontalTextAlignment.kCenterText;
    [Category("CTextbox")]
    public eHorizontalTextAlignment HorizontalAlignment
    {
      get
      {
        return m_horizontalAlignment;
      }
      set
      {
        m_horizontalAlignment = value;
      }
    }

    [Category("CTextbox")]
    [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
    public CStyle TextStyle
    {
      get
      {
        return m_textStyle;
      }
      set
      {
        // Returning early on the same style keeps a customised alignment from being reset to the
        // style's own.
        if (value == m_textStyle)
          return;

        m_textStyle = value;

        if (m_textStyle != null)
        {
          m_horizontalAlignment = m_textStyle.HorizontalAlignment;
        }
      }
    }
    [Browsable(false)]
    public string TextStyleName
    {
      get
      {
        return m_textStyle.Name;
      }
      set
      {
        // The style is looked up by name in the skin, and the alignment is copied only when that
        // lookup returns a style.
        m_textStyle = Skin.GetStyle(value);
        if (m_textStyle != null)
        {
          m_horizontalAlignment = m_textStyle.HorizontalAlignment;
        }
      }
    }

    protected CStyle m_textStyle;

    public override bool IsUsingStyle(CStyle style)
    {
      if (m_textStyle != null && m_textStyle.Equals(style))
        return true;

      return false;
    }

    public CTextbox()
    {
      m_nodeName = "CTextbox";
      m_objectiveCClassType = "UITextboxControl";
      m_canTakeFocus = true;
    }
    public CTextbox(CSkin skin, CLayout layout, CDialog dialog, CView parent)
      : base(skin, layout, dialog, "CTextbox", parent)
    {
      m_objectiveCClassType = "UITextboxControl";

      m_canTakeFocus = true;
    }
    protected override String GetObjectiveCInitParameters()
    {
      // An empty variable name becomes nil in the generated code.
      string viewName = m_variableName != "" ? CView.GetObjectiveCString(m_variableName) : "nil";

      // The whole parameter string is built here instead of extending the base one: the frame
      // rectangle, the controller as editor, the control id as tag, the view name and the style.
      return
        "CGRectMake(" + Left + "," + Top + "," + Width + "," + Height + ")" +
        " Editor:_controller" +
        " Tag:\"" + m_controlId + "\"" +
        " ViewName:" + viewName +
        " BackgroundStyle:" + GetObjectiveCStyleCode(m_textStyle);
    }

    public CTextbox(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      m_objectiveCClassType = "UITextboxControl";

      // The style is loaded before the alignment, so an explicit horizontalAlignment attribute
      // overrides the alignment that TextStyleName copies from the style.
      if (node.Attributes["textStyle"] != null)
        TextStyleName = node.Attributes["textStyle"].Value;

      // Each remaining attribute is optional, and a missing one keeps the field's default; present
      // values go through int.Parse or bool.Parse.
      if ( node.Attributes["textHeight"] != null )
        TextHeight = int.Parse(node.Attributes["textHeight"].Value);

      if (node.Attributes["maxChars"] != null)
        MaxChars = int.Parse(node.Attributes["maxChars"].Value);

      if (node.Attributes["multiLine"] != null)
        MultiLine = bool.Parse(node.Attributes["multiLine"].Value);

      if (node.Attributes["isNumber"] != null)
        IsNumber = bool.Parse(node.Attributes["isNumber"].Value);

      if (node.Attributes["roundDigits"] != null)
        RoundDigits = int.Parse(node.Attributes["roundDigits"].Value);

      if (node.Attributes["minValue"] != null)
        MinValue = int.Parse(node.Attributes["minValue"].Value);

      if (node.Attributes["maxValue"] != null)
        MaxValue = int.Parse(node.Attributes["maxValue"].Value);

      if (node.Attributes["horizontalAlignment"] != null)
        m_horizontalAlignment = (eHorizontalTextAlignment)Enum.Parse(m_horizontalAlignment.GetType(), node.Attributes["horizontalAlignment"].Value);

      if (node.Attributes["valueColor"] != null)
        m_valueColor = m_skin.GetNamedColor(node.Attributes["valueColor"].Value);
    }

    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement result = base.Save(parentElement);

      if (m_textStyle != null)
      {
        result.SetAttribute("textStyle", m_textStyle.Name);
        // Only an alignment that overrides the style's is stored; a matching one is left to the
        // style.
        if (m_horizontalAlignment != m_textStyle.HorizontalAlignment)
          result.SetAttribute("horizontalAlignment", m_horizontalAlignment.ToString());
      }

      // SetAttribute replaces an existing attribute of the same name, so each attribute appears
      // once with the value last written.
      result.SetAttribute("isNumber", m_isNumber.ToString());
      result.SetAttribute("textHeight", m_textHeight.ToString());
      result.SetAttribute("maxChars", m_maxChars.ToString());
      result.SetAttribute("multiLine", m_multiLine.ToString());
      result.SetAttribute("isNumber", m_isNumber.ToString());
      result.SetAttribute("roundDigits", m_roundDigits.ToString());
      result.SetAttribute("minValue", m_minValue.ToString());
      result.SetAttribute("maxValue", m_maxValue.ToString());

      // A value colour is written only for a continuous parameter that has one set.
      if (m_parameter != null && m_parameter.IsContinuous)
      {
        if (m_valueColor != null)
          result.SetAttribute("valueColor", m_valueColor.ToString());
      }
      else
      {
        result.SetAttribute("textHeight", m_textHeight.ToString());
        result.SetAttribute("maxChars", m_maxChars.ToString());
        result.SetAttribute("multiLine", m_multiLine.ToString());
      }

      return result;
    }

    protected override CView CreateClone()
    {
      CTextbox clone = base.CreateClone() as CTextbox;

      // The TextStyle setter copies the style's alignment here, and setting HorizontalAlignment
      // afterwards restores the source's own value; that order must be kept.
      clone.TextStyle = clone.Skin.GetStyle(m_textStyle);
      // Only the text height is scaled for the paste; the other numeric settings are copied
      // unchanged.
      clone.TextHeight = CSkin.PasteProperties.Scale(m_textHeight);
      clone.MaxChars = m_maxChars;
      clone.MultiLine = m_multiLine;
      clone.IsNumber = m_isNumber;
      clone.RoundDigits = m_roundDigits;
      clone.MinValue = m_minValue;
      clone.MaxValue = m_maxValue;
      clone.HorizontalAlignment = m_horizontalAlignment;
      clone.ValueColor = clone.Skin.GetNamedColor(m_valueColor);

      return clone;
    }

    public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
    {
      if ( CSkin.ApplyStyleConstraintsToControls )
        ApplyStyleConstraints(m_textStyle);

      // Bounds are in scaled pixels, and the margin is scaled too before insetting on every side.
      // For example, left 10 with scale 2 gives 20, and margin 3 then insets by 6.
      Rectangle rect = Rectangle.FromLTRB(
        (parentLeft + m_left) * scaleFactor,
        (parentTop + m_top) * scaleFactor,
        (parentLeft + m_right) * scaleFactor,
        (parentTop + m_bottom) * scaleFactor);

      int margin = m_margin * scaleFactor;
      Rectangle textRect = Rectangle.FromLTRB(rect.Left + margin, rect.Top + margin, rect.Right - margin, rect.Bottom - margin);

      String text = "Textbox";
      if ( m_parameter != null && m_parameter.IsContinuous )
      {
        // The presets apply only when the box is not yet numeric, so an existing numeric range is
        // kept. Because they change the stored fields, drawing also changes what Save writes.
        if (!m_isNumber)
        {
          m_multiLine = false;
          m_isNumber = true;
          m_maxChars = 4;
          m_minValue = 0;
          m_maxValue = 100;
          m_roundDigits = 0;
        }

        // The parameter's default, the bounds 0 and 127, and the box's min and max go to
        // transformCoordinateInt, and its result becomes the text.
        text = GUIHelpers.transformCoordinateInt(m_parameter.DefaultValue, 0, 127, m_minValue, m_maxValue).ToString();
      }

      // Without a style, no text is drawn, but the border still is.
      if (m_textStyle != null)
      {
        CStyle.DrawStringUsingStyle(g, textRect, text, null, m_textStyle, scaleFactor,
          m_transparentBackground, m_horizontalAlignment, m_textStyle.VerticalAlignment);
      }

      DrawBorderAroundControl(parentLeft, parentTop, g);
    }
  }
}
