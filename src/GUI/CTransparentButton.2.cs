/*
 * A control type with no settings of its own: its constructors only set the XML node name,
 * directly or through the base, and otherwise defer to CControl.
 */
using System.Drawing.Design;

using GUIEditor.Controls;
using GUIEditor.PropertyEditors;
using GUIEditor.Images;
using System.Xml;

namespace GUIEditor.GUI
{
  class CTransparentButton : CControl
  {
    public CTransparentButton()
    {
      m_nodeName = "CTransparentButton";
    }


    public CTransparentButton(CSkin skin, CView parent)
      : base(skin, "CTransparentButton", parent)
    {

    }


    public CTransparentButton(CSkin skin, XmlNode node, CView parent)
      : base(skin, node, parent)
    { }
  }
}
