using System.Drawing;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;
using System.ComponentModel;
using System;
using System.Xml;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Exposes the font information
	/// </summary>
	public class CNamedFont
	{
		#region Member variables
		string m_name = "New Font";
		string m_fontName = "Arial";
		int m_fontSize = 10;
		/// <summary>
		/// Defaults to FontStyle.Regular, the zero value.
		/// </summary>
		FontStyle m_fontStyle;
		CSkin m_skin;
		#endregion Member variables

		#region Properties

		/// <summary>
		/// CNamedFont default constructor.
		/// </summary>
		public CNamedFont()
		{
		}
		/// <summary>
		/// CNamedFont constructor.
		/// </summary>
		/// <param name="fontName">The name that this object will have.</param>
		/// <param name="fontFamily">The font family of the font.</param>
		/// <param name="fontSize">The size of the font.</param>
		/// <param name="fontStyle">The style of the font.</param>
		public CNamedFont(string fontName, string fontFamily, int fontSize, System.Drawing.FontStyle fontStyle)
		{
			m_name = fontName;
			m_fontName = fontFamily;
			m_fontSize = fontSize;
			m_fontStyle = fontStyle;
		}
		/// <summary>
		/// Gets / sets the Name.
		/// </summary>
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}
		/// <summary>
		/// Gets/sets the font size.
		/// </summary>
		public int FontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}
		/// <summary>
		/// Gets/sets the font style.
		/// </summary>
		public System.Drawing.FontStyle FontStyle
		{
			get { return m_fontStyle; }
			set { m_fontStyle = value; }
		}
		/// <summary>
		/// Gets/sets the font family name.
		/// </summary>
		[System.ComponentModel.Editor(typeof(CFontFamilyEditor), typeof(UITypeEditor))]
		public string FontName
		{
			get { return m_fontName; }
			set { m_fontName = value; }
		}
		#endregion Properties

		/// <summary>
		/// CNamedFont constructor
		/// </summary>
		/// <param name="skin"> The CSkin that this CNamedFont will be used in</param>
		/// <param name="node">The node from the skin xml file that defines how to create this CNamedFont.</param>
		public CNamedFont(CSkin skin, XmlNode node)
		{
			// All four attributes are required, and a missing one throws. fontSize goes through
			// skin.Scale after parsing.
			m_skin = skin;
			m_name = node.Attributes["name"].Value;
			m_fontName = node.Attributes["fontFamily"].Value;
			m_fontSize = int.Parse(node.Attributes["fontSize"].Value);
			m_fontSize = skin.Scale(m_fontSize, true);
			// Enum.Parse accepts the comma-joined names that ToString writes for combined flags,
			// such as "Bold, Italic", so the output of Save reads back.
			m_fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), node.Attributes["fontStyle"].Value);
		}

		/// <summary>
		/// Creates the WindowsForms Font object that represents this object. Used by the CLabel which uses a CStyle to define the
		/// Font, which in turn uses a CNamedFont to define it.
		/// </summary>
		/// <param name="scaleFactor">The current zoom scale for the skin.</param>
		/// <returns>The new Font object.</returns>
		public Font GetFont(float scaleFactor)
		{
			// Size is in pixels, scaled by the zoom: fontSize 10 at scaleFactor 1.5 gives 15 px.
			// Each call makes a new Font, owned by the caller.
			float finalSize = Convert.ToSingle(m_fontSize) * scaleFactor;
			return new Font(CStyle.GetFontFamilyName(m_fontName), finalSize, m_fontStyle, GraphicsUnit.Pixel);
		}
		/// <summary>
		/// Overridden function which simply returns the Name of the instance.
		/// </summary>
		/// <returns>Name of the CNamedFont instance.</returns>
		public override string ToString()
		{
			// Lists and property grids show the font by this name.
			return m_name;
		}
		/// <summary>
		/// Saves the settings of the instance to skin XML.
		/// </summary>
		/// <param name="parentElement">The parent element.</param>
		public void Save(XmlElement parentElement)
		{
			// Each call appends a new NamedFont element and does not replace an existing one.
			XmlElement namedFontElement = parentElement.OwnerDocument.CreateElement("NamedFont");
			namedFontElement.SetAttribute("name", m_name);
			namedFontElement.SetAttribute("fontFamily", m_fontName);
			namedFontElement.SetAttribute("fontSize", m_fontSize.ToString());
			namedFontElement.SetAttribute("fontStyle", m_fontStyle.ToString());
			parentElement.AppendChild(namedFontElement);
		}
	}
}
