using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
  /// <summary>
  /// Knob control that previews its modulation range as the pixel difference between two frames of
  /// the modulator image.
  /// </summary>
  public class CModulatorKnob: CControl
  {
    protected CImage m_modulator1Image;
    protected CImage m_modulator2Image;
    int m_numberOfCircles;
    protected int m_startAngle = 230;
    protected int m_endAngle = 310;
    protected int m_sweepAngle = 280;
    protected int m_Radius1 = 16;
    protected int m_Radius2 = 24;
    protected int m_brushSize = 4;

    /// <summary>
    /// Gets or sets the number of animation states in the image provided
    /// </summary>
    [Category("CModulatorKnob")]
    public int NumberOfCircles
    {
      get { return m_numberOfCircles; }
      set { m_numberOfCircles = value; }
    }

    /// <summary>
    /// Gets or sets the size of the brush to use when drawing the modulator circle
    /// </summary>
    [Category("CModulatorKnob")]
    public int BrushSize
    {
      get { return m_brushSize; }
      set { m_brushSize = value; }
    }


    /// <summary>
    /// Gets or sets the first radius for the modulator drawing.
    /// </summary>
    [Category("CModulatorKnob")]
    public int Radius1
    {
      get { return m_Radius1; }
      set { m_Radius1 = value; }
    }


    /// <summary>
    /// Gets or sets the second radius for the modulator drawing.
    /// </summary>
    [Category("CModulatorKnob")]
    public int Radius2
    {
      get { return m_Radius2; }
      set { m_Radius2 = value; }
    }

    /// <summary>
    /// The image to be used for the modulator 1.
    /// </summary>
    [Category("Common"), Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
    public CImage Modulator1Image
    {
      get { return m_modulator1Image; }
      set { m_modulator1Image = value; }
    }

    /// <summary>
    /// The image to be used for the modulator 2.
    /// </summary>
    [Category("Common"), Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
    public CImage Modulator2Image
    {
      get { return m_modulator2Image; }
      set { m_modulator2Image = value; }
    }

    protected Bitmap m_tempBitmap1;
    protected Bitmap m_tempBitmap2;
    public CModulatorKnob(CSkin skin, CLayout layout, CDialog dialog, CView parent)
        : base(skin, layout, dialog, "CModulatorKnob", parent)
    {
    }

    public CModulatorKnob()
    {
      m_nodeName = "CModulatorKnob";
    }


    /// <summary>
    /// Reads the radii, brush size and circle count. Absent attributes keep their defaults, and
    /// non-numeric values throw.
    /// </summary>
    public CModulatorKnob(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      if (node.Attributes["numberOfCircles"] != null)
        m_numberOfCircles = System.Convert.ToInt32(node.Attributes["numberOfCircles"].Value);
      if (node.Attributes["innerRadius"] != null)
        m_Radius1 = System.Convert.ToInt32(node.Attributes["innerRadius"].Value);
      if (node.Attributes["outerRadius"] != null)
        m_Radius2 = System.Convert.ToInt32(node.Attributes["outerRadius"].Value);
      if (node.Attributes["brushSize"] != null)
        m_brushSize = System.Convert.ToInt32(node.Attributes["brushSize"].Value);
    }

    /// <summary>
    /// Saves the CModulatorKnob settings to an XmlNode.
    /// </summary>
    /// <param name="parentElement">The parent element to append the settings to.</param>
    /// <returns>The original node with the new attributes.</returns>
    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement myself = base.Save(parentElement);
      
      myself.SetAttribute("innerRadius", m_Radius1.ToString());
      myself.SetAttribute("outerRadius", m_Radius2.ToString());
      myself.SetAttribute("brushSize", m_brushSize.ToString());
      myself.SetAttribute("numberOfCircles", m_numberOfCircles.ToString());
      
      return myself;
    }
    
    /// <summary>
    /// Implements CView specific clone operation.
    /// </summary>
    /// <returns>The new cloned </returns>
    protected override CView CreateClone()
    {
      CModulatorKnob modView = base.CreateClone() as CModulatorKnob;

      // The radii are rescaled for the paste target, but brush size is not. Images are shared by
      // reference, not copied.
      modView.Radius1 = CSkin.PasteProperties.Scale(m_Radius1);
      modView.Radius2 = CSkin.PasteProperties.Scale(m_Radius2);
      modView.BrushSize = m_brushSize;
      modView.Modulator1Image = m_modulator1Image;
      modView.Modulator2Image = m_modulator2Image;
      modView.NumberOfCircles = m_numberOfCircles;
      return modView;
    }

    /// <summary>
    /// Called when the view is moved.
    /// </summary>
    public override void OnViewMoved()
    {
      CViewContainer parent = m_parent as CViewContainer;
      if (parent == null) return;

      foreach (CView view in parent.Views)
      {
        if (view != this && view.Left > this.m_left && view.Right < this.m_right 
          && view.Top > this.m_top && view.Bottom < this.m_bottom)
        {
          CControl control = view as CControl;
          if (control != null)
          {
            this.Parameter = control.Parameter;
          }
        }
      }
    }

    /// <summary>
    /// Draws this view in the editor.
    /// </summary>
    /// <param name="parentLeft">The parent CViewContainers screen x position.</param>
    /// <param name="parentTop">The parent CViewContainers screen y position.</param>
    /// <param name="g">The graphics to use.</param>
    public override unsafe void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
    {
      if (m_backgroundImage != null)
      {
        g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB(parentLeft + m_left,
                                                                       parentTop + m_top,
                                                                       parentLeft + m_right,
                                                                       parentTop + m_bottom),
                             m_backOffset.X,
                             m_backOffset.Y,
                             m_right - m_left,
                             m_bottom - m_top,
                             GraphicsUnit.Pixel);
      }

      if (m_modulator1Image != null)
      {
        int numberOfRows = m_modulator1Image.Image.Height;
        int numberOfCols = m_modulator1Image.Image.Width;

        if (m_tempBitmap1 == null)
        {
          m_tempBitmap1 = new Bitmap(numberOfCols, numberOfRows);
        }
        else if (m_tempBitmap1.Height != numberOfCols || m_tempBitmap1.Width != numberOfCols)
        {
          m_tempBitmap1.Dispose();
          m_tempBitmap1 = new Bitmap(numberOfCols, numberOfCols);
        }
        // Frames are stacked vertically, each as tall as the image is wide. For example, 5 frames
        // of width 32 select rows 64 (middle frame) and 128 (last frame).
        int selector1 = numberOfCols * (m_modulator1Image.NumberOfImages / 2);
        int selector2 = numberOfCols * (m_modulator1Image.NumberOfImages - 1);

        Bitmap bitmap = m_modulator1Image.Image as Bitmap;
        // The pointer walk reads whole uint pixels, so the bits are locked in a 32-bit pixel format.
        BitmapData unmodulatedBitmapData = bitmap.LockBits(new Rectangle(0, 0, numberOfCols, numberOfRows), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        BitmapData tempBitmapData = m_tempBitmap1.LockBits(new Rectangle(0, 0, numberOfCols, numberOfCols), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        for (int i = 0; i < numberOfCols; i++)
        {
          uint* unmodulatedPixelPtr = (uint*)((byte*)unmodulatedBitmapData.Scan0 + unmodulatedBitmapData.Stride * (selector1 + i));
          uint* modulatedPixelPtr = (uint*)((byte*)unmodulatedBitmapData.Scan0 + unmodulatedBitmapData.Stride * (selector2 + i));
          uint* tempPixelPtr = (uint*)((byte*)tempBitmapData.Scan0 + tempBitmapData.Stride * i);
          for (int j = 0; j < numberOfCols; j++)
          {
            *tempPixelPtr++ = *modulatedPixelPtr++ - *unmodulatedPixelPtr++;
          }
        }

        // Both bitmaps must be unlocked before GDI+ can draw from them.
        bitmap.UnlockBits(unmodulatedBitmapData);
        m_tempBitmap1.UnlockBits(tempBitmapData);
        // Centers the difference frame. For example, Width 40 with a 32-pixel frame gives offset
        // 4; a larger frame gives a negative offset.
        int offsetX = (this.Width - numberOfCols) >> 1;
        int offsetY = (this.Height - numberOfCols) >> 1;
        g.DrawImageUnscaled(m_tempBitmap1, (parentLeft + m_left + offsetX), (parentTop + m_top + offsetY));

      }
      DrawBorderAroundControl(parentLeft, parentTop, g);
    }
  }
}
