using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using GUIEditor.ParameterMetadata;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A view bound to a parameter group rather than to one parameter. The group id is read from
    /// the parameterGroup attribute and looked up in the parent container's data chunk.
    /// </summary>
    public class CControlGroup : CView
    {
        protected CParameterGroup m_parameterGroup;
        protected string m_parameterGroupId = "";

        public CControlGroup()
        {
        }

        public CControlGroup(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CControlGroup", parent)
        {
        }

        public CControlGroup(CSkin skin, CLayout layout, CDialog dialog, string className, CView parent)
            : base(skin, layout, dialog, className, parent)
        {
        }

        public CControlGroup(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            if (node.Attributes["parameterGroup"] != null)
            {
                m_parameterGroupId = node.Attributes["parameterGroup"].Value;
                m_parameterGroup = (m_parent as CViewContainer).DataChunk.GetParameterGroup(m_parameterGroupId);
            }
        }

        [Category("Data")]
        [Editor(typeof(CParameterGroupEditor), typeof(UITypeEditor))]
        public CParameterGroup ParameterGroup
        {
            get { return m_parameterGroup; }
            set
            {
                m_parameterGroup = value;
                m_parameterGroupId = value != null ? value.Id : "";
            }
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            if (m_parameterGroupId != "")
                element.SetAttribute("parameterGroup", m_parameterGroupId);
            return element;
        }

        /// <summary>
        /// The group id goes through the paste replacement (ControlGroupToBeReplaced by
        /// ControlGroupToReplace) and is looked up again in this view's data chunk.
        /// </summary>
        protected override CView CreateClone()
        {
            CControlGroup clone = base.CreateClone() as CControlGroup;
            PasteProperties paste = CSkin.PasteProperties;
            clone.m_parameterGroupId = m_parameterGroupId;
            clone.m_parameterGroup = m_parameterGroup;
            if (m_parameterGroupId != "" && paste.ControlGroupToBeReplaced != "" && paste.ControlGroupToReplace != "")
            {
                clone.m_parameterGroupId = m_parameterGroupId.Replace(paste.ControlGroupToBeReplaced, paste.ControlGroupToReplace);
                clone.m_parameterGroup = (m_parent as CViewContainer).DataChunk.GetParameterGroup(clone.m_parameterGroupId);
            }
            return clone;
        }
    }
}
