/*
 * A control that adds an increment setting to the base control and round-trips it through XML as
 * the enum's integer value in the "increment" attribute.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using GUIEditor.Controls;
using GUIEditor.PropertyEditors;
using GUIEditor.Images;
using System.Xml;

namespace GUIEditor.GUI
{
  public class CUpDownButton : CControl
  {
    #region data

    protected ButtonIncrementEnum m_increment;

    #endregion

    #region properties

    [Category("CUpDownButton")]
    public ButtonIncrementEnum Increment
    {
      get { return m_increment; }
      set { m_increment = value; }
    }

    #endregion

    #region constructors

    public CUpDownButton()
    {
			m_nodeName = "CUpDownButton";
    }


    public CUpDownButton(CSkin skin, CView parent)
      : base(skin, "CUpDownButton", parent)
    {

    }


    public CUpDownButton(CSkin skin, XmlNode node, CView parent)
      : base(skin, node, parent)
    {
      if (node.Attributes["increment"] != null)
      {
        // The integer is cast to the enum with no range check, so a number that names no member is
        // kept as is; non-numeric text makes Convert.ToInt32 throw.
        Increment = (ButtonIncrementEnum)Convert.ToInt32(node.Attributes["increment"].Value);
      }
    }

    #endregion

    #region methods

    //------------------------------------------------------------------------
    /// <summary>
    /// Saves this up down button to xml
    /// </summary>
    //------------------------------------------------------------------------
    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement el = base.Save(parentElement);
      // Stored as an integer, which is the form the XML constructor parses when reading it back.
      el.SetAttribute("increment", Convert.ToInt32(m_increment).ToString());
      return el;
    }

    #endregion
  }
}
