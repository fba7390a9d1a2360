/*
 * Tempo entry field that only holds a text style and a disabled style. Styles are read from XML by
 * name and resolved through the skin, saved back by name, and emitted as Objective-C init
 * parameters. Draw previews the field with the fixed sample text "120.0" and chooses between the
 * two styles by the Selected state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;

using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
	/// <summary>
    /// Based upon CActiveTextbox but stripped down to just what is needed for V1's tempo field
	/// </summary>
    public class CTempoTextbox : CControl
    {
        [Category("CTempoTextbox")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle TextStyle
        {
            get { return this.m_textStyle; }
            set
            {
                this.m_textStyle = value;
            }
        }

        /// <summary>
        /// Name-based accessor hidden from the property grid. The XML constructor uses it, and its
        /// setter resolves the name through the skin.
        /// </summary>
        [Browsable(false)]
        public string DisabledStyleName
        {
            get { return this.m_disabledStyle.Name; }
            set { this.m_disabledStyle = this.Skin.GetStyle(value); }
        }

        [Category("CTempoTextbox")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle DisabledStyle
        {
            get { return this.m_disabledStyle; }
            set
            {
                this.m_disabledStyle = value;
            }
        }

        [Browsable(false)]
        public string TextStyleName
        {
            get { return this.m_textStyle.Name; }
            set { this.m_textStyle = this.Skin.GetStyle(value); }
        }

        /// <summary>
        /// Returns true when either style equals the argument. A null style is skipped and never
        /// matches.
        /// </summary>
        public override bool IsUsingStyle( CStyle style )
        {
            if ( this.m_textStyle != null && this.m_textStyle.Equals( style ) )
                return true;
            else if ( this.m_disabledStyle != null && this.m_disabledStyle.Equals( style ) )
                return true;
            else
                return false;
        }

        protected CStyle m_textStyle = null;
        protected CStyle m_disabledStyle = null;

		/// <summary>
		/// Parameterless constructor. It sets only the node name and class type, with no skin or
		/// layout.
		/// </summary>
		public CTempoTextbox()
        {
            this.m_nodeName = "CTempoTextbox";

            this.m_objectiveCClassType = "UITempoTextboxControl";
		}

		public CTempoTextbox( CSkin skin, CLayout layout, CDialog dialog,  CView parent) : 
			base (skin, layout, dialog, "CTempoTextbox", parent)
        {
            this.m_objectiveCClassType = "UITempoTextboxControl";
		}

        /// <summary>
        /// Builds the whole parameter list here without calling the base method. For example, with
        /// Left 10, Top 20, Width 80, Height 24 and an empty variable name, it starts
        /// "CGRectMake(10,20,80,24) Editor:_controller Tag:"&lt;id&gt;" ViewName:nil", followed by
        /// the two style codes.
        /// </summary>
        protected override string GetObjectiveCInitParameters()
        {
            string variableName = this.m_variableName != "" ? CView.GetObjectiveCString(this.m_variableName) : "nil";
            string initParams = "CGRectMake(" + this.Left.ToString() + "," + this.Top.ToString() + "," + this.Width.ToString() + "," + this.Height.ToString() + ")";
            initParams += " Editor:_controller";
            initParams += " Tag:\"" + this.m_controlId + "\"";
            initParams += " ViewName:" + variableName;
            initParams += " BackgroundStyle:" + CView.GetObjectiveCStyleCode(this.m_textStyle);
            initParams += " DisabledStyle:" + CView.GetObjectiveCStyleCode(this.m_disabledStyle);

            return initParams;
        }

		public CTempoTextbox( CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent ) : base( skin, layout, dialog, node, parent )
		{
            this.m_objectiveCClassType = "UITempoTextboxControl";

            // Each style is resolved through its Name property, so the lookup happens in this
            // control's skin.
            if ( node.Attributes["textStyle"] != null )
                this.TextStyleName = node.Attributes["textStyle"].Value;
            if ( node.Attributes["disabledStyle"] != null )
                this.DisabledStyleName = node.Attributes["disabledStyle"].Value;
		}

		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement element = base.Save(parentElement);

            // A missing style writes no attribute, so on reload that style is left null.
            if( this.m_textStyle != null )
                element.SetAttribute( "textStyle", this.m_textStyle.Name );
            if( this.m_disabledStyle != null )
                element.SetAttribute( "disabledStyle", this.m_disabledStyle.Name );

            return element;
		}

        protected override CView CreateClone()
        {
            CTempoTextbox cloneView = base.CreateClone() as CTempoTextbox;

            // Styles are resolved again in the clone's skin rather than copied by reference.
            cloneView.TextStyle = cloneView.Skin.GetStyle(this.m_textStyle);
            cloneView.DisabledStyle = cloneView.Skin.GetStyle(this.m_disabledStyle);

            return cloneView;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            CStyle drawStyle = null;
            
            // When the control is not selected and a disabled style exists, the disabled style is
            // used. When it is selected, or no disabled style exists, the text style is used.
            if( ! this.Selected && this.m_disabledStyle != null )
                drawStyle = this.m_disabledStyle;
            else
                drawStyle = this.m_textStyle;  //...default, for old skins

            // The rectangle is multiplied by scaleFactor. For example, parentLeft 5, m_left 10 and
            // scale 2 give a left edge of 30. The border call below receives the unscaled
            // coordinates.
            CStyle.DrawStringUsingStyle(
                g
                , Rectangle.FromLTRB((parentLeft+this.m_left) * scaleFactor, (parentTop+this.m_top) * scaleFactor, (parentLeft+this.m_right) * scaleFactor, (parentTop+this.m_bottom) * scaleFactor)
                , "120.0"
                , drawStyle, scaleFactor);

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
