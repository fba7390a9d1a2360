/*
 * Base keyframe for an image layer: an integer rectangle, an opacity and a frame index, owned by
 * one layer, with XML load and save plus factories that pick one of three derived keyframe types
 * from an element name. Width and Height are computed from the edges. The Left and Top setters
 * either keep the size or only move one edge, depending on a global skin flag. Color, image and
 * font checks return false and ReplaceColor does nothing at this level; derived types override
 * them.
 */
using System;
using System.Globalization;
using System.Xml;
using System.ComponentModel;

namespace GUIEditor.GUI
{
    public class CImageLayerKeyframe : INotifyPropertyChanged
    {
        /// <summary>
        /// Passes null instead of an event-args object, so handlers get no property name. No setter
        /// in this class calls it; callers raise it themselves.
        /// </summary>
        public void NotifyPropertyChange()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, null);
            }
        }

        protected int m_frameIndex = 0;
        protected int m_left = 0;
        protected int m_top = 0;
        protected int m_right = 100;
        protected int m_bottom = 100;
        protected float m_opacity = 1.0f;
        protected CImageLayer m_parent = null;
        protected string m_nodeName = "Keyframe";

        public event PropertyChangedEventHandler PropertyChanged;

		public override string ToString()
		{
			return m_frameIndex.ToString();
		}
		
        /// <summary>
        /// A new keyframe covers the parent image from (0, 0) to its Width and Height, with frame 0
        /// and opacity 1. The parent and its ParentImage must not be null.
        /// </summary>
        public CImageLayerKeyframe(CImageLayer parent, string nodeName)
        {
            CRenderedImage image = parent.ParentImage;
            m_parent = parent;
            m_nodeName = nodeName;
            m_right = image.Width;
            m_bottom = image.Height;
        }

        /// <summary>
        /// Load is virtual, so a derived override runs here, before the derived constructor's own
        /// body.
        /// </summary>
        public CImageLayerKeyframe(CImageLayer parent, XmlNode node)
        {
            m_parent = parent;
            m_nodeName = node.Name;
            Load(node);
        }

        public string Type
        {
            get
            {
                return m_nodeName;
            }
        }

        public CImageLayer ParentLayer
        {
            get
            {
                return m_parent;
            }
        }

        [Category("Keyframe")]
        public int Left
        {
            get
            {
                return m_left;
            }
            // The width is read before m_left changes. Example: left 10 and right 60 (width 50),
            // set Left to 20: with the flag on, right becomes 70; with it off, right stays 60 and
            // width drops to 40.
            set
            {
                int w = this.Width;
                m_left = value;
                if (CSkin.PreserveHeightWidthSetting)
                {
                    m_right = m_left + w;
                }
            }
        }
        [Category("Keyframe")]
        public int Top
        {
            get
            {
                return m_top;
            }
            // Same rule as Left, applied to the vertical edges.
            set
            {
                int h = this.Height;
                m_top = value;

                if (CSkin.PreserveHeightWidthSetting)
                {
                    m_bottom = m_top + h;
                }
            }
        }
        [Category("Keyframe")]
        public virtual int Right
        {
            get
            {
                return m_right;
            }
            // No check against Left, so a smaller value gives a negative Width.
            set
            {
                m_right = value;
            }
        }
        [Category("Keyframe")]
        public virtual int Bottom
        {
            get
            {
                return m_bottom;
            }
            set
            {
                m_bottom = value;
            }
        }
        [Category("Keyframe")]
        public virtual int Width
        {
            get
            {
                return m_right - m_left;
            }
            // Moves only the right edge and keeps Left.
            set
            {
                m_right = m_left + value;
            }
        }
        [Category("Keyframe")]
        public virtual int Height
        {
            get
            {
                return m_bottom - m_top;
            }
            set
            {
                m_bottom = m_top + value;
            }
        }
        [Category("Keyframe")]
        public float Opacity
        {
            get
            {
                return m_opacity;
            }
            set
            {
                m_opacity = value;
            }
        }
        [Category("Keyframe")]
        public int FrameIndex
        {
            get
            {
                return m_frameIndex;
            }
            set
            {
                m_frameIndex = value;
            }
        }

        /// <summary>
        /// Shifts both edges by the same amount and keeps the size. It writes the fields directly,
        /// so the skin flag used by the Left and Top setters has no effect here.
        /// </summary>
        public virtual void TranslateCoordinates(int dx, int dy)
        {
                m_left += dx;
                m_right += dx;

                m_top += dy;
                m_bottom += dy;            
        }

        public virtual bool IsUsingColor(CNamedColor color)
        {
            return false;
        }

        public virtual bool IsUsingImage(CImage image)
        {
            return false;
        }

        public virtual bool IsUsingFont(CNamedFont font)
        {
            return false;
        }

        public virtual void ReplaceColor(CNamedColor oldColor, CNamedColor newColor)
        {
        }

        /// <summary>
        /// All six attributes are required, and a missing one throws. Opacity is parsed with the
        /// invariant culture, matching Save.
        /// </summary>
        protected virtual void Load(XmlNode node)
        {
            m_top = Convert.ToInt32(node.Attributes["top"].Value);
            m_left = Convert.ToInt32(node.Attributes["left"].Value);
            m_right = Convert.ToInt32(node.Attributes["right"].Value);
            m_bottom = Convert.ToInt32(node.Attributes["bottom"].Value);
            m_opacity = Convert.ToSingle(node.Attributes["opacity"].Value, CultureInfo.InvariantCulture);
            m_frameIndex = Convert.ToInt32(node.Attributes["frameIndex"].Value);
        }

        /// <summary>
        /// parentElement must have an owner document, because the element is created from it and
        /// appended to parentElement.
        /// </summary>
        public virtual XmlElement Save(XmlNode parentElement)
        {
            var element = parentElement.OwnerDocument.CreateElement(m_nodeName);
            parentElement.AppendChild(element);
            element.SetAttribute("top", m_top.ToString());
            element.SetAttribute("left", m_left.ToString());
            element.SetAttribute("right", m_right.ToString());
            element.SetAttribute("bottom", m_bottom.ToString());
            // Opacity is written with the invariant culture's decimal separator, so a file reads
            // back correctly under any number format.
            element.SetAttribute("opacity", m_opacity.ToString(CultureInfo.InvariantCulture));
            element.SetAttribute("frameIndex", m_frameIndex.ToString());
            return element;
        }

        /// <summary>
        /// Returns null for any element name other than the three keyframe tags.
        /// </summary>
        public static CImageLayerKeyframe CreateKeyFrame(CImageLayer parent, XmlNode node)
        {
            switch (node.Name)
            {
                case "RectangleKeyframe":
                    return new CImageLayerRectangleKeyframe(parent, node);
                case "TextKeyframe":
                    return new CImageLayerTextKeyframe(parent, node);
                case "BitmapKeyframe":
                    return new CImageLayerBitmapKeyframe(parent, node);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds an empty keyframe of the named type through its parent-only constructor; unknown
        /// names give null.
        /// </summary>
        public static CImageLayerKeyframe CreateKeyFrame(CImageLayer parent, string nodeName)
        {
            switch (nodeName)
            {
                case "RectangleKeyframe":
                    return new CImageLayerRectangleKeyframe(parent);
                case "TextKeyframe":
                    return new CImageLayerTextKeyframe(parent);
                case "BitmapKeyframe":
                    return new CImageLayerBitmapKeyframe(parent);
                default:
                    return null;
            }
        }
    }
}
