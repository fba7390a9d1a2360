using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A dialog of a layout: a root view container, the views registered by id, and the parameter
    /// chunk its controls are bound to. It is also the factory that builds views by class name.
    /// Saved as an element named m_nodeName (CDialog or CTemplate) with name and dataChunk.
    /// </summary>
    public class CDialog
    {
        protected CSkin m_skin;
        protected CLayout m_layout;
        protected string m_nodeName = "CDialog";
        protected string m_name = "";
        protected CParameterChunk m_dataChunk;
        protected bool m_isTemplate;
        protected CViewContainer m_viewContainer;
        Dictionary<string, CView> m_controls = new Dictionary<string, CView>();

        protected CDialog(CSkin skin, CLayout layout)
        {
            m_skin = skin;
            m_layout = layout;
        }

        /// <summary>
        /// Reads name and dataChunk if present; the root container is built by the caller, which
        /// knows where it is.
        /// </summary>
        public CDialog(CSkin skin, CLayout layout, XmlNode node)
            : this(skin, layout)
        {
            if (node.Attributes["name"] != null)
                m_name = node.Attributes["name"].Value;
            if (node.Attributes["dataChunk"] != null)
                m_dataChunk = CParameterMetadata.Instance.GetChunk(node.Attributes["dataChunk"].Value);
        }

        /// <summary>
        /// A dialog bound to the "Master" chunk.
        /// </summary>
        public CDialog(CSkin skin, CLayout layout, string name)
            : this(skin, layout)
        {
            m_name = name;
            m_dataChunk = CParameterMetadata.Instance.GetChunk("Master");
        }

        public string Name
        {
            get { return m_name; }
        }

        public CViewContainer ViewContainer
        {
            get { return m_viewContainer; }
            internal set { m_viewContainer = value; }
        }

        /// <summary>
        /// The views of this dialog by id.
        /// </summary>
        public Dictionary<string, CView> Controls
        {
            get { return m_controls; }
        }

        public CParameterChunk DataChunk
        {
            get { return m_dataChunk; }
        }

        public bool IsTemplate
        {
            get { return m_isTemplate; }
        }

        public override string ToString()
        {
            return m_name;
        }

        public XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = parentElement.OwnerDocument.CreateElement(m_nodeName);
            parentElement.AppendChild(element);
            element.SetAttribute("name", m_name);
            if (m_dataChunk != null)
                element.SetAttribute("dataChunk", m_dataChunk.Name);
            if (m_viewContainer != null)
                m_viewContainer.Save(element);
            return element;
        }

        /// <summary>
        /// Loads the view that the element describes (the element name is its class), or returns
        /// null for an element that is no view.
        /// </summary>
        public CView CreateView(XmlNode node, CView parent)
        {
            return Create(node.Name, new Type[] { typeof(CSkin), typeof(CLayout), typeof(CDialog), typeof(XmlNode), typeof(CView) },
                new object[] { m_skin, m_layout, this, node, parent });
        }

        /// <summary>
        /// A new view of the named class, or null for a name that is no view class.
        /// </summary>
        public CView CreateView(string nodeName, CView parent)
        {
            return Create(nodeName, new Type[] { typeof(CSkin), typeof(CLayout), typeof(CDialog), typeof(CView) },
                new object[] { m_skin, m_layout, this, parent });
        }

        CView Create(string className, Type[] types, object[] arguments)
        {
            Type type = typeof(CView).Assembly.GetType("GUIEditor.GUI." + className);
            if (type == null || type.IsAbstract || !typeof(CView).IsAssignableFrom(type))
                return null;
            ConstructorInfo constructor = type.GetConstructor(types);
            if (constructor == null)
                return null;
            try
            {
                return (CView)constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
