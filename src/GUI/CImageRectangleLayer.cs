/*
 * Draws a rounded rectangle layer for one frame of a rendered image. DrawLayer asks
 * FindKeyframeIndex for the keyframes on either side of the frame and a ratio between them. It
 * blends line width and corner radii linearly, scales them by the oversample factor, and takes the
 * fill and stroke brushes from the left keyframe only. AddKeyframe uses the same lookup to place a
 * new keyframe.
 */
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A layer that draws a rounded rectangle, filled and/or outlined with the brushes of its
    /// keyframes. Position, corner radii and line width are interpolated between keyframes; the
    /// brushes come from the left keyframe.
    /// </summary>
    public class CImageRectangleLayer : CImageLayer
    {
        public CImageRectangleLayer(CRenderedImage parent)
            : base(parent, "RectangleLayer", "Rectangle")
        {
        }

        public CImageRectangleLayer(CRenderedImage parent, XmlNode node)
            : base(parent, node)
        {
        }

        /// <summary>
        /// Inserts a new keyframe after the left keyframe found for frameIndex, as the bitmap layer does.
        /// </summary>
        public override CImageLayerKeyframe AddKeyframe(CImageLayerKeyframe sourceKeyframe, int frameIndex)
        {
            int leftIndex = 0;
            int rightIndex = 0;
            float ratio = 0.0f;
            if (m_keyframes.Count > 0)
            {
                FindKeyframeIndex(frameIndex, ref leftIndex, ref rightIndex, ref ratio);
            }
            // A source that is not a shape keyframe is passed as null.
            var newKeyframe = new CImageLayerRectangleKeyframe(this, "RectangleKeyframe", frameIndex, sourceKeyframe as CImageLayerShapeKeyframe);
            // Inserts right after the left keyframe, or appends once the left one is last. With an
            // empty list, leftIndex 0 is at least Count - 1 = -1, so the keyframe goes in at 0.
            // With three keyframes and leftIndex 0, it goes in at 1.
            m_keyframes.Insert(leftIndex >= m_keyframes.Count - 1 ? m_keyframes.Count : leftIndex + 1, newKeyframe);
            return newKeyframe;
        }

        public override void DrawLayer(Graphics g, Rectangle rect, int frameIndex, int oversampleFactor)
        {
            // With no keyframes there is nothing to draw, and the indexing below would fail.
            if (m_keyframes.Count == 0)
            {
                return;
            }
            int leftIndex = 0;
            int rightIndex = 0;
            float ratio = 0.0f;
            FindKeyframeIndex(frameIndex, ref leftIndex, ref rightIndex, ref ratio);
            var left = m_keyframes[leftIndex] as CImageLayerRectangleKeyframe;
            var right = m_keyframes[rightIndex] as CImageLayerRectangleKeyframe;

            Rectangle r = GetKeyframeRectangle(frameIndex, oversampleFactor);
            r.Offset(rect.Left, rect.Top);
            // The keyframe rectangle is moved into the target rectangle. An empty or inverted
            // result draws nothing.
            if (r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            // Brushes are built for each draw from the left keyframe's settings and disposed once
            // the shape is drawn.
            Brush fill = left.DrawFilled && left.FillBrush != null ? left.FillBrush.GetBrush(r, oversampleFactor) : null;
            Brush stroke = left.DrawStroked && left.StrokeBrush != null ? left.StrokeBrush.GetBrush(r, oversampleFactor) : null;
            CStyle.DrawShape(g, r, fill, stroke,
                Blend(left.LineWidth, right.LineWidth, ratio) * oversampleFactor,
                Blend(left.TopLeftRadius, right.TopLeftRadius, ratio) * oversampleFactor,
                Blend(left.TopRightRadius, right.TopRightRadius, ratio) * oversampleFactor,
                Blend(left.BottomRightRadius, right.BottomRightRadius, ratio) * oversampleFactor,
                Blend(left.BottomLeftRadius, right.BottomLeftRadius, ratio) * oversampleFactor);
            if (fill != null)
            {
                fill.Dispose();
            }
            if (stroke != null)
            {
                stroke.Dispose();
            }
        }

        /// <summary>
        /// Linear interpolation: a = 2, b = 6 and ratio 0.25 give 2 + 4 · 0.25 = 3.
        /// </summary>
        static float Blend(float a, float b, float ratio)
        {
            return a + (b - a) * ratio;
        }
    }
}
