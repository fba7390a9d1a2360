/*
 * Defines an editor view for an additive oscillator that keeps its colors, line width and corner
 * radius, reads them from a skin XML node, writes them back in Save, copies them to a clone, and
 * draws a preview. Both constructors end with CreateDefaultColors, which fills the four line, back
 * and frame colors from skin defaults where nothing was set. Draw needs those colors, and it needs
 * the parent to be a CViewContainer. Draw fills and frames the control rectangle, then plots a
 * fixed ramp shape from a cached buffer that is rebuilt only when the width changes.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using GUIEditor.PropertyEditors;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.GUI
{
	public class CAdditiveOscView : CControlGroup
	{
		private CNamedColor m_backColor;
		private CNamedColor m_frameColor;

		private CNamedColor m_lineColor;
		private CNamedColor m_lineColor2;

		/// <summary>
		/// Both volume colors are read, saved and cloned, but CreateDefaultColors does not cover
		/// them, so they stay null unless the XML node sets them or the fallbacks in the XML
		/// constructor apply.
		/// </summary>
		private CNamedColor m_volumeBackColor;
		private CNamedColor m_volumeFrameColor;

		/// <summary>
		/// The frame pen width in Draw, in pixels.
		/// </summary>
		private int m_lineWidth = 2;
		private int m_roundRectRadius = 4;

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor FrameColor
		{
			get { return m_frameColor; }
			set { m_frameColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor LineColor
		{
			get { return m_lineColor; }
			set { m_lineColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor LineColor2
		{
			get { return m_lineColor2; }
			set { m_lineColor2 = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor VolumeBackColor
		{
			get { return m_volumeBackColor; }
			set { m_volumeBackColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor VolumeFrameColor
		{
			get { return m_volumeFrameColor; }
			set { m_volumeFrameColor = value; }
		}

		public int LineWidth
		{
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}

		public int RoundRectRadius
		{
			get { return m_roundRectRadius; }
			set { m_roundRectRadius = value; }
		}

		/// <summary>
		/// Assigns only fields that are still null, so colors already read from XML or set through
		/// the properties are kept. Each default comes from the skin by name, with the given Color
		/// as the second argument.
		/// </summary>
		protected void CreateDefaultColors()
		{
			if( m_lineColor == null ) m_lineColor = m_skin.GetNamedColor("WaveformLineColor", Color.Gray);
			if( m_lineColor2 == null ) m_lineColor2 = m_skin.GetNamedColor("WaveformFillColor", Color.Gray);
			if( m_backColor == null ) m_backColor = m_skin.GetNamedColor("WaveformBackColor", Color.Silver);
			if( m_frameColor == null ) m_frameColor = m_skin.GetNamedColor("WaveformFrameColor", Color.LightGray);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public CAdditiveOscView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CAdditiveOscView", parent)
		{
			m_objectiveCClassType = "UIOscAdditiveOscView";
			CreateDefaultColors();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public CAdditiveOscView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			// Get the parameter by name
			CParameterChunk parameter = (m_parent as CViewContainer).DataChunk;

			m_objectiveCClassType = "UIOscAdditiveOscView";

			// Read colors
			if( node.Attributes[ "lineColor" ] != null ) m_lineColor = m_skin.GetNamedColor(node.Attributes[ "lineColor" ].Value);
			// Attributes that are missing leave their field null, and CreateDefaultColors fills it
			// at the end of the constructor.
			if( node.Attributes[ "lineColor2" ] != null ) m_lineColor2 = m_skin.GetNamedColor(node.Attributes[ "lineColor2" ].Value);
			if( node.Attributes[ "backColor" ] != null ) m_backColor = m_skin.GetNamedColor(node.Attributes[ "backColor" ].Value);
			if( node.Attributes[ "frameColor" ] != null ) m_frameColor = m_skin.GetNamedColor(node.Attributes[ "frameColor" ].Value);
			// When no volume attribute is present, the fallback copies the line colors as they
			// stand at this point. Skin defaults are applied only afterwards, so a missing
			// lineColor or lineColor2 attribute makes the fallback null as well.
			if( node.Attributes[ "volumeBackColor" ] != null ) m_volumeBackColor = m_skin.GetNamedColor(node.Attributes[ "volumeBackColor" ].Value);
				else m_volumeBackColor = m_lineColor2;
			if( node.Attributes[ "volumeFrameColor" ] != null ) m_volumeFrameColor = m_skin.GetNamedColor(node.Attributes[ "volumeFrameColor" ].Value);
				else m_volumeFrameColor = m_lineColor;

			// int.Parse throws on text that is not an integer, so a malformed attribute stops the
			// load of this node.
			if( node.Attributes[ "lineWidth" ] != null ) m_lineWidth = int.Parse(node.Attributes[ "lineWidth" ].Value);
			if( node.Attributes[ "roundRectRadius" ] != null ) m_roundRectRadius = int.Parse(node.Attributes[ "roundRectRadius" ].Value);
			CreateDefaultColors();
		}

		/// <summary>
		/// Null colors are left out of the element, but lineWidth and roundRectRadius are always
		/// written. Because of this, a reload gives back the same sizes, and any color left out
		/// picks up the skin default again.
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement newElement = base.Save(parentElement);

			if( m_backColor != null ) newElement.SetAttribute("backColor", m_backColor.Name);
			if( m_frameColor != null ) newElement.SetAttribute("frameColor", m_frameColor.Name);
			if( m_lineColor != null ) newElement.SetAttribute("lineColor", m_lineColor.Name);
			if( m_lineColor2 != null ) newElement.SetAttribute("lineColor2", m_lineColor2.Name);
			if( m_volumeFrameColor != null ) newElement.SetAttribute("volumeFrameColor", m_volumeFrameColor.Name);
			if( m_volumeBackColor != null ) newElement.SetAttribute("volumeBackColor", m_volumeBackColor.Name);

			newElement.SetAttribute("lineWidth", m_lineWidth.ToString());
			newElement.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());

			return newElement;
		}

		protected override CView CreateClone()
		{
			CAdditiveOscView clone = base.CreateClone() as CAdditiveOscView;
			// Each color is looked up again through the clone's own skin, so the clone ends up
			// with that skin's named color and not this view's instance.
			clone.LineColor = clone.Skin.GetNamedColor(this.LineColor);
			clone.LineColor2 = clone.Skin.GetNamedColor(this.LineColor2);
			clone.BackColor = clone.Skin.GetNamedColor(this.BackColor);
			clone.FrameColor = clone.Skin.GetNamedColor(this.FrameColor);
			clone.VolumeBackColor = clone.Skin.GetNamedColor(this.VolumeBackColor);
			clone.VolumeFrameColor = clone.Skin.GetNamedColor(this.VolumeFrameColor);
			clone.LineWidth = this.LineWidth;
			clone.RoundRectRadius = this.RoundRectRadius;

			return clone;
		}

		private float[] m_waveformBuffer = null;
        /// <summary>
        /// Returns a ramp of length values given by i / length − 0.5, which runs from −0.5 up to
        /// just below 0.5. The array is cached and rebuilt only when the requested length differs
        /// from the cached one.
        /// </summary>
        private float[] GetWaveformBuffer(int length)
        {
			// No bother if this is already allocated
			if( m_waveformBuffer != null && m_waveformBuffer.Length == length ) return m_waveformBuffer;
			
			float fMul = 1.0f / Convert.ToSingle(length);
			m_waveformBuffer = new float[ length ];

			for( int i = 0; i < length; i++ )
			{
				// With length 4 the buffer holds −0.5, −0.25, 0 and 0.25.
				m_waveformBuffer[ i ] = Convert.ToSingle(i) * fMul - 0.5f;
			}

			return m_waveformBuffer;
        }


		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// Get the parameter by name
			CParameterChunk parameter = (m_parent as CViewContainer).DataChunk;

			// Find the backing data objects
			string groupId = "";
			string chunkName = parameter.Name;
			if( m_parameterGroup != null )
			{
				groupId = ParameterGroup.Id + ".";
				chunkName = m_parameterGroup.Chunk.Name;
			}

			// Get the parameters for this view
			CParameter pW1 = parameter.GetParameter(groupId + "w1");
			pW1 = parameter.GetParameter(groupId + "t1");
			CParameter pP1 = parameter.GetParameter(groupId + "p1");
			CParameter pG1 = parameter.GetParameter(groupId + "g1");

			// Resets the vertical background offset before base.Draw, so the background is drawn
			// from the top of its source.
			m_backOffset.Y = 0;
			base.Draw(parentLeft, parentTop, g, scaleFactor);

			Brush brushBack = new SolidBrush(m_backColor.Color);
			Pen penFrame = new Pen(m_frameColor.Color, m_lineWidth);
			Rectangle roundRect = Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom);

			g.FillRectangle(brushBack, roundRect);
			g.DrawRectangle(penFrame, roundRect);

			// When the skin renders to an image, only the filled and framed rectangle is drawn,
			// and the waveform preview is left out.
			if( m_skin.IsRendering && m_renderToImage ) return;

			Pen penHighLight = new Pen(m_lineColor2.Color);
			Pen penDarkHighlight = new Pen(m_lineColor.Color);

			// New engine
			Rectangle boundsRect = Rectangle.FromLTRB(parentLeft + m_left + 2, parentTop + m_top + 2, parentLeft + m_right - 2, parentTop + m_bottom - 2);
			float[] waveformBuffer = GetWaveformBuffer(boundsRect.Width);

			int steps = boundsRect.Width;
			float halfHeight = Convert.ToSingle(boundsRect.Height) * 0.5f;

			Point pOld = Point.Empty;
			Point pNew = Point.Empty;
			// The baseline is the vertical centre of the inset area.
			int y = boundsRect.Top + (boundsRect.Height >> 1);

			for( int i = 0; i < steps; i++ )
			{
				pNew.X = boundsRect.Left + i;
				// Screen Y grows downward, so negative buffer values land below the baseline. For
				// example, with a height of 40 the halfHeight is 20, a value of −0.5 gives y + 10
				// and 0.25 gives y − 5. The ramp therefore rises from left to right across half
				// the height.
				pNew.Y = y - Convert.ToInt32( halfHeight * waveformBuffer[ i ] );

				// Align
				g.DrawLine(penHighLight, pNew.X, y, pNew.X, pNew.Y);
				
				// Draw
				if( i > 0 ) g.DrawLine(penDarkHighlight, pOld, pNew);
				
				// Shift
				pOld = pNew;
			}


			DrawBorderAroundControl(parentLeft, parentTop, g);
		}
	}
}
