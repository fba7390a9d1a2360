using GUIEditor;
using GUIEditor.ParameterMetadata;
using GUIEditor.PropertyEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;

namespace GUIEditor.GUI
{
  public class CView : ICloneable, IComparable<CView>
  {
    protected int m_bottom = 100;
    protected int m_right = 100;
    /// <summary>
    /// Bit flags combined inside ViewAnchorEnum values.
    /// </summary>
    protected static readonly int kAnchorLeftMask = 1;
    protected static readonly int kAnchorRightMask = 2;
    protected static readonly int kAnchorTopMask = 4;
    protected static readonly int kAnchorBottomMask = 8;
    protected string m_nodeName;
    protected int m_top;
    protected int m_left;
    protected int m_style;
    protected bool m_selected;
    protected bool m_resizing;
    protected bool m_canTakeFocus;
    protected bool m_cloning;
    protected ResizeDirectionEnum m_resizeDirection;
    protected CView m_parent;
    protected string m_tooltipTitle;
    protected string m_tooltipText;
    protected bool m_transparentBackground;
    protected bool m_renderToImage;
    protected int m_zOrder;
    protected System.Drawing.Point m_backOffset;
    protected CSkin m_skin;
    protected CLayout m_layout;
    protected CDialog m_dialog;
    protected CImage m_backgroundImage;
    protected bool m_skipThisControl;
    protected HitTestEnum m_hitTestType;
    protected ViewAnchorEnum m_anchor;
    protected bool m_bScrolling;
    protected bool m_bRendering;
    protected bool m_disabled;
    protected int m_margin;
    protected ViewScaling m_horizontalScaling;
    protected ViewScaling m_verticalScaling;
    protected string m_id = "";
    protected bool m_visible = true;
    protected string m_renderedImageName = "";
    protected string m_objectiveCClassType = "";
    protected string m_variableName = "";
    protected string m_generatedName = "";
    /// <summary>
    /// -1 until StartScroll records a mouse position.
    /// </summary>
    protected int m_scrollInitialX = -1;
    protected int m_scrollInitialY = -1;
    protected int m_scrollCurrentX = -1;
    protected int m_scrollCurrentY = -1;

    [Browsable(false)]
    public bool IsScrolling
    {
      get
      {
        return m_bScrolling;
      }
    }

    [Browsable(false)]
    public HitTestEnum HitTestType
    {
      get
      {
        return m_hitTestType;
      }
    }

    [Browsable(false)]
    public bool SkipThisControl
    {
      get
      {
        return m_skipThisControl;
      }
    }

    [Category("Code Generation")]
    public string VariableName
    {
      get
      {
        return m_variableName;
      }
      set
      {
        m_variableName = value;
      }
    }

    [Category("Code Generation")]
    public string VariableType
    {
      get
      {
        return m_objectiveCClassType;
      }
    }

    [Category("Render")]
    public bool RenderToImage
    {
      get
      {
        return m_renderToImage;
      }
      set
      {
        m_renderToImage = value;
      }
    }

    [Category("Render")]
    public string RenderedImageName
    {
      get
      {
        return m_renderedImageName;
      }
      set
      {
        m_renderedImageName = value;
      }
    }

    [Category("Position")]
    public ViewAnchorEnum Anchor
    {
      get
      {
        return m_anchor;
      }
      set
      {
        m_anchor = value;
      }
    }

    [Category("Position")]
    public ViewScaling HorizontalScaling
    {
      get
      {
        return m_horizontalScaling;
      }
      set
      {
        m_horizontalScaling = value;
      }
    }

    [Category("Position")]
    public ViewScaling VerticalScaling
    {
      get
      {
        return m_verticalScaling;
      }
      set
      {
        m_verticalScaling = value;
      }
    }

    [Category("Common")]
    public int ZOrder
    {
      get
      {
        return m_zOrder;
      }
      // The parent must be a CViewContainer, or the cast yields null and the call throws.
      set
      {
        m_zOrder = value;
        (m_parent as CViewContainer).ChangeViewZOrder(this);
      }
    }

    [Category("Common")]
    public bool Visible
    {
      get
      {
        return m_visible;
      }
      set
      {
        m_visible = value;
      }
    }

    [Category("Common")]
    public bool Disabled
    {
      get
      {
        return m_disabled;
      }
      set
      {
        m_disabled = value;
      }
    }

    [Category("Common")]
    public bool TakesFocus
    {
      get
      {
        return m_canTakeFocus;
      }
      set
      {
        m_canTakeFocus = value;
      }
    }

    [Category("Common")]
    public virtual int Margin
    {
      get
      {
        return m_margin;
      }
      // The frame grows or shrinks by the change on every side, so the inner area stays fixed.
      // Example: margin 0 to 4 with left 10, right 100 gives left 6, right 104. Negative values
      // clamp to 0, and an unchanged value returns early so the frame does not drift.
      set
      {
        if (value < 0)
          value = 0;
        if (value == m_margin)
          return;
        int num = value - m_margin;
        m_margin = value;
        m_left = m_left - num;
        m_right = m_right + num;
        m_top = m_top - num;
        m_bottom = m_bottom + num;
      }
    }

    [Category("Common")]
    public bool TransparentBackground
    {
      get
      {
        return m_transparentBackground;
      }
      set
      {
        m_transparentBackground = value;
      }
    }

    [Category("Common")]
    public string TooltipTitle
    {
      get
      {
        return m_tooltipTitle;
      }
      set
      {
        m_tooltipTitle = value;
      }
    }

    [Category("Common")]
    public string TooltipText
    {
      get
      {
        return m_tooltipText;
      }
      set
      {
        m_tooltipText = value;
      }
    }

    [Browsable(false)]
    public CDialog Dialog
    {
      get
      {
        return m_dialog;
      }
    }

    [Browsable(false)]
    public CView Parent
    {
      get
      {
        return m_parent;
      }
      set
      {
        m_parent = value;
      }
    }

    [Browsable(false)]
    public bool Resizing
    {
      get
      {
        return m_resizing;
      }
      set
      {
        m_resizing = value;
      }
    }

    [Browsable(false)]
    public ResizeDirectionEnum ResizeDirection
    {
      get
      {
        return m_resizeDirection;
      }
    }

    [Browsable(false)]
    public virtual bool Selected
    {
      get
      {
        return m_selected;
      }
      set
      {
        m_selected = value;
      }
    }

    [Category("Common")]
    [Editor(typeof (CControlStylePropertyEditor), typeof (System.Drawing.Design.UITypeEditor))]
    public int Style
    {
      get
      {
        return m_style;
      }
      set
      {
        m_style = value;
      }
    }

    public string Type
    {
      get
      {
        return m_nodeName;
      }
    }

