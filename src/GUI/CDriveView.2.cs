/*
 * Draws a six-section envelope curve inside a framed control, built from the default values of
 * parameters in the view's parameter group, and saves or clones its colors. Colors come from
 * optional XML attributes, and CreateDefaultColors then fills any still missing from named skin
 * colors. A static set of five curve-shape tables is built once and shared by every instance;
 * linearInterpolate blends two neighbouring tables to bend each section between its start and end
 * levels. On each Draw, updateEnvelopeSections lays out the sections' rectangles and handle
 * positions, and DrawEnvelopeSection paints them one by one.
 */
using GUIEditor.PropertyEditors;
using System;
using System.Collections.Generic;
using System.Xml;

using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

namespace GUIEditor.GUI
{
	public class CDriveView : CControlGroup
	{
		/// <summary>
		/// Five shape tables of ENVELOPE_CURVE_SIZE+1 entries, each rising from 0 at index 0 to 1
		/// at index 1024; static, so the first constructed view fills it and all later views and
		/// linearInterpolate reuse it.
		/// </summary>
		private static List<double[]> m_envelopeSlopes;
		/// <summary>
		/// Six entries once laid out: a fixed lead-in, four sections read from parameters and a
		/// fixed lead-out; allocated on the first layout and refilled in place on every later one.
		/// </summary>
		private EnvelopeSection[] m_envelopeSections;

