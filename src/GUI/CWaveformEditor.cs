/*
 * A control that previews a waveform. It holds a 1024-sample buffer filled by
 * Waveform.CreaveWaveformSine and rescaled. Draw maps those samples across the control's width as
 * vertical bars plus a connected line, scaled vertically by MaxY and MinY. The XML constructor
 * reads the range, the x-axis value and the colors from attributes. Save always writes the range
 * and the x-axis value, and writes each color only when it is not Color.Empty. Every constructor
 * ends by calling InitializeWaveform, so m_data is filled before Draw indexes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using GUIEditor.PropertyEditors;
using System.Xml;
using GUIEditor.WaveData;

namespace GUIEditor.GUI
{
  class CWaveformEditor : CControl
  {
    #region data

    float[] m_data = null;
    /// <summary>
    /// Draw masks sample indices with m_dataLength - 1, which wraps them correctly only while this
    /// length is a power of two, such as 1024.
    /// </summary>
    int m_dataLength = 1024;

    /// <summary>
    /// MaxY and MinY must differ, because Draw divides the surface height by their difference.
    /// </summary>
    int m_maxY = 1;
    int m_minY = -1;

    int m_xAxis = 0;

    Color m_lineColor;
    Color m_lineColor2;
    Color m_backColor;
    Color m_frameColor;
    Color m_gridColor;

    #endregion

    #region properties

    [Category("CWaveformEditor")]
    public int XAxis
    {
      get { return m_xAxis; }
      set { m_xAxis = value; }
    }

    [Category("CWaveformEditor")]
    public int MaxY
    {
      get { return m_maxY; }
      set { m_maxY = value; }
    }


    [Category("CWaveformEditor")]
    public int MinY
    {
      get { return m_minY; }
      set { m_minY = value; }
    }

    [Category("Colors")]
    public Color GridColor
    {
      get { return m_gridColor; }
      set { m_gridColor = value; }
    }

    [Category("Colors")]
    public Color FrameColor
    {
      get { return m_frameColor; }
      set { m_frameColor = value; }
    }

    [Category("Colors")]
    public Color BackColor
    {
      get { return m_backColor; }
      set { m_backColor = value; }
    }

    [Category("Colors")]
    public Color LineColor
    {
      get { return m_lineColor; }
      set { m_lineColor = value; }
    }

    [Category("Colors")]
    public Color LineColor2
    {
      get { return m_lineColor2; }
      set { m_lineColor2 = value; }
    }
    #endregion

    #region constructors

    //--------------------------------------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    //--------------------------------------------------------------------------------
    public CWaveformEditor()
    {
      m_nodeName = "CWaveformEditor";
      InitializeWaveform();
    }


    //--------------------------------------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="skin">skin the control belongs to</param>
    /// <param name="node">node containing info about the control</param>
    /// <param name="parent">parent view</param>
    //--------------------------------------------------------------------------------
    public CWaveformEditor(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      if (node.Attributes["maxY"] != null)
      {
        m_maxY = Convert.ToInt32(node.Attributes["maxY"].Value);
      }
      if (node.Attributes["minY"] != null)
      {
        m_minY = Convert.ToInt32(node.Attributes["minY"].Value);
      }
      if (node.Attributes["xAxis"] != null)
      {
        m_xAxis = Convert.ToInt32(node.Attributes["xAxis"].Value);
      }

      if (node.Attributes["lineColor"] != null)
      {
        m_lineColor = CStyle.GetColorFromString(node.Attributes["lineColor"].Value);
      }
      if (node.Attributes["lineColor2"] != null)
      {
        m_lineColor2 = CStyle.GetColorFromString(node.Attributes["lineColor2"].Value);
      }

      if (node.Attributes["backColor"] != null)
      {
        m_backColor = CStyle.GetColorFromString(node.Attributes["backColor"].Value);
      }

      if (node.Attributes["frameColor"] != null)
      {
        m_frameColor = CStyle.GetColorFromString(node.Attributes["frameColor"].Value);
      }

      if (node.Attributes["gridColor"] != null)
      {
        m_gridColor = CStyle.GetColorFromString(node.Attributes["gridColor"].Value);
      }

      InitializeWaveform();

    }


    public CWaveformEditor(CSkin skin, CLayout layout, CDialog dialog, CView parent)
      : base(skin, layout, dialog, parent)
    {
      m_skin = skin;
      m_nodeName = "CWaveformEditor";
      m_parent = parent;
      InitializeWaveform();
    }

    #endregion

    #region methods

    protected override CView CreateClone()
    {
      // Copies the colors onto the clone returned by the base.
      CWaveformEditor wav = base.CreateClone() as CWaveformEditor;
      wav.BackColor = BackColor;
      wav.FrameColor = FrameColor;
      wav.LineColor = LineColor;
      wav.LineColor2 = LineColor2;
      wav.GridColor = GridColor;
      return wav;
    }


    //--------------------------------------------------------------------------------
    /// <summary>
    /// Saves this control to xml
    /// </summary>
    /// <param name="parentElement">xmlelement representing the parent tag</param>
    /// <returns>xmlelement containing this control</returns>
    //--------------------------------------------------------------------------------
    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement ele = base.Save(parentElement);
      ele.SetAttribute("minY", m_minY.ToString());
      ele.SetAttribute("maxY", m_maxY.ToString());
      ele.SetAttribute("xAxis", m_xAxis.ToString());

      // A color field that was never set holds default(Color), which equals Color.Empty. Such
      // colors are not written, so the attribute stays absent and the field reloads unset.
      if (!m_backColor.Equals(Color.Empty))
      {
        ele.SetAttribute("backColor", CStyle.GetStringFromColor(m_backColor));
      }

      if (!m_frameColor.Equals(Color.Empty))
      {
        ele.SetAttribute("frameColor", CStyle.GetStringFromColor(m_frameColor));
      }

      if (!m_lineColor.Equals(Color.Empty))
      {
        ele.SetAttribute("lineColor", CStyle.GetStringFromColor(m_lineColor));
      }

      if (!m_lineColor2.Equals(Color.Empty))
      {
        ele.SetAttribute("lineColor2", CStyle.GetStringFromColor(m_lineColor2));
      }

      if (!m_gridColor.Equals(Color.Empty))
      {
        ele.SetAttribute("gridColor", CStyle.GetStringFromColor(m_gridColor));
      }

      return ele;
    }


    //--------------------------------------------------------------------------------
    /// <summary>
    /// Draws this control
    /// </summary>
    /// <param name="parentLeft">x offset of parent</param>
    /// <param name="parentTop">y offset of parent</param>
    /// <param name="g">graphics object</param>
    //--------------------------------------------------------------------------------
    public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
    {
      // The surface is the border rectangle inset by one pixel on each side, so the fill leaves
      // the frame visible; with m_left 0, m_right 100 and parentLeft 0, the surface spans 1 to 99,
      // a width of 98.
      Rectangle rectSurface = Rectangle.FromLTRB(m_left + parentLeft + 1, m_top + parentTop + 1, m_right + parentLeft - 1, m_bottom + parentTop - 1);
      Rectangle rectBorder = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_right + parentLeft, m_bottom + parentTop);
      Brush brushBack = new SolidBrush(m_backColor);
      Pen penBorder = new Pen(m_frameColor);

      Pen penLine = new Pen(m_lineColor, 2);
      Pen penLine2 = new Pen(m_lineColor2, 1);

      Pen penGrid = new Pen(Color.FromArgb(128, m_gridColor), 1);
      Pen penGrid2 = new Pen(Color.FromArgb(128, m_gridColor), 2);

      g.FillRectangle(brushBack, rectSurface);

      g.DrawRectangle(penBorder, rectBorder);

      // ni is samples per pixel column; 1024 samples over a width of 98 give about 10.45, so
      // column x reads the sample at round(x * 10.45).
      double ni = Convert.ToDouble(m_dataLength) / Convert.ToDouble(rectSurface.Width);
      // yFact is pixels per unit of the Y range; a surface height of 58 with the default range of
      // -1 to 1 gives 29.
      double yFact = Convert.ToDouble(rectSurface.Height) / (m_maxY - m_minY);

      int xi = 0;
      int y0Calc = 0;

      // The baseline sits at the vertical middle of the surface, measured up from its bottom edge.
      int offset = rectSurface.Height / 2;
      penLine.Width = 2;
      penGrid.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

      for (int x = 0; x < rectSurface.Width; x++)
      {
        int xFinal = Convert.ToInt32(Convert.ToDouble(x) * ni);
        // Rounding can push the index to m_dataLength once the width reaches 2048 pixels or more;
        // the mask wraps 1024 back to 0 (1024 & 1023 = 0).
        xFinal = xFinal & (m_dataLength - 1);
        // Maps a sample linearly onto the MinY to MaxY range and then to pixels; with yFact 29 and
        // the default range, sample 1 gives 29, sample 0.5 gives 0 and sample 0 gives -29.
        int yCalc = Convert.ToInt32(yFact * (m_minY + (m_maxY - m_minY) * m_data[xFinal]));
        // A one-pixel vertical bar from the baseline toward the sample value fills the area under
        // the curve in LineColor2.
        g.DrawLine(penLine2, rectSurface.Left + x, rectSurface.Bottom - offset, rectSurface.Left + x,
                   rectSurface.Bottom - offset - yCalc + 1);
        // The connecting segment needs the previous point, so it starts at the second column; xi
        // and y0Calc carry that point forward.
        if (x > 0)
        {
          g.DrawLine(penLine, rectSurface.Left + xi, rectSurface.Bottom - offset - y0Calc, rectSurface.Left + x,
                     rectSurface.Bottom - offset - yCalc);
        }
        xi = x;
        y0Calc = yCalc;
      }

      DrawBorderAroundControl(parentLeft, parentTop, g);
    }


    private void InitializeWaveform()
    {
      // The buffer is always reset to 1024 samples, matching m_dataLength so that Draw's scaling
      // and mask agree.
      m_data = new float[1024];
      m_dataLength = 1024;
      Waveform.CreaveWaveformSine(m_data);
      for (int i = 0; i < m_data.Length; ++i)
      {
        // Each sample s becomes s * 0.5 + 0.5, so an input from -1 to 1 ends up from 0 to 1, which
        // Draw with the default range spreads back over the full height.
        m_data[i] = m_data[i] * 0.5f + 0.5f;
      }

    }

    #endregion
  }
}
