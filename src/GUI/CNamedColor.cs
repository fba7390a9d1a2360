/*
 * Holds a display name and a Color. Both are read from and written to a "NamedColor" XML element,
 * with the color converted to and from text by GUIHelpers. ToString returns the name.
 */
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
  public class CNamedColor
  {
    #region Contructors

    public CNamedColor()
    {
      m_name = "New Named Color";
      m_color = Color.Black;
    }

    #endregion
    #region Properties

    public Color Color
    {
      get
      {
        return m_color;
      }
      set
      {
        m_color = value;
      }
    }

    public string Name
    {
      get
      {
        return m_name;
      }
      set
      {
        m_name = value;
      }
    }

    #endregion
    #region Overrides

    /// <summary>
    /// Both "name" and "color" attributes are required. A missing one makes the attribute indexer
    /// return null, and reading Value then throws.
    /// </summary>
    public CNamedColor(CSkin skin, XmlNode node)
    {
      m_skin = skin;
      m_name = node.Attributes["name"].Value;
      m_color = GUIHelpers.GetColorFromString(node.Attributes["color"].Value);
    }

    public override string ToString()
    {
      return m_name;
    }

    #endregion
    #region Methods

    /// <summary>
    /// Writes the element that the XML constructor reads: a child "NamedColor" with the same two
    /// attributes, appended under parentElement.
    /// </summary>
    public void Save(XmlElement parentElement)
    {
      XmlElement colorElement = parentElement.OwnerDocument.CreateElement("NamedColor");
      colorElement.SetAttribute("name", m_name);
      colorElement.SetAttribute("color", GUIHelpers.GetStringFromColor(m_color));
      parentElement.AppendChild(colorElement);
    }

    #endregion
    private string m_name;
    private Color m_color;

    /// <summary>
    /// Set only by the XML constructor; the parameterless constructor leaves it null.
    /// </summary>
    private CSkin m_skin;
  }
}
