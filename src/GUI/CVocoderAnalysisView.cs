/*
 * Draws an editor preview of a vocoder analysis display: a control group with fore, back and frame
 * named colors, shown as sixteen bars of falling height. Every constructor ends with
 * CreateDefaultColors, which fills any color still unset with a skin-wide default, so colors named
 * in a saved node take precedence. Save writes the colors back by name, and CreateClone looks them
 * up again in the clone's skin. The code-generation overrides emit the three colors and sixteen
 * tag names built from the parameter group's Id.
 */
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using GUIEditor.PropertyEditors;
using System.ComponentModel;
using System.Drawing.Design;

namespace GUIEditor.GUI
{
	class CVocoderAnalysisView : CControlGroup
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

		/// <summary>
		/// Only null colors are filled, so calling this after loading keeps any saved names. The
		/// default names match those in the matrix view, so both controls share the same skin
		/// colors.
		/// </summary>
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

		public CVocoderAnalysisView()
		{
			m_nodeName = "CVocoderAnalysisView";
			m_objectiveCClassType = "UIVocoderAnalysisView";
			CreateDefaultColors();
		}


		//Creating from the ToolBox
		public CVocoderAnalysisView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			// Fields are assigned directly rather than through a base constructor; m_skin must be
			// set before CreateDefaultColors reads colors from it.
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_nodeName = "CVocoderAnalysisView";
			m_objectiveCClassType = "UIVocoderAnalysisView";
			m_parent = parent;
			CreateDefaultColors();
		}

		//Creating from a saved XmlNode
		public CVocoderAnalysisView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) :
			base(skin, layout, dialog, node, parent)
		{
			m_nodeName = "CVocoderAnalysisView";
			m_objectiveCClassType = "UIVocoderAnalysisView";
			// With no saved group id, the control binds to the parent's parameter group with an
			// empty id, which requires the parent to be a CViewContainer.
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
			// Runs last, so it only supplies colors the node did not name.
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
			// Only the border is drawn unless all three colors are set.
			if ((m_backColor != null) && (m_foreColor != null) && (m_frameColor != null))
			{
				int filterWidth = 16;
				int filterHeight = Height;
				// Bar width is the control width divided by 16 and rounded up: width 100 gives 1 +
				// 99/16 = 7, so the frame spans 112 pixels and can extend past the control.
				int filterHorSize = 1 + (m_right - m_left - 1) / filterWidth;
				Rectangle rect = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_left + parentLeft + filterHorSize * filterWidth, m_top + parentTop + filterHeight);

				Brush backBrush = new SolidBrush(m_backColor.Color);
				Brush foreBrush = new SolidBrush(m_foreColor.Color);
				Pen framePen = new Pen(m_frameColor.Color);


				g.FillRectangle(backBrush, rect);
				g.DrawRectangle(framePen, rect);
				int left = m_left + parentLeft;
				for (int i = 0; i < filterWidth; i++)
				{
					// Bar heights fall linearly from the full height: with Height 64, bar 0 is 64
					// and bar 15 is 4. Each bar rises from the bottom edge with a one-pixel gap on
					// each side.
					int filterLevel = (filterWidth - i) * filterHeight / filterWidth;
					g.FillRectangle(foreBrush, left + 1, parentTop + m_bottom - filterLevel, filterHorSize - 2, filterLevel);
					left += filterHorSize;
				}

			}

			DrawBorderAroundControl(parentLeft, parentTop, g);
		}

        public override string[] GetObjectiveCTagsArray()
        {
            // Each tag is the group Id, then a hex digit 0 to F, then 'v', one per channel; for
            // example, Id "voc" gives "voc0v" through "vocFv". m_parameterGroup must be set.
            string paramPrefix = m_parameterGroup.Id;

            string[] tags = {
                                paramPrefix + "0v",
                                paramPrefix + "1v",
                                paramPrefix + "2v",
                                paramPrefix + "3v",
                                paramPrefix + "4v",
                                paramPrefix + "5v",
                                paramPrefix + "6v",
                                paramPrefix + "7v",
                                paramPrefix + "8v",
                                paramPrefix + "9v",
                                paramPrefix + "Av",
                                paramPrefix + "Bv",
                                paramPrefix + "Cv",
                                paramPrefix + "Dv",
                                paramPrefix + "Ev",
                                paramPrefix + "Fv"
                            };
            return tags;
        }

        protected override string GetObjectiveCInitParameters()
        {
            string init = base.GetObjectiveCInitParameters();
            // The three colors are appended after the base parameters in Fore, Back, Frame order.
            init += " ForeColor:" + GetObjectiveCColorCode(m_foreColor);
            init += " BackColor:" + GetObjectiveCColorCode(m_backColor);
            init += " FrameColor:" + GetObjectiveCColorCode(m_frameColor);

            return init;
        }


        protected override CView CreateClone()
        {
            CVocoderAnalysisView ctrl = base.CreateClone() as CVocoderAnalysisView;

            // Colors are looked up in the clone's Skin from the source colors, rather than being
            // assigned directly.
            ctrl.ForeColor = ctrl.Skin.GetNamedColor(m_foreColor);
            ctrl.FrameColor = ctrl.Skin.GetNamedColor(m_frameColor);
            ctrl.BackColor = ctrl.Skin.GetNamedColor(m_backColor);

            return ctrl;
        }


    }
}