    public override string ToString()
    {
      return m_nodeName;
    }

    public virtual bool isContainer()
    {
      return false;
    }

    public virtual bool IsUsingStyle(CStyle style)
    {
      return false;
    }

    public virtual bool IsUsingColor(CNamedColor color)
    {
      return false;
    }

    public virtual bool isMultiviewContainer()
    {
      return false;
    }

    public virtual CParameterGroup FindParameterGroup()
    {
      if (m_parent == null)
        return (CParameterGroup) null;
      return m_parent.FindParameterGroup();
    }

    [Category("Position")]
    public int Top
    {
      get
      {
        return m_top;
      }
      // The value is scaled by the skin. The height is captured before the top moves. With
      // PreserveHeightWidthSetting the bottom follows to keep the height; otherwise only the top
      // edge moves and the height changes.
      set
      {
        int height = Height;
        m_top = m_skin.Scale(value, true);
        if (!CSkin.PreserveHeightWidthSetting)
          return;
        m_bottom = m_top + height;
      }
    }

    [Category("Position")]
    public int Left
    {
      get
      {
        return m_left;
      }
      // Same rule as Top, applied to left and right.
      set
      {
        int width = Width;
        m_left = m_skin.Scale(value, true);
        if (!CSkin.PreserveHeightWidthSetting)
          return;
        m_right = m_left + width;
      }
    }

    [Browsable(false)]
    public int OffsetLeft
    {
      // Adds the left edges of all ancestors except the topmost one. FrameLeft, by contrast,
      // includes the root.
      get
      {
        int num = m_left;
        for (CView parent = m_parent; parent != null && parent.Parent != null; parent = parent.Parent)
          num += parent.Left;
        return num;
      }
    }

    [Browsable(false)]
    public int OffsetTop
    {
      get
      {
        int num = m_top;
        for (CView parent = m_parent; parent != null && parent.Parent != null; parent = parent.Parent)
          num += parent.Top;
        return num;
      }
    }

    [Category("Position")]
    public int FrameLeft
    {
      get
      {
        if (m_parent == null)
          return m_left;
        return m_parent.FrameLeft + m_left;
      }
    }

    [Category("Position")]
    public int FrameRight
    {
      get
      {
        if (m_parent == null)
          return m_right;
        // Right is in parent coordinates, so the parent's absolute left turns it into an absolute
        // position.
        return m_parent.FrameLeft + m_right;
      }
    }

    [Category("Position")]
    public int FrameTop
    {
      get
      {
        if (m_parent == null)
          return m_top;
        return m_parent.FrameTop + m_top;
      }
    }

    [Category("Position")]
    public int FrameBottom
    {
      get
      {
        if (m_parent == null)
          return m_bottom;
        return m_parent.FrameTop + m_bottom;
      }
    }

    [Category("Position")]
    public virtual int Bottom
    {
      get
      {
        return m_bottom;
      }
      set
      {
        m_bottom = m_skin.Scale(value, true);
      }
    }

    [Category("Position")]
    public virtual int Right
    {
      get
      {
        return m_right;
      }
      set
      {
        m_right = m_skin.Scale(value, true);
      }
    }

    [Category("Position")]
    public virtual int Width
    {
      get
      {
        return m_right - m_left;
      }
      set
      {
        // With no background image, a zero width fills the parent minus an equal inset on both
        // sides. Example: parent width 320, left 10 gives width 300, right 310. This requires a
        // parent.
        if (value == 0 && m_backgroundImage == null)
        {
          int num = m_parent.Width - 2 * m_left;
          m_right = m_left + num;
        }
        else
        {
          m_right = m_left + m_skin.Scale(value, true);
          // The rendered image receives the unscaled value, while the frame uses the scaled one.
          if (m_backgroundImage != null && m_backgroundImage is CRenderedImage)
            (m_backgroundImage as CRenderedImage).Width = value;
        }
      }
    }

    [Category("Position")]
    public virtual int Height
    {
      get
      {
        return m_bottom - m_top;
      }
      set
      {
        m_bottom = m_top + m_skin.Scale(value, true);
        if (m_backgroundImage == null || !(m_backgroundImage is CRenderedImage))
          return;
        (m_backgroundImage as CRenderedImage).Height = value;
      }
    }

    [Category("Common")]
    [Editor(typeof (CImagePropertyEditor), typeof (System.Drawing.Design.UITypeEditor))]
    public virtual CImage BackgroundImage
    {
      get
      {
        return m_backgroundImage;
      }
      set
      {
        if (m_backgroundImage != null)
          m_backgroundImage.RemoveReferencingView(this, "BackgroundImage");
        int num1 = 0;
        int num2 = 0;
        // Computed before the field is replaced because it needs the old image. The half
        // difference keeps the new image centred on the old one. Example: old width 100, new width
        // 120 shifts left by 10.
        if (value != null && m_backgroundImage != null && CSkin.CenterImageWhenChanged)
        {
          num1 = (value.Image.Width - m_backgroundImage.Image.Width) / 2;
          num2 = (value.SingleImageHeight - m_backgroundImage.SingleImageHeight) / 2;
        }
        m_backgroundImage = value;
        if (m_backgroundImage == null)
          return;
        m_backgroundImage.AddReferencingView(this, "BackgroundImage");
        // The frame is resized to the image width and the single-frame height only when
        // ControlSizeSameAsImage is set. Otherwise the centring offsets are discarded.
        if (!CSkin.ControlSizeSameAsImage)
          return;
        m_left -= num1;
        m_top -= num2;
        m_right = m_left + value.Image.Width;
        m_bottom = m_top + value.SingleImageHeight;
      }
    }

    [Browsable(false)]
    public CSkin Skin
    {
      get
      {
        return m_skin;
      }
    }

    [Browsable(false)]
    public CLayout Layout
    {
      get
      {
        return m_layout;
      }
    }

    [Category("Common")]
    public string Id
    {
      get
      {
        return m_id;
      }
      // The old key is removed first so the view is not registered under two ids. This requires a
      // dialog.
      set
      {
        if (m_id != "")
          m_dialog.Controls.Remove(m_id);
        m_id = value;
        if (m_id != "")
          m_dialog.Controls.ContainsKey(m_id);
        m_dialog.Controls[m_id] = this;
      }
    }

    public string GeneratedName
    {
      get
      {
        return m_generatedName;
      }
      set
      {
        m_generatedName = value;
      }
    }

    public CView()
    {
    }

