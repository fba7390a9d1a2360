/*
 * Holds several child views but shows only one at a time, chosen by Index. Drawing and hit testing
 * go only to that child. Its position setters pin every child at the container's origin and size
 * it to the container. The Margin setter grows the outer bounds and places the children inside the
 * margin. Loading from XML reads the index and the swipe flag and derives a variable name from the
 * id. Code generation emits Objective-C that allocates a UIMultiview and attaches each child
 * container, numbering variables through a counter passed by reference.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using GUIEditor.GUI;


namespace GUIEditor.GUI
{
	public class CMultiView : CViewContainer 
	{

		/// <summary>
		/// Index of the visible child. Drawing and hit testing compare it with Views.Count before
		/// using it.
		/// </summary>
		protected int m_index;

		[System.ComponentModel.Category("Common")]
		public override int Margin
		{
			get
			{
				return m_margin;
			}
			set
			{
				// Negative margins are clamped to zero.
				if (value < 0)
				{
					value = 0;
				}

				if (value != m_margin)
				{

					// The bounds move outward by the change on every side. Going from margin 2 to
					// 5 gives diff 3, so left drops by 3, right rises by 3, and the width grows by
					// 6.
					int diff = value - m_margin;

					m_margin = value;

					m_left -= diff;
					m_right += diff;
					m_top -= diff;
					m_bottom += diff;

					foreach (CView view in m_views)
					{
						// Container-local rectangle inset by the new margin, built from the bounds
						// already updated above.
						Rectangle parentRectangle = Rectangle.FromLTRB(m_margin, m_margin, 
							Width - m_margin, Height - m_margin);
						view.UpdatePosition(parentRectangle);
						// Each child receives the same margin value.
						view.Margin = value;
					}
				}
			}
		}

		[System.ComponentModel.Category("Position")]
		public override int Bottom
		{
			get { return m_bottom; }
			set
			{
				// Only the bound is stored here. Each child is then reset to top 0 and the
				// container's full height.
				m_bottom = value;
				foreach (CView view in m_views)
				{
					view.Top = 0;
					view.Height = Height;
				}
			}
		}

		[System.ComponentModel.Category("Position")]
		public override int Right
		{
			get { return m_right; }
			set
			{
				// As with Bottom, each child is reset to left 0 and the full width.
				m_right = value;
				foreach (CView view in m_views)
				{
					view.Left = 0;
					view.Width = Width;
				}
			}
		}

		[System.ComponentModel.Category("Position")]
		public override int Width
		{
			get { return m_right - m_left; }
			set
			{
				// Keeps the left edge fixed and moves the right edge.
				m_right = m_left + value;
				foreach (CView view in m_views)
				{
					view.Left = 0;
					view.Width = Width;
				}
			}
		}

		[System.ComponentModel.Category("Position")]
		public override int Height
		{
			get { return m_bottom - m_top; }
			set
			{
				m_bottom = m_top + value;
				foreach (CView view in m_views)
				{
					view.Top = 0;
					view.Height = Height;
				}
			}
		}

		[System.ComponentModel.Category("CMultiView")]
		public int Index
		{
			get { return m_index; }
			set { m_index = value; }
		}

        /// <summary>
        /// Emitted into the generated init call as lowercase true or false.
        /// </summary>
        protected bool m_allowSwipe;
        [System.ComponentModel.Category("CMultiView")]
        public bool AllowSwipe
		{
            get
            {
                return m_allowSwipe;
            }
            set
            {
                m_allowSwipe = value;
            }
		}

		public CMultiView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CMultiView", parent)
		{
			m_objectiveCClassType = "UIMultiview";
		}

		public CMultiView()
		{
			m_nodeName = "CMultiView";
			m_objectiveCClassType = "UIMultiview";
		}

		public CMultiView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			m_objectiveCClassType = "UIMultiview";

			if (node.Attributes["index"] != null)
			{
				m_index = System.Convert.ToInt32(node.Attributes["index"].Value);
			}
            if (node.Attributes["allowSwipe"] != null)
            {
                m_allowSwipe = bool.Parse(node.Attributes["allowSwipe"].Value);
            }

            // Derives a variable name when an id is present but no name is set, e.g. id "a1" gives
            // "_multiView" + "A1".
            if (m_id != "" && m_variableName == "")
            {
                m_variableName = "_multiView" + m_id.ToUpper();
            }
		}


		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement element = base.Save(parentElement);
            element.SetAttribute("allowSwipe", m_allowSwipe.ToString());
			return element;
		}


		public override void AddView(CView view)
		{
			view.Parent = this;
			// While XML is loading, children are added without resizing, so they keep the sizes
			// read from the file.
			if (!m_bLoadingXML)
			{
				// A first child that has a background image sizes the container to that image.
				// Every other child is resized to the container instead.
				if (view.BackgroundImage != null &&
					view.BackgroundImage.Image != null &&
					m_views.Count == 0)
				{
					int height = view.BackgroundImage.Image.Height;
					int width = view.BackgroundImage.Image.Width;
					m_right = m_left + width;
					m_bottom = m_top + height;
				}
				else
				{
					view.Height = this.Height;
					view.Width = this.Width;
				}
			}

			m_views.Add(view);
		}

		protected override string GetObjectiveCInitParameters()
		{
			// "nil" is passed when there is no variable name.
			string viewName = (m_variableName != "") ? GetObjectiveCString(m_variableName) : "nil";
			string id = GetObjectiveCString(m_id);

            // Yields text like "CGRectMake(10,20,300,200) Id:... Editor:_controller ViewName:...
            // AllowSwipe:false". ToLower turns "True" into "true".
            return "CGRectMake(" + Left.ToString() + "," + Top.ToString() + "," + Width.ToString() + "," + Height.ToString() + ") Id:" + id + " Editor:_controller ViewName:" + viewName + " AllowSwipe:" + m_allowSwipe.ToString().ToLower();
		}

		protected override string GetContainerObjectiveCName(int variableIndex, CViewContainer container)
		{
			string containerName;
			// Index 0 is the root. Other indexes give container_N, or container_GROUP_N with the
			// group id in upper case when the container has a parameter group.
			if (variableIndex == 0)
			{
				// Root
				containerName = "rootView";
			}
			else
			{
				if (container.ParameterGroup == null)
				{
					containerName = "container_" + variableIndex.ToString();
				}
				else
				{
					containerName = "container_" + container.ParameterGroupId.ToUpper() + "_" + variableIndex.ToString();
				}
			}
			return containerName;
		}

		public override string GetObjectiveCGenerationCode(ref int variableIndex)
		{
			string variableName = GetContainerObjectiveCName(variableIndex, this);

			string typeName = "UIMultiview*";

			string code = "\t" + typeName + " " + variableName + " = [[UIMultiview alloc] initWithFrame:"
				+ GetObjectiveCInitParameters() + "];\n\n";
			m_generatedName = variableName;

			// The counter advances before the children run, so the first child container gets the
			// next index, and its own generation call advances the counter further for its
			// descendants.
			variableIndex++;
			foreach (CView view in m_views)
			{
				// Only children that are containers are generated and attached. Plain views are
				// skipped here.
				CViewContainer container = view as CViewContainer;
				if (container != null)
				{
					// Named from the counter before the child's call advances it, which is the
					// index the child is handed.
					string childViewName = GetContainerObjectiveCName(variableIndex, container);

					code += container.GetObjectiveCGenerationCode(ref variableIndex);
					
					code += "\t[" + variableName + " addChildView: " + childViewName + "];\n\n";

				}
			}
			return code.ToString();
		}

		#region Generate CKit Code
		public override bool isMultiviewContainer()
		{
			return true;

		}

		public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
		{
			// Only render the current view
			if (Views.Count > 0 && m_index < Views.Count)
			{
				Views[m_index].DrawBackground(parentLeft + m_left, parentTop + m_top, hDC, hCompatibleDC);
			}
			else
			{
				// With no valid current child, ExtTextOut with ETO_OPAQUE and empty text fills the
				// container area with the device context's background colour.
				int left = parentLeft + m_left;
				int right = parentLeft + m_right;
				int top = parentTop + m_top;
				int bottom = parentTop + m_bottom;

				RECT backgroundRectangle = new RECT(left, top, right, bottom);
				CWin32Helpers.ExtTextOut(hDC, 0, 0, CWin32Helpers.ETO_OPAQUE, ref backgroundRectangle, "", 0, null);
			}

		}

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            if(Views.Count > 0 && m_index < Views.Count)
            {
                // The child is drawn relative to the container's absolute position.
                Views[m_index].Draw(parentLeft + m_left, parentTop + m_top, g, scaleFactor);
            }
			DrawBorderAroundControl(parentLeft, parentTop, g);
		}

		public override CView HitTest(int mouseX, int mouseY)
		{
			if (Views.Count > 0 && m_index < Views.Count)
			{
				// Mouse coordinates are made container-local before the current child is asked.
				// Without a valid child, the base hit test runs.
				return Views[m_index].HitTest(mouseX - m_left, mouseY - m_top);
			}
			else
			{
				return base.HitTest(mouseX, mouseY);
			}
		}
        #endregion

        public override void PasteSize(CView otherView, bool pasteProperties)
        {
            CMultiView otherMultiView = otherView as CMultiView;
            if (otherMultiView != null)
            {
                // Fields are set directly, bypassing the position setters, so the children are not
                // reset. Each child is then pasted from the child at the same position, up to the
                // shorter list.
                m_left = otherMultiView.Left;
                m_top = otherMultiView.Top;
                m_right = otherMultiView.Right;
                m_bottom = otherMultiView.Bottom;


                for (int i = 0; i < m_views.Count && i < otherMultiView.Views.Count; i++)
                {
                    m_views[i].PasteSize(otherMultiView.Views[i], pasteProperties);
                }
            }
        }

        public override void ParentSizeChanged(int leftDiff, int topDiff, int rightDiff, int bottomDiff)
        {
            // Only anchored or scaled views react to a parent resize.
            if (m_anchor != ViewAnchorEnum.AnchorNone || m_verticalScaling != ViewScaling.ScaleOff ||
                m_horizontalScaling != ViewScaling.ScaleOff)
            {
                int left = m_left;
                int top = m_top;
                int right = m_right;
                int bottom = m_bottom;


                // The old bounds are saved so a change made by the base call can be detected.
                base.ParentSizeChanged(leftDiff, topDiff, rightDiff, bottomDiff);

                if (left != m_left || right != m_right)
                {
                    // Reassigning through the setter leaves the bounds unchanged but resizes every
                    // child to match.
                    Width = m_right - m_left;
                }

                if (top != m_top || bottom != m_bottom)
                {
                    Height = m_bottom - m_top;
                }
            }
        }


        public override string ToString()
        {
            return "CMultiView, id = " + m_id;
        }

        /// <summary>
        /// This and the following two overrides are empty, so nothing is copied to a rendered image
        /// through these calls.
        /// </summary>
        public override void CopyToRenderedImage(bool recursive)
        {

        }

        public override void CopyToRenderedImage(string propertyName, ref CRenderedImage image)
        {
        }

        public override void CopyToRenderedImage(CRenderedImage image, int top, int left, bool includeLabels, int depth, int maxDepth)
        {

        }

    }
}
