/*
 * Shows a fixed list of text lines in one style, stacked at a set line height. The lines are
 * stored in a string list and kept in the XML as one '%'-joined attribute, which is split again on
 * load. Draw clips to the control's bounds and places each line in its own band, one line height
 * below the last. The Objective-C export builds its own init string with the frame, style, lines
 * and line height. The clone copies the lines and looks up the style again through the clone's
 * skin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using GUIEditor.PropertyEditors;
using System.Drawing.Design;

namespace GUIEditor.GUI
{
    public class CMultiLineLabel : CControl
	{
		
		// Properties
		
		[Category("CMultiLineLabel")]
        [Editor("System.Windows.Forms.Design.StringCollectionEditor,System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
                typeof(UITypeEditor))]
		public List<string> Texts 
		{
			// Get-only, but the list is mutable, so the property grid's collection editor edits
			// m_texts in place.
			get { return m_texts; }
		}
		          
		[Category("CMultiLineLabel")]
		[Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			set { m_textStyle = value; }
		}

        [Browsable(false)]
		public string TextStyleName
		{
			get { return m_textStyle.Name; }
			// Setting by name looks the style up in the skin; this is how the XML constructor
			// applies the textStyle attribute.
			set { m_textStyle = Skin.GetStyle( value ); }
		}
		
		[Category("CMultiLineLabel")]
		public int LineHeight
		{
			get { return m_lineHeight; }
			set { m_lineHeight = value;	}
		}

        // Functions

        public override bool IsUsingStyle(CStyle style)
        {
            if (m_textStyle != null && m_textStyle.Equals(style)) return true;
            else return false;
        }

        // Data
        protected CStyle m_textStyle = null;
        protected List<string> m_texts = new List<string>();
        /// <summary>
        /// Default line height in pixels, used when the XML gives none.
        /// </summary>
        private int m_lineHeight = 18;
        
		public CMultiLineLabel() : base()
		{
            m_nodeName = "CMultiLineLabel";
            m_objectiveCClassType = "UIMultilineLabel";
        }

        public CMultiLineLabel(CSkin skin, CLayout layout, CDialog dialog, CView parent) : base(skin, layout, dialog, "CMultiLineLabel", parent)
		{
            m_objectiveCClassType = "UIMultilineLabel";
        }

        public CMultiLineLabel(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) : base(skin, layout, dialog, node, parent)
		{
            m_objectiveCClassType = "UIMultilineLabel";

            // Each '%'-separated piece becomes one line, so an empty attribute yields one empty
            // line.
            if (node.Attributes["texts"] != null)
				SplitStringToList(node.Attributes["texts"].Value);
			
			if (node.Attributes["textStyle"] != null)
				TextStyleName = node.Attributes["textStyle"].Value;
			
            if (node.Attributes["lineHeight"] != null)
				m_lineHeight = skin.Scale( int.Parse(node.Attributes["lineHeight"].Value), true );
		}
		
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement control = base.Save( parentElement );

            // An empty list writes no attribute, so it reloads as empty. A line containing '%'
            // would reload as two lines.
            if (m_texts.Count > 0)
                control.SetAttribute("texts", JoinListToString());
			
			if (m_textStyle != null)
				control.SetAttribute("textStyle", m_textStyle.Name);
			
            control.SetAttribute("lineHeight", m_lineHeight.ToString());
			
			return control;
		}

        protected override CView CreateClone()
        {
            CMultiLineLabel cloned = base.CreateClone() as CMultiLineLabel;

			foreach (string text in m_texts)
			{
				cloned.Texts.Add(text);
			}
			
			// Resolves the style through the clone's skin, not by sharing the original reference.
			cloned.TextStyle = cloned.Skin.GetStyle(m_textStyle);
			
			cloned.LineHeight = m_lineHeight;
			
			return cloned;
        }
        
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			Region oldClip = g.Clip;
			int left = parentLeft + m_left;
			int right = parentLeft + m_right;
			
			g.Clip = new Region( Rectangle.FromLTRB( left, parentTop + m_top, right, parentTop + m_bottom ) );
			
			// Nothing is drawn without a style, but the clip is still restored below.
			if (m_texts.Count > 0 && m_textStyle != null)
			{
				// Line n covers [top + n*LineHeight, top + (n+1)*LineHeight). With m_top = 10 and
				// LineHeight = 18, the first two lines span 10–28 and 28–46. Lines past m_bottom
				// are cut by the clip.
				int top = parentTop + m_top;
				int bottom = top + LineHeight;
				
				foreach (string text in m_texts)
				{
					Rectangle rectText = Rectangle.FromLTRB( left, top, right, bottom );
					CStyle.DrawStringUsingStyle(g, rectText, text, m_textStyle);
					
					top += LineHeight;
					bottom += LineHeight;
				}
			}
			
			// The clip is restored before the border is drawn, so the border is not limited to the
			// text area.
			g.Clip = oldClip;
			
			if (m_skin.DrawBorderAroundControls)
				DrawBorderAroundControl(parentLeft, parentTop, g);
		}
        
        protected void SplitStringToList(string values)
        {
            string[] splitStrings = values.Split(new char[] { '%' });

            for (int i = 0; i < splitStrings.Length; ++i)
            {
                m_texts.Add(splitStrings[i]);
            }
        }

        protected string JoinListToString()
        {
            string[] joinedStrings = m_texts.ToArray();

            return string.Join("%", joinedStrings);
        }

        #region ObjectiveC

        protected override string GetObjectiveCInitParameters()
        {
            // Builds the frame from the control's own bounds and does not call the base
            // parameters.
            string parameters = "CGRectMake(" + Left.ToString() + "," + Top.ToString() + "," + Width.ToString() + "," + Height.ToString() + ")";

            // Emits nil when the view has no variable name.
            string viewName = (m_variableName != "") ? CView.GetObjectiveCString(m_variableName) : "nil";

            parameters += " BackgroundImage:" + CView.GetObjectiveCImageCode(m_backgroundImage);
            parameters += " ControlId:\"" + ControlId + "\"";
            parameters += " Editor:_controller ViewName:" + viewName;
            parameters += " BackgroundStyle:" + CView.GetObjectiveCStyleCode(m_textStyle);
            parameters += " Lines:" + CView.GetObjectiveCStringArray(m_texts);
            parameters += " LineHeight:" + m_lineHeight.ToString();
            return parameters;
        }

        #endregion
	}
}
