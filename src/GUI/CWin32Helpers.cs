using System;
using System.Runtime.InteropServices;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A Win32 rectangle, as ExtTextOut takes it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    /// <summary>
    /// GDI calls of the DrawBackground(..., hDC, hCompatibleDC) overrides, which draw into a
    /// Windows device context. The editor's preview draws through Draw(..., Graphics, scaleFactor)
    /// and never calls these.
    /// </summary>
    public static class CWin32Helpers
    {
        /// <summary>
        /// ExtTextOut option: fill the rectangle with the current background colour.
        /// </summary>
        public const uint ETO_OPAQUE = 0x0002;

        public enum TernaryRasterOperations : uint
        {
            SRCCOPY = 0x00CC0020
        }

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight,
            IntPtr hdcSrc, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

        [DllImport("msimg32.dll")]
        public static extern bool AlphaBlend(IntPtr hdcDest, int nXOriginDest, int nYOriginDest, int nWidthDest, int nHeightDest,
            IntPtr hdcSrc, int nXOriginSrc, int nYOriginSrc, int nWidthSrc, int nHeightSrc, BLENDFUNCTION blendFunction);

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        public static extern bool ExtTextOut(IntPtr hdc, int X, int Y, uint fuOptions, [In] ref RECT lprc,
            string lpString, int cbCount, int[] lpDx);
    }
}
