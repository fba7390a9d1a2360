#region Using Directives

using System;
using System.Drawing;
using System.Collections.Generic;
using System.Xml;

using GUIEditor.PropertyEditors;

#endregion

namespace GUIEditor.GUI
{
    #region Main Class

    /// <summary>
    /// A label control that holds several texts and displays the one selected by its parameter.
    /// </summary>
    public class CMultiLabel : CControl
    {
        #region Fields

        protected CStyle m_textStyle;
        protected eHorizontalTextAlignment m_horizontalAlignment = eHorizontalTextAlignment.kCenterText;
        protected eVerticalTextAlignment m_verticalAlignment = eVerticalTextAlignment.kCenterTextVertical;
        protected List<string> m_texts = new List<string>();

        #endregion

        #region Properties

        /// <summary>
        /// Texts returns the list itself with no setter, so the property editor changes the
        /// control's texts in place.
        /// </summary>
        [System.ComponentModel.Category("CMultiLabel")]
        [System.ComponentModel.Editor("System.Windows.Forms.Design.StringCollectionEditor,System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public List<string> Texts
        {
            get
            {
                return m_texts;
            }
        }

        [System.ComponentModel.Category("CMultiLabel")]
        [System.ComponentModel.Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle TextStyle
        {
            get
            {
                return m_textStyle;
            }
            set
            {
                // Setting a style resets both alignments to the style's. A null style leaves the
                // current alignments unchanged.
                m_textStyle = value;
                if (m_textStyle != null)
                {
                    m_horizontalAlignment = m_textStyle.HorizontalAlignment;
                    m_verticalAlignment = m_textStyle.VerticalAlignment;
                }
            }
        }

        [System.ComponentModel.Category("CMultiLabel")]
        public eHorizontalTextAlignment HorizontalAlignment
        {
            get
            {
                return m_horizontalAlignment;
            }
            set
            {
                m_horizontalAlignment = value;
            }
        }

        [System.ComponentModel.Category("CMultiLabel")]
        public eVerticalTextAlignment VerticalAlignment
        {
            get
            {
                return m_verticalAlignment;
            }
            set
            {
                m_verticalAlignment = value;
            }
        }
		#endregion
		
		#region Class Methods

		/// <summary>
		/// Compares a given style to the style attached to this control.
		/// </summary>
		/// <param name="style">The style being compared to.</param>
		/// <returns>True if the given style is being used, false otherwise.</returns>
		public override bool IsUsingStyle(CStyle style)
		{
		    // if the style attached is the same as the given style return true
		    if (m_textStyle != null && m_textStyle.Equals(style))
		    {
		        return true;
		    }
		
		    return false;
		}

		#endregion
		
		#region Main Class Members

        /// <summary>
        /// Default Constructor
        /// </summary>
        public CMultiLabel()
            : base()
        {
            // This is the element name used for this control; the other constructors pass it to
            // the base.
            m_nodeName = "CMultiLabel";
        }

        /// <summary>
        /// Constructor to initialize a multi label object.
        /// </summary>
        /// <param name="skin">The skin that this control is a part of.</param>
        /// <param name="layout">The layout this control is a part of.</param>
        /// <param name="dialog">The dialog that this control is a part of.</param>
        /// <param name="parent">Parent Control.</param>
        public CMultiLabel(CSkin skin, CLayout layout, CDialog dialog, CView parent) 
            : base(skin, layout, dialog, "CMultiLabel", parent)
        {
        }

        /// <summary>
        /// Constructor to initialize a multi label object.
        /// </summary>
        /// <param name="skin">The skin that this control is a part of.</param>
        /// <param name="layout">The layout this control is a part of.</param>
        /// <param name="dialog">The dialog that this control is a part of.</param>
        /// <param name="node">Node containing the attributes for this control.</param>
        /// <param name="parent">Parent Control.</param>
        public CMultiLabel(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) 
            : base(skin, layout, dialog, node, parent)
        {
            // Loaded texts are appended to m_texts, which starts empty.
            if (node.Attributes["texts"] != null)
            {
				SplitStringToList(node.Attributes["texts"].Value);
            }

            // The style is applied before the alignment attributes because the TextStyle setter
            // copies the style's alignments; the saved alignments read below then override them.
            if (node.Attributes["textStyle"] != null)
            {
                TextStyle = Skin.GetStyle(node.Attributes["textStyle"].Value);
            }

            if (node.Attributes["horizontalAlignment"] != null)
            {
                // Enum.Parse is case sensitive and throws ArgumentException for a name that is not
                // a member.
                m_horizontalAlignment = (eHorizontalTextAlignment)Enum.Parse(m_horizontalAlignment.GetType(), node.Attributes["horizontalAlignment"].Value);
            }

            if (node.Attributes["verticalAlignment"] != null)
            {
                m_verticalAlignment = (eVerticalTextAlignment)Enum.Parse(m_verticalAlignment.GetType(), node.Attributes["verticalAlignment"].Value);
            }
        }
		
		/// <summary>
		/// Saves the control given the parent node.
		/// </summary>
		/// <param name="parentElement">The node the control is being saved to.</param>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement node = base.Save(parentElement);
			
			// An empty list writes no attribute, because an empty attribute would split into one
			// empty text on load.
			if (m_texts.Count > 0)
			{
				node.SetAttribute("texts", JoinListToString());
			}

            // Alignments are written only with a style, so a control without one reloads with the
            // default centred alignment.
            if (m_textStyle != null)
            {
                node.SetAttribute("textStyle", m_textStyle.Name);
                node.SetAttribute("horizontalAlignment", m_horizontalAlignment.ToString());
                node.SetAttribute("verticalAlignment", m_verticalAlignment.ToString());
            }
			
			return node;
		}

		/// <summary>
		/// Creates a copy of this object and returns it.
		/// </summary>
		/// <returns>Copied object.</returns>
		protected override CView CreateClone()
		{      
            CMultiLabel clonedCtrl = base.CreateClone() as CMultiLabel;

            foreach (string t in m_texts)
            {
                clonedCtrl.Texts.Add(t);
            }

            // TextStyle is assigned before the alignments for the same reason, so the copied
            // alignments replace the ones taken from the style.
            clonedCtrl.TextStyle = clonedCtrl.Skin.GetStyle(m_textStyle);
            clonedCtrl.HorizontalAlignment = m_horizontalAlignment;
            clonedCtrl.VerticalAlignment = m_verticalAlignment;

			return clonedCtrl;
		}

		/// <summary>
		/// Gets the number of images that will be rendered when the control is rendered
		/// to file.
		/// </summary>
		/// <returns>The number of images that will be rendered.</returns>
		protected override int GetNumberOfRenderedImages()
		{
            // There is one image per text, matching the bands in RenderImageFile, so an empty list
            // renders none.
            return m_texts.Count;
		}

		
		/// <summary>
		/// Draws a control to a graphics context.
		/// </summary>
		/// <param name="g">The graphics context being drawn to.</param>
		protected override void RenderImageFile(Graphics g, int scaleFactor)
		{
			// Each text gets its own band of Height * scaleFactor, stacked top to bottom. With
			// Height 20 and scale 2, text i starts at 40 * i.
			if (RenderToImage && RenderedImageName != "")
            {
				int topPos = 0;

				for (int i = 0; i < m_texts.Count; i++)
				{
                    CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, topPos, Width * scaleFactor, topPos + Height * scaleFactor), m_texts[i], m_textStyle, scaleFactor);
					topPos += (Height * scaleFactor);
				}
            }
		}
		
