/*
 * Defines a dropdown control that shows a semitone value list, named by m_listName, which it looks
 * up in CParameterMetadata. Its text style is read from and saved to the "class" attribute, and it
 * counts as used by that style. If the background image holds several frames, Draw sets the
 * AutoVerticalOffset style flag. DrawBackground then uses the parameter's default to pick which
 * frame to blit. Without that flag, Draw writes the text directly with the style. For export, the
 * control renders one frame per list value, stacked vertically.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using GUIEditor.Serialize;
using GUIEditor.PropertyEditors;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.GUI
{
	public class CSemitoneDropdown : CControl
	{
		private CStyle m_textStyle;

		[System.ComponentModel.Category("CSemitoneDropdown")]
		[System.ComponentModel.Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			set { m_textStyle = value; }
		}

		public override bool IsUsingStyle(CStyle style)
		{
			// Returns true only when a text style is set and equals the given one. A null style
			// never matches.
			if( m_textStyle != null && m_textStyle.Equals(style) ) return true;
			return false;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public CSemitoneDropdown(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CSemitoneDropdown", parent)
		{
			m_objectiveCClassType = "UISemitoneDropdown";

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public CSemitoneDropdown(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			// Read class style
			if( node.Attributes[ "class" ] != null ) m_textStyle = m_skin.GetStyle(node.Attributes[ "class" ].Value);

			m_objectiveCClassType = "UISemitoneDropdown";

			FixSizeFromBackgroundImage();
		}

		protected override string GetObjectiveCInitParameters()
		{
			string result = base.GetObjectiveCInitParameters();

			// Background Style
			result += " BackgroundStyle:" + CView.GetObjectiveCStyleCode(m_textStyle);

			return result;
		}

		public override XmlElement Save(XmlElement parentElement)
		{
			// Replaces the whole style value before saving, which also clears an
			// AutoVerticalOffset flag that Draw may have set earlier.
			m_style = (int)CSemitoneDropdownStyles.ManualDrawing;

			XmlElement newElement = base.Save(parentElement);

			if( m_textStyle != null ) newElement.SetAttribute("class", m_textStyle.Name);

			return newElement;
		}

		public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
		{
			// Autoscrolling?
			if( (m_style & ((int)CSemitoneDropdownStyles.AutoVerticalOffset)) > 0 )
			{
				int value = 0;
				CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
				// A non-empty default value string is turned into its index in the list. Otherwise
				// the parameter's numeric default is used, and with neither the first frame is
				// shown.
				if( m_defaultValue != "" ) value = list.IndexOf(m_defaultValue);
				else if( m_parameter != null ) value = m_parameter.DefaultValue;
				// Each frame is one control height tall, so an index of 3 on a 20-pixel control
				// starts the copy at source row 60.
				m_backOffset.Y = value * (m_bottom - m_top);
			}
			else
			{
				m_backOffset.Y = 0;
			}

			if( m_backgroundImage != null )
			{
				int left = parentLeft + m_left;
				int nWidth = m_right - m_left;
				int top = parentTop + m_top;
				int nHeight = m_bottom - m_top;
				int xSrc = m_backOffset.X;
				int ySrc = m_backOffset.Y;

				// Selects the bitmap into the compatible DC for the copy, then restores the
				// previous bitmap so that DC is left as it was found.
				IntPtr hOldBitmap = CWin32Helpers.SelectObject(hCompatibleDC, m_backgroundImage.HBitmap);
				CWin32Helpers.BitBlt(hDC, left, top, nWidth, nHeight, hCompatibleDC, xSrc, ySrc, CWin32Helpers.TernaryRasterOperations.SRCCOPY);
				CWin32Helpers.SelectObject(hCompatibleDC, hOldBitmap);
			}
		}

		private string m_listName = "OscPitchSemitones";

		/// <summary>
		/// Returns one image per list value when a parameter is bound and the list exists.
		/// Otherwise it returns 1.
		/// </summary>
		protected override int GetNumberOfRenderedImages()
		{
			if( Parameter != null )
			{
				CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
				if( list != null ) return list.Values.Count;
			}

			return 1;
		}

		protected override void RenderImageFile(Graphics g, int scaleFactor)
		{
			if( m_parameter != null && m_textStyle != null )
			{
				CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);

				for( int i = 0; i < list.Values.Count; i++)
				{
					string text = list.Values[ i ].Text;
					string shortText = list.Values[ i ].ShortText;

					// Frame i starts i control heights down the strip, and its coordinates are
					// multiplied by scaleFactor.
					int top = i * this.Height;

					// The background is drawn behind the text only when the image is exactly one
					// control high.
					if( m_backgroundImage != null && m_backgroundImage.Image.Height == this.Height )
					{
						// Draw the background image for this selection
						g.DrawImage(m_backgroundImage.Image,
							Rectangle.FromLTRB(0, top * scaleFactor, Width * scaleFactor, (top + this.Height) * scaleFactor),
							m_backOffset.X,
							m_backOffset.Y,
							Width,
							Height,
							GraphicsUnit.Pixel);
					}

					CStyle.DrawStringUsingStyle( g, Rectangle.FromLTRB(0, top * scaleFactor, Width * scaleFactor, (top + Height) * scaleFactor), text, shortText, m_textStyle, scaleFactor, false);
				}
			}
		}

		protected override CView CreateClone()
		{
			CSemitoneDropdown clone = base.CreateClone() as CSemitoneDropdown;
			clone.TextStyle = clone.Skin.GetStyle(m_textStyle);
			return clone;
		}

		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// The flag is only ever set here and never cleared, so it stays on for later draws.
			if( m_backgroundImage != null && m_backgroundImage.NumberOfImages > 1 ) m_style |= (int)CSemitoneDropdownStyles.AutoVerticalOffset;

			m_backOffset.Y = 0;
			base.Draw(parentLeft, parentTop, g, scaleFactor);

			// Draw straight to it without an image
			if( (m_style & ((int)CSemitoneDropdownStyles.AutoVerticalOffset)) == 0 )
			{
				int value = 0;
				string text = "";
				string shortText = "";
				if( m_parameter != null )
				{
					CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_listName);
					// Shows the text of the list's first entry, because value stays 0.
					text = list.Values[ value ].Text;
					shortText = list.Values[ value ].ShortText;
				}

				// Hijack text if rendering
				if( m_skin.IsRendering && m_renderToImage )
				{
					// Text is blanked when the skin renders to an image, so the exported
					// background carries no text.
					text = "";
					shortText = "";
				}

				CStyle.DrawStringUsingStyle( g, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom), text, shortText, m_textStyle);
			}

			DrawBorderAroundControl(parentLeft, parentTop, g);
		}
	}
}
