using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Meter control filled with a vertical start-to-end gradient over a back colour, or with one
    /// frame of a background image strip when one is set. Its three colours are named skin colours
    /// and are saved by name.
    /// </summary>
    public class CVolumeMeterView : CControl
    {
        //===========================================================
        // <T>Constructor to use when creating a new instance.</T>
        //
        // @param skin    The parent skin.
        // @param layout  The parent layout.
        // @param dialog  The parent dialog.
        // @param parent  The parent view.
        //===========================================================
        public CVolumeMeterView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
        {
            m_skin = skin;
            m_layout = layout;
            m_dialog = dialog;
            m_nodeName = "CVolumeMeterView";
            m_objectiveCClassType = "UIVolumeMeter";
            m_parent = parent;

            // All three colours are still null here, so each one gets its skin default.
            CreateDefaultColors();
        }

        //===========================================================
        // <T>Constructor to use when loading from file.</T>
        //
        // @param skin    The parent skin.
        // @param layout  The parent layout.
        // @param dialog  The parent dialog.
        // @param node    The Xml node to use for initialization.
        // @param parent  The parent view.
        //===========================================================
        public CVolumeMeterView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) :
            base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UIVolumeMeter";

            // Only the colours named in the file are set here. Any left null get defaults at the
            // end of the constructor.
            if (node.Attributes["startColorName"] != null)
            {
                m_startColor = m_skin.GetNamedColor(node.Attributes["startColorName"].Value);
            }
            if (node.Attributes["endColorName"] != null)
            {
                m_endColor = m_skin.GetNamedColor(node.Attributes["endColorName"].Value);
            }
            if (node.Attributes["backColorName"] != null)
            {
                m_backColor = m_skin.GetNamedColor(node.Attributes["backColorName"].Value);
            }

            // This must follow the attribute reads. It only fills colours that are still null, so
            // loaded ones are kept.
            CreateDefaultColors();
        }

        //===========================================================
        // <T>Returns the parameters needed by the preview system.</T>
        //
        // @see GUIEditor::GUI::CView#GetObjectiveCInitParameters
        //
        // @return  The parameter text.
        //===========================================================
        protected override string GetObjectiveCInitParameters()
        {
            return base.GetObjectiveCInitParameters();
        }

        //===========================================================
        // <T>Writes out the contents of this view as an Xml element to be added
        // to the dialog file.</T>
        //
        // @param parentElement  The parent element to add this view to.
        //
        // @return  The created element.
        //===========================================================
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);

            // A null colour is left out of the file. The constructors normally leave none null.
            if (m_startColor != null)
            {
                element.SetAttribute("startColorName", m_startColor.Name);
            }
            if (m_endColor != null)
            {
                element.SetAttribute("endColorName", m_endColor.Name);
            }
            if (m_backColor != null)
            {
                element.SetAttribute("backColorName", m_backColor.Name);
            }

            return element;
        }

        //===========================================================
        // <T>Draws the volume meter view.</T>
        //
        // @param parentLeft  The left position of the parent view in the dialog.
        // @param parentTop   The top position of the parent view in the dialog.
        // @param g           The Graphics object to use to draw.
        // @param scaleFactor A factor by which to scale the drawing up.
        //===========================================================
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            if (m_backgroundImage != null)
            {
                int frameOffsetY = 0;
                // The strip stacks NumberOfImages equal frames vertically. For example, a 400 px
                // strip of 20 images gives 20 px frames. NumberOfImages must not be zero.
                int frameHeight = m_backgroundImage.Image.Height / m_backgroundImage.NumberOfImages;
                if (m_parameter != null)
                {
                    // Integer maths picks the frame for the parameter's default value on a scale
                    // of 128. Multiplying before dividing keeps precision. For example, a default
                    // of 64 with 20 images gives frame 64*20/128 = 10, so the source moves down
                    // 10*20 = 200 px.
                    frameOffsetY = frameHeight * ((m_parameter.DefaultValue * m_backgroundImage.NumberOfImages) / 128);
                }

                // Copies a control-sized region of the strip, starting at the back offset plus the
                // chosen frame. scaleFactor is not applied on this path.
                g.DrawImage(m_backgroundImage.Image,
                    Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top,
                        parentLeft + m_right, parentTop + m_bottom),
                    m_backOffset.X, m_backOffset.Y + frameOffsetY,
                    (m_right - m_left), (m_bottom -m_top),
                    GraphicsUnit.Pixel);
            }
            else
            {
                Rectangle r = Rectangle.FromLTRB(
                    m_left + parentLeft, m_top + parentTop,
                    m_left + parentLeft + Width, m_top + parentTop + Height);

                // These colours are dereferenced without checks, so they must not be null.
                Brush b1 = new SolidBrush(m_backColor.Color);
                Brush b2 = new LinearGradientBrush(r, m_startColor.Color,
                    m_endColor.Color, LinearGradientMode.Vertical);

                g.FillRectangle(b1, r);
                // The gradient is drawn last and covers the whole rectangle. The back fill only
                // shows where the gradient colours are transparent.
                g.FillRectangle(b2, r);

                b1.Dispose();
                b2.Dispose();
            }

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        //===========================================================
        // <T>Gets the total number of renderable images in this control.</T>
        //
        // @return  The number of images to render.
        //===========================================================
        protected override int GetNumberOfRenderedImages()
        {
            // One frame per pixel of height, so a 100 px tall meter renders 100 frames.
            return Height;
        }

        //===========================================================
        // <T>Renders the image file for this control.</T>
        //
        // Just create a gradient for each individual image.
        //
        // @param g  The graphics object on which to draw.
        //===========================================================
        protected override void RenderImageFile(Graphics g, int scaleFactor)
        {
            // The gradient brush spans exactly one frame height. LinearGradientBrush tiles by
            // default, so every frame further down sees the same top-to-bottom colours.
            Rectangle r = Rectangle.FromLTRB(0, 0, Width * scaleFactor, Height * scaleFactor);

            Brush b1 = new SolidBrush(m_backColor.Color);
            Brush b2 = new LinearGradientBrush(r, m_startColor.Color,
                m_endColor.Color, LinearGradientMode.Vertical);

            int numImages = GetNumberOfRenderedImages();
            // Frames are stacked vertically, with frame i starting at y = i * Height *
            // scaleFactor.
            for (int i = 0, y = 0; i < numImages; i++, y += (Height * scaleFactor))
            {
                Rectangle r1 = Rectangle.FromLTRB(0, y, Width * scaleFactor, y + (Height * scaleFactor));
                // The lit bar grows by one pixel per frame, upward from the frame's bottom. With
                // scaleFactor 1 and Height 100, frame 3 spans y 300 to 400 and its bar fills y 396
                // to 400, which is four pixels.
                Rectangle r2 = Rectangle.FromLTRB(0, (r1.Bottom - ((i + 1) * scaleFactor)), Width * scaleFactor, r1.Bottom);
                // The back colour goes first so the part above the bar shows it.
                g.FillRectangle(b1, r1);
                g.FillRectangle(b2, r2);
            }

            b1.Dispose();
            b2.Dispose();
        }

        //===========================================================
        // <T>Creates an identical clone of the current view.</T>
        //
        // @return  A clone of the current view.
        //===========================================================
        protected override CView CreateClone()
        {
            // The base must create a CVolumeMeterView. Otherwise 'as' yields null and the next
            // lines throw.
            CVolumeMeterView clone = base.CreateClone() as CVolumeMeterView;

            // Colours are obtained through the clone's own skin rather than assigned directly from
            // this view.
            clone.BackColor = clone.Skin.GetNamedColor(this.BackColor);
            clone.StartColor = clone.Skin.GetNamedColor(this.StartColor);
            clone.EndColor = clone.Skin.GetNamedColor(this.EndColor);

            return clone;
        }

        //===========================================================
        // <T>Creates the default colors for this volume meter, if they don't
        // already exist.</T>
        //===========================================================
        private void CreateDefaultColors()
        {
            // Each missing colour comes from the skin under a fixed name, with the given Color
            // passed as its default.
            if (m_startColor == null)
            {
                m_startColor = m_skin.GetNamedColor("VolumeMeterStartColor", Color.LightGray);
            }
            if (m_endColor == null)
            {
                m_endColor = m_skin.GetNamedColor("VolumeMeterEndColor", Color.WhiteSmoke);
            }
            if (m_backColor == null)
            {
                m_backColor = m_skin.GetNamedColor("VolumeMeterBackColor", Color.White);
            }
        }

        //===========================================================
        #region Accessors
        //===========================================================
        [System.ComponentModel.Category("Colors"),
        System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor StartColor
        {
            get
            {
                return m_startColor;
            }
            set
            {
                // There is no null check here. Save omits a null colour, but Draw and
                // RenderImageFile dereference it.
                m_startColor = value;
            }
        }

        [System.ComponentModel.Category("Colors"),
        System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor EndColor
        {
            get
            {
                return m_endColor;
            }
            set
            {
                m_endColor = value;
            }
        }

        [System.ComponentModel.Category("Colors"),
        System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor BackColor
        {
            get
            {
                return m_backColor;
            }
            set
            {
                m_backColor = value;
            }
        }
        #endregion

        //===========================================================
        #region Members
        //===========================================================
        private CNamedColor m_startColor;
        private CNamedColor m_endColor;
        private CNamedColor m_backColor;
        #endregion
    }
}
