/*
 * One entry of an option menu: display text, short text, integer value, enabled flag and multiview
 * index. Save writes these as the five attributes of a "MenuItem" element, and the XML constructor
 * reads them back; the copy constructor duplicates all five.
 */
using System;
using System.Xml;

namespace GUIEditor.GUI
{
  public class COptionMenuItem
  {
    #region Fields

    private string m_text = "Untitled";
    private string m_shortText = "";
    private int m_value;
    private bool m_enabled = true;
    /// <summary>
    /// Tracks Value whenever Value is set, unless changed afterwards through MultiViewIndex.
    /// </summary>
    private int m_multiViewIndex;

    #endregion

    #region Constructors
    public COptionMenuItem()
    {
    }

    public COptionMenuItem(COptionMenuItem otherItem)
    {
      m_text = otherItem.m_text;
      m_shortText = otherItem.m_shortText;
      m_value = otherItem.m_value;
      m_enabled = otherItem.m_enabled;
      m_multiViewIndex = otherItem.m_multiViewIndex;
    }

    /// <summary>
    /// All five attributes are required; a missing one throws. "enabled" must parse as a Boolean
    /// such as the "True" or "False" that Save writes.
    /// </summary>
    public COptionMenuItem(XmlNode node)
    {
      m_text = node.Attributes["text"].Value;
      m_shortText = node.Attributes["shortText"].Value;
      m_value = int.Parse(node.Attributes["value"].Value);
      m_enabled = System.Convert.ToBoolean(node.Attributes["enabled"].Value);
      m_multiViewIndex = System.Convert.ToInt32(node.Attributes["multiViewIndex"].Value);
    }
    #endregion

    #region Save/Load

    public void Save(XmlElement parentElement)
    {
      XmlElement itemElement = parentElement.OwnerDocument.CreateElement("MenuItem");
      parentElement.AppendChild(itemElement);

      itemElement.SetAttribute("text", m_text);
      itemElement.SetAttribute("shortText", m_shortText);
      itemElement.SetAttribute("value", m_value.ToString());
      itemElement.SetAttribute("enabled", m_enabled.ToString());
      itemElement.SetAttribute("multiViewIndex", m_multiViewIndex.ToString());
    }
    #endregion

    public override string ToString()
    {
      return m_text;
    }

    #region Properties

    /// <summary>
    /// Short text is filled from the first text set while it is still empty. After Text = "Sine",
    /// ShortText is "Sine", and a later Text = "Saw" leaves it unchanged.
    /// </summary>
    public string Text
    {
      get { return m_text; }
      set
      {
        m_text = value;
        if (m_shortText == "")
          m_shortText = value;
      }
    }

    /// <summary>
    /// Also overwrites the multiview index, so set MultiViewIndex after Value to keep a different
    /// index.
    /// </summary>
    public int Value
    {
      get { return m_value; }
      set
      {
        m_value = value;
        m_multiViewIndex = value;
      }
    }

    public bool Enabled
    {
      get { return m_enabled; }
      set { m_enabled = value; }
    }

    public string ShortText
    {
      get { return m_shortText; }
      set { m_shortText = value; }
    }

    public int MultiViewIndex
    {
      get { return m_multiViewIndex; }
      set { m_multiViewIndex = value; }
    }

    #endregion
  }
}
