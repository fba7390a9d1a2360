/*
 * Defines a volume meter control with start, end and background colors. The colors are read from
 * and saved to "...ColorName" attributes, filled from skin defaults when missing, and looked up
 * again on clone. When a background image is present, Draw shows the frame chosen by the
 * parameter's default. Otherwise it paints a vertical gradient over the background. For export, it
 * renders as many frames as the control is tall, and each frame shows a gradient strip one step
 * taller than the one before.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using GUIEditor.Serialize;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
	public class CVolumeMeterView : CControl
	{
		private CNamedColor m_startColor = null;
		private CNamedColor m_endColor = null;
		private CNamedColor m_backColor = null;

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor StartColor
		{
			get { return m_startColor; }
			set { m_startColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor EndColor
		{
			get { return m_endColor; }
			set { m_endColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}

		private void CreateDefaultColors()
		{
			// Assigns only the colors that are still null, so values from XML or the properties
			// take priority. Every color is non-null afterwards for the brushes in Draw and
			// RenderImageFile.
			if( m_startColor == null ) m_startColor = m_skin.GetNamedColor("VolumeMeterStartColor", Color.LightGray);
			if( m_endColor == null ) m_endColor = m_skin.GetNamedColor("VolumeMeterEndColor", Color.WhiteSmoke);
			if( m_backColor == null ) m_backColor = m_skin.GetNamedColor("VolumeMeterBackColor", Color.White);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public CVolumeMeterView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			// Sets the base fields here directly and does not chain to a base constructor with
			// these arguments.
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_nodeName = "CVolumeMeterView";
			m_objectiveCClassType = "UIVolumeMeter";
			m_parent = parent;

			CreateDefaultColors();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public CVolumeMeterView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			m_objectiveCClassType = "UIVolumeMeter";

			if( node.Attributes[ "startColorName" ] != null ) m_startColor = m_skin.GetNamedColor(node.Attributes[ "startColorName" ].Value);
			if( node.Attributes[ "endColorName" ] != null ) m_endColor = m_skin.GetNamedColor(node.Attributes[ "endColorName" ].Value);
			if( node.Attributes[ "backColorName" ] != null ) m_backColor = m_skin.GetNamedColor(node.Attributes[ "backColorName" ].Value);

			CreateDefaultColors();
		}

		protected override string GetObjectiveCInitParameters()
		{
			string result = base.GetObjectiveCInitParameters();
			return result;
		}

		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement newElement = base.Save(parentElement);

			if( m_startColor != null ) newElement.SetAttribute("startColorName", m_startColor.Name);
			if( m_endColor != null ) newElement.SetAttribute("endColorName", m_endColor.Name);
			if( m_backColor != null ) newElement.SetAttribute("backColorName", m_backColor.Name);

			return newElement;
		}

		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			if( m_backgroundImage != null )
			{
				int backOffsetY = 0;
				// The image is treated as NumberOfImages frames of equal height stacked
				// vertically, and integer division drops any remainder rows.
				int backHeightUnit = m_backgroundImage.Image.Height / m_backgroundImage.NumberOfImages;
				// Maps the default value to a frame index by integer math. For example, with 16
				// frames and a default of 64, the index is 64 × 16 / 128 = 8, so the offset is 8
				// frame heights.
				if( m_parameter != null ) backOffsetY = backHeightUnit * (m_parameter.DefaultValue * m_backgroundImage.NumberOfImages / 128);

				g.DrawImage(m_backgroundImage.Image,
					Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom),
					m_backOffset.X,
					m_backOffset.Y + backOffsetY,
					m_right - m_left,
					m_bottom - m_top,
					GraphicsUnit.Pixel);
			}
			else
			{
				Rectangle renderRect = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_left + parentLeft + Width, m_top + parentTop + Height);

				Brush backBrush = new SolidBrush(m_backColor.Color);
				Brush gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(renderRect, m_startColor.Color, m_endColor.Color,
					System.Drawing.Drawing2D.LinearGradientMode.Vertical );

				// The gradient is painted over the whole background, so the background shows only
				// where gradient colors are not opaque.
				g.FillRectangle( backBrush, renderRect );
				g.FillRectangle( gradientBrush, renderRect );
				backBrush.Dispose();
				gradientBrush.Dispose();
			}

			DrawBorderAroundControl(parentLeft, parentTop, g);
		}

		protected override int GetNumberOfRenderedImages()
		{
			// One frame per pixel row of the control, so a 50-pixel meter exports 50 frames.
			return Height;
		}

		protected override void RenderImageFile(Graphics g, int scaleFactor)
		{
			Rectangle destRect = Rectangle.FromLTRB( 0, 0, Width * scaleFactor, Height * scaleFactor );

			Brush backBrush = new SolidBrush(m_backColor.Color);
			Brush gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(destRect, m_startColor.Color, m_endColor.Color,
				System.Drawing.Drawing2D.LinearGradientMode.Vertical );

			int numImages = this.GetNumberOfRenderedImages();
			for( int i = 0, offsetY = 0; i < numImages; i++, offsetY += (Height * scaleFactor) )
			{
				Rectangle renderRect = Rectangle.FromLTRB( 0, offsetY, Width * scaleFactor, offsetY + Height * scaleFactor);
				// Frame i fills a bottom strip (i + 1) × scaleFactor tall. With Height 50 and
				// scale 2, frame 0 is 2 pixels tall and frame 49 fills all 100 pixels. The brush
				// gradient spans one frame's height, starting from the top of the image.
				Rectangle gradRect = Rectangle.FromLTRB(0, renderRect.Bottom - (i + 1) * scaleFactor, Width * scaleFactor, renderRect.Bottom );
				g.FillRectangle( backBrush, renderRect );
				g.FillRectangle( gradientBrush, gradRect );
			}
		}

		protected override CView CreateClone()
		{
			CVolumeMeterView clone = base.CreateClone() as CVolumeMeterView;
			// Each color is looked up again through the clone's skin, so the clone refers to that
			// skin's named colors.
			clone.BackColor = clone.Skin.GetNamedColor(this.BackColor);
			clone.StartColor = clone.Skin.GetNamedColor(this.StartColor);
			clone.EndColor = clone.Skin.GetNamedColor(this.EndColor);
			return clone;
		}
	}
}
