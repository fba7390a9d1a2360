/*
 * Models one layer of a rendered image as an ordered list of keyframes, each with an integer
 * rectangle and a frame index. For any frame it finds the two keyframes around that frame,
 * interpolates each edge linearly and scales the result by an oversample factor. Layers are built
 * empty by tag name or from XML through the static CreateLayer factories, which pick one of three
 * derived layer types from the element name. Load reads the layer's attributes and builds one
 * keyframe per child node; Save writes the same shape back. Color, image and font queries, color
 * replacement, translation and scaling are passed on to every keyframe.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using GUIEditor.GUI;

namespace GUIEditor.GUI
{
	public class CImageLayer
	{
		protected string m_name = "Layer";
		protected CRenderedImage m_parent = null;
		/// <summary>
		/// Tag that Save writes; the XML constructor takes it from the loaded node, so a layer
		/// saves under the same element name it was read from.
		/// </summary>
		protected string m_nodeName = "Layer";
		protected string m_keyframeType = "Keyframe";
		/// <summary>
		/// Interpolation assumes this list is in ascending FrameIndex order; Load keeps file order
		/// and nothing here sorts it.
		/// </summary>
		protected List<CImageLayerKeyframe> m_keyframes = new List<CImageLayerKeyframe>();
		
		protected bool m_visible = true;
		public bool Visible
		{
			get
			{
				return m_visible;
			}
			set
			{
				m_visible = value;
			}
		}

        public CRenderedImage ParentImage
        {
            get
            {
                return m_parent;
            }
        }

		public CImageLayer(CRenderedImage parent, string nodeName, string name)
		{
			m_parent = parent;
            m_nodeName = nodeName;
			m_name = name;
		}
		
		/// <summary>
		/// Load is virtual, so a derived override runs here, before the derived constructor's own
		/// body.
		/// </summary>
		public CImageLayer(CRenderedImage parent, XmlNode node)
		{
            m_parent = parent;
			m_nodeName = node.Name;
            Load(node);
		}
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
        /// Returns true at the first keyframe that uses the color, and false for a layer with no
        /// keyframes.
        /// </summary>
        public bool IsUsingColor(CNamedColor color)
        {
            foreach (var keyframe in m_keyframes)
            {
                if (keyframe.IsUsingColor(color))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsUsingImage(CImage image)
        {
            foreach (var keyframe in m_keyframes)
            {
                if (keyframe.IsUsingImage(image))
                {
                    return true;
                }
            }
            return false;
        }
        public bool IsUsingFont(CNamedFont font)
        {
            foreach (var keyframe in m_keyframes)
            {
                if (keyframe.IsUsingFont(font))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Needs at least one keyframe: with none, maxKeyframes is -1 and indexing the last
        /// keyframe throws. For a frame before the first keyframe no branch assigns the ref values,
        /// so the caller's values stay; GetKeyframeRectangle passes 0, 0 and 0, which draws the
        /// first keyframe alone.
        /// </summary>
        protected void FindKeyframeIndex(int frameIndex, ref int keyframeIndex, ref int keyframeIndexNext, ref float fracIndex)
        {
            // Index of the last keyframe, which is also the number of adjacent keyframe pairs the
            // loop checks.
            int maxKeyframes = m_keyframes.Count - 1;
            // most common case, just need to draw the first one
            if (maxKeyframes == 0)
            {
                keyframeIndex = 0;
                keyframeIndexNext = 0;
                fracIndex = 0;
                return;
            }
            // At or past the last keyframe's frame, only the last keyframe is used, with no
            // interpolation.
            if (frameIndex >= m_keyframes[maxKeyframes].FrameIndex)
            {
                // past the last keyframe, use it alone
                keyframeIndex = maxKeyframes;
                keyframeIndexNext = maxKeyframes;
                fracIndex = 0;
            }
            else
            {
                // The loop does not stop at a match, so a later pair overwrites an earlier one.
                // Example with keyframes at frames 0, 10 and 20: frame 10 first matches pair 0
                // with fraction 1, then pair 1 with fraction 0, and the second result is kept.
                for (int n = 0; n < maxKeyframes; n++)
                {
                    int kfIndex = m_keyframes[n].FrameIndex;
                    int kfNextIndex = m_keyframes[n + 1].FrameIndex;
                    if (frameIndex >= kfIndex && frameIndex <= kfNextIndex)
                    {
                        keyframeIndex = n;
                        keyframeIndexNext = n + 1;
                        // Fraction of the way from this keyframe to the next. Example: keyframes
                        // at frames 10 and 20, frame 15 gives (15 - 10) / (20 - 10) = 0.5.
                        fracIndex = Convert.ToSingle(frameIndex - kfIndex) / Convert.ToSingle(kfNextIndex - kfIndex);                 
                    }
                }
            }
        }
        /// <summary>
        /// Each edge is interpolated on its own, multiplied by the oversample factor and cast to
        /// int, which truncates toward zero. Example: Left 10 going to 30 with fraction 0.5 gives
        /// 20; with oversample 2 the result's left is 40.
        /// </summary>
        public Rectangle GetKeyframeRectangle(int frameIndex, int oversampleFactor)
        {
            // These zeros matter: FindKeyframeIndex leaves them unchanged for frames before the
            // first keyframe.
            int keyframeIndex = 0;
            int keyframeIndexNext = 0;
            float fracIndex = 0.0f;
            FindKeyframeIndex(frameIndex, ref keyframeIndex, ref keyframeIndexNext, ref fracIndex);
            CImageLayerKeyframe thisKf = m_keyframes[keyframeIndex];
            CImageLayerKeyframe nextKf = m_keyframes[keyframeIndexNext];

            float left = Convert.ToSingle(thisKf.Left) + Convert.ToSingle(nextKf.Left - thisKf.Left) * fracIndex;
            float top = Convert.ToSingle(thisKf.Top) + Convert.ToSingle(nextKf.Top - thisKf.Top) * fracIndex;
            float right = Convert.ToSingle(thisKf.Right) + Convert.ToSingle(nextKf.Right - thisKf.Right) * fracIndex;
            float bottom = Convert.ToSingle(thisKf.Bottom) + Convert.ToSingle(nextKf.Bottom - thisKf.Bottom) * fracIndex;

            float fLeft, fTop, fRight, fBottom;

            fLeft = left * oversampleFactor;
            fTop = top * oversampleFactor;
            fRight = right * oversampleFactor;
            fBottom = bottom * oversampleFactor;

            return Rectangle.FromLTRB((int)fLeft, (int)fTop, (int)fRight, (int)fBottom);        
        }
        /// <summary>
        /// Add a key frame to the animation. 
        /// usually the sourceKeyframe is the same type as this animation but whether this is so really depends on the derived class
        /// so should be handled in a diffrent way by the dervied class
        /// Null is returned if unsuccessful
        /// </summary>
        /// <param name="sourceKeyframe"></param>
        public virtual CImageLayerKeyframe AddKeyframe(CImageLayerKeyframe sourceKeyframe, int frameIndex)
        {
            return null;
        }
        /// <summary>
        /// Draws nothing in this class.
        /// </summary>
        public virtual void DrawLayer(Graphics g, Rectangle rect, int frameIndex, int oversampleFactor)
        {
        }



        /// <summary>
        /// Returns null for any element name other than the three layer tags, so callers must check
        /// the result.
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

        /// <summary>
        /// Same three tag names as the XML factory, but builds an empty layer; unknown names give
        /// null.
        /// </summary>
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
        /// The "visible" and "name" attributes are required, and a missing one throws a
        /// NullReferenceException. Every child node becomes a keyframe in document order;
        /// CreateKeyFrame returns null for an unrecognised child name, and that null is added to
        /// the list too.
        /// </summary>
        protected virtual void Load(XmlNode node)
        {
            m_visible = Convert.ToBoolean(node.Attributes["visible"].Value);
            m_name = node.Attributes["name"].Value;

            for (int n = 0; n < node.ChildNodes.Count; n++)
            {
                var keyframe = CImageLayerKeyframe.CreateKeyFrame(this, node.ChildNodes[n]);
                m_keyframes.Add(keyframe);
            }
        }

        /// <summary>
        /// The new element comes from parentElement's owner document, so parentElement must be a
        /// node inside a document rather than the document itself. The boolean is written as "True"
        /// or "False", which Convert.ToBoolean accepts in Load.
        /// </summary>
        public virtual XmlElement Save(XmlNode parentElement)
        {
            var element = parentElement.OwnerDocument.CreateElement(m_nodeName);
            parentElement.AppendChild(element);
            element.SetAttribute("visible", m_visible.ToString());
            element.SetAttribute("name", m_name);
            foreach (var keyframe in m_keyframes)
            {
                keyframe.Save(element);
            }
            return element;
        }

        /// <summary>
        /// Deltas are cast to int, truncating toward zero, so 2.9 moves by 2 and -2.9 by -2.
        /// </summary>
        public void TranslateKeyframes(float dX, float dY)
        {
            foreach (var kf in m_keyframes)
            {
                kf.TranslateCoordinates((int)dX, (int)dY);
            }
        }

        /// <summary>
        /// Each edge is scaled and rounded on its own with floor(x + 0.49), so an exact .5 rounds
        /// down. Example: Left 25 at scale 0.5 gives floor(12.99) = 12, and 25.1 gives 13. Width
        /// can therefore change by one pixel.
        /// </summary>
        public void ScaleKeyframes(float scaleX, float scaleY)
        {
            foreach (var kf in m_keyframes)
            {
                double scaledLeft = kf.Left;
                double scaledRight = kf.Right;
                double scaledTop = kf.Top;
                double scaledBottom = kf.Bottom;

                scaledLeft = Math.Floor(scaledLeft * (double)scaleX + 0.49);
                scaledRight = Math.Floor(scaledRight * (double)scaleX + 0.49);
                scaledTop = Math.Floor(scaledTop * (double)scaleY + 0.49);
                scaledBottom = Math.Floor(scaledBottom * (double)scaleY + 0.49);

                // Left is set before Right and Top before Bottom: with
                // CSkin.PreserveHeightWidthSetting on, the Left and Top setters move the opposite
                // edge, and the following Right and Bottom assignments overwrite that change with
                // the scaled value.
                kf.Left = (int)scaledLeft;
                kf.Right = (int)scaledRight;
                kf.Top = (int)scaledTop;
                kf.Bottom = (int)scaledBottom;
            }
        }

        public void ReplaceColor(CNamedColor oldColor, CNamedColor newColor)
        {
            foreach (var kf in m_keyframes)
            {
                kf.ReplaceColor(oldColor, newColor);
            }
        }
	}
}
