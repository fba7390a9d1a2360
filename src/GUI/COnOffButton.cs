/*
 * A two-state button with separate off and on texts and styles, mapped to integer off and on
 * values (0 and 1 by default). Setting Selected can also switch a linked CMultiView to index 1
 * when selected and 0 when not. The XML constructor and Save read and write the same attributes,
 * and GetObjectiveCInitParameters passes them to UITwoStateButton. When drawing, a two-row
 * background is shifted down by Height while selected, or the current state's text is drawn with
 * its style. For rendered images, CopyToRenderedImage builds a two-frame image from the styles,
 * using a rectangle layer and an optional text layer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
  public class COnOffButton : CControl
  {
    #region Fields
    /// <summary>
    /// The on text, exposed as OnText; the off text falls back to it when loaded empty.
    /// </summary>
    private string m_text = "";
    private string m_offText = "";
    private CStyle m_offStyle = null;
    private CStyle m_onStyle = null;
    private int m_onValue = 1;
    private int m_offValue = 0;
    /// <summary>
    /// The view this button switches; it is set by id through MultiViewId.
    /// </summary>
    private CView m_multiViewControl = null;
    #endregion
    #region Properties

    [Browsable(false)]
    public CView MultiViewControl
    {
      get
      {
        return m_multiViewControl;
      }
      set
      {
        m_multiViewControl = value;
      }
    }
    
    [Category("COnOffButton")]
    [Editor(typeof(CMultiviewPropertyEditor), typeof(UITypeEditor))]
    public string MultiViewId
    {
      get
      {
        if (m_multiViewControl != null)
          return m_multiViewControl.Id;
        else
          return "";
      }
      set
      {
        // An id not found in the dialog's controls clears the link instead of keeping the old one.
        if (Dialog.Controls.ContainsKey(value))
          m_multiViewControl = m_dialog.Controls[value];
        else
          m_multiViewControl = null;
      }
    }

    [Browsable(false)]
    public override bool Selected
    {
      get { return m_selected; }
      set
      {
        m_selected = value;

        if (m_multiViewControl != null)
        {
          // The linked view must be a CMultiView; frame 1 is shown when selected and frame 0 when
          // not.
          int index = m_selected ? 1 : 0;
          (m_multiViewControl as CMultiView).Index = index;
        }
      }
    }

    [Category("COnOffButton")]
    [Editor(typeof(CParameterValuePropertyEditor), typeof(UITypeEditor))]
    public int OnValue
    {
      get
      {
        return m_onValue;
      }
      set
      {
        m_onValue = value;
      }
    }

    [Category("COnOffButton")]
    [Editor(typeof(CParameterValuePropertyEditor), typeof(UITypeEditor))]
    public int OffValue
    {
      get
      {
        return m_offValue;
      }
      set
      {
        m_offValue = value;
      }
    }

    public override string ToString()
    {
      return "COnOffButton, text = " + m_text;
    }

    public override bool IsUsingStyle(CStyle style)
    {
      if (m_onStyle != null && m_onStyle.Equals(style))
        return true;

      if (m_offStyle != null && m_offStyle.Equals(style))
        return true;

      return false;
    }

    #endregion
    public COnOffButton()
    {
      m_nodeName = "COnOffButton";
      m_objectiveCClassType = "UITwoStateButton";
    }

    public COnOffButton(CSkin skin, CLayout layout, CDialog dialog, CView parent)
      : base(skin, layout, dialog, "COnOffButton", parent)
    {
      m_objectiveCClassType = "UITwoStateButton";
    }

    public COnOffButton(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      m_objectiveCClassType = "UITwoStateButton";
      if (node.Attributes["text"] != null)
        m_text = node.Attributes["text"].Value;

      if (node.Attributes["offText"] != null)
        m_offText = node.Attributes["offText"].Value;

      // An empty or missing off text takes the on text, so both states show the same label unless
      // offText is given.
      if (m_offText.Length == 0)
        m_offText = m_text;

      if (node.Attributes["onStyle"] != null)
        m_onStyle = skin.GetStyle(node.Attributes["onStyle"].Value);

      if (node.Attributes["offStyle"] != null)
        m_offStyle = skin.GetStyle(node.Attributes["offStyle"].Value);

      // Convert.ToInt32 throws on a non-numeric value, which stops the load.
      if (node.Attributes["onValue"] != null)
        m_onValue = Convert.ToInt32(node.Attributes["onValue"].Value);

      if (node.Attributes["offValue"] != null)
        m_offValue = Convert.ToInt32(node.Attributes["offValue"].Value);

      // Goes through the property so the id is resolved against the dialog's controls. The
      // multiview must already be in Dialog.Controls at this point, or the link stays null.
      if (node.Attributes["MultiViewId"] != null)
        MultiViewId = node.Attributes["MultiViewId"].Value;

      // In a skin whose name starts with "Default Skin", when both styles have no gradient, the
      // button is drawn live instead of from a rendered image, and the image name is cleared.
      if (m_skin.Name.StartsWith("Default Skin") && m_offStyle != null && m_offStyle.GradientType == CStyle.StyleGradientType.None && m_onStyle != null && m_onStyle.GradientType == CStyle.StyleGradientType.None)
      {
        RenderToImage = false;
        RenderedImageName = "";
      }

      FixSizeFromBackgroundImage();

      // When the background is a rendered image and the skin asks for it, both styles are dropped.
      // Text drawing, rendered-image building and the style parameters in generated code then all
      // skip.
      if (CSkin.ClearStylesForRenderedImages && m_backgroundImage != null && m_backgroundImage.Type == "RenderedImage")
      {
        m_offStyle = null;
        m_onStyle = null;
      }
    }

    #region Save/Load

    /// <summary>
    /// Empty texts and a missing link or styles are left out, while both values are always written.
    /// </summary>
    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement viewElement = base.Save(parentElement);

      if (m_multiViewControl != null)
        viewElement.SetAttribute("MultiViewId", m_multiViewControl.Id);

      if (m_offStyle != null)
        viewElement.SetAttribute("offStyle", m_offStyle.Name);

      if (m_onStyle != null)
        viewElement.SetAttribute("onStyle", m_onStyle.Name);

      if (m_text != "")
        viewElement.SetAttribute("text", m_text);

      if (m_offText != "")
        viewElement.SetAttribute("offText", m_offText);

      viewElement.SetAttribute("onValue", m_onValue.ToString());
      viewElement.SetAttribute("offValue", m_offValue.ToString());

      return viewElement;
    }

    #endregion

    #region Objective-C Code Generation

    protected override string GetObjectiveCInitParameters()
    {
      string result = base.GetObjectiveCInitParameters();
      result += " OffValue:" + m_offValue.ToString();
      result += " OnValue:" + m_onValue.ToString();
      // Styles and texts are emitted only when both styles exist. Each text is placed verbatim
      // inside an @"..." literal.
      if (m_onStyle != null && m_offStyle != null)
      {
        result += " OffStyle:" + CView.GetObjectiveCStyleCode(m_offStyle);
        result += " OnStyle:" + CView.GetObjectiveCStyleCode(m_onStyle);
        result += " OffText:@\"" + m_offText + "\"";
        result += " OnText:@\"" + m_text + "\"";
      }

      // An unlinked button passes nil for the multiview.
      if (m_multiViewControl != null)
        result += " MultiView:" + m_multiViewControl.GeneratedName;
      else
        result += " MultiView:nil";

      return result;
    }

    #endregion
    /// <summary>
    /// Gets/Sets the control's on text.
    /// </summary>
    [Category("COnOffButton")]
    public string OnText
    {
      get
      {
        return m_text;
      }
      set
      {
        m_text = value;
      }
    }

    /// <summary>
    /// Gets/Sets the control's off text.
    /// </summary>
    [Category("COnOffButton")]
    public string OffText
    {
      get
      {
        return m_offText;
      }
      set
      {
        m_offText = value;
      }
    }

    /// <summary>
    /// Gets/Sets the off style to use for drawing the text.
    /// </summary>
    [Category("COnOffButton")]
    [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
    public CStyle OffStyle
    {
      get
      {
        return m_offStyle;
      }
      set
      {
        m_offStyle = value;
      }
    }

    /// <summary>
    /// Gets/Sets the on style to use for drawing the text.
    /// </summary>
    [Category("COnOffButton")]
    [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
    public CStyle OnStyle
    {
      get
      {
        return m_onStyle;
      }
      set
      {
        m_onStyle = value;
      }
    }

    /// <summary>
    /// Styles are looked up again in the clone's skin. The multiview id can be rewritten by the
    /// paste settings: replacing "Osc1" with "Osc2" turns "Osc1Tabs" into "Osc2Tabs" before the
    /// clone resolves it in its own dialog.
    /// </summary>
    protected override CView CreateClone()
    {
      COnOffButton copy = base.CreateClone() as COnOffButton;
      copy.OnText = m_text;
      copy.OffText = m_offText;
      copy.OffStyle = copy.Skin.GetStyle(m_offStyle);
      copy.OnStyle = copy.Skin.GetStyle(m_onStyle);
      copy.OffValue = m_offValue;
      copy.OnValue = m_onValue;
      if (m_multiViewControl != null)
      {
        string controlId = m_multiViewControl.Id;
        if (CSkin.PasteProperties.ViewIdsToBeReplaced != "" && CSkin.PasteProperties.ViewIdsToReplace != "")
          controlId = controlId.Replace(CSkin.PasteProperties.ViewIdsToBeReplaced, CSkin.PasteProperties.ViewIdsToReplace);
        copy.MultiViewId = controlId;
      }

      return copy;
    }

    /// <summary>
    /// Always two frames: off first, on second.
    /// </summary>
    protected override int GetNumberOfRenderedImages()
    {
      return 2;
    }

    /// <summary>
    /// Draws the off state into row 0 and the on state into row 1, each Height times scaleFactor
    /// tall. The background goes into both rows only when it is a single frame of the control's
    /// height.
    /// </summary>
    protected override void RenderImageFile(Graphics g, int scaleFactor)
    {
      if (m_parameter != null && m_onStyle != null && m_offStyle != null)
      {
        if (m_backgroundImage != null && m_backgroundImage.Image.Height == Height)
        {
          g.DrawImage(m_backgroundImage.Image,
            Rectangle.FromLTRB(0, 0, Width * scaleFactor, Height * scaleFactor),
            m_backOffset.X, m_backOffset.Y, Width, Height,
            GraphicsUnit.Pixel);
          g.DrawImage(m_backgroundImage.Image,
            Rectangle.FromLTRB(0, Height * scaleFactor, Width * scaleFactor, scaleFactor * 2 * Height),
            m_backOffset.X, m_backOffset.Y, Width, Height,
            GraphicsUnit.Pixel);
        }

        CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, 0, Width * scaleFactor, Height * scaleFactor), m_offText, "", m_offStyle, scaleFactor, false);
        CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, Height * scaleFactor, Width * scaleFactor, scaleFactor * 2 * Height), m_text, "", m_onStyle, scaleFactor, false);
      }
    }

    /// <summary>
    /// Adds layers to the given image, or first creates a two-frame image named from the on text
    /// and size. For example, "Filter On" at 60x20 gives "button_filteron_60_20", which becomes
    /// "tabbutton_filteron_60_20" for a multiview tab with no parameter. In the name, '\' becomes
    /// '-', '&amp;' is removed, and '&lt;' and '&gt;' become "prev" and "next".
    /// </summary>
    public override void CopyToRenderedImage(string propertyName, ref CRenderedImage image)
    {
      if (m_offStyle == null || m_onStyle == null)
        return;

      if (image == null)
      {
        int width = Width;
        int height = Height;
        int frames = 2;
        string imageName = "button_" + m_text.ToLower().Replace(" ", "");
        if (m_multiViewControl != null && m_parameter == null)
          imageName = "tab" + imageName;
        imageName = imageName + "_" + width.ToString() + "_" + height.ToString();
        imageName = imageName.Replace('\\', '-');
        imageName = imageName.Replace("&", "");
        imageName = imageName.Replace("<", "prev");
        imageName = imageName.Replace(">", "next");
        image = new CRenderedImage(m_skin, imageName, width, height, frames);
      }

      // Keyframe 0 is the off state and keyframe 1 the on state. Each color is registered as a
      // skin named color called the style name plus a suffix such as "FillColor", so it can be
      // edited by name.
      CImageLayer imageLayer = image.AddLayer("RectangleLayer");
      CImageLayerRectangleKeyframe offKeyframe = imageLayer.AddKeyframe(null, 0) as CImageLayerRectangleKeyframe;
      // When the styleInvisibleFrame bit of the style is set, no stroke brush or line width is
      // given.
      bool offNoOutline = (m_offStyle.Style & (int)eStyleFlags.styleInvisibleFrame) > 0;
      offKeyframe.FillBrush = new CSolidImageBrush(offKeyframe, m_skin.GetNamedColorAddIfMissing(m_offStyle.Name + "FillColor", m_offStyle.BackColor));
      offKeyframe.Left = 0;
      offKeyframe.Top = 0;
      offKeyframe.Right = Width;
      offKeyframe.Bottom = Height;
      offKeyframe.TopLeftRadius = m_offStyle.TopLeftCornerRadius;
      offKeyframe.TopRightRadius = m_offStyle.TopRightCornerRadius;
      offKeyframe.BottomLeftRadius = m_offStyle.BottomLeftCornerRadius;
      offKeyframe.BottomRightRadius = m_offStyle.BottomRightCornerRadius;
      if (!offNoOutline)
      {
        offKeyframe.StrokeBrush = new CSolidImageBrush(offKeyframe, m_skin.GetNamedColorAddIfMissing(m_offStyle.Name + "FrameColor", m_offStyle.FrameColor));
        offKeyframe.LineWidth = m_offStyle.LineWidth;
      }

      CImageLayerRectangleKeyframe onKeyframe = imageLayer.AddKeyframe(null, 1) as CImageLayerRectangleKeyframe;
      bool onNoOutline = (m_onStyle.Style & (int)eStyleFlags.styleInvisibleFrame) > 0;
      onKeyframe.FillBrush = new CSolidImageBrush(offKeyframe, m_skin.GetNamedColorAddIfMissing(m_onStyle.Name + "FillColor", m_onStyle.BackColor));
      onKeyframe.Left = 0;
      onKeyframe.Top = 0;
      onKeyframe.Right = Width;
      onKeyframe.Bottom = Height;
      onKeyframe.TopLeftRadius = m_onStyle.TopLeftCornerRadius;
      onKeyframe.TopRightRadius = m_onStyle.TopRightCornerRadius;
      onKeyframe.BottomLeftRadius = m_onStyle.BottomLeftCornerRadius;
      onKeyframe.BottomRightRadius = m_onStyle.BottomRightCornerRadius;
      if (!onNoOutline)
      {
        onKeyframe.StrokeBrush = new CSolidImageBrush(onKeyframe, m_skin.GetNamedColorAddIfMissing(m_onStyle.Name + "FrameColor", m_onStyle.FrameColor));
        onKeyframe.LineWidth = m_onStyle.LineWidth;
      }
      // A text layer is added only when the on text is non-empty. Without it the image holds only
      // the two rectangles.
      if (m_text != "")
      {
        CImageTextLayer imageTextLayer = image.AddLayer("TextLayer") as CImageTextLayer;
        CImageLayerTextKeyframe offTextKeyframe = imageTextLayer.AddKeyframe(null, 0) as CImageLayerTextKeyframe;
        CImageLayerTextKeyframe onTextKeyframe = imageTextLayer.AddKeyframe(null, 1) as CImageLayerTextKeyframe;
        // The styleDialogShadow bit of each style decides whether that state's text gets a shadow
        // brush.
        bool offHasShadow = (m_offStyle.Style & (int)eStyleFlags.styleDialogShadow) > 0;
        bool onHasShadow = (m_onStyle.Style & (int)eStyleFlags.styleDialogShadow) > 0;

        offTextKeyframe.Left = 0;
        offTextKeyframe.Top = 0;
        offTextKeyframe.Right = Width;
        offTextKeyframe.Bottom = Height;
        offTextKeyframe.Text = m_offText;
        offTextKeyframe.TextAlignment = m_offStyle.HorizontalAlignment;
        offTextKeyframe.TextBrush = new CSolidImageBrush(offTextKeyframe, m_skin.GetNamedColorAddIfMissing(m_offStyle.Name + "TextColor", m_offStyle.ForeColor));
        offTextKeyframe.Font = m_offStyle.Font;
        if (offHasShadow)
          offTextKeyframe.ShadowBrush = new CSolidImageBrush(offTextKeyframe, m_skin.GetNamedColorAddIfMissing(m_offStyle.Name + "ShadowColor", m_offStyle.ShadowColor));

        onTextKeyframe.Left = 0;
        onTextKeyframe.Top = 0;
        onTextKeyframe.Right = Width;
        onTextKeyframe.Bottom = Height;
        onTextKeyframe.Text = m_text;
        onTextKeyframe.TextAlignment = m_offStyle.HorizontalAlignment;
        onTextKeyframe.TextBrush = new CSolidImageBrush(onTextKeyframe, m_skin.GetNamedColorAddIfMissing(m_onStyle.Name + "TextColor", m_onStyle.ForeColor));
        onTextKeyframe.Font = m_onStyle.Font;
        if (onHasShadow)
          onTextKeyframe.ShadowBrush = new CSolidImageBrush(offTextKeyframe, m_skin.GetNamedColorAddIfMissing(m_onStyle.Name + "ShadowColor", m_onStyle.ShadowColor));
      }

    }

    /// <summary>
    /// Does nothing unless the other view is the same concrete type. With pasteProperties set, it
    /// also takes the other button's rendered-image settings and shares its style objects directly.
    /// </summary>
    public override void PasteSize(CView otherView, bool pasteProperties)
    {
      if (this.GetType().Equals(otherView.GetType()))
      {
        m_left = otherView.Left;
        m_top = otherView.Top;
        m_right = otherView.Right;
        m_bottom = otherView.Bottom;

        if (pasteProperties)
        {
          COnOffButton otherViewTyped = otherView as COnOffButton;
          this.m_renderedImageName = otherViewTyped.RenderedImageName;
          this.m_renderToImage = otherViewTyped.RenderToImage;
          this.m_offStyle = otherViewTyped.OffStyle;
          this.m_onStyle = otherViewTyped.OnStyle;
        }
      }
    }

    #region Drawing

    /// <summary>
    /// Draws the control.
    /// </summary>
    public override void Draw(int parentLeft, int parentTop, Graphics g,
      int scaleFactor)
    {
      // Read once so the sizing, frame offset and text choice below all use the same state.
      bool selected = this.Selected;

      // Need to make sure that it is large enough for the widget to fit.
      // If the control is background based, don't bother.
      if (m_backgroundImage == null && m_onStyle != null && m_offStyle != null)
      {
        // Both styles' constraints are applied in turn, on then off.
        if (CSkin.ApplyStyleConstraintsToControls)
        {
          ApplyStyleConstraints(m_onStyle);
          ApplyStyleConstraints(m_offStyle);
        }

        // Auto-sizing runs only when drawing at 1:1 with skin scale 100, and each text in turn may
        // enlarge the view to fit.
        if (m_offText.Length > 0 && scaleFactor == 1 && m_skin.ScaleFactor == 100)
          GUIHelpers.AdjustViewSize(g, this, m_offText, m_offStyle);
        if (m_text.Length > 0 && scaleFactor == 1 && m_skin.ScaleFactor == 100)
          GUIHelpers.AdjustViewSize(g, this, m_text, m_onStyle);
      }

      // Create the clipping rectangle
      int left = parentLeft + m_left;
      int right = left + (m_right - m_left);
      int top = parentTop + m_top;
      int bottom = top + (m_bottom - m_top);
      Rectangle rect = Rectangle.FromLTRB(left, top, right, bottom);

      // While rendering to an image, only the off style is drawn with empty text, and the
      // background and border steps are skipped.
      if (m_skin.IsRendering && m_renderToImage)
      {
        if (m_offStyle != null)
          CStyle.DrawStringUsingStyle(g, rect, "", m_offStyle);
      }
      else
      {
        // Selects the second row of a two-row background: a 30-pixel-high button draws from Y = 30
        // when selected.
        if (selected == true)
          m_backOffset.Y = Height;
        else
          m_backOffset.Y = 0;

        base.Draw(parentLeft, parentTop, g, scaleFactor);

        if (m_backgroundImage == null || m_backgroundImage.Image.Height == Height)
        { // Only draw text if there isn't a background image or if the background image isn't a multiframe image
          int m = m_margin;
          Rectangle textRect = Rectangle.FromLTRB(rect.Left + m, rect.Top + m, rect.Right - m, rect.Bottom - m);
          // When selected but with no on style, this falls through to the off text and off style.
          if (selected == true && m_onStyle != null)
            CStyle.DrawStringUsingStyle(g, textRect, m_text, m_onStyle);
          else if (m_offStyle != null)
            CStyle.DrawStringUsingStyle(g, textRect, m_offText, m_offStyle);
        }

        DrawBorderAroundControl(parentLeft, parentTop, g);
      }
    }

    #endregion
  }
}
