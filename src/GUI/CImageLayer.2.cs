/*
 * Holds one animated layer of a rendered image as an ordered list of keyframes. It reads and
 * writes the layer as an XML element, and works out the layer's rectangle for any frame by
 * interpolating between keyframes. The static CreateLayer factories pick the concrete layer type
 * from an element or type name. The XML constructor calls the virtual Load, so a subclass override
 * of Load runs before the subclass constructor body. Colour, image and font queries and colour
 * replacement are passed on to each keyframe.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Xml;

namespace GUIEditor.GUI
{
    public class CImageLayer
    {
        protected string                            m_name = "Layer";
        /// <summary>
        /// Element name written by Save; the XML constructor takes it from the loaded node, so a
        /// layer saves back under the name it was read from.
        /// </summary>
        protected string                            m_nodeName = "Layer";
        protected string                            m_keyframeType = "Keyframe";
        /// <summary>
        /// FindKeyframeIndex compares neighbouring entries, so this list is expected in ascending
        /// FrameIndex order.
        /// </summary>
        protected List<CImageLayerKeyframe>         m_keyframes = new List<CImageLayerKeyframe>();
        protected bool                              m_visible = true;
        protected CRenderedImage                    m_parent = null;

        public CImageLayer(CRenderedImage parent, string nodeName, string name)
        {
            m_parent = parent;
            m_nodeName = nodeName;
            m_name = name;
        }

        public CImageLayer(CRenderedImage parent, XmlNode node)
        {
            m_parent = parent;
            m_nodeName = node.Name;
            Load(node);
        }

        public bool Visible
        {
            set
            {
                m_visible = value;
            }

            get
            {
                return m_visible;
            }
        }

        public CRenderedImage ParentImage
        {
            get
            {
                return m_parent;
            }
        }

        /// <summary>
        /// Returns the list itself, so changes made through it affect interpolation and Save
        /// directly.
        /// </summary>
        public List<CImageLayerKeyframe> KeyFrames
        {
            get
            {
                return m_keyframes;
            }
        }

        public override string ToString()
        {
            return m_name;
        }

        /// <summary>
        /// Stops at the first keyframe that reports the colour; an empty layer reports false.
        /// </summary>
        public bool IsUsingColor(CNamedColor color)
        {
            foreach (CImageLayerKeyframe keyframe in m_keyframes)
            {
                if (keyframe.IsUsingColor(color))
                    return true;
            }
            return false;
        }

        public bool IsUsingImage(CImage image)
        {
            foreach (CImageLayerKeyframe keyframe in m_keyframes)
            {
                if (keyframe.IsUsingImage(image))
                    return true;
            }
            return false;
        }

        public bool IsUsingFont(CNamedFont font)
        {
            foreach (CImageLayerKeyframe keyframe in m_keyframes)
            {
                if (keyframe.IsUsingFont(font))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the pair of keyframes around frameIndex and how far frameIndex lies between them,
        /// from 0 to 1; the result comes back through the ref parameters.
        /// </summary>
        protected void FindKeyframeIndex(int frameIndex, ref int keyframeIndex, ref int keyframeIndexNext, ref float fracIndex)
        {
            int index1 = m_keyframes.Count - 1;
            // With a single keyframe there is nothing to interpolate, so both indices point at it.
            if (index1 == 0)
            {
                keyframeIndex = 0;
                keyframeIndexNext = 0;
                fracIndex = 0;
                return;
            }

            // At or past the last keyframe, the last keyframe is held with no interpolation.
            if (frameIndex >= m_keyframes[index1].FrameIndex)
            {
                keyframeIndex = index1;
                keyframeIndexNext = index1;
                fracIndex = 0;
                return;
            }

            // The loop does not break, so a frameIndex equal to a shared boundary ends on the
            // later pair with fraction 0. For keyframes at frames 0, 10 and 20 and frameIndex 15,
            // the pair is (1, 2) and the fraction is 5 / 10 = 0.5. A frame before the first
            // keyframe matches no pair, and the ref values stay as the caller passed them.
            for (int i = 0; i < index1; ++i)
            {
                int index = m_keyframes[i].FrameIndex;
                int nextIndex = m_keyframes[i + 1].FrameIndex;
                if (frameIndex >= index && frameIndex <= nextIndex)
                {
                    keyframeIndex = i;
                    keyframeIndexNext = i + 1;
                    fracIndex = Convert.ToSingle(frameIndex - index) / Convert.ToSingle(nextIndex - index);
                }
            }
        }

        /// <summary>
        /// Interpolates each edge linearly and then scales by oversampleFactor. For example, Left
        /// 10 at the start keyframe, 30 at the end keyframe, fraction 0.5 and factor 2 give (10 +
        /// 20 * 0.5) * 2 = 40.
        /// </summary>
        public Rectangle GetKeyframeRectangle(int frameIndex, int oversampleFactor)
        {
            int index0 = 0;
            int index1 = 0;
            float fracIndex = 0f;
            // The indices start at 0, so a frame before the first keyframe uses the first keyframe
            // unchanged.
            FindKeyframeIndex(frameIndex, ref index0, ref index1, ref fracIndex);

            CImageLayerKeyframe startFrame = m_keyframes[index0];
            CImageLayerKeyframe endFrame = m_keyframes[index1];

            float x0 = Convert.ToSingle(startFrame.Left) + Convert.ToSingle(endFrame.Left - startFrame.Left) * fracIndex;
            float y0 = Convert.ToSingle(startFrame.Top) + Convert.ToSingle(endFrame.Top - startFrame.Top) * fracIndex;
            float x1 = Convert.ToSingle(startFrame.Right) + Convert.ToSingle(endFrame.Right - startFrame.Right) * fracIndex;
            float y1 = Convert.ToSingle(startFrame.Bottom) + Convert.ToSingle(endFrame.Bottom - startFrame.Bottom) * fracIndex;

            x0 *= oversampleFactor;
            y0 *= oversampleFactor;
            x1 *= oversampleFactor;
            y1 *= oversampleFactor;

            // The int casts truncate toward zero, so fractional edges move toward zero rather than
            // to the nearest pixel.
            return Rectangle.FromLTRB((int)x0, (int)y0, (int)x1, (int)y1);
        }

        /// <summary>
        /// The base layer creates no keyframe and returns null.
        /// </summary>
        public virtual CImageLayerKeyframe AddKeyframe(CImageLayerKeyframe sourceKeyframe, int frameIndex)
        {
            return null;
        }

        public virtual void DrawLayer(Graphics g, Rectangle rect, int frameIndex, int oversampleFactor)
        {
        }

        /// <summary>
        /// Chooses the layer class from the element name; any other name returns null.
        /// </summary>
        public static CImageLayer CreateLayer(CRenderedImage parent, XmlNode node)
        {
            switch (node.Name)
            {
                case "RectangleLayer":
                    return new CImageRectangleLayer(parent, node);
                case "TextLayer":
                    return new CImageTextLayer(parent, node);
                case "BitmapLayer":
                    return new CImageBitmapLayer(parent, node);
                default:
                    return null;
            }
        }

        public static CImageLayer CreateLayer(CRenderedImage parent, string nodeName)
        {
            switch (nodeName)
            {
                case "RectangleLayer":
                    return new CImageRectangleLayer(parent);
                case "TextLayer":
                    return new CImageTextLayer(parent);
                case "BitmapLayer":
                    return new CImageBitmapLayer(parent);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads visibility and name, then turns every child element into a keyframe in document
        /// order, which becomes the keyframe order.
        /// </summary>
        protected virtual void Load(XmlNode node)
        {
            m_visible = Convert.ToBoolean(node.Attributes["visible"].Value);
            m_name = node.Attributes["name"].Value;

            for (int i = 0; i < node.ChildNodes.Count; ++i)
            {
                CImageLayerKeyframe keyframe = CImageLayerKeyframe.CreateKeyFrame(this, node.ChildNodes[i]);
                m_keyframes.Add(keyframe);
            }
        }

        public virtual XmlElement Save(XmlNode parentElement)
        {
            // The element is appended to the parent before attributes are set; keyframes are
            // written as children in list order, which Load reads back in the same order.
            XmlElement result = parentElement.OwnerDocument.CreateElement(m_nodeName);
            parentElement.AppendChild(result);
            result.SetAttribute("visible", m_visible.ToString());
            result.SetAttribute("name", m_name);

            foreach (CImageLayerKeyframe keyframe in m_keyframes)
                keyframe.Save(result);

            return result;
        }

        /// <summary>
        /// Rounds each scaled edge by flooring value + 0.49. For example, 5 * 1.5 = 7.5 gives
        /// floor(7.99) = 7, and 7.6 gives 8.
        /// </summary>
        public void ScaleKeyframes(float scaleX, float scaleY)
        {
            foreach (CImageLayerKeyframe keyframe in m_keyframes)
            {
                double keyframeLeft = keyframe.Left;
                double keyframeRight = keyframe.Right;
                double keyframeTop = keyframe.Top;
                double keyframeBottom = keyframe.Bottom;

                keyframeLeft = Math.Floor(keyframeLeft * scaleX + 0.49);
                keyframeRight = Math.Floor(keyframeRight * scaleX + 0.49);
                keyframeTop = Math.Floor(keyframeTop * scaleY + 0.49);
                keyframeBottom = Math.Floor(keyframeBottom * scaleY + 0.49);

                // Left and Top are assigned before Right and Bottom. When the Left/Top setters
                // shift the opposite edge to keep the size, the scaled Right/Bottom values then
                // overwrite that shift.
                keyframe.Left = (int)keyframeLeft;
                keyframe.Right = (int)keyframeRight;
                keyframe.Top = (int)keyframeTop;
                keyframe.Bottom = (int)keyframeBottom;
            }
        }

        public void ReplaceColor(CNamedColor oldColor, CNamedColor newColor)
        {
            foreach (CImageLayerKeyframe keyframe in m_keyframes)
            {
                keyframe.ReplaceColor(oldColor, newColor);
            }
        }
    }
}
