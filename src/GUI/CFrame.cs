using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// The root container of a layout's main dialog. It knows the tooltip view and the highlight
    /// colour (attribute highlightColor, default the named colour "Highlight").
    /// </summary>
    public class CFrame : CViewContainer
    {
        CTooltip m_toolTipControl;
        CNamedColor m_highlightColor;

        public CFrame(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CFrame", parent)
        {
            m_highlightColor = skin.GetNamedColor("Highlight", Color.Yellow);
        }

        public CFrame(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_highlightColor = LoadColor(node, "highlightColor");
            if (m_highlightColor == null)
                m_highlightColor = skin.GetNamedColor("Highlight", Color.Yellow);
        }

        /// <summary>
        /// Registers the frame with its layout before the children load, so that a tooltip among
        /// them finds it.
        /// </summary>
        protected override void Load(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
        {
            base.Load(skin, layout, dialog, node, parent);
            layout.Frame = this;
        }

        [Browsable(false)]
        public CTooltip ToolTipControl
        {
            get { return m_toolTipControl; }
            set { m_toolTipControl = value; }
        }

        [Category("CFrame")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor HighlightColor
        {
            get { return m_highlightColor; }
            set { m_highlightColor = value; }
        }

        /// <summary>
        /// The multi-views inside scope (the whole frame when scope is null), nested ones included.
        /// </summary>
        public List<CMultiView> GetMultiviews(CViewContainer scope)
        {
            List<CMultiView> multiviews = new List<CMultiView>();
            AddMultiviews(scope != null ? scope : this, multiviews);
            return multiviews;
        }

        static void AddMultiviews(CViewContainer container, List<CMultiView> multiviews)
        {
            foreach (CView view in container.Views)
            {
                if (view is CMultiView)
                    multiviews.Add(view as CMultiView);
                if (view is CViewContainer)
                    AddMultiviews(view as CViewContainer, multiviews);
            }
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            SaveColor(element, "highlightColor", m_highlightColor);
            return element;
        }

        protected override CView CreateClone()
        {
            CFrame clone = base.CreateClone() as CFrame;
            clone.HighlightColor = clone.Skin.GetNamedColor(m_highlightColor);
            return clone;
        }
    }
}
