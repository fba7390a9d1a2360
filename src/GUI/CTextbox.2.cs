/*
 * Holds a text box control's settings (style, text height, character limit, multi-line flag) for a
 * property grid, loading them from XML, saving them back and copying them when cloned. The XML
 * constructor reads each attribute only when present, and Save writes the same names; Draw shows
 * fixed placeholder text in the chosen style, framed by the control border.
 */
using GUIEditor.PropertyEditors;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;

using System.ComponentModel;

namespace GUIEditor.GUI
{
	public class CTextbox : CControl
	{
		private int m_maxChars = 63;
		[Category("CTextbox")]
		public int MaxChars
		{
			set
			{
				m_maxChars = value;
			}
			get
			{
				return m_maxChars;
			}
		}

		protected CStyle m_textStyle;

		[Category("CTextbox"),
		Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle TextStyle
		{
			set
			{
				m_textStyle = value;
			}
			get
			{
				return m_textStyle;
			}
		}

		/// <summary>
		/// Hidden from the property grid; the XML constructor sets it to resolve a style name
		/// through the skin.
		/// </summary>
		[Browsable(false)]
		public string TextStyleName
		{
			set
			{
				m_textStyle = Skin.GetStyle(value);
			}
			get
			{
				return m_textStyle.Name;
			}
		}

		private bool m_multiLine;
		[Category("CTextbox")]
		public bool MultiLine
		{
			set
			{
				m_multiLine = value;
			}
			get
			{
				return m_multiLine;
			}
		}

		private int m_textHeight;
		[Category("CTextbox")]
		public int TextHeight
		{
			set
			{
				m_textHeight = value;
			}
			get
			{
				return m_textHeight;
			}
		}

		/// <summary>
		/// textStyle is written only when a style is set, while the other three are always written;
		/// bool.ToString gives True or False, which bool.Parse in the XML constructor reads back.
		/// </summary>
		override public XmlElement Save( XmlElement parentElement )
		{
			XmlElement newEl = base.Save( parentElement );

			if( m_textStyle != null )
			{
				newEl.SetAttribute( "textStyle", m_textStyle.Name );
			}
			newEl.SetAttribute( "textHeight", m_textHeight.ToString() );
			newEl.SetAttribute( "maxChars", m_maxChars.ToString() );
			newEl.SetAttribute( "multiLine", m_multiLine.ToString() );

			return newEl;
		}

		public CTextbox()
			: base()
		{
			m_nodeName = "CTextbox";
		}

		public CTextbox( CSkin skin, CView parent )
			: base( skin, "CTextbox", parent )
		{
		}

		/// <summary>
		/// int.Parse and bool.Parse throw on malformed values, so a bad attribute stops this
		/// constructor; missing attributes keep the field defaults, such as 63 for MaxChars.
		/// </summary>
		public CTextbox( CSkin skin, XmlNode node, CView parent )
			: base ( skin, node, parent )
		{
			if (node.Attributes["textStyle"] != null)
			{
				TextStyleName = node.Attributes["textStyle"].Value;
			}

			if (node.Attributes["textHeight"] != null)
			{
				TextHeight = int.Parse(node.Attributes["textHeight"].Value);
			}

			if (node.Attributes["maxChars"] != null)
			{
				MaxChars = int.Parse(node.Attributes["maxChars"].Value);
			}

			if (node.Attributes["multiLine"] != null)
			{
				MultiLine = bool.Parse(node.Attributes["multiLine"].Value);
			}
		}

		/// <summary>
		/// The style is looked up through the clone's skin, while the plain values are copied
		/// directly.
		/// </summary>
		protected override CView CreateClone()
		{
			CTextbox newTextbox = base.CreateClone() as CTextbox;
			newTextbox.TextStyle = newTextbox.Skin.GetStyle(m_textStyle);
			newTextbox.TextHeight = m_textHeight;
			newTextbox.MaxChars = m_maxChars;
			newTextbox.MultiLine = m_multiLine;
			return newTextbox;

		}

		public override void Draw(int parentLeft, int parentTop, Graphics g)
		{
			CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top,
															 parentLeft + m_right, parentTop + m_bottom),
															 "Textbox", m_textStyle);

			DrawBorderAroundControl(parentLeft, parentTop, g);
		}
	}
}
