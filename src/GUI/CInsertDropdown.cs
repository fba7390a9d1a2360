/*
 * Models an insert-dropdown control for the GUI editor. It reads optional on/off styles, an
 * add-effect image and a multi-view link from XML attributes, and Save writes the same attributes
 * back. Selecting the control moves the linked multi-view to m_buttonIndex, which is seeded from
 * Parameter.DefaultValue when the link is set by id. For export, it builds Objective-C init
 * parameters and renders strip images, one off/on pair per parameter value, so that
 * RenderImageFile fills the count from GetNumberOfRenderedImages. In the editor, Draw paints the
 * button, the add-effect icon and a selection overlay.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A two-style dropdown that can drive a multi-view: the off and on styles draw the two button
    /// states, and the linked view follows the selection.
    /// </summary>
    public class CInsertDropdown : CControl
    {
        /// <summary>
        /// Creates a fresh control, passing "CInsertDropdown" as the type name to the base class
        /// and recording the Objective-C class name used for this control.
        /// </summary>
        public CInsertDropdown(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CInsertDropdown", parent)
        {
            m_objectiveCClassType = "UIInsertDropdown";
        }

        /// <summary>
        /// Loads a control from XML. Each attribute is optional, and a missing one leaves its field
        /// null.
        /// </summary>
        public CInsertDropdown(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UIInsertDropdown";

            if (node.Attributes["offStyle"] != null)
            {
                m_offStyle = m_skin.GetStyle(node.Attributes["offStyle"].Value);
            }

            if (node.Attributes["onStyle"] != null)
            {
                m_onStyle = m_skin.GetStyle(node.Attributes["onStyle"].Value);
            }

            // MultiViewId goes through its setter, so the link resolves only if the target id is
            // already in m_dialog.Controls when this node is read, and m_buttonIndex is seeded
            // only if Parameter is already set.
            if (node.Attributes["MultiViewId"] != null)
            {
                MultiViewId = node.Attributes["MultiViewId"].Value;
            }

            // Assigning through AddEffectImage rather than the field registers this view with the
            // loaded image.
            AddEffectImage = LoadImage(node, "imageAddEffect");
        }

        [BrowsableAttribute(false)]
        public CView MultiViewControl
        {
            // Unlike the MultiViewId setter, this stores the view as given and leaves
            // m_buttonIndex unchanged.
            set
            {
                m_multiViewControl = value;
            }
            get
            {
                return m_multiViewControl;
            }
        }

        [BrowsableAttribute(false)]
        public override bool Selected
        {
            // Only setting true has an effect on the linked view: it pushes m_buttonIndex into the
            // multi-view's Index. The linked control must be a CMultiView or the cast throws.
            // Setting false leaves the multi-view where it is.
            set
            {
                m_selected = value;
                if (m_selected)
                {
                    if (m_multiViewControl != null)
                    {
                        ((CMultiView)m_multiViewControl).Index = m_buttonIndex;
                    }
                }
            }
            get
            {
                return m_selected;
            }
        }

        [CategoryAttribute("CInsertButton"),
        EditorAttribute(typeof(CMultiviewPropertyEditor), typeof(UITypeEditor))]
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
                    // An empty string stands for no link, so the property grid shows a blank
                    // entry.
                    return "";
                }
            }

            set
            {
                // A null id or one not found among the dialog's controls clears the link but keeps
                // the previous m_buttonIndex, which is still -1 if no link was ever set.
                if (value != null && m_dialog.Controls.ContainsKey(value))
                {
                    m_multiViewControl = m_dialog.Controls[value];
                    if (m_multiViewControl != null && Parameter != null)
                    {
                        // The parameter's default value becomes the multi-view page this control
                        // selects. For example, a DefaultValue of 2 makes selection switch the
                        // multi-view to index 2.
                        m_buttonIndex = Parameter.DefaultValue;
                    }
                }
                else
                {
                    m_multiViewControl = null;
                }
            }
        }

        [CategoryAttribute("CInsertDropdown")]
        public bool ButtonPressed
        {
            get { return m_buttonPressed; }
            set { m_buttonPressed = value; }
        }

        [CategoryAttribute("CInsertDropdown"),
        EditorAttribute(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage AddEffectImage
        {
            set
            {
                // The old image is unregistered before it is replaced, so it no longer lists this
                // view under "BackgroundImageAddEffect".
                if (m_imageAdd != null)
                {
                    m_imageAdd.RemoveReferencingView(this, "BackgroundImageAddEffect");
                }

                m_imageAdd = value;

                if (m_imageAdd != null)
                {
                    m_imageAdd.AddReferencingView(this, "BackgroundImageAddEffect");
                }
            }

            get
            {
                return m_imageAdd;
            }
        }

        [CategoryAttribute("CInsertDropdown"),
        EditorAttribute(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle OffStyle
        {
            set
            {
                m_offStyle = value;
            }

            get
            {
                return m_offStyle;
            }
        }

        [CategoryAttribute("CInsertDropdown"),
        EditorAttribute(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle OnStyle
        {
            set
            {
                m_onStyle = value;
            }

            get
            {
                return m_onStyle;
            }
        }

        /// <summary>
        /// Reports whether either of this control's styles equals the given one. Null style fields
        /// never match.
        /// </summary>
        public override bool IsUsingStyle(CStyle style)
        {
            if (m_onStyle != null && m_onStyle.Equals(style))
                return true;
            if (m_offStyle != null && m_offStyle.Equals(style))
                return true;
            return false;
        }

        private bool m_buttonPressed;
        private CStyle m_offStyle;
        private CStyle m_onStyle;
        /// <summary>
        /// Stays -1 until a multi-view is linked by id while Parameter is non-null.
        /// </summary>
        private int m_buttonIndex = -1;
        private CView m_multiViewControl;
        private CImage m_imageAdd;

        public override XmlElement Save(XmlElement parentElement)
        {
            // Sets the kStyleList bit in m_style before base.Save runs. Repeated saves leave the
            // bit unchanged, because OR-ing it in again has no further effect.
            m_style |= (int)EnumStyles.kStyleList;

            XmlElement element = base.Save(parentElement);

            // Each attribute is written only when its value exists, which mirrors the optional
            // reads in the XML constructor.
            if (m_offStyle != null)
            {
                element.SetAttribute("offStyle", m_offStyle.Name);
            }

            if (m_onStyle != null)
            {
                element.SetAttribute("onStyle", m_onStyle.Name);
            }

            if (m_multiViewControl != null)
            {
                // The link is stored by id, and the XML constructor resolves it again through the
                // MultiViewId setter.
                element.SetAttribute("MultiViewId", m_multiViewControl.Id);
            }

            SaveImage(element, "imageAddEffect", m_imageAdd);

            return element;
        }

        protected override string GetObjectiveCInitParameters()
        {
            // Appends to the base parameters. For example, with no link the string ends in "
            // OffStyle:<off> OnStyle:<on> MultiView:nil", and with a link the multi-view's
            // GeneratedName replaces nil.
            string s = base.GetObjectiveCInitParameters();
            s += " OffStyle:" + GetObjectiveCStyleCode(m_offStyle);
            s += " OnStyle:" + GetObjectiveCStyleCode(m_onStyle);
            if (m_multiViewControl != null)
            {
                s += " MultiView:" + m_multiViewControl.GeneratedName;
            }
            else
            {
                s += " MultiView:nil";
            }
            return s;
        }

        public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
        {
            int additionalOffset = 0;

            CImage drawingImage = null;

            if (drawingImage != null)
            {
                int drawingLeft = parentLeft + m_left;
                int drawingWidth = m_right - m_left;
                int drawingTop = parentTop + m_top;
                int drawingHeight = m_bottom - m_top;
                int xSource = additionalOffset;
                int ySource = additionalOffset;

                IntPtr orgBitmap = CWin32Helpers.SelectObject(hCompatibleDC, drawingImage.HBitmap);
                CWin32Helpers.BitBlt(hDC, drawingLeft, drawingTop, drawingWidth, drawingHeight, hCompatibleDC, xSource, ySource, CWin32Helpers.TernaryRasterOperations.SRCCOPY);
                CWin32Helpers.SelectObject(hCompatibleDC, orgBitmap);
            }
        }

        protected override CView CreateClone()
        {
            CInsertDropdown dropdown = base.CreateClone() as CInsertDropdown;
            // Styles and the image are looked up through the clone's skin. The image goes through
            // the setter so the clone is also registered as a referencing view.
            dropdown.OffStyle = dropdown.Skin.GetStyle(m_offStyle);
            dropdown.OnStyle = dropdown.Skin.GetStyle(m_onStyle);
            dropdown.AddEffectImage = dropdown.Skin.GetImage(m_imageAdd);
            return dropdown;
        }

        /// <summary>
        /// Returns two images per value, an off image and an on image. For example, a value list of
        /// 3 entries gives 6, and a missing parameter or value list gives 1.
        /// </summary>
        protected override int GetNumberOfRenderedImages()
        {
            if (Parameter != null)
            {
                CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(Parameter.ValueList);
                if (valueList != null)
                {
                    return 2 * valueList.Values.Count;
                }
            }
            
            return 1;
        }

        protected override void RenderImageFile(Graphics g, int scaleFactor)
        {
            // Nothing is drawn unless the parameter and both styles are set, even though
            // GetNumberOfRenderedImages may still report a count above 1.
            if (m_parameter != null && m_offStyle != null && m_onStyle != null)
            {
                CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);

                for (int i = 0; valueList != null && i < valueList.Values.Count; ++i)
                {
                    string text = valueList.Values[i].ShortText; ;
                    string shortText = valueList.Values[i].ShortText;
                    // Each value takes a band 2·Height·scale tall, with the off image above the on
                    // image. For example, Height 30, scale 2 and i = 1 give offOrigin 120 and
                    // onOrigin 180.
                    int offOrigin = i * 2 * Height * scaleFactor;
                    int onOrigin = offOrigin + Height * scaleFactor;
                    CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, offOrigin, Width * scaleFactor, offOrigin + Height * scaleFactor), text, shortText, m_offStyle, scaleFactor, false);
                    CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(0, onOrigin, Width * scaleFactor, onOrigin + Height * scaleFactor), text, shortText, m_onStyle, scaleFactor, false);
                }
            }
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // Style constraints are applied only when the global switch is on and both styles
            // exist, with the on style applied before the off style.
            if (CSkin.ApplyStyleConstraintsToControls && m_onStyle != null && m_offStyle != null)
            {
                ApplyStyleConstraints(m_onStyle);
                ApplyStyleConstraints(m_offStyle);
            }

            string offText = "--";
            string onText = "--";

            Rectangle absoluteBounds = Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom);
            int margin = m_margin;
            bool showHighlight = Selected;
            // Insets the bounds by m_margin on every side. For example, a left of 10 and a right
            // of 110 with margin 4 become 14 and 106.
            Rectangle drawingRectangle = Rectangle.FromLTRB(absoluteBounds.Left + margin, absoluteBounds.Top + margin, absoluteBounds.Right - margin, absoluteBounds.Bottom - margin);

            GUIHelpers.DrawButton(g, drawingRectangle, offText, onText, m_offStyle, m_onStyle, m_backgroundImage, showHighlight);

            if (m_imageAdd != null && m_offStyle != null)
            {
                // Places the icon inset from the left by the off style's top-left corner radius
                // and centres it vertically. For example, Height 40 and an image height of 16 give
                // an offset of 12.
                int imageLeftDelta = m_offStyle.TopLeftCornerRadius;
                int imageLeft = parentLeft + m_left + imageLeftDelta;
                int imageWidth = m_imageAdd.Image.Width;
                int imageRight = imageLeft + imageWidth;
                int imageHeight = m_imageAdd.SingleImageHeight;
                int imageTopDelta = (Height - imageHeight) / 2;
                int imageTop = parentTop + m_top + imageTopDelta;
                int imageBottom = imageTop + imageHeight;
                // The source rectangle covers only the top SingleImageHeight rows of the bitmap,
                // so only the first frame is drawn.
                g.DrawImage(m_imageAdd.Image,
                    Rectangle.FromLTRB(imageLeft, imageTop, imageRight, imageBottom),
                    Rectangle.FromLTRB(0, 0, imageWidth, imageHeight),
                    GraphicsUnit.Pixel);
            }

            // The overlay appears only when the control is selected, a multi-view is linked and
            // FindFrame yields a CFrame.
            if (m_selected)
            {
                if (m_multiViewControl != null)
                {
                    CFrame frame = FindFrame() as CFrame;
                    if (frame != null)
                    {
                        Color drawColor = frame.HighlightColor.Color;
                        // Alpha 128 makes the frame's highlight color about half transparent. It
                        // fills the full unmargined bounds rather than the inset button rectangle.
                        Brush highlightBrush = new SolidBrush(Color.FromArgb(128, drawColor.R, drawColor.G, drawColor.B));
                        g.FillRectangle(highlightBrush, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom));
                    }
                }
            }

            // The border is drawn last, so it sits above the button, the icon and the highlight.
            DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
