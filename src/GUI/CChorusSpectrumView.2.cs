/*
 * Plots a fixed response curve for a spectrum view and exports the view to Objective-C source. The
 * editor's base view supplies the frequency table, the response buffer and the dB range.
 * CalculateFrequencyResponse fills the buffer with one log-magnitude value per table entry.
 * Cloning and saving add nothing to the base behaviour, and the export extends the base init
 * string with colour and axis settings.
 */
using System;
using System.ComponentModel.Design;
using System.Xml;
using System.Windows.Forms;
using GUIEditor.PropertyEditors;
using System.Drawing.Design;
using GUIEditor.DSP;

namespace GUIEditor.GUI
{
    class CChorusSpectrumView : CBaseFrequencyDisplayView
    {
        // Constructors
		
        public CChorusSpectrumView() : base()
        {
            m_nodeName = "CChorusSpectrumView";
            m_objectiveCClassType = "UIChorusSpectrumView";
        }
		
		/// <summary>
		/// Loads from XML. When no parameter group id was read, it takes the group with the empty
		/// id from the parent's data chunk, so the parent must be a CViewContainer.
		/// </summary>
		public CChorusSpectrumView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) : base(skin, layout, dialog, node, parent)
        {
            m_nodeName = "CChorusSpectrumView";
            m_objectiveCClassType = "UIChorusSpectrumView";

            if (m_parameterGroupId == "")
				m_parameterGroup = (m_parent as CViewContainer).DataChunk.GetParameterGroup("");
		}
		
        public CChorusSpectrumView(CSkin skin, CLayout layout, CDialog dialog, CView parent) : base(skin, layout, dialog, parent)
		{
            m_nodeName = "CChorusSpectrumView";
            m_objectiveCClassType = "UIChorusSpectrumView";
        }

        /// <summary>
        /// Only the base copy is needed, since this class keeps no fields of its own.
        /// </summary>
        protected override CView CreateClone()
        {
            CChorusSpectrumView cloned = base.CreateClone() as CChorusSpectrumView;
			
			return cloned;
        }
        
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement control = base.Save( parentElement );
			
            return control;
        }

        /// <summary>
        /// Evaluates H = g + (1 - g) * z / (1 + d*z) on the unit circle, with z = e^(i*k*f), for
        /// each frequency f in the table. The curve is fixed by the constants below and does not
        /// read the parameter group. Example: with k*f = 0, z = 1 and H = 0.5 + 0.5 * (1/1.5) ≈
        /// 0.833. With k*f = π, z = -1 and H = 0.5 + 0.5 * (-2) = -0.5, so the magnitude is 0.5.
        /// </summary>
        protected override void CalculateFrequencyResponse()
        {
            int numFrequencies = m_frequencyResponse.Length;

            double d = 0.5;
            double k = 441.0;
            double g = 0.5;

            Complex one = new Complex(1.0, 0.0);

            // No cutoff markers are produced for this view.
            m_cutoffFrequencies = null;

            for (int i = 0; i < numFrequencies; ++i)
            {
                double frequency = m_frequencyTable[i];

                Complex transformVariable = new Complex( Math.Cos(k * frequency), Math.Sin(k * frequency) );

                Complex delayed = transformVariable / (one + d * transformVariable);

                Complex result = g * one + (1.0 - g) * delayed;

                // Converts |H| to dB using the view's min/max dB bounds before it is stored for
                // drawing.
                double yResult = result.GetLogMagnitude(m_minResponseDb, m_maxResponseDb);

                m_frequencyResponse[i] = yResult;
            }
        }

        #region ObjectiveC
        /// <summary>
        /// Returns three tags built from the parameter group id, so m_parameterGroup must be set
        /// before export.
        /// </summary>
        public override string[] GetObjectiveCTagsArray()
        {
            return new string[] { m_parameterGroup.Id + ".dl", m_parameterGroup.Id + ".fb", m_parameterGroup.Id + ".am" };
        }
        
        protected override string GetObjectiveCInitParameters()
        {
            string parameters = base.GetObjectiveCInitParameters();

            parameters += " LineColor:" + CView.GetObjectiveCColorCode(m_lineColor);
            parameters += " LineColor2:" + CView.GetObjectiveCColorCode(m_lineColor);
            parameters += " BackColor:" + CView.GetObjectiveCColorCode(m_backColor);
            parameters += " FrameColor:" + CView.GetObjectiveCColorCode(m_frameColor);
            parameters += " GridColor:" + CView.GetObjectiveCColorCode(m_gridColor);
            parameters += " AxisColor:" + CView.GetObjectiveCColorCode(m_frameColor);
            parameters += " PointBackColor:" + CView.GetObjectiveCColorCode(m_pointBackColor);
            parameters += " PointFrameColor:" + CView.GetObjectiveCColorCode(m_pointFrameColor);

            parameters += " MaxResponseDb:" + m_maxResponseDb.ToString();
            parameters += " MinResponseDb:" + m_minResponseDb.ToString();
            parameters += " YAxisSpacingDb:" + m_yAxisSpacingDb.ToString();
            parameters += " AxisTextStyle:" + CView.GetObjectiveCStyleCode(m_axisTextStyle);
            parameters += " XAxisSpacingSemitones:" + m_xAxisSpacingSemitones.ToString();
            parameters += " YAxisWidth:" + m_yAxisWidth.ToString();
            parameters += " PointRectSize:" + m_pointRectangeSize.ToString();
            // Lower-cased so the exported flag reads true/false and not True/False.
            parameters += " ShowAxis:" + m_showAxis.ToString().ToLower();

            return parameters;
        }
        #endregion

    }
}
