using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using GUIEditor.PropertyEditors;
using GUIEditor.Images;
using System.Xml;

namespace GUIEditor.GUI
{
  /// <summary>
  /// Knob drawn from a frame strip; Type selects whether Radius is saved as inner or outer radius.
  /// </summary>
  public class CMultiKnob : CControl
  {
    #region data

    protected int m_radius = 4;

    KnobTypeEnum m_type = KnobTypeEnum.InnerKnob;
    #endregion

    #region properties

    [Category("CMultiKnob")]
    public int Radius
    {
      get { return m_radius; }
      set { m_radius = value; }
    }

    [Category("CMultiKnob")]
    public KnobTypeEnum Type
    {
      get { return m_type; }
      set { m_type = value; }
    }

    #endregion

    public CMultiKnob(CSkin skin, CView parent)
      : base(skin, "CMultiKnob", parent)
    {
    }

    public CMultiKnob()
    {
      m_nodeName = "CMultiKnob";
    }

    public CMultiKnob(CSkin skin, XmlNode node, CView parent)
      : base(skin, node, parent)
    {
    
      if (node.Attributes["innerRadius"] != null)
      {
        m_radius = Convert.ToInt32(node.Attributes["innerRadius"].Value);
        m_type = KnobTypeEnum.InnerKnob;
      }

      // Checked after "innerRadius", so when both attributes are present the outer radius and
      // OuterKnob win.
      if (node.Attributes["outerRadius"] != null)
      {
        m_radius = Convert.ToInt32(node.Attributes["outerRadius"].Value);
        m_type = KnobTypeEnum.OuterKnob;
      }
    }


    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement ele = base.Save(parentElement);

      // Only one radius attribute is ever written, and the loader infers Type from which one is
      // present.
      if (m_type == KnobTypeEnum.InnerKnob)
      {
        ele.SetAttribute("innerRadius", m_radius.ToString());
      }
      else
      {
        ele.SetAttribute("outerRadius", m_radius.ToString());
      }

      return ele;
    }

		protected override CView CreateClone()
		{
			CMultiKnob clone = base.CreateClone() as CMultiKnob;
			clone.Radius = m_radius;
      clone.Type = m_type;
			return clone;
		}

		public override void Draw(int parentLeft, int parentTop, Graphics g)
		{
			if (m_backgroundImage != null)
			{
				g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom), m_backOffset.X, m_backOffset.Y, m_right - m_left, m_bottom - m_top, GraphicsUnit.Pixel);
			}

			// With no parameter bound, a label marks the knob as unassigned in the editor.
			if (m_parameter == null)
			{
        Font font = new Font(FontFamily.GenericSansSerif, 10);
        g.DrawString("Unassigned", font,Brushes.Black, (float)parentLeft + m_left + 1, parentTop + m_top + 1);
        
      }

			DrawBorderAroundControl(parentLeft, parentTop, g);
		}

    //--------------------------------------------------------------------------------
    /// <summary>
    /// Draws the background if any. This will be called once on Form.Show
    /// to create an offline bitmap of all the background objects using hDC as a reference
    /// as to what it should create. Individual controle implement this if they require some kind
    /// of special background
    /// </summary>
    /// <param name="parentLeft">Parent left</param>
    /// <param name="parentTop">Parent top</param>
    /// <param name="hDC">actual hDC which served as a reference</param>
    /// <param name="hCompatibleDC">compatible hDC which have been selected with a bitmap of size that is as big as the parent view</param>
    //--------------------------------------------------------------------------------
    public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
    {
      if (m_backgroundImage != null)
      {
        // The image width is used as the frame stride, so the frames are taken to be square and
        // stacked vertically.
        int numFrames = m_backgroundImage.Image.Width;

        int val = 0;

        // An empty default value selects frame 0; a non-numeric one throws from int.Parse.
        if (m_defaultValue != "") val = int.Parse(m_defaultValue);

        // e.g. a 40-pixel-wide strip with default value 3 starts at Y offset 120, the fourth
        // frame.
        m_backOffset.Y = numFrames * val;

        // Called only when an image exists, so a knob without one draws no background at all.
        base.DrawBackground(parentLeft, parentTop, hDC, hCompatibleDC);
      }
    }
  }
}
