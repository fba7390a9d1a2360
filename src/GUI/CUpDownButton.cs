/*
 * Models an up/down button in the skin editor. The button has an increment direction, an off
 * style, a pressed style and an optional link to a multi-view control, which is found by id in the
 * owning dialog. It is created blank from the toolbox or from a saved XmlNode, and Save writes
 * back the same attribute names. CreateClone copies the button by looking its styles up again in
 * the clone's skin. Draw paints either the background image or the direction glyph in the current
 * style, and GetObjectiveCInitParameters emits the matching init arguments. CopyToRenderedImage
 * turns the two styles into a layered image with two states.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using GUIEditor.PropertyEditors;
using System.ComponentModel;
using System.Drawing.Design;


namespace GUIEditor.GUI
{
    public class CUpDownButton : CControl
    {

        /// <summary>
        /// Saved under "increment" as its integer value; that value's sign, or whether it is
        /// Negative, chooses the '&amp;&lt;' or '&amp;&gt;' glyph.
        /// </summary>
        protected ButtonIncrementEnum m_increment;
        /// <summary>
        /// Off-state style, paired with m_pressedStyle; CopyToRenderedImage returns at once unless
        /// both are set.
        /// </summary>
        protected CStyle m_backgroundStyle;
        protected CStyle m_pressedStyle;

        /// <summary>
        /// Assigned through MultiViewId, which resolves an id against the owning dialog's Controls;
        /// Save stores only its Id.
        /// </summary>
        protected CView m_multiViewControl;

        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle BackgroundStyle
        {
            get { return m_backgroundStyle; }
            set { m_backgroundStyle = value; }
        }

        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle PressedStyle
        {
            get { return m_pressedStyle; }
            set { m_pressedStyle = value; }
        }

        [Browsable(false)]
        public string BackgroundStyleName
        {
            get { return m_backgroundStyle.Name; }
            // Resolves the name through the current Skin.
            set { m_backgroundStyle = Skin.GetStyle(value); }
        }

        [Browsable(false)]
        public string PressedStyleName
        {
            get { return m_pressedStyle.Name; }
            set { m_pressedStyle = Skin.GetStyle(value); }
        }

        [Browsable(false)]
        public CView MultiViewControl
        {
            get { return m_multiViewControl; }
            set { m_multiViewControl = value; }
        }

        [Category("CUpDownButton")]
        [Editor(typeof(CMultiviewPropertyEditor), typeof(UITypeEditor))]
        public string MultiViewId
        {
            get
            {
                // An unlinked button reports an empty string, and Save then omits the attribute.
                if (m_multiViewControl != null)
                {
                    return m_multiViewControl.Id;
                }

                return "";
            }
            set
            {
                // Looks the id up in the owning dialog's Controls, so m_dialog must already be
                // set.
                m_multiViewControl = m_dialog.Controls[value];
            }
        }

        [Category("CUpDownButton")]
        public ButtonIncrementEnum Increment
        {
            get { return m_increment; }
            set { m_increment = value; }
        }

        public CUpDownButton()
        {
            // Only the node name and generated class type are set here; the toolbox constructor
            // passes the node name to the base instead.
            m_nodeName = "CUpDownButton";
            m_objectiveCClassType = "UIUpDownButton";
        }


        //Creating from the ToolBox
        public CUpDownButton(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CUpDownButton", parent)
        {
            m_objectiveCClassType = "UIUpDownButton";
        }

        //Creating from a saved XmlNode
        public CUpDownButton(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UIUpDownButton";

            // Every attribute is optional; a missing one leaves the field as the base construction
            // left it.
            if (node.Attributes["backgroundStyle"] != null)
            {
                BackgroundStyleName = node.Attributes["backgroundStyle"].Value;
            }

            if (node.Attributes["pressedStyle"] != null)
            {
                PressedStyleName = node.Attributes["pressedStyle"].Value;
            }

            if (node.Attributes["increment"] != null)
            {
                // Read back as an integer and cast to the enum, mirroring how Save writes it.
                Increment = (ButtonIncrementEnum)Convert.ToInt32(node.Attributes["increment"].Value);
            }

            if (node.Attributes["MultiViewId"] != null)
            {
                // Goes through the MultiViewId setter, so the linked control must already be in
                // the dialog's Controls when this node loads.
                MultiViewId = node.Attributes["MultiViewId"].Value;
            }

            //Make our size match our image, once we know what type of image we are...
            FixSizeFromBackgroundImage();

            // When the skin clears styles for rendered images and the background is a
            // "RenderedImage", both styles are dropped so the image alone draws the button; this
            // check runs after the size fix.
            if (CSkin.ClearStylesForRenderedImages && m_backgroundImage != null && m_backgroundImage.Type == "RenderedImage")
            {
                m_backgroundStyle = null;
                m_pressedStyle = null;
            }

        }

        protected override string GetObjectiveCInitParameters()
        {
            // The integer's sign picks the glyph: above zero gives '&>', zero or below gives '&<'.
            // For example, an increment of 1 yields ButtonText '&>' and Increment:1.
            int inc = (int)m_increment;
            string direction = inc > 0 ? "&>" : "&<";
            string init = base.GetObjectiveCInitParameters();
            // Appended to the base parameters in the order OffStyle, OnStyle, ButtonText,
            // Increment.
            init += " OffStyle:" + GetObjectiveCStyleCode(m_backgroundStyle);
            init += " OnStyle:" + GetObjectiveCStyleCode(m_pressedStyle);
            init += " ButtonText:" + GetObjectiveCString(direction);
            init += " Increment:" + inc.ToString();

            return init;
        }



        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            // Increment is always written, while the styles and the multi-view id are written only
            // when set, which matches the optional reads in the XML constructor.
            element.SetAttribute("increment", Convert.ToInt32(m_increment).ToString());

            if (m_backgroundStyle != null)
            {
                element.SetAttribute("backgroundStyle", m_backgroundStyle.Name);
            }

            if (m_pressedStyle != null)
            {
                element.SetAttribute("pressedStyle", m_pressedStyle.Name);
            }

            if (m_multiViewControl != null)
            {
                element.SetAttribute("MultiViewId", m_multiViewControl.Id);
            }

            return element;
        }


        public override bool IsUsingStyle(CStyle style)
        {
            // The null checks make an unset style never match; a match on either style is enough.
            if (m_backgroundStyle != null && m_backgroundStyle.Equals(style))
            {
                return true;
            }

            if (m_pressedStyle != null && m_pressedStyle.Equals(style))
            {
                return true;
            }

            return false;
        }

        protected override CView CreateClone()
        {
            // The base clone creates the new instance, which is cast back to this type before this
            // type's own fields are copied.
            CUpDownButton button = base.CreateClone() as CUpDownButton;

            button.Increment = Increment;
            // Styles are looked up in the clone's Skin from the source styles, rather than being
            // assigned directly.
            button.BackgroundStyle = button.Skin.GetStyle(m_backgroundStyle);
            button.PressedStyle = button.Skin.GetStyle(m_pressedStyle);

            if (m_multiViewControl != null)
            {
                string replacedViewId = m_multiViewControl.Id;
                // Only when both paste strings are non-empty is every occurrence of
                // ViewIdsToBeReplaced replaced; for example, id "PanelA1" with "A" to "B" becomes
                // "PanelB1". The result goes through the MultiViewId setter, so that view must
                // exist in the clone's dialog.
                if (CSkin.PasteProperties.ViewIdsToBeReplaced != "" && CSkin.PasteProperties.ViewIdsToReplace != "")
                {
                    replacedViewId = replacedViewId.Replace(CSkin.PasteProperties.ViewIdsToBeReplaced, CSkin.PasteProperties.ViewIdsToReplace);
                }
                button.MultiViewId = replacedViewId;
            }

            return button;
        }


        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            //Check whether we are using an image background first.
            if (m_backgroundImage != null)
            {
                // Copies a control-sized pixel region, starting at m_backOffset in the image, into
                // the destination rectangle scaled by scaleFactor; for example, a 30×20 control at
                // scale 2 fills 60×40.
                g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB((parentLeft + m_left) * scaleFactor,
                            (parentTop + m_top) * scaleFactor,
                            (parentLeft + m_right) * scaleFactor,
                            (parentTop + m_bottom) * scaleFactor),
                            m_backOffset.X,
                            m_backOffset.Y,
                            m_right - m_left,
                            m_bottom - m_top,
                            GraphicsUnit.Pixel);
            }
            else
            {
                // With no image, Selected picks the pressed style and otherwise the background
                // style; a null style draws nothing here.
                CStyle style = (Selected ? m_pressedStyle : m_backgroundStyle);
                if (style != null)
                {
                    // In this branch only Negative draws '&<'; every other value draws '&>'.
                    string direction = (m_increment == ButtonIncrementEnum.Negative ? "&<" : "&>");
                    // The margin is scaled like the rectangle and inset on all four sides, and the
                    // glyph is drawn in the inner area.
                    int offset = m_margin * scaleFactor;
                    Rectangle rect = Rectangle.FromLTRB((parentLeft + m_left) * scaleFactor,
                                (parentTop + m_top) * scaleFactor,
                                (parentLeft + m_right) * scaleFactor,
                                (parentTop + m_bottom) * scaleFactor);
                    Rectangle innerRect = Rectangle.FromLTRB(rect.Left + offset, rect.Top + offset, rect.Right - offset, rect.Bottom - offset);
                    CStyle.DrawStringUsingStyle(g, innerRect, direction, style, scaleFactor);
                }
            }

            // The border is drawn in both branches, even when no style was drawn.
            DrawBorderAroundControl(parentLeft, parentTop, g);

        }


        public override void CopyToRenderedImage(string propertyName, ref CRenderedImage image)
        {

            // Both styles are read unconditionally below, so nothing is added unless both exist.
            if (m_backgroundStyle == null || m_pressedStyle == null)
            {
                return;
            }
            //Determine if our rendered image is already created.

            if (image == null)
            {

                string posNeg;
                // A passed-in image is reused and only gets layers added; a new one is named and
                // sized from the control only when none is given.
                posNeg = m_increment == ButtonIncrementEnum.Negative ? "-" : "+";

                //Passed in image is null, create a new image...
                int renderWidth = Width;
                int renderHeight = Height;
                // Keyframe 0 is the off look taken from the background style, and keyframe 1 the
                // pressed look.
                int stateCount = 2;
                // For example, a positive button 30 wide and 20 high gives "button_+_30_20". The
                // replacements then map slashes to '-', drop '&', and turn '<' and '>' into "prev"
                // and "next".
                string imageName = "button_" + posNeg;
                imageName += "_" + renderWidth.ToString() + "_" + renderHeight.ToString();
                imageName = imageName.Replace('\\', '-').Replace('/', '-');
                imageName = imageName.Replace("&", "");
                imageName = imageName.Replace("<", "prev");
                imageName = imageName.Replace(">", "next");

                image = new CRenderedImage(m_skin, imageName, renderWidth, renderHeight, stateCount);
            }

            bool backgroundNoFrame;
            bool pressedNoFrame;
            bool pressedHasShadow;

            // The rectangle layer covers the whole control in both keyframes. Each keyframe gets
            // its style's fill and corner radii, plus a stroke color and line width unless the
            // styleInvisibleFrame bit is set.
            CImageLayer backLayer = image.AddLayer("RectangleLayer");
            CImageLayerRectangleKeyframe frame1 = backLayer.AddKeyframe(null, 0) as CImageLayerRectangleKeyframe;
            // If the styleInvisibleFrame bit is set in the background style flags, keyframe 0 gets a
            // fill but no stroke brush or line width.
            backgroundNoFrame = (m_backgroundStyle.Style & (int)eStyleFlags.styleInvisibleFrame) > 0;
            // Colors are fetched from the skin, or added, under the style name plus a role suffix
            // such as "FillColor", so a style keeps one named color per role.
            frame1.FillBrush = new CSolidImageBrush(frame1, m_skin.GetNamedColorAddIfMissing(m_backgroundStyle.Name + "FillColor", m_backgroundStyle.BackColor));
            frame1.Left = 0;
            frame1.Top = 0;
            frame1.Right = Width;
            frame1.Bottom = Height;
            frame1.TopLeftRadius = m_backgroundStyle.TopLeftCornerRadius;
            frame1.TopRightRadius = m_backgroundStyle.TopRightCornerRadius;
            frame1.BottomLeftRadius = m_backgroundStyle.BottomLeftCornerRadius;
            frame1.BottomRightRadius = m_backgroundStyle.BottomRightCornerRadius;
            if (!backgroundNoFrame)
            {
                frame1.StrokeBrush = new CSolidImageBrush(frame1, m_skin.GetNamedColorAddIfMissing(m_backgroundStyle.Name + "FrameColor", m_backgroundStyle.FrameColor));
                frame1.LineWidth = m_backgroundStyle.LineWidth;
            }

            CImageLayerRectangleKeyframe frame2 = backLayer.AddKeyframe(null, 1) as CImageLayerRectangleKeyframe;
            pressedNoFrame = (m_pressedStyle.Style & (int)eStyleFlags.styleInvisibleFrame) > 0;
            frame2.FillBrush = new CSolidImageBrush(frame1, m_skin.GetNamedColorAddIfMissing(m_pressedStyle.Name + "FillColor", m_pressedStyle.BackColor));
            frame2.Left = 0;
            frame2.Top = 0;
            frame2.Right = Width;
            frame2.Bottom = Height;
            frame2.TopLeftRadius = m_pressedStyle.TopLeftCornerRadius;
            frame2.TopRightRadius = m_pressedStyle.TopRightCornerRadius;
            frame2.BottomLeftRadius = m_pressedStyle.BottomLeftCornerRadius;
            frame2.BottomRightRadius = m_pressedStyle.BottomRightCornerRadius;
            if (!pressedNoFrame)
            {
                frame2.StrokeBrush = new CSolidImageBrush(frame2, m_skin.GetNamedColorAddIfMissing(m_pressedStyle.Name + "FrameColor", m_pressedStyle.FrameColor));
                frame2.LineWidth = m_pressedStyle.LineWidth;
            }

            string posNegDirection;

            // Same glyph rule as Draw: only Negative gives '&<'.
            posNegDirection = (m_increment == ButtonIncrementEnum.Negative ? "&<" : "&>");

            // The text layer gets one keyframe per state, at the same indices 0 and 1 as the
            // rectangle layer.
            CImageTextLayer textLayer = image.AddLayer("TextLayer") as CImageTextLayer;
            CImageLayerTextKeyframe textFrame1 = textLayer.AddKeyframe(null, 0) as CImageLayerTextKeyframe;
            CImageLayerTextKeyframe textFrame2 = textLayer.AddKeyframe(null, 1) as CImageLayerTextKeyframe;

            // The styleDialogShadow bit of each style's flags decides whether that state's text gets
            // a shadow brush.
            bool backgroundHasShadow = (m_backgroundStyle.Style & (int)eStyleFlags.styleDialogShadow) > 0;
            pressedHasShadow = (m_pressedStyle.Style & (int)eStyleFlags.styleDialogShadow) > 0;
            bool moveTextToCenter = true;

            if (moveTextToCenter)
            {
                // The text box is a square whose side is the font's nominal size, centered by
                // integer division; for example, a 30×20 control with size 12 gives Left 9 and Top
                // 4.
                int nominalFontSize = m_backgroundStyle.Font.FontSize;
                int fontWidth = nominalFontSize;
                int textLeft = (Width - fontWidth) / 2;
                int textTop = (Height - nominalFontSize) / 2;
                textFrame1.Left = textLeft;
                textFrame1.Top = textTop;
                textFrame1.Width = fontWidth;
                textFrame1.Height = nominalFontSize;
            }
            else
            {
                textFrame1.Left = 0;
                textFrame1.Top = 0;
                textFrame1.Right = Width;
                textFrame1.Bottom = Height;
            }
            textFrame1.Text = posNegDirection;
            textFrame1.TextAlignment = m_backgroundStyle.HorizontalAlignment;
            textFrame1.TextBrush = new CSolidImageBrush(textFrame1, m_skin.GetNamedColorAddIfMissing(m_backgroundStyle.Name + "TextColor", m_backgroundStyle.ForeColor));
            textFrame1.Font = m_backgroundStyle.Font;
            textFrame1.SymbolLineWidth = m_backgroundStyle.SymbolLineWidth;
            if (backgroundHasShadow)
            {
                textFrame1.ShadowBrush = new CSolidImageBrush(textFrame1, m_skin.GetNamedColorAddIfMissing(m_backgroundStyle.Name + "ShadowColor", m_backgroundStyle.ShadowColor));
            }

            if (moveTextToCenter)
            {
                // The pressed state is centered the same way but uses the pressed style's font
                // size, so the two states may sit at different offsets.
                int nominalFontSize = m_pressedStyle.Font.FontSize;
                int fontWidth = nominalFontSize;
                int textLeft = (Width - fontWidth) / 2;
                int textTop = (Height - nominalFontSize) / 2;
                textFrame2.Left = textLeft;
                textFrame2.Top = textTop;
                textFrame2.Width = fontWidth;
                textFrame2.Height = nominalFontSize;
            }
            else
            {
                textFrame2.Left = 0;
                textFrame2.Top = 0;
                textFrame2.Right = Width;
                textFrame2.Bottom = Height;
            }
            textFrame2.Text = posNegDirection;
            textFrame2.TextAlignment = m_backgroundStyle.HorizontalAlignment;
            textFrame2.TextBrush = new CSolidImageBrush(textFrame2, m_skin.GetNamedColorAddIfMissing(m_pressedStyle.Name + "TextColor", m_pressedStyle.ForeColor));
            textFrame2.Font = m_pressedStyle.Font;
            if (pressedHasShadow)
            {
                textFrame2.ShadowBrush = new CSolidImageBrush(textFrame1, m_skin.GetNamedColorAddIfMissing(m_pressedStyle.Name + "ShadowColor", m_pressedStyle.ShadowColor));
            }

        }



    }
}
