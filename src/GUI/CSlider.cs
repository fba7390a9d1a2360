/*
 * A slider control that adds a handle image to the base control. The handle is read from and saved
 * to the "handleImageId" attribute and drawn at the control's top-left corner after the base draw.
 * It is also appended to the generated init parameters. The orientation is never stored; it is
 * worked out from the current size each time it is read.
 */
using GUIEditor.PropertyEditors;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.ComponentModel;

namespace GUIEditor.GUI
{
  public class CSlider : CControl
  {
    [Category("CSlider")]
    [Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
    public CImage HandleImage
    {
      get
      {
        return m_handleImage;
      }
      set
      {
        // The old image drops this view from its references before the new one adds it, keeping
        // each image's referencing views in step. Assigning the same image removes the view and
        // then adds it back.
        if (m_handleImage != null)
        {
          m_handleImage.RemoveReferencingView(this, "HandleImage");
        }

        m_handleImage = value;
        if (m_handleImage != null)
        {
          m_handleImage.AddReferencingView(this, "HandleImage");
        }
      }
    }
    private CImage m_handleImage;

    public SliderTypeEnum SliderType
    {
      get
      {
        // A square control counts as horizontal. For example, 20 wide by 100 high is vertical, and
        // 100 by 100 is horizontal.
        if ( this.Height > this.Width )
          return SliderTypeEnum.VerticalSlider;
        else
          return SliderTypeEnum.HorizontalSlider;
      }
    }

    public CSlider()
    {
      m_nodeName = "CSlider";
      m_objectiveCClassType = "UISliderControl";
    }

    public CSlider(CSkin skin, CLayout layout, CDialog dialog, CView parent)
      : base(skin, layout, dialog, "CSlider", parent)
    {
      m_objectiveCClassType = "UISliderControl";
    }
    public CSlider(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      m_skin = skin;
      m_nodeName = node.Name;
      m_objectiveCClassType = "UISliderControl";

      if (node.Attributes["handleImageId"] != null)
      {
        // The image is looked up by id in the skin and goes through the property setter, so it is
        // registered as referenced.
        HandleImage = m_skin.GetImage(node.Attributes["handleImageId"].Value);
      }

      m_backOffset.X = 0;
      m_backOffset.Y = 0;

      FixSizeFromBackgroundImage();
    }
    public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
    {
      base.Draw(parentLeft, parentTop, g, scaleFactor);

      // draw the handle image
      if ( m_handleImage != null )
      {
        int x = parentLeft + m_left;
        int y = parentTop + m_top;

        // The handle is drawn at its own image size at the control's top-left corner.
        g.DrawImage(m_handleImage.Image, x, y);
      }
    }
    protected override String GetObjectiveCInitParameters()
    {
      return base.GetObjectiveCInitParameters() + " Quantized:false ScaleFactor:0 HandleImage:" + GetObjectiveCImageCode(m_handleImage);
    }

    protected override CView CreateClone()
    {
      CSlider clone = base.CreateClone() as CSlider;

      // The image is resolved in the paste destination skin, so a pasted slider points at that
      // skin's copy of the image.
      clone.HandleImage = CSkin.PasteProperties.DestinationSkin.GetImage(HandleImage);

      return clone;
    }

    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement result = base.Save(parentElement);

      if ( m_handleImage != null )
        result.SetAttribute("handleImageId", m_handleImage.Id);

      return result;
    }
  }
}
