/*
 * Holds one grid column's caption and width, loads them from a Column XML node, writes them back
 * to one, and uses the caption as its string form.
 */
using System;
using System.Xml;
using System.Drawing;

namespace GUIEditor.GUI
{
	public class CGridColumn
	{
		private string m_text = "";
		private int m_width;
		public Rectangle columnRect = Rectangle.Empty;
		
		public string Text 
		{
			get { return m_text; }
			set { m_text = value; }
		}
		
		public int Width
		{
			get { return m_width; }
			set { m_width = value; }
		}
	
		
		public CGridColumn( )
		{
		}

		/// <summary>
		/// Both attributes are required: a missing one makes Attributes return null so the Value
		/// access throws, and a non-numeric width makes Convert.ToInt32 throw.
		/// </summary>
		public CGridColumn( XmlNode node )
		{
			m_text = node.Attributes["text"].Value;
			m_width = Convert.ToInt32( node.Attributes["width"].Value );
		}

		public XmlElement Save( XmlElement parentElement )
		{							   
			XmlElement element = parentElement.OwnerDocument.CreateElement( "Column" );
			element.SetAttribute( "text", m_text );
			element.SetAttribute( "width", m_width.ToString() );
			parentElement.AppendChild( element );

			return element;
		}
	
		public override string ToString()
		{
			return m_text;
		}

	}
}
