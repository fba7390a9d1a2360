/*
 * Binds a skin view to one parameter in the shared CParameterMetadata instance and keeps the
 * parameter, its index and its id in step through whichever property is set. The XML constructor
 * reads controlIndex before controlId, so when both are present the id decides the parameter. Save
 * writes only controlId and defaultValue, so the index is rebuilt from the id on load. Cloning can
 * remap the parameter by renaming it, and drawing picks a background frame for discrete
 * parameters.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;

using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
  public class CControl : CView
	{
		/// <summary>
		/// Index, id and parameter describe the same parameter; each of the three setters below
		/// updates all of them.
		/// </summary>
		protected int m_controlIndex=0;
		protected CParameter m_parameter;

		[Editor(typeof(CParameterPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]

		[Category("Control")]
		public CParameter Parameter
		{
			get { return m_parameter; }
			set { 
				try
				{
					m_parameter=value;
					// A null parameter clears only m_parameter, so the previous index and id stay
					// in place.
					if (value!=null)
					{
						m_controlIndex=m_parameter.Index;
						m_controlId=m_parameter.Id;
					}
				}
				catch ( Exception )
				{
				}
			}
		}

		[Browsable(false)]
		public int ControlIndex
		{
			get { return m_controlIndex; }
			set 
			{
				m_controlIndex=value;
				// Looks up the entry at the new position and takes both its id and the parameter
				// from it.
				m_controlId=CParameterMetadata.Instance.Parameters[m_controlIndex].Id;
				m_parameter=CParameterMetadata.Instance.Parameters[m_controlIndex];
			}
		}

		[Browsable(false)]
		public string ControlId
		{
			get { return m_controlId; }
			set 
			{
				m_controlId=value;
				m_parameter=CParameterMetadata.Instance.GetParameter(m_controlId);
				m_controlIndex=m_parameter.Index;
			}
		}

		protected string m_controlId="";

		[Category("Control")]
		[Editor(typeof(CParameterValuePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DefaultValue
		{
			get { return m_defaultValue; }
			set { m_defaultValue=value; }
		}
		
		protected string m_defaultValue = "";

		public CControl() {}

		public CControl(CSkin skin, CView parent) : base(skin, "CControl", parent)
		{
		}

		public CControl(CSkin skin, string className, CView parent) : base(skin, className, parent)
		{
		}
		
		public CControl(CSkin skin, XmlNode node, CView parent) : base(skin, node, parent)
		{
			if (node.Attributes["controlIndex"]!=null)
			{
        ControlIndex=System.Convert.ToInt32(node.Attributes["controlIndex"].Value);
			}

			if (node.Attributes["controlId"]!=null)
			{
        ControlId=node.Attributes["controlId"].Value;
			}
			if (node.Attributes["defaultValue"]!=null)
			{
				DefaultValue=node.Attributes["defaultValue"].Value;
			}
		}

		protected override CView CreateClone()
		{
			CControl control=base.CreateClone() as CControl;
			if (m_parameter!=null)
			{
				// Remaps only when both paste strings are non-empty. For example, name "Gain1"
				// with "1" replaced by "2" looks up "Gain2", and a failed lookup keeps the current
				// parameter.
				if (CSkin.PasteProperties.ControlNamesToBeReplaced!="" && CSkin.PasteProperties.ControlNamesToReplace!="")
				{
					string sNewControlName=m_parameter.Name.Replace(CSkin.PasteProperties.ControlNamesToBeReplaced,CSkin.PasteProperties.ControlNamesToReplace);
					CParameter parameter=null;
					try
					{
						parameter=CParameterMetadata.Instance.GetParameter(sNewControlName);
					}
					catch (Exception)
					{
						parameter=Parameter;
					}
					control.Parameter=parameter;
				}
				else
				{
					control.Parameter=m_parameter;
				}
			}
			control.DefaultValue=DefaultValue;
			return control;
		}

		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement element=base.Save (parentElement);
			
			// An empty id writes no attribute, so the loaded control keeps its default index of 0.
			if (m_controlId!="")
			{				
				element.SetAttribute("controlId", m_controlId);
			}
			if( m_defaultValue != "" ) element.SetAttribute("defaultValue", m_defaultValue.ToString());
			return element;			
		}

		/// <summary>
		/// Draw the control background.
		/// </summary>
		public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
		{
			if ((m_parameter!=null) && (m_parameter.Discrete))
			{
				int defaultValue=0;
				CParameterValueList parameterValueList=CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);
				if (m_defaultValue != "")
				{
					defaultValue = parameterValueList.IndexOf(m_defaultValue);
				}
				else
				{
					defaultValue = m_parameter.DefaultValue;
				}

				// The background is read as stacked frames, each one control-height tall. For
				// example, a height of 20 and a value index of 3 give an offset of 60.
				m_backOffset.Y=defaultValue * (m_bottom-m_top);
			}
			
			base.DrawBackground(parentLeft, parentTop, hDC, hCompatibleDC);
		}

	}
}
