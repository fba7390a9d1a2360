/*
 * Draws an editor knob by computing, pixel by pixel, the difference between two square frames of a
 * vertically stacked modulator image and painting the result centered over the background. The XML
 * constructor reads optional radius, brush-size and circle-count attributes; Save writes the same
 * attribute names back onto the base element, and CreateClone copies them. OnViewMoved takes the
 * Parameter of any control lying fully inside this knob's bounds. Draw paints the background
 * first, then the computed frame, then the selection border.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using GUIEditor.PropertyEditors;
using System.Drawing.Design;
using System.ComponentModel;

namespace GUIEditor.GUI
{
	public class CModulatorKnob : CControl
	{
		protected int m_startAngle = 230;
		protected int m_endAngle = 310;
		protected int m_sweepAngle = 280;
		protected int m_Radius1 = 16;
		protected int m_Radius2 = 24;
		protected int m_brushSize = 4;
		/// <summary>
		/// Has no initializer, so it stays 0 unless the "numberOfCircles" attribute or the property
		/// sets it.
		/// </summary>
		private int m_numberOfCircles;

		protected CImage m_modulator1Image = null;
		protected CImage m_modulator2Image = null;

		/// <summary>
		/// Kept between Draw calls and reused while its size matches; otherwise it is disposed and
		/// replaced.
		/// </summary>
		protected Bitmap m_tempBitmap1;
		protected Bitmap m_tempBitmap2;

		[Category("CModulatorKnob")]
		public int NumberOfCircles
		{
			get { return m_numberOfCircles; }
			set { m_numberOfCircles = value; }
		}

		[Category("CModulatorKnob")]
		public int BrushSize
		{
			get { return m_brushSize; }
			set { m_brushSize = value; }
		}

		[Category("CModulatorKnob")]
		public int Radius1
		{
			get { return m_Radius1; }
			set
			{
				m_Radius1 = value;
			}
		}

		[Category("CModulatorKnob")]
		public int Radius2
		{
			get { return m_Radius2; }
			set
			{
				m_Radius2 = value;
			}
		}

		[Category("Common")]
		[Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage Modulator1Image
		{
			get { return m_modulator1Image; }
			set { m_modulator1Image = value; }
		}

		[Category("Common")]
		[Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage Modulator2Image
		{
			get { return m_modulator2Image; }
			set { m_modulator2Image = value; }
		}


		public CModulatorKnob(CSkin skin, CView parent)
			: base(skin, "CModulatorKnob", parent)
		{
		}

		public CModulatorKnob()
		{
			this.m_nodeName = "CModulatorKnob";
		}

		/// <summary>
		/// Each attribute is optional, and a missing one keeps the field default, for example
		/// innerRadius 16 and outerRadius 24. Convert.ToInt32 throws a FormatException on
		/// non-numeric text.
		/// </summary>
		public CModulatorKnob(CSkin skin, XmlNode node, CView parent)
			: base(skin, node, parent)
		{
			if (node.Attributes["numberOfCircles"] != null)
			{
				m_numberOfCircles = Convert.ToInt32(node.Attributes["numberOfCircles"].Value);
			}

			if (node.Attributes["innerRadius"] != null)
			{
				m_Radius1 = Convert.ToInt32(node.Attributes["innerRadius"].Value);
			}
			if (node.Attributes["outerRadius"] != null)
			{
				m_Radius2 = Convert.ToInt32(node.Attributes["outerRadius"].Value);
			}
			if (node.Attributes["brushSize"] != null)
			{
				m_brushSize = Convert.ToInt32(node.Attributes["brushSize"].Value);
			}
		}

		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement node = base.Save(parentElement);

			node.SetAttribute("innerRadius", m_Radius1.ToString());
			node.SetAttribute("outerRadius", m_Radius2.ToString());
			node.SetAttribute("brushSize", m_brushSize.ToString());
			node.SetAttribute("numberOfCircles", m_numberOfCircles.ToString());

			return node;
		}

		protected override CView CreateClone()
		{
			CModulatorKnob clone = base.CreateClone() as CModulatorKnob;
			clone.Radius1 = m_Radius1;
			clone.Radius2 = m_Radius2;
			clone.BrushSize = m_brushSize;
			// The images are assigned by reference, so the clone and the original share the same
			// CImage objects.
			clone.Modulator1Image = m_modulator1Image;
			clone.Modulator2Image = m_modulator2Image;
			clone.NumberOfCircles = m_numberOfCircles;
			return clone;
		}

		/// <summary>
		/// Code called if this control moves onto another control.
		/// Searches the container for controls lying inside our bounds and 
		/// sets our parameter to theirs.
		/// </summary>
		public override void OnViewMoved()
		{
			// Find a control above us
			CViewContainer container = m_parent as CViewContainer;
			if (container == null)
			{
				return;
			}
			foreach (CView view in container.Views)
			{

				// The comparisons are strict, so a control whose edge touches this knob's edge
				// does not count. If several controls match, each one overwrites Parameter, so the
				// last match in container order wins.
				if (view != this && view.Left > m_left && view.Right < m_right && view.Top > m_top && view.Bottom < m_bottom)
				{
					// Found a control above us.
					// if it is a CControl, take its parameter
					CControl control = view as CControl;
					if (control != null)
					{
						Parameter = control.Parameter;
					}
				}
			}
		}

		public unsafe override void Draw(int parentLeft, int parentTop, Graphics g)
		{
			if (m_backgroundImage != null)
			{
				g.DrawImage(m_backgroundImage.Image,
					Rectangle.FromLTRB(
					parentLeft + m_left,
					parentTop + m_top,
					parentLeft + m_right,
					parentTop + m_bottom),
					m_backOffset.X, m_backOffset.Y, m_right - m_left, m_bottom - m_top, GraphicsUnit.Pixel);
			}

			if (m_modulator1Image != null)
			{


				int bh = m_modulator1Image.Image.Height;
				int bw = m_modulator1Image.Image.Width;
				// create new bitmaps for modulator
				if (m_tempBitmap1 == null)
				{
					m_tempBitmap1 = new Bitmap(bw, bh);
				}
				else
				{
					if ((m_tempBitmap1.Height != bw) || (m_tempBitmap1.Width != bw))
					{
						m_tempBitmap1.Dispose();
						m_tempBitmap1 = new Bitmap(bw, bw);
					}
				}



				// The frames are stacked vertically, each bw rows tall. offset is the first row of
				// the middle frame and ratio is the first row of the last frame. With bw 32 and
				// five images, offset = 32*2 = 64 and ratio = 32*4 = 128.
				int offset = bw * (m_modulator1Image.NumberOfImages / 2);
				int ratio = bw * (m_modulator1Image.NumberOfImages - 1);
				// Get references to image properties
				Bitmap bm1 = m_modulator1Image.Image as Bitmap;
				BitmapData bmData1 = bm1.LockBits(new Rectangle(0, 0,
												   bw, bh),
												ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				// The temporary bitmap is bw by bw, one frame. Both are locked as 32-bit ARGB,
				// because the loop below walks whole uint pixels.
				BitmapData bmData3 = m_tempBitmap1.LockBits(new Rectangle(0, 0, bw, bw),
													ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

				for (int y = 0; y < bw; y++)
				{
					uint* pdest1, psrc, pRatio;
					// Rows are addressed through Stride rather than width*4, because a locked row
					// may be padded.
					pdest1 = (uint*)((byte*)bmData1.Scan0 + bmData1.Stride * (offset + y));
					pRatio = (uint*)((byte*)bmData1.Scan0 + bmData1.Stride * (ratio + y));

					uint* pdest3 = (uint*)((byte*)bmData3.Scan0 + bmData3.Stride * y);

					// Each destination pixel is the last frame's pixel minus the middle frame's
					// pixel, taken as one unsigned 32-bit value, so a larger subtrahend wraps
					// around instead of going negative.
					for (int x = 0; x < bw; x++)
					{
						*pdest3++ = *pRatio++ - *pdest1++;
					}
				}

				bm1.UnlockBits(bmData1);
				m_tempBitmap1.UnlockBits(bmData3);
				// Centers the frame inside the control. With Width 40 and bw 32, diffWidth is 8 >>
				// 1 = 4. A frame wider than the control gives a negative shift.
				int diffWidth = Width - bw;
				diffWidth = diffWidth >> 1;
				int diffHeight = Height - bw;
				diffHeight = diffHeight >> 1;
				g.DrawImageUnscaled(m_tempBitmap1, parentLeft + m_left + diffWidth, parentTop + m_top + diffHeight);
			}

			// The border is drawn last so it stays on top of the images.
			DrawBorderAroundControl(parentLeft, parentTop, g);
		}
	}
}
