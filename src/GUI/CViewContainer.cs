using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using GUIEditor.ParameterMetadata;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A view that holds child views, in drawing order, with coordinates relative to its own
    /// top-left corner. Its element holds the child elements; other child elements (for example the
    /// tabs of a control) are no views and are skipped. A data chunk and a parameter group can be
    /// set on it for the controls inside.
    /// </summary>
    public class CViewContainer : CView
    {
        protected List<CView> m_views = new List<CView>();
        protected CStyle m_backgroundStyle;
        protected CParameterChunk m_chunk;
        protected CParameterGroup m_parameterGroup;
        protected string m_parameterGroupId = "";
        /// <summary>
        /// True while the children are read from XML.
        /// </summary>
        protected bool m_bLoadingXML;
        protected int m_scrollLeft;
        protected int m_scrollTop;
        protected int m_totalWidth;
        protected int m_totalHeight;

        public CViewContainer()
        {
            m_nodeName = "CViewContainer";
        }

        public CViewContainer(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CViewContainer", parent)
        {
        }

        public CViewContainer(CSkin skin, CLayout layout, CDialog dialog, string nodeName, CView parent)
            : base(skin, layout, dialog, nodeName, parent)
        {
        }

        /// <summary>
        /// Reads backgroundStyle, dataChunk and parameterGroup, then the children.
        /// </summary>
        public CViewContainer(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_backgroundStyle = LoadStyle(node, "backgroundStyle", skin);
            if (node.Attributes["dataChunk"] != null)
                m_chunk = CParameterMetadata.Instance.GetChunk(node.Attributes["dataChunk"].Value);
            if (node.Attributes["parameterGroup"] != null)
                ParameterGroupId = node.Attributes["parameterGroup"].Value;
            m_bLoadingXML = true;
            LoadChildren(node);
            m_bLoadingXML = false;
        }

        #region Properties

        [Browsable(false)]
        public List<CView> Views
        {
            get { return m_views; }
        }

        [Category("Common")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle BackgroundStyle
        {
            get { return m_backgroundStyle; }
            set { m_backgroundStyle = value; }
        }

        /// <summary>
        /// The chunk the controls inside are bound to: the one set here, else the parent
        /// container's, else the dialog's.
        /// </summary>
        [Browsable(false)]
        public CParameterChunk DataChunk
        {
            get
            {
                if (m_chunk != null)
                    return m_chunk;
                if (m_parent is CViewContainer)
                    return (m_parent as CViewContainer).DataChunk;
                return m_dialog != null ? m_dialog.DataChunk : null;
            }
            set { m_chunk = value; }
        }

        /// <summary>
        /// Setting the id looks the group up in DataChunk.
        /// </summary>
        [Category("Data")]
        public string ParameterGroupId
        {
            get { return m_parameterGroupId; }
            set
            {
                m_parameterGroupId = value;
                CParameterChunk chunk = DataChunk;
                m_parameterGroup = chunk != null ? chunk.GetParameterGroup(value) : null;
            }
        }

        [Browsable(false)]
        public CParameterGroup ParameterGroup
        {
            get { return m_parameterGroup; }
        }

        public override bool isContainer()
        {
            return true;
        }

        #endregion

        #region Children

        /// <summary>
        /// Adds the view at the end (on top) and makes this its parent.
        /// </summary>
        public virtual void AddView(CView view)
        {
            view.Parent = this;
            m_views.Add(view);
        }

        /// <summary>
        /// Removes the view from this container or from a container inside it, and its id from its
        /// dialog. Returns false if it was not found.
        /// </summary>
        public bool DeleteView(CView view)
        {
            if (m_views.Remove(view))
            {
                if (view.Id != "" && view.Dialog != null && view.Dialog.Controls.ContainsKey(view.Id) && view.Dialog.Controls[view.Id] == view)
                    view.Dialog.Controls.Remove(view.Id);
                return true;
            }
            foreach (CView child in m_views)
            {
                CViewContainer container = child as CViewContainer;
                if (container != null && container.DeleteView(view))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the view to the drawing position given by its ZOrder (0 = bottom).
        /// </summary>
        public void ChangeViewZOrder(CView view)
        {
            if (!m_views.Remove(view))
                return;
            m_views.Insert(System.Math.Max(0, System.Math.Min(view.ZOrder, m_views.Count)), view);
        }

        /// <summary>
        /// Adds a view for every child element that is a view.
        /// </summary>
        protected virtual void LoadChildren(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                    continue;
                CView view = m_dialog.CreateView(child, this);
                if (view != null)
                    AddView(view);
            }
        }

        public virtual void SaveChildren(XmlElement newElement)
        {
            foreach (CView view in m_views)
                view.Save(newElement);
        }

        #endregion

        #region Save, clone

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            SaveStyle(element, "backgroundStyle", m_backgroundStyle);
            if (m_chunk != null)
                element.SetAttribute("dataChunk", m_chunk.Name);
            if (m_parameterGroupId != "")
                element.SetAttribute("parameterGroup", m_parameterGroupId);
            SaveChildren(element);
            return element;
        }

        /// <summary>
        /// Clones the children too. The group id goes through the paste replacement
        /// (ControlGroupToBeReplaced by ControlGroupToReplace).
        /// </summary>
        protected override CView CreateClone()
        {
            CViewContainer clone = base.CreateClone() as CViewContainer;
            PasteProperties paste = CSkin.PasteProperties;
            clone.m_backgroundStyle = clone.Skin.GetStyle(m_backgroundStyle);
            clone.m_chunk = m_chunk;
            clone.m_parameterGroupId = m_parameterGroupId;
            clone.m_parameterGroup = m_parameterGroup;
            if (m_parameterGroupId != "" && paste.ControlGroupToBeReplaced != "" && paste.ControlGroupToReplace != "")
            {
                clone.m_parameterGroupId = m_parameterGroupId.Replace(paste.ControlGroupToBeReplaced, paste.ControlGroupToReplace);
                clone.m_parameterGroup = DataChunk != null ? DataChunk.GetParameterGroup(clone.m_parameterGroupId) : null;
            }
            foreach (CView view in m_views)
            {
                CView child = view.Clone() as CView;
                child.Parent = clone;
                clone.m_views.Add(child);
            }
            return clone;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// The background image, or else the background style, then the children and the border.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            if (m_backgroundImage != null)
            {
                g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB((parentLeft + m_left) * scaleFactor, (parentTop + m_top) * scaleFactor, (parentLeft + m_right) * scaleFactor, (parentTop + m_bottom) * scaleFactor), m_backOffset.X, m_backOffset.Y, m_right - m_left, m_bottom - m_top, GraphicsUnit.Pixel);
            }
            else if (m_backgroundStyle != null)
            {
                CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB((parentLeft + m_left + m_margin) * scaleFactor, (parentTop + m_top + m_margin) * scaleFactor, (parentLeft + m_right - m_margin) * scaleFactor, (parentTop + m_bottom - m_margin) * scaleFactor), "", m_backgroundStyle, scaleFactor);
            }
            DrawChildren(parentLeft, parentTop, g, scaleFactor);
            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        /// <summary>
        /// Draws the visible children at this container's offset minus its scroll position. While
        /// the skin renders, only children to be rendered into an image without a name are drawn;
        /// with DrawBackgroundsOnly only containers.
        /// </summary>
        protected virtual void DrawChildren(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            foreach (CView view in m_views)
            {
                if (!view.Visible)
                    continue;
                if (m_skin.IsRendering && !(view.RenderedImageName == "" && view.RenderToImage))
                    continue;
                if (m_skin.DrawBackgroundsOnly && !view.isContainer())
                    continue;
                view.Draw(parentLeft + m_left - m_scrollLeft, parentTop + m_top - m_scrollTop, g, scaleFactor);
            }
        }

        /// <summary>
        /// The topmost visible child under the point, or this container, or null.
        /// </summary>
        public override CView HitTest(int mouseX, int mouseY)
        {
            for (int i = m_views.Count - 1; i >= 0; i--)
            {
                if (!m_views[i].Visible)
                    continue;
                CView hit = m_views[i].HitTest(mouseX - m_left + m_scrollLeft, mouseY - m_top + m_scrollTop);
                if (hit != null)
                    return hit;
            }
            return base.HitTest(mouseX, mouseY);
        }

        /// <summary>
        /// Containers add nothing of their own to a rendered image.
        /// </summary>
        public virtual void CopyToRenderedImage(CRenderedImage image, int top, int left, bool includeLabels, int depth, int maxDepth)
        {
        }

        /// <summary>
        /// The variable name of a container in generated code.
        /// </summary>
        protected virtual string GetContainerObjectiveCName(int variableIndex, CViewContainer container)
        {
            return "container_" + variableIndex.ToString();
        }

        #endregion
    }
}
