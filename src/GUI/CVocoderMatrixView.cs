/*
 * Draws an editor preview of a vocoder matrix: a 16 by 16 grid in which each column shows one
 * channel's value as a filled cell. It keeps the same three named colors as the analysis view,
 * with the same defaults, saving and cloning. Draw finds parameters in the parent's DataChunk,
 * named from the group's Id plus a hex digit and 'm', and uses each one's DefaultValue to pick the
 * row.
 */
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using GUIEditor.PropertyEditors;
using System.ComponentModel;
using System.Drawing.Design;

namespace GUIEditor.GUI
{
	class CVocoderMatrixView : CControlGroup
	{
		private CNamedColor m_foreColor;
		private CNamedColor m_backColor;
		private CNamedColor m_frameColor;

		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor ForeColor
		{
			get { return m_foreColor; }
			set { m_foreColor = value; }
		}

		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}

		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor FrameColor
		{
			get { return m_frameColor; }
			set { m_frameColor = value; }
		}

		private void CreateDefaultColors()
		{
			if (m_foreColor == null)
			{
				m_foreColor = m_skin.GetNamedColor("VocoderDisplayForeColor", Color.LightGray);
			}
			if (m_backColor == null)
			{
				m_backColor = m_skin.GetNamedColor("VocoderDisplayBackColor", Color.DarkGray);
			}
			if (m_frameColor == null)
			{
				m_frameColor = m_skin.GetNamedColor("VocoderDisplayFrameColor", Color.White);
			}

		}

		public CVocoderMatrixView()
		{
			m_nodeName = "CVocoderMatrixView";
			CreateDefaultColors();
		}


		//Creating from the ToolBox
		public CVocoderMatrixView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			// Fields are assigned directly; m_skin must be set before CreateDefaultColors reads
			// colors from it.
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_nodeName = "CVocoderMatrixView";
			m_parent = parent;
			CreateDefaultColors();
		}

		//Creating from a saved XmlNode
		public CVocoderMatrixView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) :
			base(skin, layout, dialog, node, parent)
		{
			// With no saved group id, the control binds to the parent's parameter group with an
			// empty id, which requires a CViewContainer parent.
			if (m_parameterGroupId == "")
			{
				m_parameterGroup = (m_parent as CViewContainer).DataChunk.GetParameterGroup("");
			}
			if (node.Attributes["foreColorName"] != null)
			{
				m_foreColor = m_skin.GetNamedColor(node.Attributes["foreColorName"].Value);
			}
			if (node.Attributes["backColorName"] != null)
			{
				m_backColor = m_skin.GetNamedColor(node.Attributes["backColorName"].Value);
			}
			if (node.Attributes["frameColorName"] != null)
			{
				m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColorName"].Value);
			}
			// Runs after the attributes are read, so only colors the node did not name get
			// defaults.
			CreateDefaultColors();
		}

		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement element = base.Save(parentElement);
			if (m_foreColor != null)
			{
				element.SetAttribute("foreColorName", m_foreColor.Name);
			}
			if (m_backColor != null)
			{
				element.SetAttribute("backColorName", m_backColor.Name);
			}
			if (m_frameColor != null)
			{
				element.SetAttribute("frameColorName", m_frameColor.Name);
			}

			return element;
		}

		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			int filterWidth = 16;
			// Cell sizes are the height and width divided by 16 and rounded up: height 100 gives 7
			// per row, so the grid spans 112 pixels.
			int filterHeight = 1 + (m_bottom - m_top - 1) / filterWidth;
			int filterHorSize = 1 + (m_right - m_left - 1) / filterWidth;
			Rectangle rect = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_left + parentLeft + filterHorSize * filterWidth, m_top + parentTop + filterHeight * filterWidth);

			if ((m_backColor != null) && (m_foreColor != null) && (m_frameColor != null))
			{
				Brush backBrush = new SolidBrush(m_backColor.Color);
				Brush foreBrush = new SolidBrush(m_foreColor.Color);
				Pen framePen = new Pen(m_frameColor.Color);


				g.FillRectangle(backBrush, rect);
				g.DrawRectangle(framePen, rect);
				int left = m_left + parentLeft;
				// The loop runs with <=, so 17 lines are drawn in each direction, closing both
				// outer edges of the 16 cells.
				for (int i = 0; i <= filterWidth; i++)
				{
					g.DrawLine(framePen, left, m_top + parentTop, left, m_top + parentTop + filterHeight * filterWidth);
					left += filterHorSize;
 				}
				int top = m_top + parentTop;
				for (int i = 0; i <= filterWidth; i++)
				{
					g.DrawLine(framePen, m_left + parentLeft, top, m_left + parentLeft + filterHorSize * filterWidth, top);
					top += filterHeight;
				}
				// The vocoder has filterWidth channels of DSP
				// Extract values from the parameter array
				if (m_parameterGroup != null)
				{
				// We expect the parameters in the bank to be named 0m, 1m, 2m... Fm
					string hexNames = "0123456789ABCDEF";
					for (int i = 0; i < filterWidth; i++)
					{
						// Parameters are read from the parent's DataChunk, so the parent must be a
						// CViewContainer; a missing parameter leaves its column empty.
						CParameter param = (m_parent as CViewContainer).DataChunk.GetParameter(m_parameterGroup.Id + hexNames[i] + "m");
						if (param != null)
						{
							// Rows count up from the bottom: DefaultValue 0 fills the bottom row
							// (yoff 15) and 15 the top row (yoff 0). With 7-pixel rows, value 3
							// places the cell 84 pixels below the top, inset one pixel inside the
							// grid lines.
							int yoff = filterWidth - 1 - param.DefaultValue;
							int xpos = m_left + parentLeft + i * filterHorSize;
							int ypos = m_top + parentTop + yoff * filterHeight;
							g.FillRectangle(foreBrush, xpos + 1, ypos + 1, filterHorSize - 1, filterHeight - 1);

						}
					}
				}
			}

			DrawBorderAroundControl(parentLeft, parentTop, g);
		}


		protected override CView CreateClone()
		{
			CVocoderMatrixView ctrl = base.CreateClone() as CVocoderMatrixView;

			ctrl.ForeColor = ctrl.Skin.GetNamedColor(m_foreColor);
			ctrl.FrameColor = ctrl.Skin.GetNamedColor(m_frameColor);
			ctrl.BackColor = ctrl.Skin.GetNamedColor(m_backColor);

			return ctrl;
		}


    }
}
