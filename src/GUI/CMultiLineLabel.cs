/*
 * Represents an editor control that shows a list of text lines in one style, laid out in a grid of
 * a set number of columns with a fixed row height. Its state comes either from defaults or from
 * the attributes of an XML node, and Save writes the same attributes back, joining the texts into
 * one '%'-separated value. CreateClone copies that state into a new instance. Draw lays the texts
 * out left to right and wraps after each full row, clipped to the control's bounds.
 * GetObjectiveCInitParameters turns the same state into the argument text of an Objective-C
 * initializer.
 */
using GUIEditor.PropertyEditors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.ComponentModel;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Displays multiple lines of text.  All lines will use same style.
    /// </summary>
    public class CMultiLineLabel : CControl
    {
        /// <summary>
        /// The text entries in display order. Draw fills each row with Columns entries before
        /// moving down.
        /// </summary>
        protected List<String> m_texts = new List<string>();
        [Category("CMultiLineLabel")]
        [EditorAttribute("System.Windows.Forms.Design.StringCollectionEditor,System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public List<String> Texts
        {
            get { return m_texts; }
        }
        
        /// <summary>
        /// May be null. In that case Draw shows no text and Save writes no textStyle attribute.
        /// </summary>
        protected CStyle m_textStyle;
        [Category("CMultiLineLabel")]
        [EditorAttribute(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle TextStyle
        {
            get { return m_textStyle; }
            set { m_textStyle = value; }
        }
        
        [Browsable(false)]
        public String TextStyleName
        {
            // Setting this resolves the name through the skin, which is how the XML constructor
            // turns the textStyle attribute into a style object.
            get { return m_textStyle.Name; }
            set { m_textStyle = Skin.GetStyle(value); }
        }

        protected CMacroVariable m_lineHeight;
        [Category("CMultiLineLabel")]
        [EditorAttribute(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable LineHeight
        {
            get { return m_lineHeight; }
            set { m_lineHeight = value; }
        }    

        protected int m_columns = 1;
        [Category("CMultiLineLabel")]
        public int Columns
        {
            get { return m_columns; }
            set
            {
                // Draw divides the width by the column count.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("Columns");
                }
                m_columns = value;
            }
        }

        /// <summary>
        /// Only the text style is compared, so a null style never matches.
        /// </summary>
        public override bool IsUsingStyle(CStyle style)
        {
            if (m_textStyle != null && m_textStyle.Equals(style))
            {
                return true;
            }
            return false;
        }
        
        public CMultiLineLabel()
        {
            m_nodeName = "CMultiLineLabel";
            m_objectiveCClassType = "UIMultilineLabel";
        }


        /// <summary>
        /// A new control gets its line height from the skin's MultilineTextHeight macro variable,
        /// with 22 passed as the fallback value.
        /// </summary>
        public CMultiLineLabel(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            :base(skin, layout, dialog, "CMultiLineLabel", parent)
        {
            m_objectiveCClassType = "UIMultilineLabel";
            m_lineHeight = m_skin.GetMacroVariable("MultilineTextHeight", 22);
        }

        public CMultiLineLabel(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UIMultilineLabel";
            
            if (node.Attributes["texts"] != null)
            {
                SplitStringToList(node.Attributes["texts"].Value);
            }
            if (node.Attributes["textStyle"] != null)
            {
                TextStyleName = node.Attributes["textStyle"].Value;
            }
            if (node.Attributes["columns"] != null)
            {
                // This assigns the field directly, so a stored value is not checked by the Columns
                // setter. int.Parse throws on text that is not a whole number.
                m_columns = int.Parse(node.Attributes["columns"].Value);
            }
            m_lineHeight = LoadMacroVariable(node, "lineHeight", "MultilineTextHeight", 22);
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            
            // Attributes are written only when they differ from the defaults: an empty list, a
            // null style and one column. A file that omits them loads back to the same state.
            if (m_texts.Count > 0)
            {
                element.SetAttribute("texts", JoinListToString());
            }
            if (m_textStyle != null)
            {
                element.SetAttribute("textStyle", m_textStyle.Name);
            }
            if (m_columns > 1)
            {
                element.SetAttribute("columns", m_columns.ToString());
            }
            SaveMacroVariable(element, "lineHeight", m_lineHeight);
            return element;
        }


        protected override CView CreateClone()
        {
            CMultiLineLabel clone = base.CreateClone() as CMultiLineLabel;
            // The strings are copied into the clone's own list, so editing one control's Texts
            // leaves the other's unchanged.
            foreach (String text in m_texts)
            {
                clone.Texts.Add(text);
            }
            // The style is looked up again through the clone's skin instead of copying the
            // reference.
            clone.TextStyle = clone.Skin.GetStyle(m_textStyle);
            clone.LineHeight = m_lineHeight;
            // This goes through the validating setter, unlike the XML constructor.
            clone.Columns = m_columns;
            return clone;
        }

        


        /// <summary>
        /// draw control
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // The caller's clip is saved here and put back with Replace at the end, so this
            // control's clip does not limit what is drawn after it.
            Region oldClip = g.Clip;

            int left = parentLeft+ m_left;
            int startLeft = (parentLeft + m_left);
            int right = parentLeft + m_right;
            // Integer division leaves any remainder unused at the right. For example, a width of
            // 100 split into 3 columns gives cells 33 wide.
            int columnWidth = Width/m_columns;
            int rowHeight = (int)m_lineHeight.Value;
            
            g.SetClip(Rectangle.FromLTRB(startLeft, parentTop + m_top, right, parentTop + m_bottom));
            if (m_texts.Count> 0 && m_textStyle!=null)
            {   
                int top = parentTop + m_top; 
                int bottom = parentTop + m_top + rowHeight;

                // Rows are only started while their top is at or above this value, so every drawn
                // row fits inside the control. For example, with top 0, bottom 50, row height 22
                // and 2 columns, this value is 28. Texts 1 and 2 draw at 0 and texts 3 and 4 at
                // 22, then top reaches 44 and the loop stops.
                int lastRowStart = (parentTop + m_bottom)-rowHeight;

                int columnCounter = 0;
                foreach (String text in m_texts)
                {
                    Rectangle textRect = Rectangle.FromLTRB(startLeft, top, startLeft + columnWidth, bottom);
                    CStyle.DrawStringUsingStyle(g, textRect, text, m_textStyle);

                    startLeft += columnWidth;
                    columnCounter++;
                    if (columnCounter == m_columns)
                    {
                        top+= rowHeight;
                        bottom+= rowHeight;
                        columnCounter = 0;
                        // startLeft goes back to the control's left edge for the next row.
                        startLeft = left;
                    }

                    // This runs after every text, but top only moves when a row wraps. Once the
                    // pending row starts below lastRowStart, it does not fit and the remaining
                    // texts are not drawn.
                    if (top > lastRowStart)
                    {
                        break;
                    }
                }
            }
            g.SetClip(oldClip, System.Drawing.Drawing2D.CombineMode.Replace);

            // The border is drawn after the clip is restored, so the control's clip does not cut
            // it off.
            if (m_skin.DrawBorderAroundControls)
            {
                DrawBorderAroundControl(parentLeft, parentTop, g);
            }
        }

        
        /// <summary>
        /// turns the '%'-separated texts string into the entries of m_texts
        /// </summary>
        /// <param name="values"></param>
        protected void SplitStringToList(String values)
        {
            // Each '%' starts a new entry, so consecutive separators produce empty entries.
            String[] tokens = values.Split(new char[] {'%'});
            for (int i = 0; i < tokens.Length; i++)
            {
                m_texts.Add(tokens[i]);
            }
        }

        protected String JoinListToString()
        {
            String[] textsArray = m_texts.ToArray();
            // This is the inverse of SplitStringToList for texts that contain no '%'.
            return String.Join("%", textsArray);
        }

        protected override string GetObjectiveCInitParameters()
        {
            // The frame uses the control's own Left, Top, Width and Height as the CGRectMake
            // arguments.
            String shared = "CGRectMake(" + Left.ToString() + "," + Top.ToString() + "," + Width.ToString() + "," + Height.ToString() + ")";
            // An empty variable name becomes nil, and any other name becomes an Objective-C string
            // literal.
            String viewName = (m_variableName != "") ? GetObjectiveCString(m_variableName) : "nil";
            // The text style is passed as BackgroundStyle, and the column count is not among the
            // arguments.
            return shared + 
                " BackgroundImage:" + GetObjectiveCImageCode(m_backgroundImage) +
                " ControlId:\"" + ControlId + "\"" +
                " Editor:_controller ViewName:" + viewName +
                " BackgroundStyle:" + GetObjectiveCStyleCode(m_textStyle) +
                " Lines:" + GetObjectiveCStringArray(m_texts) +
                " LineHeight:" + LineHeight.ToString();
        }
    }
    
}