		private CNamedColor m_axisColor;
		[Category("Colors"),
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor AxisColor
		{
			set
			{
				m_axisColor = value;
			}
			get
			{
				return m_axisColor;
			}
		}

		private CNamedColor m_lineColor;
		[Category("Colors"),
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor LineColor
		{
			set
			{
				m_lineColor = value;
			}
			get
			{
				return m_lineColor;
			}
		}
		
		
		private CNamedColor m_lineColor2;
		[Category("Colors"),
		 Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor LineColor2
		{
			set
			{
				m_lineColor2 = value;
			}
			get
			{
				return m_lineColor2;
			}
		}
		
		private CNamedColor m_backColor;
		[Category("Colors"),
		Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor BackColor
		{
			set
			{
				m_backColor = value;
			}
			get
			{
				return m_backColor;
			}
		}
		private CNamedColor m_frameColor;
		[Category("Colors"),
		 Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor FrameColor
		{
			set
			{
				m_frameColor = value;
			}
			get
			{
				return m_frameColor;
			}
		}
		CNamedColor m_pointBackColor;
		
		CNamedColor m_pointForeColor;
		
		/// <summary>
		/// Number of entries Draw walks; updateEnvelopeSections sets it to 0 without a parameter
		/// group and to 6 otherwise, so this starting value is replaced before any drawing.
		/// </summary>
		private int m_numberOfEnvelopeSections = 4;
		private static readonly int ENVELOPE_CURVE_SIZE = 1024;
		/// <summary>
		/// Half-size in pixels of the slope handle, giving a 6 by 6 ellipse; m_pointRectSize
		/// likewise gives 4 by 4 level handles.
		/// </summary>
		private int m_slopeRadiusSize = 3;
		private int m_pointRectSize = 2;

		/// <summary>
		/// Each color is read only when its attribute is present; CreateDefaultColors must run
		/// afterwards so it fills just the colors the XML left null.
		/// </summary>
		public CDriveView( CSkin skin, XmlNode node, CView parent )
			: base( skin, node, parent )
		{
			if (node.Attributes["axisColor"] != null)
			{
				m_axisColor = m_skin.GetNamedColor(node.Attributes["axisColor"].Value);
			}

			if (node.Attributes["lineColor"] != null)
			{
				m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
			}

			if (node.Attributes["lineColor2"] != null)
			{
				m_lineColor2 = m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
			}
			if (node.Attributes["backColor"] != null)
			{
				m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
			}

			if (node.Attributes["frameColor"] != null)
			{
				m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
			}

			CreateEnvelopeSlopes();

		
			CreateDefaultColors();
			
		}
		public CDriveView(CSkin skin, CView parent)
		{
			m_parent = parent;
			m_skin = skin;
			m_nodeName = "CDriveView";
			
			CreateEnvelopeSlopes();
			CreateDefaultColors();
		}
		
		/// <summary>
		/// Fills each color that is still null from the skin color of the given name, passing a
		/// system color as second argument; colors already set are kept.
		/// </summary>
		protected void CreateDefaultColors()
		{
			if (m_lineColor == null)
			{
				m_lineColor = m_skin.GetNamedColor("DistortionLineColor", Color.Gray);
			}
			if (m_lineColor2 == null)
			{
				m_lineColor2 = m_skin.GetNamedColor("DistortionLineColor2", Color.Gray);
			}

			if (m_backColor == null)
			{
				m_backColor = m_skin.GetNamedColor("DistortionBackColor", Color.Silver);
			}

			if (m_frameColor == null)
			{
				m_frameColor = m_skin.GetNamedColor("DistortionFrameColor", Color.LightGray);
			}
			if (m_axisColor == null)
			{
				m_axisColor = m_skin.GetNamedColor("DistortionAxisColor", Color.Black);
			}
			
		}

		/// <summary>
		/// The clone is handed the same parameter group, so both views draw from the same
		/// parameters.
		/// </summary>
		protected override CView CreateClone()
		{
			CDriveView newDriveView = base.CreateClone() as CDriveView;
			newDriveView.AxisColor = newDriveView.Skin.GetNamedColor(m_axisColor);
			newDriveView.BackColor = newDriveView.Skin.GetNamedColor(m_backColor);
			newDriveView.FrameColor = newDriveView.Skin.GetNamedColor(m_frameColor);
			newDriveView.LineColor = newDriveView.Skin.GetNamedColor(m_lineColor);
			newDriveView.LineColor2 = newDriveView.Skin.GetNamedColor(m_lineColor2);
			newDriveView.ParameterGroup = m_parameterGroup;

			return newDriveView;
		}

		
		
		
		/// <summary>
		/// Builds the shared tables only on the first call; index i stands for position i/1024
		/// along a section. Table 0 rises steeply at first, table 1 is a quarter sine, table 2 a
		/// straight line, table 3 is one minus a quarter cosine and rises slowly first, and table 4
		/// is table 0 mirrored, rising slowly and steepening at the end.
		/// </summary>
		private void CreateEnvelopeSlopes()
		{
			if (m_envelopeSlopes == null)
			{
				m_envelopeSlopes = new List<double[]>();
				m_envelopeSlopes.Add( new double[ENVELOPE_CURVE_SIZE+1] );
				m_envelopeSlopes.Add( new double[ENVELOPE_CURVE_SIZE+1] );
				m_envelopeSlopes.Add( new double[ENVELOPE_CURVE_SIZE+1] );
				m_envelopeSlopes.Add( new double[ENVELOPE_CURVE_SIZE+1] );
				m_envelopeSlopes.Add( new double[ENVELOPE_CURVE_SIZE+1] );
				
				double delta = 1.0;
				double lowLevel = 1.0 / 1000.0;  // -60dB
				// delta shrinks by this factor each step, from 1 at i = 0 to lowLevel at i = 1024;
				// halfway it is about 0.0316.
				double multiplier = Math.Pow( lowLevel, 1.0 / (1024) );
				double arc = 6.28318530717958 / (4*Convert.ToDouble(ENVELOPE_CURVE_SIZE));
				// This constant is three quarters of a turn, so table 3 starts at 1 + sin(3pi/2) =
				// 0 and ends at 1 + sin(2pi) = 1.
				double halfPi = 4.71238898038469;
				double invSize = 1.0 / 1024.0;
				
				double[] slopes0 = m_envelopeSlopes[0];
				double[] slopes1 = m_envelopeSlopes[1];
				double[] slopes2 = m_envelopeSlopes[2];
				double[] slopes3 = m_envelopeSlopes[3];
				double[] slopes4 = m_envelopeSlopes[4];
				
				for ( int i = 0; i <= 1024; ++i )
				{
					// Maps delta from 1..lowLevel onto 0..1 and subtracts from 1; i = 512 gives 1
					// - (0.0316 - 0.001)/0.999, about 0.969.
					slopes0[i] = 1.0 - ( 1.0 / ( 1.0 - lowLevel ) * ( delta - lowLevel ) );
					slopes1[i] = Math.Sin( Convert.ToDouble(i) * arc );
					slopes2[i] = invSize * Convert.ToDouble(i);
					slopes3[i] = 1.0 + Math.Sin( halfPi + Convert.ToDouble(i) * arc );
					// Stored from the back, so slopes4[j] equals 1 - slopes0[1024 - j]; at j = 512
					// it is about 0.031.
					slopes4[1024-i] = 1.0 / (1.0 - lowLevel ) * ( delta - lowLevel ); // Scale
					delta *= multiplier;
				}
			}
			
			return;
		}
		
		/// <summary>
		/// Writes only colors that do not compare equal to Color.Empty, using the attribute names
		/// the XML constructor reads.
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement newEl = base.Save(parentElement);

			if (!m_backColor.Equals(Color.Empty))
			{
				newEl.SetAttribute("backColor", m_backColor.Name);
			}

			if (!m_frameColor.Equals(Color.Empty))
			{
				newEl.SetAttribute("frameColor", m_frameColor.Name);
			}

			if (!m_lineColor.Equals(Color.Empty))
			{
				newEl.SetAttribute("lineColor", m_lineColor.Name);
			}
			if (!m_lineColor2.Equals(Color.Empty))
			{
				newEl.SetAttribute("lineColor2", m_lineColor2.Name);
			}
			if (!m_lineColor.Equals(Color.Empty))
			{
				newEl.SetAttribute("lineColor", m_lineColor.Name);
			}
			if (!m_axisColor.Equals(Color.Empty))
			{
				newEl.SetAttribute("axisColor", m_axisColor.Name);
			}
			return newEl;
		}
		
		/// <summary>
		/// Rebuilds the six sections from parameter defaults and lays them out in drawRect. A level
		/// is (default - 64) / 64 and a slope default / 127, so a level default of 96 gives 0.5 and
		/// a slope default of 127 gives 1.
		/// </summary>
		private void updateEnvelopeSections( Rectangle drawRect)
		{
			m_numberOfEnvelopeSections = 0;
		
			if ( m_parameterGroup == null )
			{
				return;
			}
			
			CParameter ilParm = m_parameterGroup.GetParameter("il");
			CParameter limiterParm = m_parameterGroup.GetParameter("0l");
			m_parameterGroup.GetParameter("sn");
			m_parameterGroup.GetParameter("sp");
			
			m_numberOfEnvelopeSections = 6;
			int y0 = ilParm.DefaultValue - 64;
			double begOffset = 0.0;
			double endDeltay = 0.0;
			int lengthSum = 0;
			
			if (m_envelopeSections == null)
			{
				m_envelopeSections = new EnvelopeSection[m_numberOfEnvelopeSections];
			}

			// With begOffset zero, the lead-in starts and ends at the first section's level, so it
			// draws flat.
			m_envelopeSections[1].initialValue = Convert.ToDouble(y0) / 64.0;
			m_envelopeSections[0].initialValue = m_envelopeSections[1].initialValue - 0.5 * begOffset;
			m_envelopeSections[0].finalValue = m_envelopeSections[1].initialValue;
			m_envelopeSections[0].slope = 0.5;
			m_envelopeSections[0].length = 16;

			// Each middle section reads three consecutive metadata entries (length, end level,
			// slope), so sections 1 to 4 use entries idx to idx+11; each starts where the previous
			// one ended.
			int idx = limiterParm.Index;
			for (int i = 1; i < m_numberOfEnvelopeSections - 1; i++)
			{			
				int l0 = CParameterMetadata.Instance.Parameters[idx].DefaultValue + 1;
				int y1 = CParameterMetadata.Instance.Parameters[idx + 1].DefaultValue - 64;
				int s0 = CParameterMetadata.Instance.Parameters[idx + 2].DefaultValue;

				m_envelopeSections[i].initialValue = Convert.ToDouble(y0) / 64.0;
				m_envelopeSections[i].finalValue = Convert.ToDouble(y1) / 64.0;
				m_envelopeSections[i].slope = Convert.ToDouble(s0) / 127.0;
				m_envelopeSections[i].length = l0;
				lengthSum += l0;
				
				y0 = y1;
				idx += 3;
			}
			
			// The lead-out starts at the last middle section's end level and, with endDeltay zero,
			// stays there.
			m_envelopeSections[m_numberOfEnvelopeSections - 1].initialValue = 
				m_envelopeSections[m_numberOfEnvelopeSections - 2].finalValue;
			m_envelopeSections[m_numberOfEnvelopeSections - 1].finalValue = 
				m_envelopeSections[m_numberOfEnvelopeSections - 2].finalValue +
				0.5 * endDeltay;
			m_envelopeSections[m_numberOfEnvelopeSections - 1].slope = 0.5;
			m_envelopeSections[m_numberOfEnvelopeSections - 1].length = 16;

			int drawRectHeight = drawRect.Height;
			int drawRectWidth = drawRect.Width;

			// Calculate scaled length for each section.
			int yzero = (drawRect.Top + drawRect.Bottom) / 2;
			int totalWidth = 0;
			double yScale = Convert.ToDouble(drawRectHeight) / 4.0; // +- 1.
			// The middle sections together take 80% of the width, and the 16-unit end sections use
			// the same factor; width 400 with lengthSum 160 gives xScale 2, so each end section is
			// 32 pixels.
			double xScale = Convert.ToDouble(drawRectWidth) / (1.25 * Convert.ToDouble(lengthSum));
			
			// Sections are placed left to right from the running totalWidth; a level v is drawn at
			// yzero - v * yScale, so levels of plus or minus 1 stay in the middle half of the
			// rectangle.
			for (int i = 0; i < m_numberOfEnvelopeSections; i++)
			{
				m_envelopeSections[i].scaledLength = 
					Convert.ToInt32( xScale * Convert.ToDouble(m_envelopeSections[i].length ) );

				int x0 = totalWidth;
				int x1 = totalWidth + m_envelopeSections[i].scaledLength;
				
				int iv = Convert.ToInt32(m_envelopeSections[i].initialValue * yScale);
				int fv = Convert.ToInt32(m_envelopeSections[i].finalValue * yScale);
				int center = ( x0 + x1 ) >> 1;
				// The slope handle sits on the curve at the section's midpoint, found with the
				// same interpolation DrawEnvelopeSection uses.
				double at0_5 = linearInterpolate(m_envelopeSections[i].initialValue,
					m_envelopeSections[i].finalValue, 0.5, m_envelopeSections[i].slope);

		        int convertedValue = Convert.ToInt32( at0_5 * yScale );
                int slopeMidPoint = yzero - convertedValue;

				m_envelopeSections[i].sectionRect = 
					Rectangle.FromLTRB( drawRect.Left + totalWidth,
						drawRect.Top,
						drawRect.Left + totalWidth + m_envelopeSections[i].scaledLength,
						drawRect.Bottom );
				// A section's end handle and the next section's start handle share both x and
				// level, so they are drawn at the same point.
				m_envelopeSections[i].initialValueRect = 	
					rectAroundPoint( drawRect.Left + x0, yzero - iv, m_pointRectSize );
				m_envelopeSections[i].finalValueRect = 	
					rectAroundPoint( drawRect.Left + x1, yzero - fv, m_pointRectSize );
				m_envelopeSections[i].slopeRect = 
					rectAroundPoint( drawRect.Left + center, slopeMidPoint, m_slopeRadiusSize );
				totalWidth += m_envelopeSections[i].scaledLength;
			}
		}

		/// <summary>
		/// Recomputes the layout on every paint; insideRect is one pixel inside the frame drawn on
		/// outsideRect, so section fills leave the frame visible.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, Graphics g)
		{
			Rectangle insideRect = Rectangle.FromLTRB(
				m_left + parentLeft + 1,
				m_top + parentTop + 1,
				m_right + parentLeft - 1,
				m_bottom + parentTop - 1);
			Rectangle outsideRect = Rectangle.FromLTRB(
				m_left + parentLeft,
				m_top + parentTop,
				m_right + parentLeft,
				m_bottom + parentTop);
			
			Brush backBrush = new SolidBrush(m_backColor.Color);
			Pen framePen = new Pen(m_frameColor.Color);
			Pen forePen = new Pen(m_lineColor.Color, 2.0F);
			Pen backPen = new Pen(m_lineColor2.Color, 1.0F);
			
			updateEnvelopeSections(insideRect);
			
			g.DrawRectangle(framePen, outsideRect);
			
			for (int i = 0; i < m_numberOfEnvelopeSections; i++)
			{
				// Only the four middle sections get a slope handle; the lead-in and lead-out keep
				// a fixed slope.
				bool drawSlope = (i > 0) && ( i < m_numberOfEnvelopeSections - 1 );

				DrawEnvelopeSection( g, forePen, backPen, backBrush, m_envelopeSections[i], drawSlope );
			}
			
			base.DrawBorderAroundControl(parentLeft, parentTop, g);
		}

		/// <summary>
		/// Vertical scale is a quarter of the section height, matching yScale in
		/// updateEnvelopeSections, so the handles land on the drawn curve.
		/// </summary>
		protected void DrawEnvelopeSection( 
			Graphics g, 
			Pen forePen, 
			Pen backPen, 
			Brush backBrush, 
			EnvelopeSection envSection, 
			bool drawSlope )
		{
			g.FillRectangle( backBrush, envSection.sectionRect );
			
			int xlast = 0;
			int ylast = 0;
			
			double invWidth = 1.0 / Convert.ToDouble( envSection.sectionRect.Width );
			double heightSpacing = Convert.ToDouble( envSection.sectionRect.Height ) / 4.0;
			// forePen is shared across sections and thinned to 1 pixel for the handle outlines
			// below, so it must be set back to 2 before each curve.
			forePen.Width = 2.0F;
			
			// Draw details.
			Rectangle r = envSection.sectionRect;
			int centerY = ( r.Top + r.Bottom ) / 2;
			for ( int x = 0; x < envSection.sectionRect.Width; ++x )
			{
				double z = Convert.ToDouble(x) * invWidth;
				int y = Convert.ToInt32( linearInterpolate( envSection.initialValue, envSection.finalValue,
				                                           z, envSection.slope ) * heightSpacing);
				
				// Thin column from the center line to the curve shades the area under it; the
				// thick segment joins the previous column, so the first column draws none.
				g.DrawLine( backPen, r.Left + x, centerY, r.Left + x, centerY - y + 1 );
				if ( x > 0 )
					g.DrawLine( forePen, r.Left + xlast, centerY - ylast, r.Left + x, centerY - y );
					
				xlast = x;
				ylast = y;
			}

			Brush brush = new SolidBrush(backPen.Color);
			
			forePen.Width = 1.0F;
			
			g.FillRectangle(brush, 
			                    envSection.initialValueRect);
			g.DrawRectangle(forePen, 
			                    envSection.initialValueRect);
			g.FillRectangle(brush,
			                    envSection.finalValueRect);
			g.DrawRectangle(forePen, 
			                    envSection.finalValueRect);

			if ( drawSlope )
			{
				g.FillEllipse(brush, 
				                envSection.slopeRect);
				g.DrawEllipse(forePen, 
				                envSection.slopeRect);
			}
		}
		
		public static Rectangle rectAroundPoint( int pointX, int pointY, int rectSize )
		{
			return Rectangle.FromLTRB( pointX - rectSize, pointY - rectSize, 
				pointX + rectSize, pointY + rectSize );
		}

		/// <summary>
		/// Returns the value at position delta (0..1) from initialValue to finalValue, bent by
		/// slope (0..1). Slope picks two neighbouring shape tables and blends them: slope 0.6
		/// becomes 2.4, mixing 60% of the straight table with 40% of table 3, while slope 0.5 gives
		/// the straight line exactly.
		/// </summary>
		public static double linearInterpolate(double initialValue, double finalValue,
		                                       double delta, double slope)
		{
			delta *= 1023.0;
			slope *= 4.0;
			
			// Slope 1 gives 4, which is clamped to 3 with slopeA 1, so index1+1 stays within the
			// five shapes.
			int index1 = Math.Min(Convert.ToInt32(Math.Truncate( slope )), m_envelopeSlopes.Count - 2);
			double slopeA = slope - Convert.ToDouble( index1 );

			double[] slopes0 = m_envelopeSlopes[index1];
			double[] slopes1 = m_envelopeSlopes[index1 + 1];
			
			// delta of at most 1 gives index2 at most 1023, so index2 + 1 stays within the tables;
			// delta 0.5 gives 511.5, reading halfway between entries 511 and 512.
			int index2 = Convert.ToInt32(Math.Truncate( delta ));
			double deltaA = delta - Convert.ToDouble( index2 );

			double deltaY = finalValue - initialValue;
			double v1 = initialValue + deltaY * ( slopes0[index2] + deltaA * ( slopes0[index2 + 1] - 
			                                                                  slopes0[index2] ) );
			double v2 = initialValue + deltaY * ( slopes1[index2] + deltaA * ( slopes1[index2 + 1] -
			                                                                  slopes1[index2] ) );
			return v1 + slopeA * ( v2 - v1 );
		}
		
	}
}
