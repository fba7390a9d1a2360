/*
 * Base keyframe of a layer: a rectangle, an opacity and a frame index. It is read from and written
 * to XML attributes and exposed as editable properties. The static CreateKeyFrame factories pick
 * the concrete keyframe class from an element or type name. The XML constructor calls the virtual
 * Load, and subclasses add their own attributes in their constructors and Save overrides. The
 * virtual IsUsing* and ReplaceColor members do nothing here; subclasses that hold brushes override
 * them.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace GUIEditor.GUI
{
    public class CImageLayerKeyframe : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected int               m_frameIndex = 0;
        protected int               m_left = 0;
        protected int               m_top = 0;
        protected int               m_right = 100;
        protected int               m_bottom = 100;
        protected float             m_opacity = 1.0f;
        protected string            m_nodeName = "Keyframe";
        protected CImageLayer       m_parent = null;

        /// <summary>
        /// A new keyframe covers the whole parent image, from (0,0) to the image's Width and
        /// Height, so the parent layer must already have a ParentImage.
        /// </summary>
        public CImageLayerKeyframe(CImageLayer parent, string nodeName)
        {
            CRenderedImage image = parent.ParentImage;
            m_parent = parent;
            m_nodeName = nodeName;
            m_right = image.Width;
            m_bottom = image.Height;
        }

        public CImageLayerKeyframe(CImageLayer parent, XmlNode node)
        {
            m_parent = parent;
            m_nodeName = node.Name;
            Load(node);
        }

        /// <summary>
        /// Raises PropertyChanged with null event arguments; the null check skips the call when
        /// nothing is subscribed.
        /// </summary>
        public void NotifyPropertyChange()
        {
            if (PropertyChanged != null)
                PropertyChanged(this, null);
        }

        public override string ToString()
        {
            return m_frameIndex.ToString();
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
            // Width is read before m_left changes. When CSkin.PreserveHeightWidthSetting is on,
            // Right moves with Left. For example, Left 10 and Right 60 keep width 50, so setting
            // Left to 20 moves Right to 70. Otherwise Right stays put and the width shrinks.
            set
            {
                int width = Width;
                m_left = value;
                if (CSkin.PreserveHeightWidthSetting)
                    m_right = m_left + width;
            }
            get
            {
                return m_left;
            }
        }

        [Category("Keyframe")]
        public int Top
        {
            set
            {
                // Same rule as Left, applied vertically: Height is read first, and Bottom follows
                // Top when the setting is on.
                int height = Height;
                m_top = value;
                if (CSkin.PreserveHeightWidthSetting)
                    m_bottom = m_top + height;
            }
            get
            {
                return m_top;
            }
        }

        [Category("Keyframe")]
        public virtual int Right
        {
            set
            {
                m_right = value;
            }
            get
            {
                return m_right;
            }
        }

        [Category("Keyframe")]
        public virtual int Bottom
        {
            set
            {
                m_bottom = value;
            }
            get
            {
                return m_bottom;
            }
        }

        [Category("Keyframe")]
        public virtual int Width
        {
            // Width and Height are derived from the edges; setting them moves only Right or Bottom
            // and leaves Left and Top fixed.
            set
            {
                m_right = m_left + value;
            }
            get
            {
                return m_right - m_left;
            }
        }

        [Category("Keyframe")]
        public virtual int Height
        {
            set
            {
                m_bottom = m_top + value;
            }
            get
            {
                return m_bottom - m_top;
            }
        }

        [Category("Keyframe")]
        public float Opacity
        {
            set
            {
                m_opacity = value;
            }
            get
            {
                return m_opacity;
            }
        }

        [Category("Keyframe")]
        public int FrameIndex
        {
            set
            {
                m_frameIndex = value;
            }
            get
            {
                return m_frameIndex;
            }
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
        /// Every attribute is required; Convert parses them using the current culture.
        /// </summary>
        protected virtual void Load(XmlNode node)
        {
            m_top = Convert.ToInt32(node.Attributes["top"].Value);
            m_left = Convert.ToInt32(node.Attributes["left"].Value);
            m_right = Convert.ToInt32(node.Attributes["right"].Value);
            m_bottom = Convert.ToInt32(node.Attributes["bottom"].Value);
            m_opacity = Convert.ToSingle(node.Attributes["opacity"].Value);
            m_frameIndex = Convert.ToInt32(node.Attributes["frameIndex"].Value);
        }

        /// <summary>
        /// Appends the element to the parent first; subclass overrides call this and then add their
        /// own attributes and children to the returned element.
        /// </summary>
        public virtual XmlElement Save(XmlNode parentElement)
        {
            XmlElement result = parentElement.OwnerDocument.CreateElement(m_nodeName);
            parentElement.AppendChild(result);
            result.SetAttribute("top", m_top.ToString());
            result.SetAttribute("left", m_left.ToString());
            result.SetAttribute("right", m_right.ToString());
            result.SetAttribute("bottom", m_bottom.ToString());
            result.SetAttribute("opacity", m_opacity.ToString());
            result.SetAttribute("frameIndex", m_frameIndex.ToString());
            return result;
        }

        /// <summary>
        /// Chooses the keyframe class from the element name; any other name returns null.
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