        /// <summary>
        /// Draws a control given a parent starting location.
        /// </summary>
        /// <param name="parentLeft">The parent controls left positions.</param>
        /// <param name="parentTop">The parent controls top position.</param>
        /// <param name="g">The graphics context being drawn to.</param>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {			
			// Drawing grows the control to fit its largest text and never shrinks it. Each text is
			// measured against the already enlarged size, so the result fits the widest and
			// tallest text.
			if (m_texts.Count > 0 && m_textStyle != null)
            {
                foreach (string text in m_texts)
                {
                    int widthDiff = 0;						

                    SizeF measuredSize = CStyle.MeasureString(g, text, m_textStyle);
                    // Adding 0.5 before conversion rounds a fractional size up, so 10.2 becomes
                    // 11.
                    int height = Convert.ToInt32((measuredSize.Height) + 0.5f);
                    int width = Convert.ToInt32((measuredSize.Width) + 0.5f);

                    if (height > Height)
                    {
                        // Height grows downward only; the top edge stays put.
                        Bottom += height - Height;
                    }

                    if (width > Width)
                    {
                        widthDiff = width - Width;
                        switch (m_horizontalAlignment)
                        {
                            case eHorizontalTextAlignment.kCenterText:
                                // Integer halving loses an odd pixel: a difference of 5 moves each
                                // edge by 2, widening the control by 4.
                                m_left -= widthDiff / 2;
                                m_right += widthDiff / 2;
                                break;
                            case eHorizontalTextAlignment.kLeftText:
                                m_right += widthDiff;
                                break;
                            case eHorizontalTextAlignment.kRightText:
                                m_left -= widthDiff;
                                break;
                        }
                    }
                }
            }

            // get text to render.
            string renderText = Parameter != null  && m_texts.Count > 0 && m_texts.Count > Parameter.DefaultValue ? m_texts[m_parameter.DefaultValue] : "";
		
            // This runs after the growth loop, so it uses the enlarged bounds.
            base.Draw(parentLeft, parentTop, g, scaleFactor);
            
            // draw text, considering margin, horizontal alignment and vertical alignment.
            Rectangle layoutRect = Rectangle.FromLTRB((parentLeft + this.m_left) * scaleFactor,
                    (parentTop + this.m_top) * scaleFactor,
                    (parentLeft + this.m_right) * scaleFactor,
                    (parentTop + this.m_bottom) * scaleFactor);

            // The margin is scaled and taken from all four sides. A margin of 2 at scale 3 removes
            // 6 pixels per side, or 12 from each dimension.
            int margin = m_margin * scaleFactor;
            Rectangle marginRect = Rectangle.FromLTRB(layoutRect.Left + margin, layoutRect.Top + margin,
                                                        layoutRect.Right - margin, layoutRect.Bottom - margin);
            CStyle.DrawStringUsingStyle(g, marginRect, renderText, (string)null, m_textStyle, scaleFactor, false, m_horizontalAlignment, m_verticalAlignment);
			
            if (m_skin.DrawBorderAroundControls)
            {
                DrawBorderAroundControl(parentLeft, parentTop, g);
            }
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Takes a string of text strings and seperate the text into 
        /// seperate strings in a list.
        /// </summary>
        /// <param name="values">The string to split apart.</param>
        protected void SplitStringToList(string values)
        {
            // Splitting on '%' means a text that itself contains '%' loads back as several texts,
            // so the count can grow across a save and reload.
            string[] textStrings = values.Split(new char[] { '%' });
            for (int i = 0; i < textStrings.Length; i++)
            {
                m_texts.Add(textStrings[i]);
            }
        }

        /// <summary>
        /// Joins a list of strings into a single string  seperated by the character
        /// '%'.
        /// </summary>
        /// <returns>The joined string.</returns>
        protected string JoinListToString()
        {
            string[] textArray = m_texts.ToArray();
            return String.Join("%", textArray);
        }

        #endregion
    }
	
	#endregion
}
