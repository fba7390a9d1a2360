/*
 * Describes a tempo text box for the layout editor that has two style slots: a text style and a
 * disabled style. The XML constructor reads style names and resolves them through the skin, and
 * Save writes those names back. CreateClone passes each style through the clone's skin.
 * GetObjectiveCInitParameters emits the frame, tag, view name and both styles as Objective-C
 * initializer arguments. Draw previews the control with a fixed sample value, "120.0", in
 * whichever style applies.
 */
using System;
using System.Xml;
using System.Drawing;

namespace GUIEditor.GUI
{
    public class CTempoTextbox : CControl
    {
        /// <summary>
        /// Used by Draw when the control is selected, or when no disabled style is set; stored
        /// under the "textStyle" attribute.
        /// </summary>
        protected CStyle m_textStyle;
        /// <summary>
        /// Used by Draw only while the control is not selected; stored under the "disabledStyle"
        /// attribute.
        /// </summary>
        protected CStyle m_disabledStyle;

        [System.ComponentModel.Category("CTempoTextbox"), System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle TextStyle { get { return m_textStyle; } set { m_textStyle = value; } }
        
        /// <summary>
        /// The getter reads the Name of the current disabled style. The setter replaces the style
        /// with whatever Skin.GetStyle returns for the name, and the XML constructor relies on
        /// this.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string DisabledStyleName { get { return m_disabledStyle.Name; } set { m_disabledStyle = Skin.GetStyle(value); } }
        [System.ComponentModel.Category("CTempoTextbox"), System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle DisabledStyle { get { return m_disabledStyle; } set { m_disabledStyle = value; } }

        [System.ComponentModel.Browsable(false)]
        public string TextStyleName { get { return m_textStyle.Name; } set { m_textStyle = Skin.GetStyle(value); } }

        /// <summary>
        /// A slot that is null is skipped, so an unassigned style never counts as a match for the
        /// given style.
        /// </summary>
        public override bool IsUsingStyle(CStyle style)
        {
            if (m_textStyle != null && m_textStyle.Equals(style))
                return true;

            if (m_disabledStyle != null && m_disabledStyle.Equals(style))
                return true;

            return false;
        }

        public CTempoTextbox()
        {
            // The parameterless constructor sets the XML node name itself; the other constructors
            // pass "CTempoTextbox" to the base instead.
            m_nodeName = "CTempoTextbox";
            m_objectiveCClassType = "UITempoTextboxControl";
        }

        public CTempoTextbox(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CTempoTextbox", parent)
        {
            m_objectiveCClassType = "UITempoTextboxControl";
        }

        /// <summary>
        /// This does not call the base version, so it builds the whole argument list here. For
        /// example, Left 10, Top 20, Width 100 and Height 30 give "CGRectMake(10,20,100,30)
        /// Editor:_controller Tag:"&lt;id&gt;" ViewName:..." followed by both style codes.
        /// </summary>
        protected override string GetObjectiveCInitParameters()
        {
            // An empty variable name is emitted as nil; any other name is converted with
            // CView.GetObjectiveCString.
            String variableName = m_variableName == "" ? "nil" : CView.GetObjectiveCString(m_variableName);
            return "CGRectMake(" + Left.ToString() + "," + Top.ToString() + "," + Width.ToString() + "," + Height.ToString() + ")"
                + " Editor:_controller" 
                + " Tag:\"" + m_controlId + "\""
                + " ViewName:" + variableName
                + " BackgroundStyle:" + CView.GetObjectiveCStyleCode(m_textStyle)
                + " DisabledStyle:" + CView.GetObjectiveCStyleCode(m_disabledStyle);
        }

        public CTempoTextbox(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UITempoTextboxControl";
            // Both style attributes are optional. When one is missing, its field keeps the value
            // left by the base constructor.
            if (node.Attributes["textStyle"] != null)
                TextStyleName = node.Attributes["textStyle"].Value;
            if (node.Attributes["disabledStyle"] != null)
                DisabledStyleName = node.Attributes["disabledStyle"].Value;
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement thisElement = base.Save(parentElement);

            // A null style writes no attribute, so loading the file again leaves that slot unset.
            if (m_textStyle != null)
                thisElement.SetAttribute("textStyle", m_textStyle.Name);

            if (m_disabledStyle != null)
                thisElement.SetAttribute("disabledStyle", m_disabledStyle.Name);

            return thisElement;
        }

        protected override CView CreateClone()
        {
            CTempoTextbox clone = base.CreateClone() as CTempoTextbox;
            // Each style is passed through the clone's own skin rather than assigned directly, so
            // the clone holds whatever that skin returns for it.
            clone.TextStyle = clone.Skin.GetStyle(m_textStyle);
            clone.DisabledStyle = clone.Skin.GetStyle(m_disabledStyle);

            return clone;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            CStyle style = null;
            // The disabled style is chosen only for an unselected control that has one. For
            // example, a selected control, or one with no disabled style, draws with the text
            // style.
            if (!Selected && m_disabledStyle != null)
                style = m_disabledStyle;
            else
                style = m_textStyle;

            // Coordinates are offset by the parent and then multiplied by scaleFactor. For
            // example, parentLeft 5, m_left 10 and scaleFactor 2 give a left edge of 30.
            CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB((parentLeft + m_left) * scaleFactor, (parentTop + m_top) * scaleFactor, (parentLeft + m_right) * scaleFactor, (parentTop + m_bottom) * scaleFactor), "120.0", style, scaleFactor);

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
