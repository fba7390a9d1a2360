using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Coordinate, shape, colour and template helpers shared by the views.
    /// </summary>
    public static class GUIHelpers
    {
        /// <summary>
        /// Control-point factor of a cubic Bezier that follows a quarter circle.
        /// </summary>
        const float Kappa = 0.5523f;
        const int ArcSteps = 8;

        #region Coordinates

        /// <summary>
        /// Maps value linearly from min..max onto from..to, rounded to the nearest pixel. Passing
        /// Bottom, Top as from, to makes larger values higher. Example: 0.25 in 0..1 onto 100..200
        /// gives 125.
        /// </summary>
        public static int transformCoordinate(double value, double min, double max, int from, int to)
        {
            return (int)Math.Round(from + (value - min) * (to - from) / (max - min));
        }

        /// <summary>
        /// Integer form of transformCoordinate; the division truncates. Example: 64 in 0..127 onto
        /// 0..100 gives 50.
        /// </summary>
        public static int transformCoordinateInt(int value, int min, int max, int from, int to)
        {
            return from + (value - min) * (to - from) / (max - min);
        }

        /// <summary>
        /// Unrounded form of transformCoordinate.
        /// </summary>
        public static float transformCoordinateFloat(float value, float min, float max, float from, float to)
        {
            return from + (value - min) * (to - from) / (max - min);
        }

        #endregion

        #region Shapes

        /// <summary>
        /// Fills rect with rounded corners; each radius is limited to half the shorter side.
        /// </summary>
        public static void FillRoundedRectangle(Graphics g, RectangleF rect, Brush brush,
            float topLeftRadius, float topRightRadius, float bottomLeftRadius, float bottomRightRadius)
        {
            using (GraphicsPath path = RoundedRectanglePath(rect, topLeftRadius, topRightRadius, bottomLeftRadius, bottomRightRadius))
                g.FillPath(brush, path);
        }

        /// <summary>
        /// Outlines rect with rounded corners. The line is moved in by half of lineWidth (the pen's
        /// width), so it lies inside rect, on the edge of what FillRoundedRectangle fills.
        /// </summary>
        public static void DrawRoundedRectangle(Graphics g, RectangleF rect, Pen pen,
            float topLeftRadius, float topRightRadius, float bottomLeftRadius, float bottomRightRadius, float lineWidth)
        {
            float half = lineWidth / 2;
            RectangleF inner = RectangleF.FromLTRB(rect.Left + half, rect.Top + half, rect.Right - half, rect.Bottom - half);
            using (GraphicsPath path = RoundedRectanglePath(inner, Math.Max(0, topLeftRadius - half), Math.Max(0, topRightRadius - half),
                Math.Max(0, bottomLeftRadius - half), Math.Max(0, bottomRightRadius - half)))
                g.DrawPath(pen, path);
        }

        /// <summary>
        /// Outline of rect with a tab on one side: the body starts tabHeight in from that side,
        /// except from tabPosition to tabPosition + tabWidth along it (left to right, or top to
        /// bottom), where the tab reaches the side. A tabWidth of 0 or less runs the tab to the end
        /// of the side. Every corner is rounded by cornerRadius.
        /// </summary>
        public static GraphicsPath TabbedRectanglePath(RectangleF rect, float cornerRadius, RectangleCorner side,
            int tabPosition, int tabWidth, int tabHeight)
        {
            float length = SideLength(rect, side);
            float depth = side == RectangleCorner.RectangleCornerLeft || side == RectangleCorner.RectangleCornerRight ? rect.Width : rect.Height;
            float end = TabEnd(length, tabPosition, tabWidth);
            List<PointF> points = new List<PointF>
            {
                SidePoint(rect, side, tabPosition, 0), SidePoint(rect, side, end, 0),
                SidePoint(rect, side, end, tabHeight), SidePoint(rect, side, length, tabHeight),
                SidePoint(rect, side, length, depth), SidePoint(rect, side, 0, depth),
                SidePoint(rect, side, 0, tabHeight), SidePoint(rect, side, tabPosition, tabHeight)
            };
            // Points that lie on a straight line through their neighbours (a tab at the end of the
            // side, a tab height of 0) are dropped, so only real corners are rounded.
            for (int i = 0; i < points.Count && points.Count > 3; )
            {
                PointF previous = points[(i + points.Count - 1) % points.Count], point = points[i], next = points[(i + 1) % points.Count];
                if (Math.Abs((point.X - previous.X) * (next.Y - point.Y) - (point.Y - previous.Y) * (next.X - point.X)) < 0.001f)
                    points.RemoveAt(i);
                else
                    i++;
            }
            float[] radii = new float[points.Count];
            for (int i = 0; i < radii.Length; i++)
                radii[i] = cornerRadius;
            return RoundedPolygonPath(points, radii);
        }

        /// <summary>
        /// The scrollbar area inside the tab of TabbedRectanglePath called with the same geometry:
        /// the tab inset by lineWidth, and along the side also by cornerRadius.
        /// </summary>
        public static RectangleF TabbedRectangleScrollbar(RectangleF rect, float cornerRadius, RectangleCorner side,
            int tabPosition, int tabWidth, int tabHeight, float lineWidth)
        {
            float end = TabEnd(SideLength(rect, side), tabPosition, tabWidth);
            PointF a = SidePoint(rect, side, tabPosition + lineWidth + cornerRadius, lineWidth);
            PointF b = SidePoint(rect, side, end - lineWidth - cornerRadius, tabHeight - lineWidth);
            return RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }

        /// <summary>
        /// Draws a scrollbar in rect: a track in the style's back colour, corner radii and frame, and
        /// a thumb in its fore colour whose length along the longer side is visibleWidth / totalWidth
        /// of the track. The thumb sits at the start, as the editor shows the content unscrolled.
        /// </summary>
        public static void DrawScrollbar(Graphics g, RectangleF rect, CStyle style, int visibleWidth, int totalWidth)
        {
            float lineWidth = style.LineWidth;
            using (Brush backBrush = new SolidBrush(style.BackColor))
                FillRoundedRectangle(g, rect, backBrush, style.TopLeftCornerRadius, style.TopRightCornerRadius,
                    style.BottomLeftCornerRadius, style.BottomRightCornerRadius);
            RectangleF thumb = RectangleF.FromLTRB(rect.Left + lineWidth, rect.Top + lineWidth, rect.Right - lineWidth, rect.Bottom - lineWidth);
            float fraction = totalWidth > 0 ? Math.Min(1.0f, (float)visibleWidth / totalWidth) : 1.0f;
            if (thumb.Width >= thumb.Height)
                thumb.Width *= fraction;
            else
                thumb.Height *= fraction;
            using (Brush foreBrush = new SolidBrush(style.ForeColor))
                FillRoundedRectangle(g, thumb, foreBrush, Math.Max(0, style.TopLeftCornerRadius - lineWidth), Math.Max(0, style.TopRightCornerRadius - lineWidth),
                    Math.Max(0, style.BottomLeftCornerRadius - lineWidth), Math.Max(0, style.BottomRightCornerRadius - lineWidth));
            if (lineWidth > 0)
            {
                using (Pen framePen = new Pen(style.FrameColor, lineWidth))
                    DrawRoundedRectangle(g, rect, framePen, style.TopLeftCornerRadius, style.TopRightCornerRadius,
                        style.BottomLeftCornerRadius, style.BottomRightCornerRadius, lineWidth);
            }
        }

        /// <summary>
        /// Draws a symbol text ('&amp;' and a shape) in rect: "&lt;" and "&gt;" are chevrons drawn
        /// with the pen, "&lt;|" and "|&gt;" triangles filled with the brush and outlined with the
        /// pen, each pointing to the side of its angle bracket. A null pen or brush leaves that part
        /// out; other symbols draw nothing.
        /// </summary>
        public static void DrawSymbol(Graphics g, Rectangle rect, Pen pen, Brush brush, string symbol)
        {
            string shape = symbol.TrimStart('&');
            bool chevron = shape == "<" || shape == ">";
            // A chevron takes the middle half of the width, a triangle all of it.
            float inset = chevron ? rect.Width / 4.0f : 0;
            float tip = shape.StartsWith("<") ? rect.Left + inset : rect.Right - inset;
            float back = shape.StartsWith("<") ? rect.Right - inset : rect.Left + inset;
            PointF[] points = { new PointF(back, rect.Top), new PointF(tip, rect.Top + rect.Height / 2.0f), new PointF(back, rect.Bottom) };
            if (chevron)
            {
                if (pen != null)
                    g.DrawLines(pen, points);
            }
            else if (shape == "<|" || shape == "|>")
            {
                if (brush != null)
                    g.FillPolygon(brush, points);
                if (pen != null)
                    g.DrawPolygon(pen, points);
            }
        }

        /// <summary>
        /// Draws a two-state button: when highlighted the on text in the on style and the second
        /// frame of image, otherwise the off text in the off style and the first frame. With an
        /// image the style only adds the text; without one it also draws its background. A null
        /// style draws no text.
        /// </summary>
        public static void DrawButton(Graphics g, Rectangle rect, string offText, string onText,
            CStyle offStyle, CStyle onStyle, CImage image, bool highlight)
        {
            CStyle style = highlight ? onStyle : offStyle;
            string text = highlight ? onText : offText;
            if (image != null)
            {
                int frameHeight = image.SingleImageHeight;
                int frame = highlight && image.NumberOfImages > 1 ? 1 : 0;
                g.DrawImage(image.Image, rect, new Rectangle(0, frame * frameHeight, image.Image.Width, frameHeight), GraphicsUnit.Pixel);
                CStyle.DrawStringUsingStyle(g, rect, text, style, 1, true);
            }
            else
            {
                CStyle.DrawStringUsingStyle(g, rect, text, style);
            }
        }

        /// <summary>
        /// Plots values, one per column spread evenly over rect less the insets on each side, from
        /// minValue at the bottom to maxValue at the top. It fills rect with backBrush and the area
        /// between baseValue and the curve with fillBrush, draws a bar from baseValue to each value
        /// with barPen and then joins the values with linePen. Null brushes and pens are left out.
        /// </summary>
        public static void DrawGraph(float[] values, float minValue, float maxValue, float baseValue, Rectangle rect,
            int horizontalInset, int verticalInset, Graphics g, Brush backBrush, Brush fillBrush, Pen linePen, Pen barPen)
        {
            if (backBrush != null)
                g.FillRectangle(backBrush, rect);
            RectangleF plot = RectangleF.FromLTRB(rect.Left + horizontalInset, rect.Top + verticalInset, rect.Right - horizontalInset, rect.Bottom - verticalInset);
            float columnWidth = plot.Width / values.Length;
            float baseY = transformCoordinateFloat(baseValue, minValue, maxValue, plot.Bottom, plot.Top);
            PointF[] points = new PointF[values.Length];
            for (int i = 0; i < values.Length; i++)
                points[i] = new PointF(plot.Left + (i + 0.5f) * columnWidth, transformCoordinateFloat(values[i], minValue, maxValue, plot.Bottom, plot.Top));
            if (fillBrush != null && points.Length > 1)
            {
                List<PointF> area = new List<PointF>(points);
                area.Add(new PointF(points[points.Length - 1].X, baseY));
                area.Add(new PointF(points[0].X, baseY));
                g.FillPolygon(fillBrush, area.ToArray());
            }
            if (barPen != null)
            {
                foreach (PointF point in points)
                    g.DrawLine(barPen, point.X, baseY, point.X, point.Y);
            }
            if (linePen != null && points.Length > 1)
                g.DrawLines(linePen, points);
        }

        /// <summary>
        /// A path around rect with rounded corners; each radius is limited to half the shorter side.
        /// </summary>
        static GraphicsPath RoundedRectanglePath(RectangleF rect, float topLeftRadius, float topRightRadius, float bottomLeftRadius, float bottomRightRadius)
        {
            List<PointF> corners = new List<PointF>
            {
                new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top),
                new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom)
            };
            return RoundedPolygonPath(corners, new float[] { topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius });
        }

        /// <summary>
        /// A closed path through points whose corners are rounded by the radius of the same index,
        /// limited to half of each adjacent edge. For right angles the curve is a quarter circle.
        /// </summary>
        static GraphicsPath RoundedPolygonPath(List<PointF> points, float[] radii)
        {
            List<PointF> outline = new List<PointF>();
            int count = points.Count;
            for (int i = 0; i < count; i++)
            {
                PointF point = points[i], previous = points[(i + count - 1) % count], next = points[(i + 1) % count];
                float toPrevious = Distance(point, previous), toNext = Distance(point, next);
                float radius = Math.Min(radii[i], Math.Min(toPrevious, toNext) / 2);
                if (radius <= 0)
                {
                    outline.Add(point);
                    continue;
                }
                // A cubic Bezier from a to b (radius away from the corner along both edges), its
                // control points pulled towards the corner.
                PointF a = Between(point, previous, radius / toPrevious), b = Between(point, next, radius / toNext);
                PointF controlA = Between(a, point, Kappa), controlB = Between(b, point, Kappa);
                for (int step = 0; step <= ArcSteps; step++)
                {
                    float t = (float)step / ArcSteps, u = 1 - t;
                    float wa = u * u * u, wca = 3 * u * u * t, wcb = 3 * u * t * t, wb = t * t * t;
                    outline.Add(new PointF(wa * a.X + wca * controlA.X + wcb * controlB.X + wb * b.X,
                        wa * a.Y + wca * controlA.Y + wcb * controlB.Y + wb * b.Y));
                }
            }
            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(outline.ToArray());
            return path;
        }

        static float Distance(PointF a, PointF b)
        {
            return (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        /// <summary>
        /// The point the fraction t of the way from a to b.
        /// </summary>
        static PointF Between(PointF a, PointF b, float t)
        {
            return new PointF(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
        }

        static float SideLength(RectangleF rect, RectangleCorner side)
        {
            return side == RectangleCorner.RectangleCornerLeft || side == RectangleCorner.RectangleCornerRight ? rect.Height : rect.Width;
        }

        static float TabEnd(float sideLength, int tabPosition, int tabWidth)
        {
            return tabWidth > 0 ? Math.Min(sideLength, tabPosition + tabWidth) : sideLength;
        }

        /// <summary>
        /// The point along the side (from its left or top end) and inward from it.
        /// </summary>
        static PointF SidePoint(RectangleF rect, RectangleCorner side, float along, float inward)
        {
            switch (side)
            {
                case RectangleCorner.RectangleCornerLeft:
                    return new PointF(rect.Left + inward, rect.Top + along);
                case RectangleCorner.RectangleCornerRight:
                    return new PointF(rect.Right - inward, rect.Top + along);
                case RectangleCorner.RectangleCornerBottom:
                    return new PointF(rect.Left + along, rect.Bottom - inward);
                default:
                    return new PointF(rect.Left + along, rect.Top + inward);
            }
        }

        #endregion

        #region Views and templates

        /// <summary>
        /// Widens and heightens view about its centre until text in the style's font fits inside
        /// its margin, the style's frame lines and its left and right corner radii. It never
        /// shrinks the view.
        /// </summary>
        public static void AdjustViewSize(Graphics g, CView view, string text, CStyle style)
        {
            SizeF size = CStyle.MeasureString(g, text, style);
            int width = (int)Math.Ceiling(size.Width) + 2 * (style.LineWidth + view.Margin)
                + Math.Max(style.TopLeftCornerRadius, style.BottomLeftCornerRadius) + Math.Max(style.TopRightCornerRadius, style.BottomRightCornerRadius);
            int height = (int)Math.Ceiling(size.Height) + 2 * (style.LineWidth + view.Margin);
            int growX = Math.Max(0, width - view.Width);
            int growY = Math.Max(0, height - view.Height);
            if (growX > 0 || growY > 0)
            {
                int left = view.Left - growX / 2;
                int top = view.Top - growY / 2;
                view.UpdatePosition(new Rectangle(left, top, view.Width + growX, view.Height + growY));
            }
        }

        /// <summary>
        /// The template for viewType. Maximized falls back to the default template when none is
        /// set, as in the other module containers; the other types have no fallback. Null when
        /// there is no template.
        /// </summary>
        public static CTemplate GetTemplate(ContainerViewOptionsEnum viewType, CTemplate minimizedTemplate,
            CTemplate narrowTemplate, CTemplate defaultTemplate, CTemplate maximizedTemplate)
        {
            switch (viewType)
            {
                case ContainerViewOptionsEnum.ContainerViewMinimized:
                    return minimizedTemplate;
                case ContainerViewOptionsEnum.ContainerViewNarrow:
                    return narrowTemplate;
                case ContainerViewOptionsEnum.ContainerViewMaximized:
                    return maximizedTemplate != null ? maximizedTemplate : defaultTemplate;
                default:
                    return defaultTemplate;
            }
        }

        #endregion

        #region Colours and values

        /// <summary>
        /// Multiplies the colour's alpha by alpha and its red, green and blue by intensity (1 keeps
        /// them), limited to 0..255. Example: alpha 0.5 on an opaque colour gives alpha 128.
        /// </summary>
        public static Color MakeColor(Color color, float alpha, float intensity)
        {
            return Color.FromArgb(ToByte(color.A * alpha), ToByte(color.R * intensity), ToByte(color.G * intensity), ToByte(color.B * intensity));
        }

        static int ToByte(float value)
        {
            return (int)Math.Max(0, Math.Min(255, Math.Round(value)));
        }

        /// <summary>
        /// The value of largest magnitude, with its sign, among values[start] to values[end - 1];
        /// indices past the end of the array are left out, and an empty range gives 0.
        /// </summary>
        public static float FindMax(float[] values, int start, int end)
        {
            float peak = 0;
            for (int i = start; i < end && i < values.Length; i++)
            {
                if (Math.Abs(values[i]) > Math.Abs(peak))
                    peak = values[i];
            }
            return peak;
        }

        /// <summary>
        /// Reads "#AARRGGBB", or "#RRGGBB" as an opaque colour.
        /// </summary>
        public static Color GetColorFromString(string text)
        {
            string hex = text.TrimStart('#');
            uint argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (hex.Length <= 6)
                argb |= 0xFF000000;
            return Color.FromArgb(unchecked((int)argb));
        }

        /// <summary>
        /// Writes the colour as "#AARRGGBB" in upper-case hex.
        /// </summary>
        public static string GetStringFromColor(Color color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        #endregion
    }
}
