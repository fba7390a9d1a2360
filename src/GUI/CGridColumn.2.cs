/*
 * A grid column that stores a header text and a width, reads both from a node's text and width
 * attributes, and saves them as a Column element appended to a parent.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;

namespace GUIEditor.GUI
{
	///////////////////////////////////////////
	// CGridColumn

	public class CGridColumn
	{
        public Rectangle columnRect = Rectangle.Empty;

		private string m_text = "";
		private int m_width;

		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value;
			}
		}
		public int Width
		{
			get
			{
				return m_width;
			}
			set
			{
				m_width = value;
			}
		}
		public CGridColumn()
		{
		}

		public CGridColumn(XmlNode node)
		{
			// Both attributes are required. A missing one makes the indexer return null so that
			// .Value throws, and a width that is not an integer makes Convert.ToInt32 throw.
			m_text = node.Attributes["text"].Value;
			m_width = Convert.ToInt32(node.Attributes["width"].Value);
		}

		public XmlElement Save(XmlElement parentElement)
		{
			XmlElement columnElement = parentElement.OwnerDocument.CreateElement("Column");
			columnElement.SetAttribute("text", m_text);
			columnElement.SetAttribute("width", m_width.ToString());
			parentElement.AppendChild(columnElement);
			return columnElement;
		}

		public override string ToString()
		{
			return m_text;
		}
	} // end class CGridColumn
} // end namespace GUIEditor.GUI