    public CView(
      CSkin skin,
      CLayout layout,
      CDialog dialog,
      string nodeName,
      CView parent)
    {
      // New views take the next z-order after the views the parent already holds.
      CViewContainer cviewContainer = parent as CViewContainer;
      if (cviewContainer != null)
        m_zOrder = cviewContainer.Views.Count;
      m_skin = skin;
      m_layout = layout;
      m_dialog = dialog;
      m_nodeName = nodeName;
      m_left = 0;
      m_top = 0;
      m_right = 150;
      m_bottom = 100;
      m_parent = parent;
    }

    public CView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
    {
      CViewContainer cviewContainer = parent as CViewContainer;
      if (cviewContainer != null)
        m_zOrder = cviewContainer.Views.Count;
      Load(skin, layout, dialog, node, parent);
    }

    /// <summary>
    /// Runs on the finalizer thread at a time the GC chooses. It never lowers the count below zero.
    /// </summary>
    ~CView()
    {
      if (m_backgroundImage == null || m_backgroundImage.NumberOfImages <= 0)
        return;
      --m_backgroundImage.NumberOfImages;
    }

    public CView FindFrame()
    {
      if (m_parent == null)
        return this;
      return m_parent.FindFrame();
    }

    /// <summary>
    /// A missing attribute leaves outputValue unchanged. Non-numeric text throws FormatException.
    /// </summary>
    protected void LoadCoordinate(XmlNode node, string attribute, CSkin skin, ref int outputValue)
    {
      if (node.Attributes[attribute] == null)
        return;
      outputValue = skin.Scale(Convert.ToInt32(node.Attributes[attribute].Value), true);
    }

    protected CStyle LoadStyle(XmlNode node, string attribute, CSkin skin)
    {
      if (node.Attributes[attribute] != null)
        return m_skin.GetStyle(node.Attributes[attribute].Value, false);
      return (CStyle) null;
    }

    protected CNamedFont LoadFont(XmlNode node, string attribute, CSkin skin)
    {
      if (node.Attributes[attribute] != null)
        return m_skin.GetNamedFont(node.Attributes[attribute].Value);
      return (CNamedFont) null;
    }

    protected CImage LoadImage(XmlNode node, string attribute, CSkin skin, string skinImage)
    {
      if (node.Attributes[attribute] != null)
        return m_skin.GetImage(node.Attributes[attribute].Value);
      return skin.GetImage(skinImage);
    }

    protected CImage LoadImage(XmlNode node, string attribute)
    {
      if (node.Attributes[attribute] != null)
        return m_skin.GetImage(node.Attributes[attribute].Value);
      return (CImage) null;
    }

    protected CNamedColor LoadColor(XmlNode node, string attribute)
    {
      if (node.Attributes[attribute] != null)
        return m_skin.GetNamedColor(node.Attributes[attribute].Value);
      return (CNamedColor) null;
    }

    protected CMacroVariable LoadMacroVariable(
      XmlNode node,
      string attribute,
      string defaultName,
      int defaultValue)
    {
      if (node.Attributes[attribute] != null)
        return m_skin.GetMacroVariable(node.Attributes[attribute].Value, defaultName, defaultValue);
      return m_skin.GetMacroVariable(defaultName, defaultValue);
    }

    protected CNamedColor LoadColor(XmlNode node, string attribute, string defaultColorName)
    {
      if (node.Attributes[attribute] != null)
        return m_skin.GetNamedColor(node.Attributes[attribute].Value);
      return m_skin.GetNamedColor(defaultColorName);
    }

    protected CTemplate LoadTemplate(XmlNode node, string attribute)
    {
      if (node.Attributes[attribute] != null)
        return m_layout.GetTemplate(node.Attributes[attribute].Value);
      return (CTemplate) null;
    }

    protected void SaveTemplate(XmlElement node, string attribute, CTemplate template)
    {
      if (template == null)
        return;
      node.SetAttribute(attribute, template.Name);
    }

    protected void SaveColor(XmlElement node, string attribute, CNamedColor color)
    {
      if (color == null)
        return;
      node.SetAttribute(attribute, color.Name);
    }

    protected void SaveMacroVariable(XmlElement node, string attribute, CMacroVariable color)
    {
      if (color == null)
        return;
      node.SetAttribute(attribute, color.Name);
    }

    protected void SaveImage(XmlElement node, string attribute, CImage image)
    {
      if (image == null)
        return;
      node.SetAttribute(attribute, image.Id);
    }

    protected void SaveFont(XmlElement node, string attribute, CNamedFont font)
    {
      if (font == null)
        return;
      node.SetAttribute(attribute, font.Name);
    }

    protected void SaveStyle(XmlElement node, string attribute, CStyle style)
    {
      if (style == null)
        return;
      node.SetAttribute(attribute, style.Name);
    }

    protected void FixSizeFromBackgroundImage()
    {
      if (m_backgroundImage == null || m_renderToImage)
        return;
      // Uses SingleImageHeight rather than the full bitmap height. Rendered views keep their own
      // size.
      Height = m_backgroundImage.SingleImageHeight;
      Width = m_backgroundImage.Image.Width;
    }

