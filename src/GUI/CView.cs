/*
 * Models one editable control in a dialog layout as a rectangle in parent-relative coordinates
 * plus shared settings, and carries it between XML, screen drawing, PNG files and generated
 * Objective-C. Load reads edges and attributes from an element and resolves image, color, style
 * and font names through the skin and layout; Save writes the same names back and, for views
 * marked to render to an image, draws 1x and 2x PNG files beside the skin. Values set through the
 * position properties pass through the skin's Scale, while ParentSizeChanged,
 * ApplyStyleConstraints, UpdatePosition and PasteSize write the edge fields directly. HitTest
 * records which edges a point touches so a later resize knows its direction. Cloning reads the
 * static CSkin.PasteProperties to pick source and destination skin and dialog and to scale
 * coordinates.
 */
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
  /// <summary>
  /// Views compare by ZOrder alone, so sorting a list of siblings orders them by ascending ZOrder.
  /// </summary>
  public class CView : ICloneable, IComparable<CView>
  {
    /// <summary>
    /// Right and bottom are edge coordinates in the parent's space, not sizes; Width and Height are
    /// always derived by subtraction.
    /// </summary>
    protected int m_bottom = 100;
    protected int m_right = 100;
    /// <summary>
    /// Bit masks tested against the ViewAnchorEnum value in ParentSizeChanged; any combination is
    /// possible, and setting both left and right (or top and bottom) makes the view stretch with
    /// the parent.
    /// </summary>
    protected static readonly int kAnchorLeftMask = 1;
    protected static readonly int kAnchorRightMask = 2;
    protected static readonly int kAnchorTopMask = 4;
    protected static readonly int kAnchorBottomMask = 8;
    /// <summary>
    /// XML element name of the view; it is the Type, the ToString text, the element name Save
    /// creates and the name CreateClone asks the destination dialog to build.
    /// </summary>
    protected string m_nodeName;
    protected int m_top;
    protected int m_left;
    protected int m_style;
    protected bool m_selected;
    protected bool m_resizing;
    protected bool m_canTakeFocus;
    protected bool m_cloning;
    /// <summary>
    /// Written by HitTest on every call and read back through ResizeDirection.
    /// </summary>
    protected ResizeDirectionEnum m_resizeDirection;
    protected CView m_parent;
    protected string m_tooltipTitle;
    protected string m_tooltipText;
    protected bool m_transparentBackground;
    protected bool m_renderToImage;
    protected int m_zOrder;
    /// <summary>
    /// Pixel offset inside the background bitmap from which Draw and DrawBackground start copying.
    /// </summary>
    protected System.Drawing.Point m_backOffset;
    protected CSkin m_skin;
    protected CLayout m_layout;
    protected CDialog m_dialog;
    protected CImage m_backgroundImage;
    /// <summary>
    /// Set only by Load when rendered images are converted to backgrounds, for a CTextLabel that
    /// asked to render but gave no rendered name.
    /// </summary>
    protected bool m_skipThisControl;
    protected HitTestEnum m_hitTestType;
    protected ViewAnchorEnum m_anchor;
    protected bool m_bScrolling;
    protected bool m_bRendering;
    protected bool m_disabled;
    /// <summary>
    /// The stored edges already include the margin; see the Margin setter for how a change moves
    /// them.
    /// </summary>
    protected int m_margin;
    protected ViewScaling m_horizontalScaling;
    protected ViewScaling m_verticalScaling;
    /// <summary>
    /// Empty means the view is not keyed in the dialog's Controls map; the Id setter relies on
    /// this.
    /// </summary>
    protected string m_id = "";
    protected bool m_visible = true;
    protected string m_renderedImageName = "";
    protected string m_objectiveCClassType = "";
    protected string m_variableName = "";
    protected string m_generatedName = "";
    /// <summary>
    /// Stay at -1 until StartScroll first records a mouse position.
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
      // The parent must be a CViewContainer, which is then asked to reposition this view among its
      // siblings.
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
      // Negative values are clamped to zero and an unchanged value returns early, so the edges
      // move only on a real change.
      set
      {
        if (value < 0)
          value = 0;
        if (value == m_margin)
          return;
        // The rectangle grows outward on every side by the change, keeping the inner content area
        // in place. Example: margin 2 to 5 gives change 3, so left 10 becomes 7, right 50 becomes
        // 53, and width grows by 6.
        int change = value - m_margin;
        m_margin = value;
        m_left = m_left - change;
        m_right = m_right + change;
        m_top = m_top - change;
        m_bottom = m_bottom + change;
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

    /// <summary>
    /// The base version just asks the parent, so the nearest ancestor whose override returns a
    /// group supplies it; a view with no parent gets null.
    /// </summary>
    public virtual CParameterGroup FindParameterGroup()
    {
      if (m_parent == null)
        return null;
      return m_parent.FindParameterGroup();
    }

    [Category("Position")]
    public int Top
    {
      get
      {
        return m_top;
      }
      // Height is read before top moves. If PreserveHeightWidthSetting is on, bottom follows to
      // keep it; otherwise only top moves. Example at scale 1: top 10, bottom 40, set Top 20 gives
      // bottom 50 when preserving, or keeps bottom 40 and shrinks height to 20.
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
      // Same rule as Top: width is captured first and right follows only when
      // PreserveHeightWidthSetting is on.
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
      // The loop stops before the root, so the top-level frame's own position is left out.
      // Example: left 5 inside a container at 20 inside a frame at 100 gives 25.
      get
      {
        int offset = m_left;
        for (CView parent = m_parent; parent != null && parent.Parent != null; parent = parent.Parent)
          offset += parent.Left;
        return offset;
      }
    }

    [Browsable(false)]
    public int OffsetTop
    {
      // Like OffsetLeft, the root's own top is excluded.
      get
      {
        int offset = m_top;
        for (CView parent = m_parent; parent != null && parent.Parent != null; parent = parent.Parent)
          offset += parent.Top;
        return offset;
      }
    }

    [Category("Position")]
    public int FrameLeft
    {
      // Unlike OffsetLeft this includes every ancestor, the root too; the OffsetLeft example gives
      // 125 here.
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
      // The right edge is parent-relative, so the parent's frame left, not its frame right, is
      // added.
      get
      {
        if (m_parent == null)
          return m_right;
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
        // Bottom is parent-relative, so the parent's frame top is the offset.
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
      // Moves only the bottom edge, after scaling, so height changes while top stays.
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
      // Zero with no background image fills the parent with equal insets on both sides, using the
      // unscaled parent width: parent width 300 and left 20 give width 260 and right 280. This
      // branch needs a parent. Otherwise the scaled width sets right, and a rendered background
      // image receives the unscaled value.
      set
      {
        if (value == 0 && m_backgroundImage == null)
        {
          int num = m_parent.Width - 2 * m_left;
          m_right = m_left + num;
        }
        else
        {
          m_right = m_left + m_skin.Scale(value, true);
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
      // Only bottom moves; a rendered background image is given the unscaled height.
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
        // Images keep a list of views referring to them, so the old image drops this view before
        // the new one adds it under the property name.
        if (m_backgroundImage != null)
          m_backgroundImage.RemoveReferencingView(this, "BackgroundImage");
        int shiftX = 0;
        int shiftY = 0;
        // When both images exist and CenterImageWhenChanged is on, the shift keeps the control
        // centred on its old centre: old width 40, new width 60 gives shiftX 10. The shift is
        // applied only if the size is also taken from the image below.
        if (value != null && m_backgroundImage != null && CSkin.CenterImageWhenChanged)
        {
          shiftX = (value.Image.Width - m_backgroundImage.Image.Width) / 2;
          shiftY = (value.SingleImageHeight - m_backgroundImage.SingleImageHeight) / 2;
        }
        m_backgroundImage = value;
        if (m_backgroundImage == null)
          return;
        m_backgroundImage.AddReferencingView(this, "BackgroundImage");
        // With ControlSizeSameAsImage the rectangle becomes the image width by one frame's height
        // (SingleImageHeight); otherwise the edges are untouched. A null value leaves the
        // rectangle as it was.
        if (!CSkin.ControlSizeSameAsImage)
          return;
        m_left -= shiftX;
        m_top -= shiftY;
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
      // The dialog's Controls map is keyed by id, so the old key is removed before this view is
      // stored under the new one; m_dialog must be set.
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

    /// <summary>
    /// Leaves skin, layout and dialog unset, so setters that scale through m_skin cannot run until
    /// they are assigned.
    /// </summary>
    public CView()
    {
    }

    /// <summary>
    /// A new view under a container takes the count of its existing views as ZOrder, placing it
    /// after all of them; the default rectangle is 150 by 100 at the origin.
    /// </summary>
    public CView(
      CSkin skin,
      CLayout layout,
      CDialog dialog,
      string nodeName,
      CView parent)
    {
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

    /// <summary>
    /// Same ZOrder rule as the other constructor, then all state comes from the element through
    /// Load.
    /// </summary>
    public CView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
    {
      CViewContainer cviewContainer = parent as CViewContainer;
      if (cviewContainer != null)
        m_zOrder = cviewContainer.Views.Count;
      Load(skin, layout, dialog, node, parent);
    }

    /// <summary>
    /// Runs when the garbage collector finalizes the view and lowers the image's NumberOfImages
    /// counter, never below zero.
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
    /// A missing attribute leaves outputValue untouched, so the caller's default survives; a
    /// present one is scaled by the skin.
    /// </summary>
    protected void LoadCoordinate(XmlNode node, string attribute, CSkin skin, ref int outputValue)
    {
      if (node.Attributes[attribute] == null)
        return;
      outputValue = skin.Scale(Convert.ToInt32(node.Attributes[attribute].Value), true);
    }

    /// <summary>
    /// A missing attribute yields null, which SaveStyle later writes as no attribute, so a round
    /// trip keeps the style absent.
    /// </summary>
    protected CStyle LoadStyle(XmlNode node, string attribute, CSkin skin)
    {
      if (node.Attributes[attribute] != null)
        return m_skin.GetStyle(node.Attributes[attribute].Value, false);
      return null;
    }

    protected CNamedFont LoadFont(XmlNode node, string attribute, CSkin skin)
    {
      if (node.Attributes[attribute] != null)
        return m_skin.GetNamedFont(node.Attributes[attribute].Value);
      return null;
    }

    /// <summary>
    /// The attribute wins when present; otherwise the named skin image is the default, so this
    /// overload never yields null just because the attribute is missing.
    /// </summary>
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
      return null;
    }

    protected CNamedColor LoadColor(XmlNode node, string attribute)
    {
      if (node.Attributes[attribute] != null)
        return m_skin.GetNamedColor(node.Attributes[attribute].Value);
      return null;
    }

    /// <summary>
    /// Both branches go through the skin with the default name and value, so the skin decides what
    /// a missing variable becomes.
    /// </summary>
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
      return null;
    }

    /// <summary>
    /// The Save helpers write a name only for non-null values, mirroring the Load helpers that
    /// return null or a default when the attribute is absent.
    /// </summary>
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

    protected void SaveMacroVariable(XmlElement node, string attribute, CMacroVariable variable)
    {
      if (variable == null)
        return;
      node.SetAttribute(attribute, variable.Name);
    }

    /// <summary>
    /// Images are saved by Id, the key LoadImage passes to the skin's GetImage.
    /// </summary>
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

    /// <summary>
    /// Sizes the view to one frame of its background image; views that render their own image keep
    /// their size. Both setters scale the values.
    /// </summary>
    protected void FixSizeFromBackgroundImage()
    {
      if (m_backgroundImage == null || m_renderToImage)
        return;
      Height = m_backgroundImage.SingleImageHeight;
      Width = m_backgroundImage.Image.Width;
    }

    /// <summary>
    /// Top and left go through ScaleCoordinate, but bottom and right come from the scaled size, so
    /// the width is scaled as a whole. Example: top 10 and bottom 50 give m_top =
    /// ScaleCoordinate(10) and m_bottom = m_top + Scale(40). The four edge attributes are required
    /// and must fit in a 16-bit integer; Convert.ToInt16 throws otherwise.
    /// </summary>
    protected virtual void Load(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
    {
      m_skin = skin;
      m_layout = layout;
      m_dialog = dialog;
      m_parent = parent;
      m_nodeName = node.Name;
      m_top = skin.ScaleCoordinate(Convert.ToInt16(node.Attributes["top"].Value), true);
      m_left = skin.ScaleCoordinate(Convert.ToInt16(node.Attributes["left"].Value), true);
      m_bottom = m_top + skin.Scale(Convert.ToInt16(node.Attributes["bottom"].Value) - Convert.ToInt16(node.Attributes["top"].Value), true);
      m_right = m_left + skin.Scale(Convert.ToInt16(node.Attributes["right"].Value) - Convert.ToInt16(node.Attributes["left"].Value), true);
      if (node.Attributes["margin"] != null)
        m_margin = skin.ScaleCoordinate(Convert.ToInt16(node.Attributes["margin"].Value), true);
      // bool.Parse throws on text other than true or false, ignoring case; the enum attributes
      // below use TryParse, which leaves the zero value when a name is not recognised.
      if (node.Attributes["disabled"] != null)
        m_disabled = bool.Parse(node.Attributes["disabled"].Value);
      if (node.Attributes["takesFocus"] != null)
        m_canTakeFocus = bool.Parse(node.Attributes["takesFocus"].Value);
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
      // Assigned through the property so reference tracking and any resize to the image size run,
      // which can change the edges read above.
      BackgroundImage = LoadImage(node, "backgroundImageId");
      if (node.Attributes["transparentBackground"] != null)
        m_transparentBackground = bool.Parse(node.Attributes["transparentBackground"].Value);
      // Goes through the Id setter so the view is registered in the dialog's Controls map.
      if (node.Attributes["id"] != null)
        Id = node.Attributes["id"].Value;
      if (node.Attributes["style"] != null)
        m_style = CView.ParseStyle(node.Attributes["style"].Value);
      m_renderToImage = false;
      if (node.Attributes["renderBackground"] != null)
        m_renderToImage = bool.Parse(node.Attributes["renderBackground"].Value);
      m_renderedImageName = "";
      // The saved value has the form produced by GetRenderedImageName, Rendered_name_width_height;
      // the second piece after splitting on underscores is the name when it holds no underscore.
      // Example: Rendered_Button_80_24 gives Button. With conversion on, the full saved name is
      // looked up as a background image instead.
      if (node.Attributes["renderedImageName"] != null)
      {
        string savedName = node.Attributes["renderedImageName"].Value;
        string[] separator = new string[1] { "_" };
        string[] parts = savedName.Split(separator, StringSplitOptions.None);
        if (parts.Length > 1)
          m_renderedImageName = parts[1];
        if (m_skin.ConvertRenderedImagesToBackgroundWhenLoading)
        {
          BackgroundImage = m_skin.GetImage(savedName);
        }
      }
      // When conversion is on, every view stops rendering to an image, and text labels that asked
      // to render without a name are marked to be skipped.
      if (!m_skin.ConvertRenderedImagesToBackgroundWhenLoading)
        return;
      m_skipThisControl = m_nodeName == "CTextLabel" && m_renderToImage && m_renderedImageName == "";
      m_renderToImage = false;
    }

    /// <summary>
    /// The centre as a fraction of the parent width. Example: left 40 and right 60 in a parent 200
    /// wide give 0.25.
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
      return (float) (m_right - m_left) / parentWidth;
    }

    protected float GetHeightScaled(int parentHeight)
    {
      return (float) (m_bottom - m_top) / parentHeight;
    }

    /// <summary>
    /// The diffs are how far each parent edge moved and the parent already has its new size, so the
    /// old size is rebuilt by subtracting the change. The fractions are taken before the anchors
    /// move any edge.
    /// </summary>
    public virtual void ParentSizeChanged(
      int leftDiff,
      int topDiff,
      int rightDiff,
      int bottomDiff)
    {
      int widthChange = rightDiff - leftDiff;
      int heightChange = bottomDiff - topDiff;
      int width = m_parent.Width;
      int height = m_parent.Height;
      int oldParentWidth = width - widthChange;
      int oldParentHeight = height - heightChange;
      float centerXscaled = GetCenterXScaled(oldParentWidth);
      float centerYscaled = GetCenterYScaled(oldParentHeight);
      float widthScaled = GetWidthScaled(oldParentWidth);
      float heightScaled = GetHeightScaled(oldParentHeight);
      ViewAnchorEnum anchor = m_anchor;
      int parentWidthChanged = width != oldParentWidth ? 1 : 0;
      int parentHeightChanged = height != oldParentHeight ? 1 : 0;
      int anchoredLeft = ((int) anchor & CView.kAnchorLeftMask) > 0 ? 1 : 0;
      int anchoredRight = ((int) anchor & CView.kAnchorRightMask) > 0 ? 1 : 0;
      int anchoredTop = ((int) anchor & CView.kAnchorTopMask) > 0 ? 1 : 0;
      int anchoredBottom = ((int) anchor & CView.kAnchorBottomMask) > 0 ? 1 : 0;
      // A view anchored only left moves with the parent's left edge and keeps its width; anchored
      // left and right it stretches. With no horizontal anchor its parent-relative edges stay put.
      if (anchoredLeft != 0)
      {
        m_left += leftDiff;
        if (anchoredRight == 0)
          m_right += leftDiff;
      }
      // Example: the parent widens by 100 through rightDiff; a view anchored right only with left
      // 150 and right 190 ends at 250 and 290.
      if (anchoredRight != 0)
      {
        m_right += rightDiff;
        if (anchoredLeft == 0)
          m_left += rightDiff;
      }
      if (anchoredTop != 0)
      {
        m_top += topDiff;
        if (anchoredBottom == 0)
          m_bottom += topDiff;
      }
      if (anchoredBottom != 0)
      {
        m_bottom += bottomDiff;
        if (anchoredTop == 0)
          m_top += bottomDiff;
      }
      // Scaling modes act after the anchors and replace their result on that axis. ScaleCenter
      // keeps the width and puts the centre at the same fraction: centre 0.25, new width 400 and
      // view width 20 give left 90, right 110.
      if (m_horizontalScaling == ViewScaling.ScaleCenter & parentWidthChanged != 0)
      {
        int viewWidth = m_right - m_left;
        float centeredLeft = Convert.ToSingle(width) * centerXscaled - viewWidth / 2f;
        m_left = (int) centeredLeft;
        m_right = m_left + viewWidth;
      }
      else if (m_horizontalScaling == ViewScaling.ScaleSize & parentWidthChanged != 0)
      {
        float newWidth = Convert.ToSingle(width) * widthScaled;
        float newLeft = Convert.ToSingle(width) * centerXscaled - newWidth / 2f;
        m_left = (int) newLeft;
        m_right = (int) (newLeft + newWidth);
      }
      if (m_verticalScaling == ViewScaling.ScaleCenter & parentHeightChanged != 0)
      {
        int viewHeight = m_bottom - m_top;
        float centeredTop = Convert.ToSingle(height) * centerYscaled - viewHeight / 2f;
        m_top = (int) centeredTop;
        m_bottom = m_top + viewHeight;
      }
      // Vertical counterpart of the horizontal ScaleSize case, run only when the parent height
      // changed.
      if (m_verticalScaling != ViewScaling.ScaleSize || parentHeightChanged == 0)
        return;
      float newHeight = Convert.ToSingle(height) * heightScaled;
      float newTop = Convert.ToSingle(height) * centerYscaled - newHeight / 2f;
      m_top = (int) newTop;
      m_bottom = (int) (newTop + newHeight);
    }

    /// <summary>
    /// Reuses the PNG that Save wrote: the rendered name minus its Rendered_ prefix is the image
    /// id, so Rendered_Button_80_24 looks up Button_80_24. The render flag is cleared even when
    /// there is no name.
    /// </summary>
    public virtual void ConvertRenderedImageToStatic()
    {
      if (!m_renderToImage)
        return;
      if (m_renderedImageName != "")
      {
        string imageId = GetRenderedImageName().Replace("Rendered_", "");
        BackgroundImage = m_skin.GetImage(imageId);
      }
      m_renderToImage = false;
    }

    public virtual string[] GetObjectiveCTagsArray()
    {
      return null;
    }

    public virtual string GetObjectiveCTagsArrayVariableName()
    {
      return "";
    }

    /// <summary>
    /// Writes a tab, then the type, an asterisk, the variable name and a semicolon, and only when
    /// both the name and the class type are non-empty.
    /// </summary>
    public virtual void GetObjectiveCMemberVariables(StringBuilder builder)
    {
      if (!(m_variableName != "") || !(m_objectiveCClassType != ""))
        return;
      builder.AppendLine("\t" + m_objectiveCClassType + "* " + m_variableName + ";");
    }

    /// <summary>
    /// Wraps the text in an Objective-C string literal: Hello becomes @"Hello".
    /// </summary>
    protected static string GetObjectiveCString(string text)
    {
      return "@\"" + text + "\"";
    }

    /// <summary>
    /// Example: a and b give @[@"a",@"b"]; an empty list gives @[].
    /// </summary>
    protected static string GetObjectiveCStringArray(List<string> texts)
    {
      string result = "@[";
      int count = 0;
      foreach (string text in texts)
      {
        if (count > 0)
          result += ",";
        string str1 = result + "@\"" + text + "\"";
        count++;
        result = str1;
      }
      return result + "]";
    }

    /// <summary>
    /// Null becomes nil; otherwise the generated code fetches the color from the controller by the
    /// same name Save writes to XML. The image and style helpers below follow the same pattern.
    /// </summary>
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
    /// The frame uses the stored rectangle, margin included, followed by the background image
    /// expression.
    /// </summary>
    protected virtual string GetObjectiveCInitParameters()
    {
      return "CGRectMake(" + Left.ToString() + "," + Top.ToString() + "," + Width.ToString() + "," + Height.ToString() + ") BackgroundImage:" + CView.GetObjectiveCImageCode(m_backgroundImage);
    }

    /// <summary>
    /// Views with no Objective-C class type produce no allocation code; this base version does not
    /// use variableIndex.
    /// </summary>
    public virtual string GetObjectiveCGenerationCode(ref int variableIndex)
    {
      if (m_objectiveCClassType == "")
        return "";
      return "[[" + m_objectiveCClassType + " alloc] initWithFrame:" + GetObjectiveCInitParameters() + "]";
    }

    /// <summary>
    /// The current size is part of the name, so a resized view gets a new file name and Save draws
    /// a new PNG. Example: name Button at 80 by 24 gives Rendered_Button_80_24.
    /// </summary>
    protected virtual string GetRenderedImageName()
    {
      return "Rendered_" + m_renderedImageName + "_" + Width.ToString() + "_" + Height.ToString();
    }

    /// <summary>
    /// Save stacks this many frames vertically, making the bitmap Height times this count tall.
    /// </summary>
    protected virtual int GetNumberOfRenderedImages()
    {
      return 1;
    }

    /// <summary>
    /// The base draws nothing, so a plain view saves a fully transparent PNG.
    /// </summary>
    protected virtual void RenderImageFile(Graphics g, int scaleFactor)
    {
    }

    /// <summary>
    /// Works on the inner content rectangle with the margin removed, raises the margin to the style
    /// minimum, widens the content to the minimum size around its old centre, then adds the margin
    /// back. Example: edges 0 and 30, margin 0, minimum width 50, minimum margin 2 give half
    /// shortfall 10, left -12, right 42. An odd shortfall leaves the extra pixel on the right or
    /// bottom.
    /// </summary>
    public virtual void ApplyStyleConstraints(CStyle style)
    {
      int left = m_left + m_margin;
      int right = m_right - m_margin;
      int width = right - left;
      int top = m_top + m_margin;
      int bottom = m_bottom - m_margin;
      int height = bottom - top;
      int currentMargin = style.MinimumMargin > 0 && m_margin < style.MinimumMargin ? style.MinimumMargin : m_margin;
      bool widthAdjusted = false;
      bool heightAdjusted = false;
      if (style.MinimumWidth > 0 && width < style.MinimumWidth)
      {
        int halfShortfall = (style.MinimumWidth - width) / 2;
        left = left - halfShortfall - currentMargin;
        right = left + style.MinimumWidth + 2 * currentMargin;
        widthAdjusted = true;
      }
      if (style.MinimumHeight > 0 && height < style.MinimumHeight)
      {
        int halfShortfall = (style.MinimumHeight - height) / 2;
        top = top - halfShortfall - currentMargin;
        bottom = top + style.MinimumHeight + 2 * currentMargin;
        heightAdjusted = true;
      }
      // An axis that met its minimum keeps its content size and only gets the new margin added on
      // both sides.
      if (!widthAdjusted)
      {
        left -= currentMargin;
        right += currentMargin;
      }
      if (!heightAdjusted)
      {
        top -= currentMargin;
        bottom += currentMargin;
      }
      m_left = left;
      m_right = right;
      m_top = top;
      m_bottom = bottom;
      m_margin = currentMargin;
    }

    public virtual void UpdatePosition(Rectangle viewRect)
    {
      UpdatePosition(viewRect, m_margin);
    }

    /// <summary>
    /// The rectangle is stored as the full margin-inclusive rectangle, with no skin scaling.
    /// </summary>
    public virtual void UpdatePosition(Rectangle viewRect, int margin)
    {
      m_left = viewRect.Left;
      m_right = viewRect.Right;
      m_top = viewRect.Top;
      m_bottom = viewRect.Bottom;
      m_margin = margin;
    }

    /// <summary>
    /// Works only between views of exactly the same runtime type and copies raw edges without
    /// scaling. With pasteProperties the image is assigned to the field directly, so the
    /// BackgroundImage setter's reference tracking and resizing do not run.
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
    /// Only views rendering to an image with the same rendered name follow the other view's size,
    /// through the Width and Height setters and their scaling.
    /// </summary>
    public virtual void SyncSize(CView syncView)
    {
      if (!m_renderToImage || !(m_renderedImageName == syncView.RenderedImageName))
        return;
      Width = syncView.Width;
      Height = syncView.Height;
    }

    /// <summary>
    /// Coordinates are written as stored, after scaling. Flags are written only when true, margin
    /// only when positive and scaling only when not NoScaling, which Load reads back as the
    /// defaults.
    /// </summary>
    public virtual XmlElement Save(XmlElement parentElement)
    {
      XmlElement element = parentElement.OwnerDocument.CreateElement(m_nodeName);
      parentElement.AppendChild(element);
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
      // PNGs are written only when the file is missing, so a file already on disk for the same
      // name and size is reused rather than redrawn.
      if (m_renderToImage && m_renderedImageName != "")
      {
        int renderedImages = GetNumberOfRenderedImages();
        string renderedImageName = GetRenderedImageName();
        string path1 = m_skin.Path + "\\" + renderedImageName + ".png";
        string path2 = m_skin.Path + "\\" + renderedImageName + "@2x.png";
        element.SetAttribute("renderedImageName", renderedImageName);
        if (!File.Exists(path1))
        {
          // Premultiplied ARGB, cleared to transparent under SourceCopy so the alpha channel is
          // actually replaced, then switched to SourceOver so the view's drawing blends.
          using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Width, Height * renderedImages, PixelFormat.Format32bppPArgb))
          {
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
              graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
              graphics.SmoothingMode = SmoothingMode.AntiAlias;
              graphics.CompositingMode = CompositingMode.SourceCopy;
              graphics.CompositingQuality = CompositingQuality.Default;
              graphics.Clear(System.Drawing.Color.Transparent);
              graphics.CompositingMode = CompositingMode.SourceOver;
              graphics.CompositingQuality = CompositingQuality.HighQuality;
              RenderImageFile(graphics, 1);
              using (FileStream stream = new FileStream(path1, FileMode.Create))
                bitmap.Save(stream, ImageFormat.Png);
            }
          }
        }
        // The double-size file is made only when the skin's ScaleFactor is at most 120;
        // scaleFactor 2 tells RenderImageFile to draw at twice the size.
        if (!File.Exists(path2) && Skin.ScaleFactor <= 120)
        {
          using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Width * 2, Height * 2 * renderedImages, PixelFormat.Format32bppPArgb))
          {
            using (Graphics graphics = Graphics.FromImage(bitmap))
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
                bitmap.Save(stream, ImageFormat.Png);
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
    /// Adding 1 before dividing makes a value one below a multiple round up: with quantize 8, 15
    /// becomes 16 and 14 becomes 8. Width and height go through the scaled setters; quantize must
    /// be non-zero.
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

    /// <summary>
    /// Start and current positions begin equal; ContinueScroll moves only the current one, and
    /// EndScroll clears the flag but keeps the positions.
    /// </summary>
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

    /// <summary>
    /// The point is in the parent's coordinate space, like the edges, and every edge is inclusive.
    /// A miss resets the direction to none and returns null.
    /// </summary>
    public virtual CView HitTest(int mouseX, int mouseY)
    {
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
      return null;
    }

    /// <summary>
    /// GDI path: the image bitmap is selected into the compatible DC and copied starting at
    /// m_backOffset. Opaque images use BitBlt; transparent ones use AlphaBlend with constant alpha
    /// 255 and per-pixel source alpha. The old bitmap is selected back so the DC can be reused.
    /// </summary>
    public virtual void DrawBackground(
      int parentLeft,
      int parentTop,
      IntPtr hDC,
      IntPtr hCompatibleDC)
    {
      if (m_backgroundImage == null)
        return;
      int destLeft = parentLeft + m_left;
      int nWidth = m_right - m_left;
      int destTop = parentTop + m_top;
      int nHeight = m_bottom - m_top;
      int x = m_backOffset.X;
      int y = m_backOffset.Y;
      IntPtr oldBitmap = CWin32Helpers.SelectObject(hCompatibleDC, m_backgroundImage.HBitmap);
      if (!m_backgroundImage.Transparent)
      {
        CWin32Helpers.BitBlt(hDC, destLeft, destTop, nWidth, nHeight, hCompatibleDC, x, y, CWin32Helpers.TernaryRasterOperations.SRCCOPY);
      }
      else
      {
        BLENDFUNCTION blendFunction = new BLENDFUNCTION();
        blendFunction.BlendFlags = 0;
        blendFunction.SourceConstantAlpha = byte.MaxValue;
        blendFunction.AlphaFormat = 1;
        blendFunction.BlendOp = 0;
        CWin32Helpers.AlphaBlend(hDC, destLeft, destTop, nWidth, nHeight, hCompatibleDC, x, y, nWidth, nHeight, blendFunction);
      }
      CWin32Helpers.SelectObject(hCompatibleDC, oldBitmap);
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

    /// <summary>
    /// GDI+ path: the destination is multiplied by scaleFactor but the source size is not, so at 2
    /// the image is stretched to double size. Borders are drawn only if the skin enables them.
    /// </summary>
    public virtual void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
    {
      if (m_backgroundImage != null)
        g.DrawImage(m_backgroundImage.Image, System.Drawing.Rectangle.FromLTRB((parentLeft + m_left) * scaleFactor, (parentTop + m_top) * scaleFactor, (parentLeft + m_right) * scaleFactor, (parentTop + m_bottom) * scaleFactor), m_backOffset.X, m_backOffset.Y, m_right - m_left, m_bottom - m_top, GraphicsUnit.Pixel);
      if (!m_skin.DrawBorderAroundControls)
        return;
      DrawBorderAroundControl(parentLeft, parentTop, g);
    }

    /// <summary>
    /// Runs only for views without a background image. The base two-argument overload creates
    /// nothing, so nothing happens unless an override supplies an image, which is then rendered,
    /// added to the skin and assigned through the setter. recursive is not read here.
    /// </summary>
    public virtual void CopyToRenderedImage(bool recursive)
    {
      if (m_backgroundImage != null)
        return;
      CRenderedImage image = null;
      CopyToRenderedImage("BackgroundImage", ref image);
      if (image == null)
        return;
      image.RenderImage();
      m_skin.AddImage(image);
      BackgroundImage = image;
    }

    public virtual void CopyToRenderedImage(string propertyName, ref CRenderedImage image)
    {
    }

    /// <summary>
    /// Skipped while the skin is rendering so borders never end up in PNGs. A faint dotted outline
    /// is drawn normally, a solid 3-pixel one while resizing.
    /// </summary>
    protected virtual void DrawBorderAroundControl(int parentLeft, int parentTop, Graphics g)
    {
      if (!m_skin.DrawBorderAroundControls || m_skin.IsRendering)
        return;
      Pen pen;
      if (!m_resizing)
      {
        pen = new Pen(new SolidBrush(System.Drawing.Color.FromArgb(64, 127, 127, 127)));
        pen.DashStyle = DashStyle.Dot;
      }
      else
      {
        pen = new Pen(new SolidBrush(System.Drawing.Color.FromArgb(byte.MaxValue, 127, 127, 127)));
        pen.Width = 3f;
      }
      Rectangle rect = System.Drawing.Rectangle.FromLTRB(parentLeft + m_left - 1, parentTop + m_top - 1, parentLeft + m_right + 1, parentTop + m_bottom + 1);
      g.DrawRectangle(pen, rect);
      System.Drawing.Point[] pointArray = new System.Drawing.Point[5]{ new System.Drawing.Point(parentLeft + m_left, parentTop + m_top), new System.Drawing.Point(parentLeft + m_right, parentTop + m_top), new System.Drawing.Point(parentLeft + m_right, parentTop + m_bottom), new System.Drawing.Point(parentLeft + m_left, parentTop + m_bottom), new System.Drawing.Point(parentLeft + m_left, parentTop + m_top) };
      // Handles are drawn only for a selected view that is not being resized, as 4-pixel squares
      // at the corners; the closing point repeats the first corner.
      if (!m_selected || m_resizing)
        return;
      for (int index = 0; index < pointArray.Length; ++index)
      {
        g.FillRectangle(Brushes.White, System.Drawing.Rectangle.FromLTRB(pointArray[index].X - 2, pointArray[index].Y - 2, pointArray[index].X + 2, pointArray[index].Y + 2));
        g.DrawRectangle(Pens.Black, System.Drawing.Rectangle.FromLTRB(pointArray[index].X - 2, pointArray[index].Y - 2, pointArray[index].X + 2, pointArray[index].Y + 2));
      }
    }

    /// <summary>
    /// Numeric text is returned as is. Otherwise names separated by plus signs are matched
    /// case-insensitively, and each match adds the bit of its index. Example: Horizontal+Checked
    /// gives 1 + 1024 = 1025. Unknown names add nothing, and a repeated name adds its bit twice, so
    /// Left+Left gives 16, the Right bit.
    /// </summary>
    public static int ParseStyle(string styleName)
    {
      int style = 0;
      if (int.TryParse(styleName, out style))
        return style;
      string[] separator = new string[1] { "+" };
      string[] names = styleName.ToUpper().Split(separator, StringSplitOptions.None);
      for (int i = 0; i < names.Length; ++i)
      {
        for (int bit = 0; bit < CView.m_styleNames.Length; ++bit)
        {
          if (names[i].Equals(CView.m_styleNames[bit].ToUpper()))
            style += 1 << bit;
        }
      }
      return style;
    }

    /// <summary>
    /// Inverse of ParseStyle for the named bits: 1025 gives Horizontal+Checked, 0 gives an empty
    /// string, and bits above the fifteenth are dropped.
    /// </summary>
    public static string StyleToString(int style)
    {
      StringBuilder stringBuilder = new StringBuilder();
      bool first = true;
      for (int index = 0; index < CView.m_styleNames.Length; ++index)
      {
        int mask = 1 << index;
        if ((style & mask) > 0)
        {
          if (!first)
            stringBuilder.Append("+");
          first = false;
          stringBuilder.Append(CView.m_styleNames[index]);
        }
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Four corner circles of diameter 2 * radius plus a central band and two side bands fill the
    /// shape.
    /// </summary>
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
      return CreateClone();
    }

    /// <summary>
    /// Unset source or destination skin or dialog in the paste settings default to this view's own,
    /// and a view without a dialog takes the layout's first one. The clone is created with no
    /// parent, its edges and margin are scaled by the paste settings, and ZOrder is not copied.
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
      CView clone = pasteProperties.DestinationDialog.CreateView(m_nodeName, null);
      clone.m_left = pasteProperties.Scale(m_left);
      clone.m_right = pasteProperties.Scale(m_right);
      clone.m_top = pasteProperties.Scale(m_top);
      clone.m_bottom = pasteProperties.Scale(m_bottom);
      clone.m_margin = pasteProperties.Scale(m_margin);
      // The destination skin resolves its own image for the source image.
      clone.BackgroundImage = CSkin.PasteProperties.DestinationSkin.GetImage(m_backgroundImage);
      clone.RenderToImage = RenderToImage;
      clone.RenderedImageName = RenderedImageName;
      clone.TransparentBackground = TransparentBackground;
      clone.VariableName = VariableName;
      clone.Anchor = m_anchor;
      clone.HorizontalScaling = m_horizontalScaling;
      clone.VerticalScaling = m_verticalScaling;
      string id = Id;
      // When both strings are set, every occurrence of the old part of the id is replaced: with
      // LeftButton, Left and Right the clone gets RightButton. The Id setter then registers the
      // clone in its dialog.
      if (CSkin.PasteProperties.ViewIdsToReplace != "" && CSkin.PasteProperties.ViewIdsToBeReplaced != "")
        id = id.Replace(CSkin.PasteProperties.ViewIdsToBeReplaced, CSkin.PasteProperties.ViewIdsToReplace);
      clone.Id = id;
      return clone;
    }

    /// <summary>
    /// Equal ZOrder values compare as 0.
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

    /// <summary>
    /// Uses reflection over the public properties of the runtime type, matching the type exactly
    /// and the value by reference, so subclasses pick up their own color properties without
    /// overriding.
    /// </summary>
    public virtual void ReplaceNamedColor(CNamedColor oldColor, CNamedColor newColor)
    {
      Type colorType = typeof (CNamedColor);
      PropertyInfo[] properties = GetType().GetProperties();
      int index = 0;
      while (index < properties.Length)
      {
        PropertyInfo propertyInfo = properties[index];
        if (propertyInfo.PropertyType == colorType && object.ReferenceEquals(propertyInfo.GetValue(this, null), oldColor))
          propertyInfo.SetValue(this, newColor, null);
        ++index;
      }
    }

    /// <summary>
    /// Same reflection approach as ReplaceNamedColor, for style properties.
    /// </summary>
    public virtual void ReplaceStyle(CStyle oldStyle, CStyle newStyle)
    {
      Type styleType = typeof (CStyle);
      PropertyInfo[] properties = GetType().GetProperties();
      int index = 0;
      while (index < properties.Length)
      {
        PropertyInfo propertyInfo = properties[index];
        if (propertyInfo.PropertyType == styleType && object.ReferenceEquals(propertyInfo.GetValue(this, null), oldStyle))
          propertyInfo.SetValue(this, newStyle, null);
        ++index;
      }
    }

    /// <summary>
    /// Each name's index is its bit in the style value, and Save writes styles as numbers, so
    /// reordering or inserting names changes the meaning of every stored style.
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
