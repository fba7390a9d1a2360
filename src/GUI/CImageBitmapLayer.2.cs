/*
 * Draws one image per keyframe into a rectangle that moves and resizes over time. AddKeyframe and
 * DrawLayer both ask the base class's FindKeyframeIndex for the keyframes before and after a
 * frame, plus a fraction between them. AddKeyframe uses the earlier index as the place to insert a
 * new keyframe, just after it. DrawLayer blends the two keyframes' edges by the fraction and
 * stretches the earlier keyframe's image into the result.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GUIEditor.GUI
{
    public class CImageBitmapLayer : CImageLayer
    {
        public CImageBitmapLayer(CRenderedImage parent)
            : base(parent, "BitmapLayer", "Bitmap")
        {
            m_name = "Bitmap";
        }


        public CImageBitmapLayer(CRenderedImage parent, XmlNode node)
            : base(parent, node)
        {
        }


        public override CImageLayerKeyframe AddKeyframe(CImageLayerKeyframe sourceKeyframe, int frameIndex)
        {
            CImageLayerKeyframe keyframe = null;

            int lastKeyframeIndex = 0;
            int nextKeyframeIndex = 0;
            float frameFraction = 0f;

            // With no keyframes the lookup is skipped and lastKeyframeIndex stays 0. Since 0 >=
            // Count - 1 (which is -1), the first keyframe is appended.
            if(m_keyframes.Count > 0)
                this.FindKeyframeIndex(frameIndex, ref lastKeyframeIndex, ref nextKeyframeIndex, ref frameFraction);

            // The `as` cast yields null when sourceKeyframe is null or not a bitmap keyframe, and
            // the new keyframe then starts without an image.
            keyframe = new CImageLayerBitmapKeyframe(this, frameIndex, sourceKeyframe as CImageLayerBitmapKeyframe);

            // Example: with 3 keyframes and lastKeyframeIndex 1 the new keyframe is inserted at
            // index 2; with lastKeyframeIndex 2 it is appended at the end.
            if (lastKeyframeIndex >= m_keyframes.Count - 1)
                m_keyframes.Add(keyframe);
            else
                m_keyframes.Insert(lastKeyframeIndex + 1, keyframe);

            return keyframe;
        }


        public override void DrawLayer(Graphics g, Rectangle rect, int frameIndex, int oversampleFactor)
        {
            int lastKeyframeIndex = 0;
            int nextKeyframeIndex = 0;
            float frameFraction = 0f;
            // At least one keyframe must exist, because both returned indices are used directly
            // into m_keyframes.
            this.FindKeyframeIndex(frameIndex, ref lastKeyframeIndex, ref nextKeyframeIndex, ref frameFraction);

            CImageLayerBitmapKeyframe lastKeyframe = m_keyframes[lastKeyframeIndex] as CImageLayerBitmapKeyframe;
            CImageLayerBitmapKeyframe nextKeyframe = m_keyframes[nextKeyframeIndex] as CImageLayerBitmapKeyframe;

            // Only the earlier keyframe's image is drawn; the image itself is not blended between
            // keyframes.
            CImage bitmap = lastKeyframe.Image;

            // Linear blend, truncated to int. Example: last Left 10, next Left 30, fraction 0.25
            // gives 10 + 20 * 0.25 = 15.
            int outputLeft = (int)(Convert.ToSingle(lastKeyframe.Left) + Convert.ToSingle(nextKeyframe.Left - lastKeyframe.Left) * frameFraction);
            int outputTop = (int)(Convert.ToSingle(lastKeyframe.Top) + Convert.ToSingle(nextKeyframe.Top - lastKeyframe.Top) * frameFraction);
            int outputRight = (int)(Convert.ToSingle(lastKeyframe.Right) + Convert.ToSingle(nextKeyframe.Right - lastKeyframe.Right) * frameFraction);
            int outputBottom = (int)(Convert.ToSingle(lastKeyframe.Bottom) + Convert.ToSingle(nextKeyframe.Bottom - lastKeyframe.Bottom) * frameFraction);

			// Scaling comes after the blend, so 15 with oversampleFactor 2 becomes 30. rect's own
			// Left and Top are added later without scaling.
			outputTop *= oversampleFactor;
			outputLeft *= oversampleFactor;
			outputRight *= oversampleFactor;
			outputBottom *= oversampleFactor;


            if (bitmap != null && bitmap.Image != null)
            {
				// The RetinaImage is used only when oversampling above 1 and when one exists;
				// otherwise the normal image is used.
				Image image = oversampleFactor > 1 && bitmap.RetinaImage != null ? bitmap.RetinaImage : bitmap.Image;
                Rectangle sourceRect = Rectangle.FromLTRB(0, 0, image.Width, image.Height);
				Rectangle destRect = Rectangle.FromLTRB(rect.Left + outputLeft, rect.Top + outputTop, rect.Left + outputRight, rect.Top + outputBottom);
				// The whole source image is stretched to fill destRect, whatever its aspect ratio.
				g.DrawImage(image, destRect, sourceRect, GraphicsUnit.Pixel);
            }
        }
    }
}
