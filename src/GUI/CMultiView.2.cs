using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace GUIEditor.GUI
{
	/// <summary>
	/// A class that allows for multiple views in the same space - only one is visible at any given time - a single child view is used to display other views.
	/// </summary>
	public class CMultiView : CViewContainer
	{
        protected int m_index = 0;

        #region Properties

        [CategoryAttribute("Position")]
        public override int Bottom{
			get{ return m_bottom; }
			// Every child is kept at top 0 and stretched to the full container height, so
			// switching Index needs no re-layout. The four size setters repeat this.
			set{
				m_bottom = value;
				foreach (CView view in m_views){
					view.Top = 0;
					view.Height = this.Height;
				}
			}
		}

        [CategoryAttribute("Position")]
        public override int Right
        {
			get{ return m_right; }
			set{
				m_right = value;
				foreach (CView view in m_views){
					view.Left = 0;
					view.Width = this.Width;
				}
			}
		}

        [CategoryAttribute("Position")]
        public override int Width
        {
			get{ return (m_right - m_left); }
			set{
				m_right = m_left + value;
				foreach (CView view in m_views){
					view.Left = 0;
					view.Width = this.Width;
				}
			}
		}

        [CategoryAttribute("Position")]
        public override int Height
        {
			get{ return (m_bottom - m_top); }
			set{
				m_bottom = m_top + value;
				foreach (CView view in m_views){
					view.Top = 0;
					view.Height = this.Height;
				}
			}
		}

        /// <summary>
        ///  Gets and sets the index -  represents which child view is being displayed
        /// </summary>
        [CategoryAttribute("CMultiView")]
        public int Index{
			get { return m_index; }
			// Not range-checked. An index at or past Views.Count falls back to the empty fill and
			// the base hit test, while a negative one throws on drawing.
			set { m_index = value; }
		}

		#endregion Properties

		#region Construction

		public CMultiView(CSkin skin, CView parent)
			: base(skin, "CMultiView", parent)
		{
		}


		public CMultiView()
		{
			m_nodeName = "CMultiView";
		}

		public CMultiView(CSkin skin, XmlNode node, CView parent)
			: base(skin, node, parent)
		{
			if (node.Attributes["index"] != null)
			{
				m_index = Convert.ToInt32(node.Attributes["index"].Value);
			}
		}

		#endregion Construction


		public override bool isMultiviewContainer()
		{
			return true;
		}

		#region Drawing

		/// <summary>
		/// Draw background image/transition if any.
		/// </summary>		
		public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
		{
			// Only the child at m_index is drawn. If there are no children or the index is past
			// the end, the whole area is filled with the back colour instead.
			if (Views.Count > 0 && m_index < Views.Count)
			{
				Views[m_index].DrawBackground(parentLeft + m_left, parentTop + m_top, hDC, hCompatibleDC);
			}
			else
			{
				int left = parentLeft + m_left;
				int right = parentLeft + m_right;
				int top = parentTop + m_top;
				int bottom = parentTop + m_bottom;

				// Coordinates are absolute: the parent offset is added to this view's own edges.
				RECT rect = new RECT(left, top, right, bottom);

				COLORREF fillColor = new COLORREF(m_backColor.Color);

				uint oldBkColor = CWin32Helpers.SetBkColor(hDC, fillColor.ColorDWORD);
				// An empty ETO_OPAQUE text call fills the rectangle with the background colour
				// that was just set. The old colour is then restored so the DC is left as it was
				// found.
				CWin32Helpers.ExtTextOut(hDC, 0, 0, CWin32Helpers.ETO_OPAQUE, ref rect, "", 0, null);

				CWin32Helpers.SetBkColor(hDC, oldBkColor);
			}
		}

		/// <summary>
		/// Draws view using GDI.
		/// </summary>		
		public override void Draw(int parentLeft, int parentTop, Graphics g)
		{
			if (Views.Count > 0 && m_index < Views.Count)
			{
				// The child gets this view's origin as its parent offset, because children sit at
				// 0,0 inside the container.
				Views[m_index].Draw(parentLeft + m_left, parentTop + m_top, g);
			}
            // The border is drawn after the child so that the child does not paint over it.
            DrawBorderAroundControl(parentLeft, parentTop, g);
		}

        /// <summary>
        /// Returns lowest child at X,Y position, even checks disabled children (used to check if children button is Disabled).
        /// </summary>
        /// <param name="mouseX">X-coordinate to test.</param>
        /// <param name="mouseY">Y-coordinate to test.</param>
        /// <returns>View that if closest to user depending on z index.</returns>
        public override CView HitTest(int mouseX, int mouseY)
        {
            // The test point is moved into the child's local space. Hidden children can never be
            // hit; only the displayed child can.
            if (Views.Count > 0 && m_index < Views.Count)
            {
                return Views[m_index].HitTest(mouseX - m_left, mouseY - m_top);
			}
            else
            {
                return base.HitTest(mouseX, mouseY);
            }
        }        

        #endregion Drawing
	}
}
