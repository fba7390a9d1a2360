using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A layer that draws the text of its keyframes, vertically centred in the keyframe rectangle.
    /// The position is interpolated between keyframes; text, font and brushes come from the left
    /// keyframe. A shadow is drawn one pixel (times the oversample factor) to the lower right.
    /// </summary>
    public class CImageTextLayer : CImageLayer
    {
        public CImageTextLayer(CRenderedImage parent)
            : base(parent, "TextLayer", "Text")
        {
        }

        public CImageTextLayer(CRenderedImage parent, XmlNode node)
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
            var newKeyframe = new CImageLayerTextKeyframe(this, frameIndex, sourceKeyframe as CImageLayerTextKeyframe);
            m_keyframes.Insert(leftIndex >= m_keyframes.Count - 1 ? m_keyframes.Count : leftIndex + 1, newKeyframe);
            return newKeyframe;
        }

        public override void DrawLayer(Graphics g, Rectangle rect, int frameIndex, int oversampleFactor)
        {
            if (m_keyframes.Count == 0)
            {
                return;
            }
            int leftIndex = 0;
            int rightIndex = 0;
            float ratio = 0.0f;
            FindKeyframeIndex(frameIndex, ref leftIndex, ref rightIndex, ref ratio);
            var keyframe = m_keyframes[leftIndex] as CImageLayerTextKeyframe;
            Rectangle r = GetKeyframeRectangle(frameIndex, oversampleFactor);
            r.Offset(rect.Left, rect.Top);
            if (keyframe.TextBrush == null || string.IsNullOrEmpty(keyframe.Text) || r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            CNamedFont namedFont = keyframe.Font;
            if (namedFont == null)
                namedFont = new CNamedFont();
            using (Font font = namedFont.GetFont(oversampleFactor))
            using (Brush brush = keyframe.TextBrush.GetBrush(r, oversampleFactor))
            using (Brush shadowBrush = keyframe.ShadowBrush != null ? keyframe.ShadowBrush.GetBrush(r, oversampleFactor) : null)
            {
                if (brush != null)
                {
                    CStyle.DrawText(g, r, keyframe.Text, font, brush, shadowBrush, oversampleFactor,
                        keyframe.TextAlignment, eVerticalTextAlignment.kCenterTextVertical, keyframe.SymbolLineWidth * oversampleFactor);
                }
            }
        }
    }
}
