/*
 * Draws a keyframed bitmap layer in which each keyframe holds an image and edge coordinates. A
 * frame that falls between two keyframes gets edges blended linearly between them. AddKeyframe
 * places each new keyframe in the list by the neighbour FindKeyframeIndex reports. DrawLayer asks
 * for the same pair of neighbours and stretches the left keyframe's image into the blended,
 * oversampled rectangle.
 */
using System;
using System.Xml;
using System.Drawing;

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
            CImageLayerKeyframe newKeyframe = null;
            int leftIndex = 0;
            int rightIndex = 0;
            float ratio = 0.0f;
            // With no keyframes the search is skipped and leftIndex stays 0, so the test below (0
            // >= Count - 1 = -1) sends the first keyframe to Add.
            if (m_keyframes.Count > 0)
            {
                FindKeyframeIndex(frameIndex, ref leftIndex, ref rightIndex, ref ratio);
            }
            // The image is copied only from a bitmap keyframe; any other source becomes null
            // through the as cast, and the new keyframe then starts without an image.
            newKeyframe = new CImageLayerBitmapKeyframe(this, frameIndex, sourceKeyframe as CImageLayerBitmapKeyframe);
            // The new keyframe goes right after the reported left index: with three keyframes and
            // leftIndex 1 it is inserted at position 2, while leftIndex 2, the last, appends it.
            if (leftIndex >= m_keyframes.Count - 1)
            {
                m_keyframes.Add(newKeyframe);
            }
            else
            {
                m_keyframes.Insert(leftIndex + 1, newKeyframe);
            }
            return newKeyframe;
        }

        public override void DrawLayer(Graphics g, Rectangle rect, int frameIndex, int oversampleFactor)
        {
            // Which Keyframes are we in between?
            int leftKeyframeIndex = 0;
            int rightKeyframeIndex = 0;
            float keyframeRatio = 0.0f;
            // Indexing m_keyframes with the returned indexes needs at least one keyframe in the
            // list.
            FindKeyframeIndex(frameIndex, ref leftKeyframeIndex, ref rightKeyframeIndex, ref keyframeRatio);

            CImageLayerBitmapKeyframe leftFrame = m_keyframes[leftKeyframeIndex] as CImageLayerBitmapKeyframe;
            CImageLayerBitmapKeyframe rightFrame = m_keyframes[rightKeyframeIndex] as CImageLayerBitmapKeyframe;

            // Only the left keyframe's image is drawn; images are not blended, so the picture
            // changes only when the left keyframe does.
            CImage image = leftFrame.Image;

            // Each edge moves linearly by the ratio and is then truncated to int: edges 10 and 30
            // with ratio 0.25 give 10 + 20 * 0.25 = 15.
            int left = (int)(Convert.ToSingle(leftFrame.Left) + (Convert.ToSingle(rightFrame.Left - leftFrame.Left) * keyframeRatio));
            int top = (int)(Convert.ToSingle(leftFrame.Top) + (Convert.ToSingle(rightFrame.Top - leftFrame.Top) * keyframeRatio));
            int right = (int)(Convert.ToSingle(leftFrame.Right) + (Convert.ToSingle(rightFrame.Right - leftFrame.Right) * keyframeRatio));
            int bottom = (int)(Convert.ToSingle(leftFrame.Bottom) + (Convert.ToSingle(rightFrame.Bottom - leftFrame.Bottom) * keyframeRatio));

            // Fit the rect in the image
            top *= oversampleFactor;
            // Scaling comes after truncation, so with an oversample factor of 2 the edge of 15
            // above lands at 30.
            left *= oversampleFactor;
            right *= oversampleFactor;
            bottom *= oversampleFactor;

            if (image != null && image.Image != null)
            {
                // The retina image is used only when oversampling and when it exists; the whole
                // source image, whatever its size, is stretched into the edges, offset by rect's
                // top-left corner.
                Image srcImage = oversampleFactor > 1 && image.RetinaImage != null ? image.RetinaImage : image.Image;

                Rectangle imageRect = Rectangle.FromLTRB(0, 0, srcImage.Width, srcImage.Height);
                Rectangle rectToDraw = Rectangle.FromLTRB(rect.Left + left, rect.Top + top, rect.Left + right, rect.Top + bottom);
                g.DrawImage(srcImage, rectToDraw, imageRect, GraphicsUnit.Pixel);
            }
        }
    }
}
