/*
 * Editor model of a menu control bound to a parameter's value list; it saves its text style class
 * and an optional linked view to XML. Its current index comes from the control's default value
 * string looked up in the value list when that string is non-empty, otherwise from the parameter's
 * default value. With style bit 2048 set, that index selects a frame of a vertically stacked
 * background image in both drawing paths. Draw then plots a miniature waveform for a parameter
 * flagged as waveform or, when bit 2048 is clear, draws the selected value's text. The border is
 * drawn last in every case.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Xml;

namespace GUIEditor.GUI
{
	public class COptionMenu : CControl
	{
		#region Member variables

		private CStyle m_textStyle;
		private CView m_multiViewControl;
		#endregion

		#region Constructors

		public COptionMenu(CSkin skin, CView parent )
			: base( skin, "COptionMenu", parent )
		{
		}
		/// <summary>
		/// The XML attribute named "class" holds the text style's name. MultiViewId goes through
		/// its setter, so the link can only resolve to controls already in the skin.
		/// </summary>
		public COptionMenu( CSkin skin, XmlNode node, CView parent )
			: base( skin, node, parent )
		{
			if( node.Attributes["MultiViewId"] != null )
			{
				MultiViewId = node.Attributes["MultiViewId"].Value;
			}
			if( node.Attributes["class"] != null )
			{
				m_textStyle = m_skin.GetStyle(node.Attributes["class"].Value);
			}
		}

		[Browsable( false )]
		public CView MultiViewControl
		{
			get{return m_multiViewControl;}
			set{m_multiViewControl = value;}
		}

		[
		Category("COptionMenu"),
		Editor( typeof(GUIEditor.PropertyEditors.CMultiviewPropertyEditor), typeof(System.Drawing.Design.UITypeEditor) )
		]
		public string MultiViewId
		{
			get
			{
				if( m_multiViewControl != null )
				{
					return m_multiViewControl.Id;
				}
				return "";
			}
			set
			{
				// A control that is not a CView leaves the link null, and the getter then returns
				// an empty id.
				m_multiViewControl = m_skin.Controls[value] as CView;
			}
		}

		[
		Category("COptionMenu"),
		Editor( typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor) )
		]
		public CStyle TextStyle
		{
			get{return m_textStyle;}
			set{m_textStyle = value;}
		}

		#endregion

		#region XML serializing

		override public System.Xml.XmlElement Save( System.Xml.XmlElement parentElement )
		{
			// Style bit 512 is set before every save; any other style bits are kept.
			m_style |= 512;

			System.Xml.XmlElement element = base.Save (parentElement);

			if( m_multiViewControl != null )
			{
				element.SetAttribute("MultiViewId", m_multiViewControl.Id);
			}
			if( m_textStyle != null )
			{
				element.SetAttribute("class", m_textStyle.Name);
			}
			return element;
		}

		#endregion

		#region Main functions

		public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
		{
			// Frames are stacked vertically at the control's height, so index 3 with a height of
			// 20 gives a source Y of 60. Without bit 2048 or a parameter, the first frame is used.
			if( ( m_style & 2048 ) > 0 && m_parameter != null )
			{
				int parameterValue = 0;
				
				// Calc the parameter value here
				CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);
				if( m_defaultValue != "" )
				{
					parameterValue = valueList.IndexOf( m_defaultValue );
				}
				else
				{
					parameterValue = m_parameter.DefaultValue;
				}
				m_backOffset.Y = parameterValue * ( m_bottom - m_top);
			}
			else
			{
				m_backOffset.Y = 0;
			}

			// Draws through GDI: the bitmap is selected into the compatible DC and blitted from
			// the offset. The previous object is then selected back so the DC is left as it was.
			if( m_backgroundImage != null )
			{
				int destX = parentLeft + m_left;
				int destWidth = m_right - m_left;
				int destY = parentTop + m_top;
				int destHeight = m_bottom - m_top;
				int srcX = m_backOffset.X;
				int srcY = m_backOffset.Y;

				// Select an object into the DC.
				IntPtr hOldObject = CWin32Helpers.SelectObject( hCompatibleDC, m_backgroundImage.HBitmap );
				// Blit the unmasked image onto the screen.
				CWin32Helpers.BitBlt( hDC, destX, destY, destWidth, destHeight, hCompatibleDC, srcX, srcY, CWin32Helpers.TernaryRasterOperations.SRCCOPY );
			
				// Restore previous object 
				CWin32Helpers.SelectObject( hCompatibleDC, hOldObject );
			}
		}
		
		/// <summary>
		/// The text style is resolved again in the clone's skin. This method does not set the
		/// linked view.
		/// </summary>
		protected override CView CreateClone()
		{
			COptionMenu newControl = base.CreateClone() as COptionMenu;
			
			newControl.TextStyle = newControl.Skin.GetStyle( m_textStyle );

			return newControl;
		}

		public override void Draw(int parentLeft, int parentTop, System.Drawing.Graphics g )
		{
			
			// Uses the same frame selection as DrawBackground, so both drawing paths show the same
			// frame. The offset must be set before base.Draw runs.
			if( ( m_style & 2048 ) > 0 && m_parameter != null )
			{
				int parameterValue = 0;
				
				// Calc the parameter value here
				CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);
				if( m_defaultValue != "" )
				{
					parameterValue = valueList.IndexOf( m_defaultValue );
				}
				else
				{
					parameterValue = m_parameter.DefaultValue;
				}
				m_backOffset.Y = parameterValue * ( m_bottom - m_top);
			}
			else
			{
				m_backOffset.Y = 0;
			}
			
			base.Draw( parentLeft, parentTop, g );
		
			// A waveform parameter takes this branch whatever bit 2048 holds. The style first
			// draws the area with empty text, then the plot is drawn inside a rectangle inset by 2
			// pixels.
			if( m_parameter != null && m_parameter.Waveform )
			{
				// Draw bar

				CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB( parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom), "", "", m_textStyle ); 
				
				// Pen colours come from the text style, falling back to system colours when no
				// style is set.
				Pen fore = new Pen( m_textStyle != null ? m_textStyle.ForeColor : SystemColors.ControlText );
				Pen shadow = new Pen( m_textStyle != null ? m_textStyle.ShadowColor : SystemColors.ControlDark );

				Rectangle rect = Rectangle.FromLTRB( parentLeft + m_left + 2, parentTop + m_top + 2, parentLeft + m_right -2, parentTop + m_bottom - 2 );
				// Plots the first waveform in COscWaveformView.Waveforms.
				float[] waveform = COscWaveformView.Waveforms[ 0];

				// Samples are read in groups of four, and each pixel column covers numToAverage
				// groups. For example, 4096 samples give 1024 groups, and a 100-pixel width gives
				// 10 groups per column.
				int maxSize = waveform.Length >> 2;
				int width = rect.Width;
				int numToAverage = maxSize / width;
				float denom = 1.0f / Convert.ToSingle(numToAverage);
				float heightScale = Convert.ToSingle( rect.Height) * 0.5f;
				
				Point origin = Point.Empty;
				Point cur = Point.Empty;
				// h is the vertical middle of the inset rectangle, and heightScale maps ±1 to half
				// its height.
				int h = rect.Top + ( rect.Height >> 1);
				int j = 0;
				int k = 0;

				for( ;j<width; j++)
				{
					float min = 1000.0f;
					float max = -1000.0f;
					float avg = 0.0f;

					for( int i =0; i<numToAverage; i++)
					{
						// Each group is reduced to its mean. The minimum, maximum and sum of these
						// means are tracked across the column.
						float tmp = 0.25f * ( waveform[k] + waveform[k+1] + waveform[k+2] + waveform[k+3]);
						if( tmp > max )
						{
							max = tmp;
						}
						if( tmp < min )
						{
							min = tmp;
						}
						avg += tmp;
						k +=4;
					}
					avg *= denom;
					float tmp2;
					// The column's average sign picks which extreme to draw: non-negative draws up
					// to the maximum, negative down to the minimum. Screen Y grows downward, so
					// the scaled value is subtracted from h.
					if( avg >= 0.0 )
					{
						tmp2 = max;
					}
					else
					{
						tmp2 = min;
					}
					cur.X = rect.Left + j;
					cur.Y = h - Convert.ToInt32( heightScale * tmp2 );
					// The fore pen draws a bar from the centre line to the extreme. From the
					// second column on, the shadow pen joins this column's tip to the previous
					// one.
					g.DrawLine( fore, cur.X, h, cur.X, cur.Y );
					if( j > 0 )
					{
						g.DrawLine(shadow, origin, cur);
					}

					origin = cur;

				}
			}
			else if( ( m_style & 2048 ) == 0 )
			{
				
				// Text mode. With no parameter, or a negative index, the empty strings are drawn.
				int parameterValue = 0;
				string textToDraw = "";
				string shortTextToDraw = "";
				if( m_parameter != null )
				{

					CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);
					if( m_defaultValue != "" )
					{
						parameterValue = valueList.IndexOf( m_defaultValue );
					}
					else
					{
						parameterValue = m_parameter.DefaultValue;
					}
					if( parameterValue >= 0 )
					{
						// Both the full and the short text of the selected entry are passed to the
						// drawing routine.
						textToDraw = valueList.Values[ parameterValue].Text;
						shortTextToDraw = valueList.Values[ parameterValue].ShortText;
					}

				}

				CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB( parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom), textToDraw, shortTextToDraw, m_textStyle );
			}
			DrawBorderAroundControl( parentLeft, parentTop, g);
		}

		#endregion
	}
}