    protected virtual void Load(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
    {
      m_skin = skin;
      m_layout = layout;
      m_dialog = dialog;
      m_parent = parent;
      m_nodeName = node.Name;
      // Top and left go through ScaleCoordinate, while right and bottom are rebuilt as origin plus
      // the scaled size. Missing top, left, bottom or right attributes throw, and values outside
      // the Int16 range throw OverflowException.
      m_top = skin.ScaleCoordinate(Convert.ToInt16(node.Attributes["top"].Value), true);
      m_left = skin.ScaleCoordinate(Convert.ToInt16(node.Attributes["left"].Value), true);
      m_bottom = m_top + skin.Scale(Convert.ToInt16(node.Attributes["bottom"].Value) - Convert.ToInt16(node.Attributes["top"].Value), true);
      m_right = m_left + skin.Scale(Convert.ToInt16(node.Attributes["right"].Value) - Convert.ToInt16(node.Attributes["left"].Value), true);
      if (node.Attributes["margin"] != null)
        m_margin = skin.ScaleCoordinate(Convert.ToInt16(node.Attributes["margin"].Value), true);
      if (node.Attributes["disabled"] != null)
        m_disabled = bool.Parse(node.Attributes["disabled"].Value);
      if (node.Attributes["takesFocus"] != null)
        m_canTakeFocus = bool.Parse(node.Attributes["takesFocus"].Value);
      // Enum.TryParse sets the field to the enum default when the text does not parse, and no
      // exception is raised.
      if (node.Attributes["horizontalScaling"] != null)
        Enum.TryParse<ViewScaling>(node.Attributes["horizontalScaling"].Value, out m_horizontalScaling);
      if (node.Attributes["verticalScaling"] != null)
        Enum.TryParse<ViewScaling>(node.Attributes["verticalScaling"].Value, out m_verticalScaling);
      if (node.Attributes["anchor"] != null)
        Enum.TryParse<ViewAnchorEnum>(node.Attributes["anchor"].Value, out m_anchor);
      if (node.Attributes["variableName"] != null)
        m_variableName = node.Attributes["variableName"].Value;
      if (node.Attributes["tooltipTitle"] != null)
        m_tooltipTitle = node.Attributes["tooltipTitle"].Value;
      if (node.Attributes["tooltipText"] != null)
        m_tooltipText = node.Attributes["tooltipText"].Value;
      // Goes through the property so image reference tracking applies. It runs after the
      // coordinates are read, so ControlSizeSameAsImage can replace the loaded size.
      BackgroundImage = LoadImage(node, "backgroundImageId");
      if (node.Attributes["transparentBackground"] != null)
        m_transparentBackground = bool.Parse(node.Attributes["transparentBackground"].Value);
      if (node.Attributes["id"] != null)
        Id = node.Attributes["id"].Value;
      if (node.Attributes["style"] != null)
        m_style = CView.ParseStyle(node.Attributes["style"].Value);
      m_renderToImage = false;
      if (node.Attributes["renderBackground"] != null)
      {
        string s = node.Attributes["renderBackground"].Value;
        m_renderToImage = bool.Parse(s);
      }
      m_renderedImageName = "";
      if (node.Attributes["renderedImageName"] != null)
      {
        string str = node.Attributes["renderedImageName"].Value;
        string[] separator = new string[1] { "_" };
        // Save writes this attribute as "Rendered_<name>_<width>_<height>", so element 1 is the
        // name. Example: "Rendered_button_80_30" gives "button". A name that itself contains '_'
        // keeps only its first part.
        string[] strArray = str.Split(separator, StringSplitOptions.None);
        if (strArray.Length > 1)
          m_renderedImageName = strArray[1];
        // Here the full saved name, prefix and size included, is used as the image id.
        if (m_skin.ConvertRenderedImagesToBackgroundWhenLoading)
        {
          CImage image = m_skin.GetImage(str);
          BackgroundImage = image;
        }
      }
      if (!m_skin.ConvertRenderedImagesToBackgroundWhenLoading)
        return;
      // Runs only in convert mode. A CTextLabel that rendered to an image but has no name is
      // flagged to be skipped, and rendering is switched off for every view.
      m_skipThisControl = m_nodeName == "CTextLabel" && m_renderToImage && m_renderedImageName == "";
      m_renderToImage = false;
    }

    /// <summary>
    /// A fraction of the parent size. Float division means a zero parent size yields infinity or
    /// NaN rather than an exception.
    /// </summary>
    protected float GetCenterXScaled(int parentWidth)
    {
      return Convert.ToSingle(m_left + m_right) / 2f / Convert.ToSingle(parentWidth);
    }

    protected float GetCenterYScaled(int parentHeight)
    {
      return Convert.ToSingle(m_top + m_bottom) / 2f / Convert.ToSingle(parentHeight);
    }

    protected float GetWidthScaled(int parentWidth)
    {
      return (float) (m_right - m_left) / (float) parentWidth;
    }

    protected float GetHeightScaled(int parentHeight)
    {
      return (float) (m_bottom - m_top) / (float) parentHeight;
    }

    /// <summary>
    /// Called after the parent has already been resized: the parent's previous size is rebuilt as
    /// its current size minus the change in each axis. Anchoring runs first. A view anchored only
    /// left moves both edges by leftDiff. One anchored only right moves both edges by rightDiff.
    /// One anchored on both sides stretches. One with no horizontal anchor stays put. The scaling
    /// step that follows overrides anchoring on an axis whose parent size changed.
    /// </summary>
    public virtual void ParentSizeChanged(
      int leftDiff,
      int topDiff,
      int rightDiff,
      int bottomDiff)
    {
      int num1 = rightDiff - leftDiff;
      int num2 = bottomDiff - topDiff;
      int width = m_parent.Width;
      int height = m_parent.Height;
      int parentWidth = width - num1;
      int parentHeight = height - num2;
      // These fractions are taken before the anchor step moves any edge, so scaling starts from
      // the pre-resize layout. Example: old parent width 200, left 50, right 90 gives centre 0.35
      // and width 0.2.
      float centerXscaled = GetCenterXScaled(parentWidth);
      float centerYscaled = GetCenterYScaled(parentHeight);
      float widthScaled = GetWidthScaled(parentWidth);
      float num3 = GetHeightScaled(parentHeight);
      ViewAnchorEnum anchor = m_anchor;
      int num4 = width != parentWidth ? 1 : 0;
      int num5 = height != parentHeight ? 1 : 0;
      int num6 = ((int) anchor & CView.kAnchorLeftMask) > 0 ? 1 : 0;
      int num7 = ((int) anchor & CView.kAnchorRightMask) > 0 ? 1 : 0;
      int num8 = ((int) anchor & CView.kAnchorTopMask) > 0 ? 1 : 0;
      int num9 = ((int) anchor & CView.kAnchorBottomMask) > 0 ? 1 : 0;
      if (num6 != 0)
      {
        int num10 = m_left + leftDiff;
        m_left = num10;
        if (num7 == 0)
        {
          int num11 = m_right + leftDiff;
          m_right = num11;
        }
      }
      if (num7 != 0)
      {
        int num10 = m_right + rightDiff;
        m_right = num10;
        if (num6 == 0)
        {
          int num11 = m_left + rightDiff;
          m_left = num11;
        }
      }
      if (num8 != 0)
      {
        int num10 = m_top + topDiff;
        m_top = num10;
        if (num9 == 0)
        {
          int num11 = m_bottom + topDiff;
          m_bottom = num11;
        }
      }
      if (num9 != 0)
      {
        int num10 = m_bottom + bottomDiff;
        m_bottom = num10;
        if (num8 == 0)
        {
          int num11 = m_top + bottomDiff;
          m_top = num11;
        }
      }
      // ScaleCenter keeps the pixel size and the relative centre. With the example and a new width
      // of 300: size 40, left = 300 * 0.35 - 20 = 85, right 125.
      if (m_horizontalScaling == ViewScaling.ScaleCenter & num4 != 0)
      {
        int num10 = m_right - m_left;
        float num11 = Convert.ToSingle(width) * centerXscaled - (float) num10 / 2f;
        m_left = (int) num11;
        int num12 = m_left + num10;
        m_right = num12;
      }
      else if (m_horizontalScaling == ViewScaling.ScaleSize & num4 != 0)
      {
        float num10 = Convert.ToSingle(width) * widthScaled;
        float num11 = Convert.ToSingle(width) * centerXscaled - num10 / 2f;
        m_left = (int) num11;
        m_right = (int) (num11 + num10);
      }
      if (m_verticalScaling == ViewScaling.ScaleCenter & num5 != 0)
      {
        int num10 = m_bottom - m_top;
        float num11 = Convert.ToSingle(height) * centerYscaled - (float) num10 / 2f;
        m_top = (int) num11;
        int num12 = m_top + num10;
        m_bottom = num12;
      }
      if (m_verticalScaling != ViewScaling.ScaleSize || num5 == 0)
        return;
      float num13 = Convert.ToSingle(height) * num3;
      float num14 = Convert.ToSingle(height) * centerYscaled - num13 / 2f;
      m_top = (int) num14;
      m_bottom = (int) (num14 + num13);
    }

    public virtual void ConvertRenderedImageToStatic()
    {
      if (!m_renderToImage)
        return;
      if (m_renderedImageName != "")
      {
        // Looks up the id without the "Rendered_" prefix. Example: "Rendered_button_80_30" becomes
        // "button_80_30".
        string imageId = GetRenderedImageName().Replace("Rendered_", "");
        BackgroundImage = m_skin.GetImage(imageId);
      }
      m_renderToImage = false;
    }

    public virtual string[] GetObjectiveCTagsArray()
    {
      return (string[]) null;
    }

    public virtual string GetObjectiveCTagsArrayVariableName()
    {
      return "";
    }

    public virtual void GetObjectiveCMemberVariables(StringBuilder builder)
    {
      if (!(m_variableName != "") || !(m_objectiveCClassType != ""))
        return;
      builder.AppendLine("\t" + m_objectiveCClassType + "* " + m_variableName + ";");
    }

    protected static string GetObjectiveCString(string text)
    {
      return "@\"" + text + "\"";
    }

    /// <summary>
    /// Example: ["a","b"] gives @[@"a",@"b"], and an empty list gives @[].
    /// </summary>
    protected static string GetObjectiveCStringArray(List<string> text)
    {
      string str = "@[";
      int num = 0;
      foreach (string text1 in text)
      {
        if (num > 0)
          str += ",";
        string str1 = str + "@\"" + text1 + "\"";
        num++;
        str = str1;
      }
      return str + "]";
    }

    protected static string GetObjectiveCColorCode(CNamedColor color)
    {
      if (color == null)
        return "nil";
      return "[_controller getColorWithName:@\"" + color.Name + "\"]";
    }

    protected static string GetObjectiveCImageCode(CImage image)
    {
      if (image == null)
        return "nil";
      return "[_controller getImageWithName:@\"" + image.Id + "\"]";
    }

    protected static string GetObjectiveCStyleCode(CStyle style)
    {
      if (style == null)
        return "nil";
      return "[_controller getStyleWithName:@\"" + style.Name + "\"]";
    }

    /// <summary>
    /// Example: "CGRectMake(10,20,100,40) BackgroundImage:nil", using the stored, already-scaled
    /// coordinates.
    /// </summary>
    protected virtual string GetObjectiveCInitParameters()
    {
      return "CGRectMake(" + Left.ToString() + "," + Top.ToString() + "," + Width.ToString() + "," + Height.ToString() + ") BackgroundImage:" + CView.GetObjectiveCImageCode(m_backgroundImage);
    }

    public virtual string GetObjectiveCGenerationCode(ref int variableIndex)
    {
      if (m_objectiveCClassType == "")
        return "";
      return "[[" + m_objectiveCClassType + " alloc] initWithFrame:" + GetObjectiveCInitParameters() + "]";
    }

    /// <summary>
    /// Example: "Rendered_button_80_30".
    /// </summary>
    protected virtual string GetRenderedImageName()
    {
      return "Rendered_" + m_renderedImageName + "_" + Width.ToString() + "_" + Height.ToString();
    }

    protected virtual int GetNumberOfRenderedImages()
    {
      return 1;
    }

    protected virtual void RenderImageFile(Graphics g, int scaleFactor)
    {
    }

    /// <summary>
    /// Works on the inner rectangle, meaning the frame minus the margin. The margin is first raised
    /// to the style minimum. An inner width below the minimum is widened about its old centre, and
    /// the margin is then added back outside. Example: left 10, right 50, margin 0, MinimumWidth
    /// 60, MinimumMargin 2 gives left -2, right 62. An odd shortfall puts the extra pixel on the
    /// right or bottom.
    /// </summary>
    public virtual void ApplyStyleConstraints(CStyle style)
    {
      int left = m_left + m_margin;
      int num1 = m_right - m_margin;
      int num2 = num1 - left;
      int top = m_top + m_margin;
      int num3 = m_bottom - m_margin;
      int heightDiff = num3 - top;
      int currentMargin = style.MinimumMargin > 0 && m_margin < style.MinimumMargin ? style.MinimumMargin : m_margin;
      bool flag1 = false;
      bool flag2 = false;
      if (style.MinimumWidth > 0 && num2 < style.MinimumWidth)
      {
        int num4 = (style.MinimumWidth - num2) / 2;
        left = left - num4 - currentMargin;
        num1 = left + style.MinimumWidth + 2 * currentMargin;
        flag1 = true;
      }
      if (style.MinimumHeight > 0 && heightDiff < style.MinimumHeight)
      {
        int num4 = (style.MinimumHeight - heightDiff) / 2;
        top = top - num4 - currentMargin;
        num3 = top + style.MinimumHeight + 2 * currentMargin;
        flag2 = true;
      }
      // Axes that were not widened still need the possibly larger margin applied outside.
      if (!flag1)
      {
        left -= currentMargin;
        num1 += currentMargin;
      }
      if (!flag2)
      {
        top -= currentMargin;
        num3 += currentMargin;
      }
      m_left = left;
      m_right = num1;
      m_top = top;
      m_bottom = num3;
      m_margin = currentMargin;
    }

    public virtual void UpdatePosition(Rectangle viewRect)
    {
      UpdatePosition(viewRect, m_margin);
    }

    public virtual void UpdatePosition(Rectangle viewRect, int margin)
    {
      m_left = viewRect.Left;
      m_right = viewRect.Right;
      m_top = viewRect.Top;
      m_bottom = viewRect.Bottom;
      m_margin = margin;
    }

    /// <summary>
    /// Only views of the same runtime type are affected. The image is assigned to the field
    /// directly, so AddReferencingView is not called and the size is not taken from the image.
    /// </summary>
    public virtual void PasteSize(CView otherView, bool pasteProperties)
    {
      if (!GetType().Equals(otherView.GetType()))
        return;
      m_left = otherView.Left;
      m_top = otherView.Top;
      m_right = otherView.Right;
      m_bottom = otherView.Bottom;
      if (!pasteProperties)
        return;
      m_renderedImageName = otherView.RenderedImageName;
      m_renderToImage = otherView.RenderToImage;
      m_backgroundImage = otherView.BackgroundImage;
    }

    /// <summary>
    /// Only views sharing a rendered image name are synced, because they produce the same file.
    /// </summary>
    public virtual void SyncSize(CView syncView)
    {
      if (!m_renderToImage || !(m_renderedImageName == syncView.RenderedImageName))
        return;
      Width = syncView.Width;
      Height = syncView.Height;
    }

    public virtual XmlElement Save(XmlElement parentElement)
    {
      XmlElement element = parentElement.OwnerDocument.CreateElement(m_nodeName);
      parentElement.AppendChild((XmlNode) element);
      element.SetAttribute("top", m_top.ToString());
      element.SetAttribute("left", m_left.ToString());
      element.SetAttribute("bottom", m_bottom.ToString());
      element.SetAttribute("right", m_right.ToString());
      element.SetAttribute("anchor", m_anchor.ToString());
      if (m_disabled)
        element.SetAttribute("disabled", m_disabled.ToString());
      if (m_canTakeFocus)
        element.SetAttribute("takesFocus", m_canTakeFocus.ToString());
      if (m_margin > 0)
        element.SetAttribute("margin", m_margin.ToString());
      if (m_horizontalScaling != ViewScaling.NoScaling)
        element.SetAttribute("horizontalScaling", m_horizontalScaling.ToString());
      if (m_verticalScaling != ViewScaling.NoScaling)
        element.SetAttribute("verticalScaling", m_verticalScaling.ToString());
      if (m_tooltipTitle != null && m_tooltipTitle.Length > 0)
        element.SetAttribute("tooltipTitle", m_tooltipTitle);
      if (m_tooltipText != null && m_tooltipText.Length > 0)
        element.SetAttribute("tooltipText", m_tooltipText);
      element.SetAttribute("tooltipTitle", m_tooltipTitle);
      element.SetAttribute("transparentBackground", m_transparentBackground.ToString());
      SaveImage(element, "backgroundImageId", m_backgroundImage);
      if (m_id != "")
        element.SetAttribute("id", m_id);
      if (m_variableName != "")
        element.SetAttribute("variableName", m_variableName);
      if (m_style > 0)
        element.SetAttribute("style", m_style.ToString());
      element.SetAttribute("renderBackground", m_renderToImage.ToString());
      // Width and height are part of the file name, so resizing produces a new file. An existing
      // file with the same name is reused and not redrawn.
      if (m_renderToImage && m_renderedImageName != "")
      {
        int renderedImages = GetNumberOfRenderedImages();
        string renderedImageName = GetRenderedImageName();
        string path1 = m_skin.Path + "\\" + renderedImageName + ".png";
        string path2 = m_skin.Path + "\\" + renderedImageName + "@2x.png";
        element.SetAttribute("renderedImageName", renderedImageName);
        if (!File.Exists(path1))
        {
          // The bitmap height holds GetNumberOfRenderedImages frames stacked vertically. A zero
          // width or height makes the Bitmap constructor throw ArgumentException.
          using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Width, Height * renderedImages, PixelFormat.Format32bppPArgb))
          {
            using (Graphics graphics = Graphics.FromImage((Image) bitmap))
            {
              graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
              graphics.SmoothingMode = SmoothingMode.AntiAlias;
              // SourceCopy makes the transparent clear overwrite the pixels. SourceOver is then
              // restored so that drawing blends.
              graphics.CompositingMode = CompositingMode.SourceCopy;
              graphics.CompositingQuality = CompositingQuality.Default;
              graphics.Clear(System.Drawing.Color.Transparent);
              graphics.CompositingMode = CompositingMode.SourceOver;
              graphics.CompositingQuality = CompositingQuality.HighQuality;
              RenderImageFile(graphics, 1);
              using (FileStream stream = new FileStream(path1, FileMode.Create))
                bitmap.Save((Stream) stream, ImageFormat.Png);
            }
          }
        }
        // The double-size file is written only when the skin scale factor is at most 120.
        if (!File.Exists(path2) && Skin.ScaleFactor <= 120)
        {
          using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Width * 2, Height * 2 * renderedImages, PixelFormat.Format32bppPArgb))
          {
            using (Graphics graphics = Graphics.FromImage((Image) bitmap))
            {
              graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
              graphics.SmoothingMode = SmoothingMode.AntiAlias;
              graphics.CompositingMode = CompositingMode.SourceCopy;
              graphics.CompositingQuality = CompositingQuality.Default;
              graphics.Clear(System.Drawing.Color.Transparent);
              graphics.CompositingMode = CompositingMode.SourceOver;
              graphics.CompositingQuality = CompositingQuality.HighQuality;
              RenderImageFile(graphics, 2);
              using (FileStream stream = new FileStream(path2, FileMode.Create))
                bitmap.Save((Stream) stream, ImageFormat.Png);
            }
          }
        }
      }
      return element;
    }

    public virtual void OnViewMoved()
    {
    }

    /// <summary>
    /// Each value is rounded down to a multiple of quantize after adding 1. Example with 4: left 7
    /// gives 8, and left 6 gives 4. A quantize of 0 throws DivideByZeroException. Width and Height
    /// go through their setters, so a size that rounds to 0 triggers the fill-parent rule when
    /// there is no background image.
    /// </summary>
    public virtual void QuantizeCoordinates(int quantize)
    {
      int width = Width;
      int height = Height;
      m_left = (m_left + 1) / quantize * quantize;
      m_top = (m_top + 1) / quantize * quantize;
      Width = (width + 1) / quantize * quantize;
      Height = (height + 1) / quantize * quantize;
    }

    public virtual void StartScroll(int mouseX, int mouseY)
    {
      m_scrollInitialX = m_scrollCurrentX = mouseX;
      m_scrollInitialY = m_scrollCurrentY = mouseY;
      m_bScrolling = true;
    }

    public virtual void ContinueScroll(int mouseX, int mouseY)
    {
      m_scrollCurrentX = mouseX;
      m_scrollCurrentY = mouseY;
    }

    public virtual void EndScroll()
    {
      m_bScrolling = false;
    }

    public virtual CView HitTest(int mouseX, int mouseY)
    {
      // Bounds are inclusive on all four edges and the coordinates are in the parent's space.
      if (m_left <= mouseX && m_right >= mouseX && (m_top <= mouseY && m_bottom >= mouseY))
      {
        // A point within one pixel of an edge marks that edge for resizing; a corner marks two.
        // Where both opposite edges are that near, the top or left one is taken.
        m_resizeDirection = (ResizeDirectionEnum)((Math.Abs(m_top - mouseY) <= 1 ? (int)ResizeDirectionEnum.ResizeUp :
          Math.Abs(m_bottom - mouseY) <= 1 ? (int)ResizeDirectionEnum.ResizeDown : 0) |
          (Math.Abs(m_left - mouseX) <= 1 ? (int)ResizeDirectionEnum.ResizeLeft :
          Math.Abs(m_right - mouseX) <= 1 ? (int)ResizeDirectionEnum.ResizeRight : 0));
        return this;
      }
      m_resizeDirection = ResizeDirectionEnum.ResizeNone;
      return (CView) null;
    }

    public virtual void DrawBackground(
      int parentLeft,
      int parentTop,
      IntPtr hDC,
      IntPtr hCompatibleDC)
    {
      if (m_backgroundImage == null)
        return;
      int nXSrc1 = parentLeft + m_left;
      int nWidth = m_right - m_left;
      int num1 = nWidth;
      int nYSrc1 = parentTop + m_top;
      int num2 = m_bottom - m_top;
      int x = m_backOffset.X;
      int y = m_backOffset.Y;
      // The previously selected object is kept so it can be selected back into the DC afterwards.
      IntPtr num3 = CWin32Helpers.SelectObject(hCompatibleDC, m_backgroundImage.HBitmap);
      if (!m_backgroundImage.Transparent)
      {
        CWin32Helpers.BitBlt(hDC, nXSrc1, nYSrc1, nWidth, num2, hCompatibleDC, x, y, CWin32Helpers.TernaryRasterOperations.SRCCOPY);
      }
      else
      {
        // AlphaFormat 1 means per-pixel source alpha, which GDI expects to be premultiplied. A
        // constant alpha of 255 leaves it unchanged.
        BLENDFUNCTION blendFunction = new BLENDFUNCTION();
        blendFunction.BlendFlags = (byte) 0;
        blendFunction.SourceConstantAlpha = byte.MaxValue;
        blendFunction.AlphaFormat = (byte) 1;
        blendFunction.BlendOp = (byte) 0;
        CWin32Helpers.AlphaBlend(hDC, nXSrc1, nYSrc1, nWidth, num2, hCompatibleDC, x, y, num1, num2, blendFunction);
      }
      CWin32Helpers.SelectObject(hCompatibleDC, num3);
    }

    public virtual void Invalidate()
    {
    }

    public virtual void ClearRenderedFlag()
    {
      RenderToImage = false;
      RenderedImageName = "";
    }

    public virtual void SetRenderedFlag()
    {
      RenderToImage = true;
    }

    public virtual void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
    {
      // The destination is multiplied by scaleFactor while the source size is not, so the image is
      // stretched. Example: scale 2 draws a 40x20 region into 80x40.
      if (m_backgroundImage != null)
        g.DrawImage(m_backgroundImage.Image, System.Drawing.Rectangle.FromLTRB((parentLeft + m_left) * scaleFactor, (parentTop + m_top) * scaleFactor, (parentLeft + m_right) * scaleFactor, (parentTop + m_bottom) * scaleFactor), m_backOffset.X, m_backOffset.Y, m_right - m_left, m_bottom - m_top, GraphicsUnit.Pixel);
      if (!m_skin.DrawBorderAroundControls)
        return;
      DrawBorderAroundControl(parentLeft, parentTop, g);
    }

    /// <summary>
    /// Only views without a background image get one rendered.
    /// </summary>
    public virtual void CopyToRenderedImage(bool recursive)
    {
      if (m_backgroundImage != null)
        return;
      CRenderedImage image = (CRenderedImage) null;
      CopyToRenderedImage("BackgroundImage", ref image);
      if (image == null)
        return;
      image.RenderImage();
      m_skin.AddImage((CImage) image);
      BackgroundImage = (CImage) image;
    }

    public virtual void CopyToRenderedImage(string propertyName, ref CRenderedImage image)
    {
    }

    protected virtual void DrawBorderAroundControl(int parentLeft, int parentTop, Graphics g)
    {
      if (!m_skin.DrawBorderAroundControls || m_skin.IsRendering)
        return;
      Pen pen;
      if (!m_resizing)
      {
        pen = new Pen((Brush) new SolidBrush(System.Drawing.Color.FromArgb(64, 127, 127, 127)));
        pen.DashStyle = DashStyle.Dot;
      }
      else
      {
        pen = new Pen((Brush) new SolidBrush(System.Drawing.Color.FromArgb((int) byte.MaxValue, 127, 127, 127)));
        pen.Width = 3f;
      }
      // The outline sits one pixel outside the frame. The fifth point repeats the first, so that
      // corner's handle is drawn twice.
      Rectangle rect = System.Drawing.Rectangle.FromLTRB(parentLeft + m_left - 1, parentTop + m_top - 1, parentLeft + m_right + 1, parentTop + m_bottom + 1);
      g.DrawRectangle(pen, rect);
      System.Drawing.Point[] pointArray = new System.Drawing.Point[5]{ new System.Drawing.Point(parentLeft + m_left, parentTop + m_top), new System.Drawing.Point(parentLeft + m_right, parentTop + m_top), new System.Drawing.Point(parentLeft + m_right, parentTop + m_bottom), new System.Drawing.Point(parentLeft + m_left, parentTop + m_bottom), new System.Drawing.Point(parentLeft + m_left, parentTop + m_top) };
      if (!m_selected || m_resizing)
        return;
      for (int index = 0; index < pointArray.Length; ++index)
      {
        g.FillRectangle(Brushes.White, System.Drawing.Rectangle.FromLTRB(pointArray[index].X - 2, pointArray[index].Y - 2, pointArray[index].X + 2, pointArray[index].Y + 2));
        g.DrawRectangle(Pens.Black, System.Drawing.Rectangle.FromLTRB(pointArray[index].X - 2, pointArray[index].Y - 2, pointArray[index].X + 2, pointArray[index].Y + 2));
      }
    }

    /// <summary>
    /// A plain number is taken as the bit mask itself. Otherwise the text is '+'-separated names,
    /// matched without regard to case. Each match adds 1 &lt;&lt; its index in m_styleNames.
    /// Example: "Vertical+Popup" gives 2 + 512 = 514. Unknown names and names with surrounding
    /// spaces add nothing. A repeated name adds its bit twice, so "Left+Left" gives 16, which is
    /// the bit of "Right".
    /// </summary>
    public static int ParseStyle(string styleName)
    {
      int num1 = 0;
      if (int.TryParse(styleName, out num1))
        return num1;
      string[] separator = new string[1] { "+" };
      string[] strArray = styleName.ToUpper().Split(separator, StringSplitOptions.None);
      for (int index1 = 0; index1 < strArray.Length; ++index1)
      {
        for (int index2 = 0; index2 < CView.m_styleNames.Length; ++index2)
        {
          if (strArray[index1].Equals(CView.m_styleNames[index2].ToUpper()))
            num1 += 1 << index2;
        }
      }
      return num1;
    }

    /// <summary>
    /// Inverse of ParseStyle for bits 0 to 14 only. Example: 514 gives "Vertical+Popup", and 0
    /// gives an empty string.
    /// </summary>
    public static string StyleToString(int style)
    {
      StringBuilder stringBuilder = new StringBuilder();
      bool flag = true;
      for (int index = 0; index < CView.m_styleNames.Length; ++index)
      {
        int num = 1 << index;
        if ((style & num) > 0)
        {
          if (!flag)
            stringBuilder.Append("+");
          flag = false;
          stringBuilder.Append(CView.m_styleNames[index]);
        }
      }
      return stringBuilder.ToString();
    }

    public static void DrawRoundRectangle(Graphics g, Rectangle rect, Brush backBrush, int radius)
    {
      g.FillEllipse(backBrush, System.Drawing.Rectangle.FromLTRB(rect.Left, rect.Top, rect.Left + radius * 2, rect.Top + radius * 2));
      g.FillEllipse(backBrush, System.Drawing.Rectangle.FromLTRB(rect.Right - radius * 2, rect.Top, rect.Right, rect.Top + radius * 2));
      g.FillEllipse(backBrush, System.Drawing.Rectangle.FromLTRB(rect.Left, rect.Bottom - radius * 2, rect.Left + radius * 2, rect.Bottom));
      g.FillEllipse(backBrush, System.Drawing.Rectangle.FromLTRB(rect.Right - radius * 2, rect.Bottom - radius * 2, rect.Right, rect.Bottom));
      g.FillRectangle(backBrush, System.Drawing.Rectangle.FromLTRB(rect.Left + radius, rect.Top, rect.Right - radius, rect.Bottom));
      g.FillRectangle(backBrush, System.Drawing.Rectangle.FromLTRB(rect.Left, rect.Top + radius, rect.Left + radius, rect.Bottom - radius));
      g.FillRectangle(backBrush, System.Drawing.Rectangle.FromLTRB(rect.Right - radius, rect.Top + radius, rect.Right, rect.Bottom - radius));
    }

    public object Clone()
    {
      return (object) this.CreateClone();
    }

    /// <summary>
    /// Missing source or destination entries on the shared CSkin.PasteProperties are filled in with
    /// this view's skin and dialog, and they stay set for later clones. The copy is created without
    /// a parent. Setting its Id registers it in the destination dialog.
    /// </summary>
    protected virtual CView CreateClone()
    {
      PasteProperties pasteProperties = CSkin.PasteProperties;
      if (m_dialog == null)
        m_dialog = m_layout.Dialogs[0];
      if (pasteProperties.SourceSkin == null)
        pasteProperties.SourceSkin = m_skin;
      if (pasteProperties.SourceDialog == null)
        pasteProperties.SourceDialog = m_dialog;
      if (pasteProperties.DestinationSkin == null)
        pasteProperties.DestinationSkin = m_skin;
      if (pasteProperties.DestinationDialog == null)
        pasteProperties.DestinationDialog = m_dialog;
      CView cview = pasteProperties.DestinationDialog.CreateView(m_nodeName, (CView) null);
      cview.m_left = pasteProperties.Scale(m_left);
      cview.m_right = pasteProperties.Scale(m_right);
      cview.m_top = pasteProperties.Scale(m_top);
      cview.m_bottom = pasteProperties.Scale(m_bottom);
      cview.m_margin = pasteProperties.Scale(m_margin);
      cview.BackgroundImage = CSkin.PasteProperties.DestinationSkin.GetImage(m_backgroundImage);
      cview.RenderToImage = RenderToImage;
      cview.RenderedImageName = RenderedImageName;
      cview.TransparentBackground = TransparentBackground;
      cview.VariableName = VariableName;
      cview.Anchor = m_anchor;
      cview.HorizontalScaling = m_horizontalScaling;
      cview.VerticalScaling = m_verticalScaling;
      string id = Id;
      // A plain substring replace, applied only when both strings are non-empty.
      if (CSkin.PasteProperties.ViewIdsToReplace != "" && CSkin.PasteProperties.ViewIdsToBeReplaced != "")
        id = id.Replace(CSkin.PasteProperties.ViewIdsToBeReplaced, CSkin.PasteProperties.ViewIdsToReplace);
      cview.Id = id;
      return cview;
    }

    /// <summary>
    /// Orders by ZOrder for sorting. A null argument throws.
    /// </summary>
    public int CompareTo(CView obj)
    {
      if (ZOrder > obj.ZOrder)
        return 1;
      if (ZOrder < obj.ZOrder)
        return -1;
      return 0;
    }

    public virtual void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
    {
    }

    public virtual void ReplaceNamedColor(CNamedColor oldColor, CNamedColor newColor)
    {
      // Only properties declared exactly as CNamedColor are matched, and the comparison is by
      // reference.
      Type type1 = GetType();
      Type type2 = typeof (CNamedColor);
      PropertyInfo[] properties = type1.GetProperties();
      int index = 0;
      while (index < properties.Length)
      {
        PropertyInfo propertyInfo = properties[index];
        if (propertyInfo.PropertyType == type2 && object.ReferenceEquals(propertyInfo.GetValue((object) this, (object[]) null), (object) oldColor))
          propertyInfo.SetValue((object) this, (object) newColor, (object[]) null);
        ++index;
      }
    }

    public virtual void ReplaceStyle(CStyle oldStyle, CStyle newStyle)
    {
      Type type1 = GetType();
      Type type2 = typeof (CStyle);
      PropertyInfo[] properties = type1.GetProperties();
      int index = 0;
      while (index < properties.Length)
      {
        PropertyInfo propertyInfo = properties[index];
        if (propertyInfo.PropertyType == type2 && object.ReferenceEquals(propertyInfo.GetValue((object) this, (object[]) null), (object) oldStyle))
          propertyInfo.SetValue((object) this, (object) newStyle, (object[]) null);
        ++index;
      }
    }

    /// <summary>
    /// The position of each name is its bit number. Save writes the style as an integer, so
    /// reordering or inserting names changes the meaning of saved files.
    /// </summary>
    static readonly string[] m_styleNames = new string[15]
    {
      "Horizontal",
      "Vertical",
      "ShadowText",
      "Left",
      "Right",
      "Top",
      "Bottom",
      "3DIn",
      "3DOut",
      "Popup",
      "Checked",
      "NoText",
      "NoDraw",
      "DoubleClick",
      "NoFrame"
    };
  }
}
