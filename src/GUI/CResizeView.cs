/*
 * Holds a resize type for the editor: it loads the value from the resizeType attribute, always
 * writes it back in Save and copies it when cloning.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
	public class CResizeView : CControl
	{
        protected ResizeTypeEnum m_resizeType;       

        [CategoryAttribute("CResizeView")]
        public ResizeTypeEnum ResizeType { get { return m_resizeType; } set { m_resizeType = value; } }
        #region Constructors
        public CResizeView()
		{
			m_nodeName="CResizeView";
		}
		public CResizeView(CSkin skin,CLayout layout, CDialog dialog, CView parent) : base(skin, layout, dialog, "CResizeView", parent)
		{
		}

        public CResizeView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
		{
            // Enum.TryParse sets m_resizeType to the enum's default value when the text is not a
            // member name, so bad input does not throw.
            if (node.Attributes["resizeType"] != null)
                Enum.TryParse<ResizeTypeEnum>(node.Attributes["resizeType"].Value, out m_resizeType);
		}
        #endregion

        #region Save...
        public override XmlElement Save(XmlElement parentElement)
		{
            XmlElement element = base.Save(parentElement);
            // Always written, even when the loaded node had no resizeType attribute.
            element.SetAttribute("resizeType", m_resizeType.ToString());
			return element;
		}

        #endregion

        #region Clone...
        protected override CView CreateClone()
        {
            CResizeView clone = base.CreateClone() as CResizeView;
            clone.ResizeType = m_resizeType;
            return clone;
        }
        #endregion
    }
}
