/*
 * Editor model of a two-state text button. It holds the button's text, an off style, an on style,
 * and up to two links to multi-view controls, each paired with the page index that selecting the
 * button pushes into that view. The XML constructor and Save read and write the same attributes,
 * and the ButtonIndex setters keep each multi-view index equal to its button index unless that
 * index is set afterwards. Draw decides the on state from the linked multi-view's current page or
 * from the parameter's default value, and shifts into the lower half of a stacked background
 * image. RenderImageFile and CopyToRenderedImage both lay out the off state in row 0 and the on
 * state in row 1, so GetNumberOfRenderedImages returns 2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;

using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Used for text buttons used in the frame (not custom buttons)
    /// </summary>
    class CTextButton : CControl
    {
        // Fields
        private string m_text;
        private CStyle m_normalStyle;
        private CStyle m_selectedStyle;
        /// <summary>
        /// Value emitted as ButtonValue in generated init code. Draw compares it with the bound
        /// parameter's default value to decide the on state.
        /// </summary>
        private int m_buttonIndex;
        private int m_buttonIndex2;
        /// <summary>
        /// Page index written to the first linked multi-view when the button becomes selected, and
        /// compared with that view's Index in Draw.
        /// </summary>
        private int m_multiViewIndex;
        private int m_multiViewIndex2;
        /// <summary>
        /// The two multi-view links are held as CView but are cast to CMultiView wherever Selected
        /// and Draw use them.
        /// </summary>
        CView m_multiViewControl;
        CView m_multiViewControl2;

        // Properties
        [Category("CTextButton")]
        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        [Category("CTextButton")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle NormalStyle
        {
            get { return m_normalStyle; }
            set { m_normalStyle = value; }
        }

        [Category("CTextButton")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle SelectedStyle
        {
            get { return m_selectedStyle; }
            set { m_selectedStyle = value; }
        }

        [Category("CTextButton")]
        public int ButtonIndex
        {
            get { return m_buttonIndex; }
            // Setting the button index also overwrites the multi-view index, so MultiViewIndex
            // must be assigned after ButtonIndex if the two are to differ; CreateClone relies on
            // that order.
            set 
            { 
                m_buttonIndex = value;
                m_multiViewIndex = value;
            }
        }

        [Category ("CTextButton")]
        public int ButtonIndex2
        {
            get { return m_buttonIndex2; }
            // Keeps the second index pair in step the same way ButtonIndex does for the first.
            set
            {
                m_buttonIndex2 = value;
                m_multiViewIndex2 = value;
            }
        }

        [Category("CTextButton")]
        public int MultiViewIndex
        {
            get { return m_multiViewIndex; }
            set { m_multiViewIndex = value; }
        }

        [Category("CTextButton")]
        public int MultiViewIndex2
        {
            get { return m_multiViewIndex2; }
            set { m_multiViewIndex2 = value; }
        }

        [Browsable(false)]
        public override bool Selected
        {
            get { return m_selected; }
            // Only a change to true has side effects: each linked multi-view is switched to this
            // button's page, e.g. a button with MultiViewIndex 2 makes its view show Index 2.
            // Deselecting leaves the views as they are.
            set 
            { 
                m_selected = value;
                if (m_selected)
                {
                    if (m_multiViewControl != null)
                    {
                        CMultiView multiView = m_multiViewControl as CMultiView;
                        multiView.Index = m_multiViewIndex;
                    }

                    if (m_multiViewControl2 != null)
                    {
                        CMultiView multiView = m_multiViewControl2 as CMultiView;
                        multiView.Index = m_multiViewIndex2;
                    }
                }
            }
        }

        [Browsable(false)]
        public CView MultiViewControl
        {
            get { return m_multiViewControl; }
            set { m_multiViewControl = value; }
        }

        [Browsable(false)]
        public CView MultiViewControl2
        {
            get { return m_multiViewControl2; }
            set { m_multiViewControl2 = value; }
        }      

        [Category("CTextButton")]
        [Editor(typeof(CMultiviewPropertyEditor), typeof(UITypeEditor))]
        public string MultiViewId
        {
            // An unlinked button reports the empty string, which the setter treats as clearing the
            // link, so the value round-trips.
            get 
            {
                if (m_multiViewControl != null)
                {
                    return m_multiViewControl.Id;
                }

                return "";
            }

            // The id is resolved against the owning dialog's Controls at the moment of assignment.
            // An empty id, or one not yet present there, leaves the link null instead of throwing.
            set 
            {
                if (value == "")
                {
                    m_multiViewControl = null;
                    return;
                }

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

        [Category("CTextButton")]
        [Editor(typeof(CMultiviewPropertyEditor), typeof(UITypeEditor))]
        public string MultiViewId2
        {
            get
            {
                if (m_multiViewControl2 != null)
                {
                    return m_multiViewControl2.Id;
                }

                return "";
            }

            // Same resolution rules as MultiViewId, applied to the second link.
            set
            {
                if (value == "")
                {
                    m_multiViewControl2 = null;
                    return;
                }

                m_multiViewControl2 = m_dialog.Controls.ContainsKey(value) ? m_dialog.Controls[value] : null;
            }
        }

        // Public methods
        public override bool IsUsingStyle(CStyle style)
        {
            // Reports whether either the off or the on style equals the given style; an unset
            // style never matches.
            if (m_normalStyle != null && m_normalStyle.Equals(style))
            {
                return true;
            }
            else if (m_selectedStyle != null && m_selectedStyle.Equals(style))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets only the node name and the generated class type; everything else keeps its default.
        /// </summary>
        public CTextButton()
        {
            m_nodeName = "CTextButton";

            m_objectiveCClassType = "UIGroupButton";
        }

        /// <summary>
        /// The base constructor receives the node name here, so only the generated class type is
        /// set locally.
        /// </summary>
        public CTextButton(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CTextButton", parent)
        {
            m_objectiveCClassType = "UIGroupButton";
        }

        /// <summary>
        /// Converts a group button into a text button by copying its skin, parent, bounds, button
        /// index, first multi-view link and parameter. The index goes through ButtonIndex, so the
        /// multi-view index follows it. Text and styles are left unset.
        /// </summary>
        public CTextButton(CGroupButton otherButton)
        {
            m_nodeName = "CTextButton";
            m_objectiveCClassType = "UIGroupButton";

            m_skin = otherButton.Skin;
            m_parent = otherButton.Parent;

            Left = otherButton.Left;
            Top = otherButton.Top;
            Right = otherButton.Right;
            Bottom = otherButton.Bottom;

            ButtonIndex = otherButton.ButtonIndex;

            MultiViewControl = otherButton.MultiViewControl;

            Parameter = otherButton.Parameter;
        }

        public CTextButton(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UIGroupButton";

            // groupButtonIndex is read unconditionally and must be present; every other attribute
            // below is optional.
            m_buttonIndex = Convert.ToInt32(node.Attributes["groupButtonIndex"].Value);

            if (node.Attributes["groupButtonIndex2"] != null)
            {
                m_buttonIndex2 = Convert.ToInt32(node.Attributes["groupButtonIndex2"].Value);
            }
            else
            {
                m_buttonIndex2 = 0;
            }

            // Without an explicit multiViewIndex, the page index falls back to the button index,
            // e.g. groupButtonIndex="3" alone yields page 3. The second pair falls back the same
            // way, to 0 when both of its attributes are absent.
            if (node.Attributes["multiViewIndex"] == null)
            {
                m_multiViewIndex = m_buttonIndex;
            }
            else
            {
                m_multiViewIndex = Convert.ToInt32(node.Attributes["multiViewIndex"].Value);
            }

            if (node.Attributes["multiViewIndex2"] == null)
            {
                m_multiViewIndex2 = m_buttonIndex2;
            }
            else
            {
                m_multiViewIndex2 = Convert.ToInt32(node.Attributes["multiViewIndex2"].Value);
            }

            if (node.Attributes["text"] != null)
            {
                m_text = node.Attributes["text"].Value;
            }

            // Links go through the MultiViewId setters, so they only resolve if the referenced
            // view is already in the dialog's Controls when this node is read.
            if (node.Attributes["MultiViewId"] != null)
            {
                MultiViewId = node.Attributes["MultiViewId"].Value;
            }

            if (node.Attributes["MultiViewId2"] != null)
            {
                MultiViewId2 = node.Attributes["MultiViewId2"].Value;
            }

            // Style names are resolved through the skin passed in, not through a skin stored
            // earlier.
            if (node.Attributes["normalStyle"] != null)
            {
                m_normalStyle = skin.GetStyle(node.Attributes["normalStyle"].Value);
            }
            if (node.Attributes["selectedStyle"] != null)
            {
                m_selectedStyle = skin.GetStyle(node.Attributes["selectedStyle"].Value);
            }

            // Render-to-image is turned off only when all of these hold: the skin name starts with
            // "Default Skin", and both styles exist and have no gradient.
            if (m_skin.Name.StartsWith("Default Skin") && m_normalStyle != null &&
                m_normalStyle.GradientType == eGradientType.eGradient_None &&
                m_selectedStyle != null && m_selectedStyle.GradientType == eGradientType.eGradient_None)
            {
                // Default skin will create native buttons for anything without a gradient
                RenderToImage = false;
                RenderedImageName = "";
            }

            FixSizeFromBackgroundImage();

            // When the skin asks for it, a button whose background is a rendered image drops both
            // styles. IsUsingStyle then no longer matches them, Draw draws no text, the export
            // methods that need both styles do nothing, and generated init code omits OffStyle and
            // OnStyle.
            if (CSkin.ClearStylesForRenderedImages)
            {
                if (m_backgroundImage != null && m_backgroundImage.Type == "RenderedImage")
                {
                    m_normalStyle = null;
                    m_selectedStyle = null;
                }
            }
        }

        public override string ToString()
        {
            return "CTextButton, text = " + m_text;
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            // Extends the base element. Index pairs are always written, while links, styles and
            // text are written only when set, matching the optional attributes the XML constructor
            // accepts.
            XmlElement controlElement = base.Save(parentElement);

            if (m_multiViewControl != null)
            {
                controlElement.SetAttribute("MultiViewId", m_multiViewControl.Id);
            }

            if (m_multiViewControl2 != null)
            {
                controlElement.SetAttribute("MultiViewId2", m_multiViewControl2.Id);
            }

            controlElement.SetAttribute("groupButtonIndex", m_buttonIndex.ToString());
            controlElement.SetAttribute("multiViewIndex", m_multiViewIndex.ToString());

            controlElement.SetAttribute("groupButtonIndex2", m_buttonIndex2.ToString());
            controlElement.SetAttribute("multiViewIndex2", m_multiViewIndex2.ToString());

            if (m_selectedStyle != null)
            {
                controlElement.SetAttribute("selectedStyle", m_selectedStyle.Name);
            }

            if (m_normalStyle != null)
            {
                controlElement.SetAttribute("normalStyle", m_normalStyle.Name);
            }

            if (m_text != "")
            {
                controlElement.SetAttribute("text", m_text);
            }

            return controlElement;
        }

        protected override string GetObjectiveCInitParameters()
        {
            // Appends to the base parameters, e.g. button index 2 with both styles and text "On"
            // adds " ButtonValue:2 OffStyle:… OnStyle:… ButtonText:@"On"". The style and text part
            // is emitted only when both styles and non-empty text exist.
            string initParameters = base.GetObjectiveCInitParameters();
            initParameters += " ButtonValue:" + m_buttonIndex;
            if (m_normalStyle != null && m_selectedStyle != null && !string.IsNullOrEmpty(m_text))
            {
                // OnStyle and OffStyle
                initParameters += " OffStyle:" + CView.GetObjectiveCStyleCode(m_normalStyle) +
                    " OnStyle:" + CView.GetObjectiveCStyleCode(m_selectedStyle) +
                    " ButtonText:@\"" + m_text + "\"";
            }
            // Only the first multi-view link and its index are emitted; the second pair does not
            // appear in the init parameters.
            if (m_multiViewControl != null)
            {
                initParameters += " MultiView:" + m_multiViewControl.GeneratedName + " MultiViewIndex:" + m_multiViewIndex;
            }

            return initParameters;
        }

        /// <summary>
        /// Two states, matching the two rows that RenderImageFile and CopyToRenderedImage lay out.
        /// </summary>
        protected override int GetNumberOfRenderedImages()
        {
            return 2; // off/on images
        }
        /// <summary>
        /// Draws the off state in the top row and the on state directly below it, each Width×Height
        /// scaled by scaleFactor. With Height 30 and scale 2, the off row spans y 0–60 and the on
        /// row y 60–120. Nothing is drawn unless both styles are set.
        /// </summary>
        protected override void RenderImageFile(Graphics g, int scaleFactor)
        {
            if (m_normalStyle != null && m_selectedStyle != null)
            {
                // Render Background
                if (m_backgroundImage != null && m_backgroundImage.Image.Height == Height)
                {
                    // The background is copied only when its image is exactly one state tall, and
                    // the same source rectangle fills both rows.
                    g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB(0, 0, Width * scaleFactor, Height * scaleFactor),
                                m_backOffset.X, m_backOffset.Y, Width, Height, GraphicsUnit.Pixel);

                    // Image won't change when on or off
                    g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB(0, Height * scaleFactor, Width * scaleFactor, 2 * Height * scaleFactor),
                                m_backOffset.X, m_backOffset.Y, Width, Height, GraphicsUnit.Pixel);
                }

                // Off-style text goes in row 0 and on-style text in row 1, the same row order that
                // Draw's back offset reads.
                CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, 0, Width * scaleFactor, Height * scaleFactor),
                    m_text, "", m_normalStyle, scaleFactor, false);
                CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, Height * scaleFactor, Width * scaleFactor, 2 * Height * scaleFactor),
                    m_text, "", m_selectedStyle, scaleFactor, false);
            }
        }    

        /// <summary>
        /// Fills a rendered image with a rectangle layer and, when there is text, a text layer.
        /// Each layer has keyframe 0 for the off state and keyframe 1 for the on state. Both styles
        /// are required; without them the image is left untouched.
        /// </summary>
        public override void CopyToRenderedImage(string propertyName, ref CRenderedImage image)
        {
            if (m_normalStyle == null || m_selectedStyle == null)
            {
                return;
            }

            // A missing image is created at the button's current size with two states. The file
            // name is the lower-cased text with spaces removed, prefixed "tab" for a
            // multi-view-linked button without a parameter, e.g. text "Play All" at 80×30 becomes
            // tabbutton_playall_80_30.
            if (image == null)
            {
                // Make button default size
                int width = Width;
                int height = Height;
                int numberOfStates = 2; // 2 rows for off and on state

                string fileName = "button_" + (m_text != null ? m_text : "").ToLower().Replace(" ", "");
                if (m_multiViewControl != null && m_parameter == null)
                {
                    fileName = "tab" + fileName;
                }
                fileName = fileName + "_" + width + "_" + height;
                fileName = fileName.Replace('\\', '-').Replace('/', '-'); // Make sure file name is base name only

                image = new CRenderedImage(m_skin, fileName, width, height, numberOfStates);
            }

            CImageTextLayer textLayer;

            // Create the rectangle layer - renders background of industrial style button
            CImageLayer l1 = image.AddLayer("RectangleLayer");
            CImageLayerRectangleKeyframe rectKeyframe = l1.AddKeyframe(null, 0) as CImageLayerRectangleKeyframe;
            // The invisible-frame flag suppresses the stroke, leaving a fill-only rectangle.
            bool greyRect = ((m_normalStyle.Style & (int)eStyleFlags.styleInvisibleFrame) > 0);

            // Set properties of off state
            rectKeyframe.FillBrush = new CSolidImageBrush(rectKeyframe, m_skin.GetNamedColorAddIfMissing(m_normalStyle.Name + "FillColor", m_normalStyle.BackColor));
            rectKeyframe.Left = 0;
            rectKeyframe.Top = 0;
            rectKeyframe.Right = Width;
            rectKeyframe.Bottom = Height;

            rectKeyframe.TopLeftRadius = m_normalStyle.TopLeftCornerRadius;
            rectKeyframe.TopRightRadius = m_normalStyle.TopRightCornerRadius;
            rectKeyframe.BottomLeftRadius = m_normalStyle.BottomLeftCornerRadius;
            rectKeyframe.BottomRightRadius = m_normalStyle.BottomRightCornerRadius;

            if (!greyRect)
            {
                // Named colors are keyed by style name plus a suffix such as FillColor or
                // FrameColor. When missing, they are added to the skin from the style's own color.
                rectKeyframe.StrokeBrush = new CSolidImageBrush(rectKeyframe, m_skin.GetNamedColorAddIfMissing(m_normalStyle.Name + "FrameColor", m_normalStyle.FrameColor));
                rectKeyframe.LineWidth = m_normalStyle.LineWidth;
            }

            // Second Keyframe
            CImageLayerRectangleKeyframe keyframe2 = l1.AddKeyframe(null, 1) as CImageLayerRectangleKeyframe;
            // The on-state keyframe repeats the off-state setup using the selected style and its
            // own invisible-frame flag.
            bool greyRect2 = ((m_selectedStyle.Style & (int)eStyleFlags.styleInvisibleFrame) > 0);

            // Set properties of on state
            keyframe2.FillBrush = new CSolidImageBrush(rectKeyframe, m_skin.GetNamedColorAddIfMissing(m_selectedStyle.Name + "FillColor", m_selectedStyle.BackColor));
            keyframe2.Left = 0;
            keyframe2.Top = 0;
            keyframe2.Right = Width;
            keyframe2.Bottom = Height;

            keyframe2.TopLeftRadius = m_selectedStyle.TopLeftCornerRadius;
            keyframe2.TopRightRadius = m_selectedStyle.TopRightCornerRadius;
            keyframe2.BottomLeftRadius = m_selectedStyle.BottomLeftCornerRadius;
            keyframe2.BottomRightRadius = m_selectedStyle.BottomRightCornerRadius;

            if (!greyRect2)
            {
                keyframe2.StrokeBrush = new CSolidImageBrush(keyframe2, m_skin.GetNamedColorAddIfMissing(m_selectedStyle.Name + "FrameColor", m_selectedStyle.FrameColor));
                keyframe2.LineWidth = m_selectedStyle.LineWidth;
            }

            // Create the text layer
            if (m_text != "")
            {
                // The text layer is added only for non-empty text. The dialog-shadow flag of each
                // style decides whether that state gets a shadow brush.
                textLayer = image.AddLayer("TextLayer") as CImageTextLayer;
                CImageLayerTextKeyframe textKeyframe = textLayer.AddKeyframe(null, 0) as CImageLayerTextKeyframe;
                CImageLayerTextKeyframe textKeyframe2 = textLayer.AddKeyframe(null, 1) as CImageLayerTextKeyframe;

                bool shadowExists = ((m_normalStyle.Style & (int)eStyleFlags.styleDialogShadow) > 0);
                bool shadowExists2 = ((m_selectedStyle.Style & (int)eStyleFlags.styleDialogShadow) > 0);

                // Set properties of Off state
                textKeyframe.Left = 0;
                textKeyframe.Top = 0;
                textKeyframe.Right = Width;
                textKeyframe.Bottom = Height;

                textKeyframe.Text = m_text;
                textKeyframe.TextAlignment = m_normalStyle.HorizontalAlignment;
                textKeyframe.TextBrush = new CSolidImageBrush(textKeyframe, m_skin.GetNamedColorAddIfMissing(m_normalStyle.Name + "TextColor", m_normalStyle.ForeColor));
                textKeyframe.Font = m_normalStyle.Font;
                if (shadowExists)
                {
                    textKeyframe.ShadowBrush = new CSolidImageBrush(textKeyframe, m_skin.GetNamedColorAddIfMissing(m_normalStyle.Name + "ShadowColor", m_normalStyle.ShadowColor));
                }

                // Set properties of On state
                textKeyframe2.Left = 0;
                textKeyframe2.Top = 0;
                textKeyframe2.Right = Width;
                textKeyframe2.Bottom = Height;

                textKeyframe2.Text = m_text;
                textKeyframe2.TextAlignment = m_normalStyle.HorizontalAlignment;
                textKeyframe2.TextBrush = new CSolidImageBrush(textKeyframe2, m_skin.GetNamedColorAddIfMissing(m_selectedStyle.Name + "TextColor", m_selectedStyle.ForeColor));
                textKeyframe2.Font = m_selectedStyle.Font;
                if (shadowExists2)
                {
                    textKeyframe2.ShadowBrush = new CSolidImageBrush(textKeyframe, m_skin.GetNamedColorAddIfMissing(m_selectedStyle.Name + "ShadowColor", m_selectedStyle.ShadowColor));
                }
            }
        }

        /// <summary>
        /// Chooses the state, sizes the view from its text when it has no background image, then
        /// draws the background, the text and the border.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            bool buttonSelected = false;

            // The button counts as on when its first multi-view currently shows this button's
            // page, or when its parameter's default equals the button index. The parameter check
            // can only turn the state on, never off.
            if (m_multiViewControl != null)
            {
                if (((CMultiView)m_multiViewControl).Index == m_multiViewIndex)
                {
                    buttonSelected = true;
                }
            }
            if (m_parameter != null)
            {
                if (m_parameter.DefaultValue == m_buttonIndex && m_parameter.ValueList != "54" /* Empty Value List */)
                {
                    buttonSelected = true;
                }
            }
            // The back offset selects the row of a stacked background image: with Height 30, the
            // on state reads source rows 30–59 and the off state rows 0–29.
            if (buttonSelected)
            {
                m_backOffset.Y = Height;
            }
            else
            {
                m_backOffset.Y = 0;
            }

            // Auto-sizing applies only to buttons drawn purely from styles, and only at 1:1 scale
            // with the skin at 100. It runs once per style, with the on style applied last.
            if (m_backgroundImage == null && m_normalStyle != null && m_selectedStyle != null && m_text != null)
            {
                if (CSkin.ApplyStyleConstraintsToControls && m_normalStyle != null && m_selectedStyle != null)
                {
                    ApplyStyleConstraints(m_normalStyle);
                    ApplyStyleConstraints(m_selectedStyle);
                }

                if (m_text.Length > 0 && scaleFactor == 1 && m_skin.ScaleFactor == 100)
                {
                    GUIHelpers.AdjustViewSize(g, this, m_text, m_normalStyle);
                }

                if (m_text.Length > 0 && scaleFactor == 1 && m_skin.ScaleFactor == 100)
                {
                    GUIHelpers.AdjustViewSize(g, this, m_text, m_selectedStyle);
                }
            }

            // right works out to parentLeft + m_right, e.g. parent 10, m_left 5 and m_right 45
            // give 15 to 55.
            int left = parentLeft + m_left;
            int right = left + m_right - m_left; 
            int top = parentTop + m_top;
            int bottom = top + m_bottom - m_top;
            Rectangle drawRect = Rectangle.FromLTRB(
                left,
                top,
                right,
                bottom);         

            if (m_backgroundImage != null)
            {
                g.DrawImage(m_backgroundImage.Image, 
                            Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top,
                                parentLeft + m_right, parentTop + m_bottom),
                            m_backOffset.X, m_backOffset.Y, 
                            m_right-m_left, m_bottom-m_top, GraphicsUnit.Pixel);
            }

            // While the skin is rendering a button that renders to an image, only the normal style
            // is drawn, with empty text. The early return also skips the border.
            if (m_skin.IsRendering && m_renderToImage)
            {
                if (m_normalStyle != null)
                {
                    CStyle.DrawStringUsingStyle(g, drawRect, "", m_normalStyle);
                }
                return;
            }
            else
            {
                // Text is drawn only when there is no background image or the image is one state
                // tall. The inner rectangle is inset by m_margin on every side, and the on style
                // is used only when it exists.
                if (m_backgroundImage == null || m_backgroundImage.Image.Height == Height)
                {
                    Rectangle innerRectangle = Rectangle.FromLTRB(drawRect.Left + m_margin, drawRect.Top + m_margin,
                                                           drawRect.Right - m_margin, drawRect.Bottom - m_margin);

                    if (buttonSelected && m_selectedStyle != null)
                    {
                        CStyle.DrawStringUsingStyle(g, innerRectangle, m_text, m_selectedStyle);
                    }
                    else if (m_normalStyle != null)
                    {
                        CStyle.DrawStringUsingStyle(g, innerRectangle, m_text, m_normalStyle);
                    }
                }
            }

            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        protected override CView CreateClone()
        {
            // Styles are resolved through the clone's skin rather than copied.
            CTextButton clonedControl = base.CreateClone() as CTextButton;

            clonedControl.Text = m_text;
            clonedControl.NormalStyle = clonedControl.Skin.GetStyle(m_normalStyle);
            clonedControl.SelectedStyle = clonedControl.Skin.GetStyle(m_selectedStyle);
            // ButtonIndex must come before MultiViewIndex, since its setter overwrites the
            // multi-view index.
            clonedControl.ButtonIndex = m_buttonIndex;
            clonedControl.MultiViewIndex = m_multiViewIndex;
            if (m_multiViewControl != null)
            {
                string multiViewId = m_multiViewControl.Id;
                // When paste settings name both a search and a replacement id fragment, the linked
                // view's id is rewritten, e.g. replacing "A" with "B" turns "A_pages" into
                // "B_pages". The result goes through the clone's MultiViewId setter, so a missing
                // target leaves the link null.
                if (CSkin.PasteProperties.ViewIdsToBeReplaced != "" &&
                    CSkin.PasteProperties.ViewIdsToReplace != "")
                {
                    multiViewId = multiViewId.Replace(
                        CSkin.PasteProperties.ViewIdsToBeReplaced,
                        CSkin.PasteProperties.ViewIdsToReplace);

                }
                clonedControl.MultiViewId = multiViewId;
            }

            return clonedControl;
        }

        public override void PasteSize(CView otherView, bool pasteProperties)
        {
            // Only a view of exactly the same runtime type is pasted; anything else is ignored.
            // Bounds are always copied. pasteProperties also copies the rendered image settings
            // and both styles, taken directly rather than looked up through the skin as
            // CreateClone does.
            if (GetType().Equals(otherView.GetType()))
            {
                m_left = otherView.Left;
                m_top = otherView.Top;
                m_right = otherView.Right;
                m_bottom = otherView.Bottom;

                if (pasteProperties)
                {
                    CTextButton otherButton = otherView as CTextButton;
                    m_renderedImageName = otherButton.RenderedImageName;
                    m_renderToImage = otherButton.RenderToImage;
                    m_normalStyle = otherButton.NormalStyle;
                    m_selectedStyle = otherButton.SelectedStyle;
                }
            }
        }
    }
}
