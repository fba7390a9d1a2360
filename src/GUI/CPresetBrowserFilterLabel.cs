/*
 * A label control that shows the name of the render parameter group of the template dialog it sits
 * in, styled by a text style, and optionally linked by id to a multi-view control in the same
 * dialog. Loading, saving and cloning keep the text style and horizontal alignment in step:
 * setting a style copies its alignment, and the alignment is stored separately only when it
 * differs from the style's.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    public class CPresetBrowserFilterLabel : CControl
    {
        protected CStyle m_textStyle = null;
        protected CView m_multiViewControl;
        [Browsable(false)] public CView MultiViewControl { get { return m_multiViewControl; } set { m_multiViewControl = value; } }

        [CategoryAttribute("CPresetBrowserFilterLabel"), Editor(typeof(CMultiviewPropertyEditor),typeof(System.Drawing.Design.UITypeEditor))]
        public string MultiViewId
        {
            get
            {
                if (m_multiViewControl != null)
                    return m_multiViewControl.Id;
                else return "";
            }

            set
            {
                // The id is resolved only against the dialog's controls; an unknown id leaves the
                // current link unchanged rather than clearing it.
                if (Dialog.Controls.ContainsKey(value))
                    m_multiViewControl = m_dialog.Controls[value];
            }

        }
        [CategoryAttribute("CPresetBrowserFilterLabel")]
        public eHorizontalTextAlignment HorizontalAlignment { get { return m_horizontalAlignment; } set { m_horizontalAlignment = value; } }

        [CategoryAttribute("CPresetBrowserFilterLabel"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle TextStyle
        {
            get { return m_textStyle; }
            set 
            {
                // Assigning the same style again returns early, so it does not undo an alignment
                // that was changed after the style was set.
                if (value == m_textStyle)
                    return;

                m_textStyle = value;
                // A null style keeps the previous alignment.
                if (m_textStyle != null)
                    m_horizontalAlignment = m_textStyle.HorizontalAlignment;
            }
        }

        #region IsUsingStyle
        public override bool IsUsingStyle(CStyle style)
        {
            if (m_textStyle != null && m_textStyle.Equals(style))
                return true;

            return false;
        }
        #endregion

        protected eHorizontalTextAlignment m_horizontalAlignment = eHorizontalTextAlignment.kCenterText;

        #region Constructors
        public CPresetBrowserFilterLabel()
        {
            m_nodeName = "CPresetBrowserFilterLabel";//the XML node for this CControl
            m_objectiveCClassType = "UILabelControl"; //The corresponding class in Objective-C to use
        }

        public CPresetBrowserFilterLabel(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CPresetBrowserFilterLabel", parent)
        {
            m_objectiveCClassType = "UILabelControl";
        }

        public CPresetBrowserFilterLabel(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UILabelControl";
            // The style is read before the alignment attribute, so an explicit horizontalAlignment
            // overrides the one the style has just supplied; Enum.Parse throws ArgumentException
            // for a name that is not a member.
            if (node.Attributes["textStyle"] != null)
                TextStyle = Skin.GetStyle(node.Attributes["textStyle"].Value);

            if (node.Attributes["horizontalAlignment"] != null)
                m_horizontalAlignment = (eHorizontalTextAlignment)Enum.Parse(m_horizontalAlignment.GetType(), node.Attributes["horizontalAlignment"].Value);

            // The linked view must already be in the dialog's controls when this node is read,
            // otherwise the link stays empty.
            if (node.Attributes["MultiViewId"] != null)
                MultiViewId = node.Attributes["MultiViewId"].Value;
        }
        #endregion

        #region Save...
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);

            if (m_multiViewControl != null)
                element.SetAttribute("MultiViewId", m_multiViewControl.Id);
            if (m_textStyle != null)
            {
                element.SetAttribute("textStyle", m_textStyle.Name);
                // Alignment is written only when it differs from the style's, mirroring the
                // loader; with no text style, neither attribute is written.
                if (m_horizontalAlignment != m_textStyle.HorizontalAlignment)
                    element.SetAttribute("horizontalAlignment", m_horizontalAlignment.ToString());
            }
            return element;
        }
        #endregion

        #region Clone...
        protected override CView CreateClone()
        {
            CPresetBrowserFilterLabel clone = base.CreateClone() as CPresetBrowserFilterLabel;
            clone.TextStyle = clone.Skin.GetStyle(m_textStyle);
            // Set after TextStyle so the source's alignment wins over the one copied from the
            // style.
            clone.HorizontalAlignment = m_horizontalAlignment;
            if (m_multiViewControl != null)
            {
                string s = m_multiViewControl.Id;
                // Id substitution for pasted copies: with both paste settings non-empty, replacing
                // "A" with "B" turns "A_Filter" into "B_Filter", and the clone links only if that
                // id exists in its dialog.
                if (CSkin.PasteProperties.ViewIdsToBeReplaced != "" && CSkin.PasteProperties.ViewIdsToReplace != "")
                    s = s.Replace(CSkin.PasteProperties.ViewIdsToBeReplaced, CSkin.PasteProperties.ViewIdsToReplace);
                clone.MultiViewId = s;
            }

            return clone;
        }
        #endregion

        #region ToString()...
        public override string ToString()
        {
            return "CPresetBrowserFilterLabel";
        }
        #endregion

        #region Draw...
        public override void Draw(int parentLeft, int parentTop, System.Drawing.Graphics g, int scaleFactor)
        {
            base.Draw(parentLeft, parentTop, g, scaleFactor);

            string renderParamGroupName = "";
            // Only template dialogs supply text; in any other dialog the label draws an empty
            // string.
            if (m_dialog.IsTemplate)
            {
                CTemplate template = m_dialog as CTemplate;
                if (template.RenderParameterGroup!=null)
                    renderParamGroupName = template.RenderParameterGroupName;
            }

            // Edges are offset by the parent origin and then multiplied by scaleFactor, so left
            // 10, parent left 5 and scale 2 give 30; the margin is scaled the same way before it
            // is taken off each side.
            Rectangle outerRect = Rectangle.FromLTRB((parentLeft + m_left) * scaleFactor, (parentTop + m_top) * scaleFactor, (parentLeft + m_right) * scaleFactor, (parentTop + m_bottom) * scaleFactor);

            int nMargin = m_margin * scaleFactor;

            Rectangle textRect = Rectangle.FromLTRB(outerRect.Left + nMargin, outerRect.Top + nMargin, outerRect.Right - nMargin, outerRect.Bottom - nMargin);
            if (m_textStyle != null)
                CStyle.DrawStringUsingStyle(g, textRect, renderParamGroupName, null, m_textStyle, scaleFactor, false, m_horizontalAlignment, eVerticalTextAlignment.kCenterTextVertical, eTextDirection.kTextDirectionLeftRight, 0);

            if (m_skin.DrawBorderAroundControls)
                DrawBorderAroundControl(parentLeft, parentTop, g);
        }
        #endregion
    }
}
