/*
 * Implements a drop-down control that shows one entry from its parameter's value list and is
 * exported with the Objective-C class type UIDropdown. The XML constructor and Save round-trip its
 * text styles, linked multi-view, arrow geometry and menu items. When drawing, it either blits a
 * frame of a multi-frame background image chosen from the parameter's default, draws a waveform
 * preview for waveform parameters, or draws the current entry's text with optional arrow symbols.
 * For image export, GetNumberOfRenderedImages and RenderImageFile together produce one stacked
 * cell per value in the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;
using GUIEditor.ParameterMetadata;
using GUIEditor.GUI;

namespace GUIEditor.GUI
{
    public class COptionMenu : CControl
    {
        /// <summary>
        /// Style for the menu text; it also supplies the frame, colours and line widths used by the
        /// arrows and the waveform preview.
        /// </summary>
        private CStyle m_textStyle;
        /// <summary>
        /// Optional style that replaces m_textStyle whenever the shown entry is the first value,
        /// index 0.
        /// </summary>
        private CStyle m_firstItemStyle;
        /// <summary>
        /// View in the same dialog that this menu is linked to; it is stored and saved by its Id.
        /// </summary>
        private CView m_multiViewControl;

        [Category("Arrows")]
        public int ArrowSpacing
        {
            get
            {
                return m_arrowSpacing;
            }
            set
            {
                m_arrowSpacing = value;
            }
        }

        /// <summary>
        /// Inset in pixels between the style's frame and the arrow symbols, applied on the right,
        /// top and bottom.
        /// </summary>
        [Category("Arrows")]
        public int ArrowPadding
        {
            get
            {
                return m_arrowPadding;
            }
            set
            {
                m_arrowPadding = value;
            }
        }

        [Category("Arrows")]
        public bool ShowArrows
        {
            get
            {
                return m_showArrows;
            }
            set
            {
                m_showArrows = value;
            }
        }

        [Browsable(false)]
        public CView MultiViewControl
        {
            get
            {
                return m_multiViewControl;
            }
            set
            {
                m_multiViewControl = value;
            }
        }

        /// <summary>
        /// Returns the live list, so callers such as CreateClone add items to it directly.
        /// </summary>
        [Category("COptionMenu")]
        public List<COptionMenuItem> Items
        {
            get
            {
                return m_items;
            }
        }

        [Category("COptionMenu")]
        [Editor(typeof(CMultiviewPropertyEditor), typeof(UITypeEditor))]
        public string MultiViewId
        {
            get
            {
                if (m_multiViewControl != null)
                {
                    return m_multiViewControl.Id;
                }
                else
                {
                    return "";
                }
            }
            // Looks the id up in the dialog's Controls; an unknown id clears the link instead of
            // keeping the old one.
            set
            {
                if (m_dialog.Controls.ContainsKey(value))
                {
                    m_multiViewControl = m_dialog.Controls[value];
                }
                else
                {
                    m_multiViewControl = null;
                }
            }
        }

        [Category("COptionMenu")]
        [Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle TextStyle
        {
            get
            {
                return m_textStyle;
            }
            set
            {
                // Assigning a different style resets the alignment to that style's alignment, so
                // any explicit alignment must be set after the style. Reassigning the same style
                // leaves the alignment as it is.
                if (value != m_textStyle)
                {
                    m_textStyle = value;

                    if (m_textStyle != null)
                    {
                        m_horizontalAlignment = m_textStyle.HorizontalAlignment;
                    }
                }
            }
        }

        [Category("COptionMenu")]
        [Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle FirstItemStyle
        {
            get
            {
                return m_firstItemStyle;
            }
            set
            {
                m_firstItemStyle = value;
            }
        }


        /// <summary>
        /// Overwritten whenever a different TextStyle is assigned.
        /// </summary>
        [Category("COptionMenu")]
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

        /// <summary>
        /// Reports a style as in use if it equals either the text style or the first-item style.
        /// </summary>
        public override bool IsUsingStyle(CStyle style)
        {
            if ((m_textStyle != null) && (m_textStyle.Equals(style)))
            {
                return true;
            }

            if ((m_firstItemStyle != null) && (m_firstItemStyle.Equals(style)))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Defaults used when the XML omits the attributes and by the non-XML constructors.
        /// </summary>
        protected bool                  m_showArrows = true;
        protected int                   m_arrowPadding = 2;
        protected int                   m_arrowSpacing = 4;
        protected eHorizontalTextAlignment   m_horizontalAlignment = eHorizontalTextAlignment.kCenterText;
        private List<COptionMenuItem>   m_items = new List<COptionMenuItem>();

        public COptionMenu(CSkin skin, CLayout layout, CDialog dialog, string className, CView parent)
            : base(skin, layout, dialog, className, parent)
        {
            m_objectiveCClassType = "UIDropdown";
        }

        public COptionMenu(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "COptionMenu", parent)
        {
            m_objectiveCClassType = "UIDropdown";
            CreateDefaultColors();
        }

        public COptionMenu(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UIDropdown";

            if (node.Attributes["MultiViewId"] != null)
            {
                MultiViewId = node.Attributes["MultiViewId"].Value;
            }

            // The class attribute is applied before horizontalAlignment so that an explicit
            // alignment overrides the one the TextStyle setter copies from the style.
            if (node.Attributes["class"] != null)
            {
                TextStyle = m_skin.GetStyle(node.Attributes["class"].Value);
            }

            if (node.Attributes["horizontalAlignment"] != null)
            {
                m_horizontalAlignment = (eHorizontalTextAlignment)Enum.Parse(m_horizontalAlignment.GetType(), node.Attributes["horizontalAlignment"].Value);
            }

            if (node.Attributes["firstItemStyle"] != null)
            {
                m_firstItemStyle = m_skin.GetStyle(node.Attributes["firstItemStyle"].Value);
            }

            if (node.Attributes["arrowPadding"] != null)
            {
                // Padding and spacing values pass through the skin's Scale as they are loaded;
                // CreateClone scales them again through the paste properties.
                m_arrowPadding = skin.Scale(int.Parse(node.Attributes["arrowPadding"].Value), false);
            }

            if (node.Attributes["arrowSpacing"] != null)
            {
                m_arrowSpacing = skin.Scale(int.Parse(node.Attributes["arrowSpacing"].Value), false);
            }

            if (node.Attributes["showArrows"] != null)
            {
                m_showArrows = bool.Parse(node.Attributes["showArrows"].Value);
            }

            // Items are read only when the element has exactly one child named MenuItems; any
            // other child alongside it, such as a comment node, raises the count and no items are
            // loaded.
            if (node.ChildNodes.Count == 1 && node.ChildNodes[0].Name == "MenuItems")
            {
                XmlNode itemNodes = node.ChildNodes[0];
                for (int i = 0; i < itemNodes.ChildNodes.Count; i++)
                {
                    m_items.Add(new COptionMenuItem(itemNodes.ChildNodes[i]));
                }
            }

            FixSizeFromBackgroundImage();

            CreateDefaultColors();
        }

        protected void CreateDefaultColors()
        {

        }

        public override XmlElement Save(XmlElement parentElement)
        {
            // Forces the list style into m_style before the base save runs, so every saved menu
            // carries it.
            m_style = (int)EnumStyles.kStyleList;

            XmlElement element = base.Save(parentElement);

            if (m_multiViewControl != null)
            {
                element.SetAttribute("MultiViewId", m_multiViewControl.Id);
            }

            if (m_textStyle != null)
            {
                element.SetAttribute("class", m_textStyle.Name);

                // The alignment is written only when it differs from the style's, which matches
                // the load order where the style sets the alignment first.
                if (m_horizontalAlignment != m_textStyle.HorizontalAlignment)
                {
                    element.SetAttribute("horizontalAlignment", m_horizontalAlignment.ToString());
                }
            }

            if (m_firstItemStyle != null)
            {
                element.SetAttribute("firstItemStyle", m_firstItemStyle.Name);
            }

            // The arrow settings are always written, even when they equal the defaults.
            element.SetAttribute("arrowPadding", m_arrowPadding.ToString());
            element.SetAttribute("arrowSpacing", m_arrowSpacing.ToString());
            element.SetAttribute("showArrows", m_showArrows.ToString());

            // Each item saves itself under a single MenuItems element, the shape the XML
            // constructor expects.
            if (m_items.Count > 0)
            {
                XmlElement itemElements = element.OwnerDocument.CreateElement("MenuItems");
                foreach (COptionMenuItem item in m_items)
                {
                    item.Save(itemElements);
                }
                element.AppendChild(itemElements);
            }

            return element;
        }

        /// <summary>
        /// Replaces the base drawing with a direct blit of one frame of the background image.
        /// </summary>
        public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
        {
            // With an active back image the frame comes from the parameter default, using the
            // index of m_defaultValue in the value list when it is set. Without a parameter frame
            // 0 is used; with a 24-pixel control, index 3 gives an offset of 72.
            if ((m_style & (int)eDrawStyle.kDrawStyleIsActiveBackImage) > 0)
            {
                int backgroundImageOffset = 0;
                if (m_parameter != null)
                {
                    CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);
                    if (m_defaultValue != "")
                    {
                        backgroundImageOffset = valueList.IndexOf(m_defaultValue);
                    }
                    else
                    {
                        backgroundImageOffset = m_parameter.DefaultValue;
                    }
                }
                m_backOffset.Y = backgroundImageOffset * (m_bottom - m_top);
            }
            else
            {
                m_backOffset.Y = 0;
            }

            if (m_backgroundImage != null)
            {
                int drawLeft = parentLeft + m_left;
                int drawWidth = m_right - m_left;
                int drawTop = parentTop + m_top;
                int drawHeight = m_bottom - m_top;
                int imageLeft = m_backOffset.X;
                int imageTop = m_backOffset.Y;

                // The image bitmap is selected into the compatible DC only for the copy, and the
                // previous bitmap is selected back afterwards.
                IntPtr oldBitmap = CWin32Helpers.SelectObject(hCompatibleDC, m_backgroundImage.HBitmap);
                CWin32Helpers.BitBlt(hDC, drawLeft, drawTop, drawWidth, drawHeight, hCompatibleDC, imageLeft, imageTop, CWin32Helpers.TernaryRasterOperations.SRCCOPY);
                CWin32Helpers.SelectObject(hCompatibleDC, oldBitmap);
            }
        }

        /// <summary>
        /// One rendered image per value in the parameter's list, matching the cells RenderImageFile
        /// draws; a single image otherwise.
        /// </summary>
        protected override int GetNumberOfRenderedImages()
        {
            if (Parameter != null)
            {
                CParameterValueList values = CParameterMetadata.Instance.GetParameterValueList(Parameter.ValueList);
                if (values != null)
                {
                    return values.Values.Count;
                }
            }

            return 1;
        }

        protected override void RenderImageFile(Graphics g, int scaleFactor)
        {
            // Draws nothing unless both a parameter and a text style exist.
            if (m_parameter != null && m_textStyle != null)
            {
                CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);

                // loop through all values on list
                for (int i = 0; valueList != null && i < valueList.Values.Count; i++)
                {
                    string longText = valueList.Values[i].Text;
                    string shortText = valueList.Values[i].ShortText;
                    // Each value gets its own cell stacked downwards: with Height 24 and scale 2,
                    // value 3 fills y 144 to 192 of the output.
                    int currentTop = i * Height;

                    // The background is copied into a cell only when the image is exactly one
                    // control high, so multi-frame strips are not stretched into each cell.
                    if (m_backgroundImage != null && m_backgroundImage.Image.Height == Height)
                    {
                        g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB(
                            0,
                            currentTop * scaleFactor,
                            Width * scaleFactor,
                            (currentTop + Height) * scaleFactor
                        ),
                        m_backOffset.X,
                        m_backOffset.Y,
                        Width,
                        Height,
                        GraphicsUnit.Pixel
                        );
                    }

                    CStyle styleToUse = i == 0 && m_firstItemStyle != null ? m_firstItemStyle : m_textStyle;

                    CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, currentTop * scaleFactor, Width * scaleFactor, (currentTop + Height) * scaleFactor), longText, shortText, styleToUse, scaleFactor, false);
                }
            }
        }

        protected override CView CreateClone()
        {
            COptionMenu c = base.CreateClone() as COptionMenu;

            // Styles are resolved through the clone's skin, so the copy refers to style objects
            // belonging to its own skin.
            c.TextStyle = c.Skin.GetStyle(m_textStyle);
            c.FirstItemStyle = c.Skin.GetStyle(m_firstItemStyle);
            if (m_multiViewControl != null)
            {
                c.MultiViewId = m_multiViewControl.Id;
            }
            // Pasted arrow sizes go through the paste properties' scale, so a paste into a
            // differently scaled skin resizes them.
            c.ArrowPadding = CSkin.PasteProperties.Scale(m_arrowPadding);
            c.ArrowSpacing = CSkin.PasteProperties.Scale(m_arrowSpacing);
            c.HorizontalAlignment = m_horizontalAlignment;

            // New item objects are built from each source item, so the clone's list holds its own
            // entries.
            foreach (var item in m_items)
            {
                c.Items.Add(new COptionMenuItem(item));
            }

            return c;
        }


        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            if (CSkin.ApplyStyleConstraintsToControls && m_textStyle != null)
            {
                ApplyStyleConstraints(m_textStyle);
            }

            if (m_backgroundImage != null)
            {
                // A background with more than one frame switches on the active back image flag;
                // nothing in this method switches it off again.
                if (m_backgroundImage.NumberOfImages > 1)
                {
                    m_style |= (int)eDrawStyle.kDrawStyleIsActiveBackImage;
                }
            }

            // Same frame choice as DrawBackground, so the editor preview and the blit show the
            // same frame.
            if ((m_style & (int)eDrawStyle.kDrawStyleIsActiveBackImage) > 0)
            {
                int backgroundImageOffset = 0;
                if (m_parameter != null)
                {
                    CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);
                    if (m_defaultValue != "")
                    {
                        backgroundImageOffset = valueList.IndexOf(m_defaultValue);
                    }
                    else
                    {
                        backgroundImageOffset = m_parameter.DefaultValue;
                    }
                }
                m_backOffset.Y = backgroundImageOffset * (m_bottom - m_top);
            }
            else
            {
                m_backOffset.Y = 0;
            }

            base.Draw(parentLeft, parentTop, g, scaleFactor);

            // A waveform parameter gets a preview drawing instead of text and arrows.
            if (m_parameter != null && m_parameter.IsWaveform)
            {
                // draw a preview of the waveform
                int margin = m_margin;

                Rectangle innerRect = Rectangle.FromLTRB(
                   parentLeft + m_left,
                   parentTop + m_top,
                   parentLeft + m_right,
                   parentTop + m_bottom);

                Rectangle textRect = Rectangle.FromLTRB(
                   innerRect.Left + margin,
                   innerRect.Top + margin,
                   innerRect.Right - margin,
                   innerRect.Bottom - margin);

                // let the style render its border
                CStyle.DrawStringUsingStyle(g, textRect, "", "", m_textStyle);

                // While the skin renders this control to an image the preview is skipped, and this
                // return also skips the border drawn at the end.
                if (m_skin.IsRendering && m_renderToImage)
                {
                    return;
                }
                Pen p = new Pen(m_textStyle != null ? m_textStyle.ForeColor : SystemColors.ControlText);
                Pen shadowP = new Pen(m_textStyle != null ? m_textStyle.ShadowColor : SystemColors.ControlDark);

                float[] pWaveform = COscWaveformView.Waveforms[0];

                // Every four floats are averaged into one sample. For example, 4096 floats give
                // 1024 samples, so a 128-pixel-wide area gets 8 samples per column and each column
                // reads 32 floats.
                int numSamples = pWaveform.Length / 4;
                Rectangle r = Rectangle.FromLTRB(
                    parentLeft + m_left + 2,
                    parentTop + m_top + 2,
                    parentLeft + m_right - 2,
                    parentTop + m_bottom - 2);
                int numPixels = r.Width;
                int numSamplesPerPixel = numSamples / numPixels;
                // Reciprocal of the samples per column, turning the running sum into an average.
                float recipSamplesInPixel = 1.0f / Convert.ToSingle(numSamplesPerPixel);
                float rectH2 = Convert.ToSingle(r.Height) * 0.5f;

                Point lastPt = Point.Empty;
                Point thisPt = Point.Empty;
                // Vertical centre of the area; a value of 1 reaches the top edge and -1 the
                // bottom, since the half height is scaled by the value.
                int basey = r.Top + (r.Height >> 1);

                int readNdx = 0;
                for (int i = 0; i < numPixels; i++)
                {
                    float vMin = 1000.0f;
                    float vMax = -1000.0f;
                    float vAve = 0.0f;
                    float v;

                    for (int j = 0; j < numSamplesPerPixel; j++)
                    {
                        v = (0.25f * (pWaveform[readNdx] +
                            (pWaveform[readNdx + 1] +
                            (pWaveform[readNdx + 2] +
                            pWaveform[readNdx + 3]))));
                        if (v > vMax)
                        {
                            vMax = v;
                        }
                        if (v < vMin)
                        {
                            vMin = v;
                        }
                        vAve += v;

                        readNdx += 4;
                    }

                    vAve *= recipSamplesInPixel;

                    // Each column shows the peak on the side of its average: the maximum when the
                    // average is zero or above, otherwise the minimum.
                    if (vAve >= 0.0f)
                    {
                        v = vMax;
                    }
                    else
                    {
                        v = vMin;
                    }

                    thisPt.X = r.Left + i;
                    thisPt.Y =
                      basey - Convert.ToInt32(rectH2 * v);

                    // A vertical bar from the centre line to the peak, then a shadow-coloured line
                    // linking this peak to the previous column's peak.
                    g.DrawLine(p, thisPt.X, basey, thisPt.X, thisPt.Y);

                    if (i > 0)
                    {
                        g.DrawLine(shadowP, lastPt, thisPt);
                    }

                    lastPt = thisPt;
                }
            }
            else if ((m_style & (int)eDrawStyle.kDrawStyleIsActiveBackImage) == 0)
            {
                int value = 0;
                string longText = "";
                string shortText = "";

                if (m_parameter != null)
                {
                    CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);
                    // Text mode uses the parameter's own default index, not m_defaultValue. An
                    // index of -1 becomes 0, and an index past the list also becomes 0: with three
                    // values a default of 5 shows the first entry.
                    value = m_parameter.DefaultValue;
                    if (value == -1)
                    {
                        value = 0;
                    }

                    if (valueList != null && valueList.Values.Count > 0)
                    {
                        if (value >= valueList.Values.Count)
                        {
                            value = 0;
                        }
                        longText = valueList.Values[value].Text;
                        shortText = valueList.Values[value].ShortText;
                    }
                }

                // The first-item style applies whenever the chosen index is 0, which includes a
                // menu with no parameter.
                CStyle styleToUse = value == 0 && m_firstItemStyle != null ? m_firstItemStyle : m_textStyle;
                // When rendering to an image the text is blanked, leaving only the style's frame
                // for that image.
                if (m_skin.IsRendering && m_renderToImage)
                {
                    longText = "";
                    shortText = "";
                }

                int margin = m_margin;
                Rectangle innerRect = Rectangle.FromLTRB(
                   parentLeft + m_left,
                   parentTop + m_top,
                   parentLeft + m_right,
                   parentTop + m_bottom);
                Rectangle textRect = Rectangle.FromLTRB(
                   innerRect.Left + margin,
                   innerRect.Top + margin,
                   innerRect.Right - margin,
                   innerRect.Bottom - margin);

                if (styleToUse != null)
                {
                    CStyle.DrawStringUsingStyle(g, textRect, longText, shortText, styleToUse, scaleFactor, false, m_horizontalAlignment, eVerticalTextAlignment.kCenterTextVertical);
                }

                // Arrows are drawn only while the control is selected, arrows are enabled and a
                // text style exists.
                if (m_selected && m_showArrows && m_textStyle != null)
                {
                    // draw arrow buttons
                    RectangleF frameRect = RectangleF.FromLTRB(
                        parentLeft + m_left + m_textStyle.LineWidth,
                        parentTop + m_top + m_textStyle.LineWidth,
                        parentLeft + m_right - m_textStyle.LineWidth,
                        parentTop + m_bottom - m_textStyle.LineWidth);

                    // Both arrows are squares as tall as the padded frame, placed from the right
                    // edge. For a 100 by 24 control with line width 1, padding 2 and spacing 4,
                    // the right arrow spans x 79 to 97 and the left one x 57 to 75, both from y 3
                    // to 21.
                    float innerRight = frameRect.Right - m_arrowPadding;
                    float innerTop = frameRect.Top + m_arrowPadding;
                    float innerBottom = frameRect.Bottom - m_arrowPadding;
                    float innerHeight = innerBottom - innerTop;
                    
                    float rightArrowLeft = innerRight - innerHeight;
                    float leftArrowRight = rightArrowLeft - m_arrowSpacing;

                    RectangleF leftArrowRect = RectangleF.FromLTRB(
                        leftArrowRight - innerHeight,
                        innerTop,
                        leftArrowRight,
                        innerBottom);

                    RectangleF rightArrowRect = RectangleF.FromLTRB(
                        rightArrowLeft,
                        innerTop,
                        innerRight,
                        innerBottom);

                    Pen drawPen = new Pen(m_textStyle.ForeColor, m_textStyle.SymbolLineWidth);
                    Brush drawBrush = new SolidBrush(m_textStyle.ForeColor);
                    GUIHelpers.DrawSymbol(g, Rectangle.Round(leftArrowRect), drawPen, drawBrush, "&<|");
                    GUIHelpers.DrawSymbol(g, Rectangle.Round(rightArrowRect), drawPen, drawBrush, "&|>");
                }
            }

            // The control border is drawn last so it sits on top of the background, text and
            // arrows.
            DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
