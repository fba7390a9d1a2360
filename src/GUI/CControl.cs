/*
 * Binds a GUI view to a parameter from the parameter metadata, identified by a control id string.
 * The control id and an optional default value are loaded from and saved to the view's XML
 * attributes. The parameter is also used to build Objective-C initializer text, to map parameters
 * when a copy is pasted, and to pick which vertical frame of a discrete parameter's background
 * image is drawn. Assigning Parameter or ControlId keeps m_parameter and m_controlId in step.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using GUIEditor.PropertyEditors;
using GUIEditor.ParameterMetadata;
namespace GUIEditor.GUI
{
    /// <summary>
    /// Base class for views bound to a parameter; subclasses such as COptionMenu build on its
    /// parameter, id and default-value handling.
    /// </summary>
    public class CControl : CView
    {
        /// <summary>
        /// The bound parameter; null means the control is unbound, and every drawing and cloning
        /// path here checks for that.
        /// </summary>
        protected CParameter       m_parameter;

        [Category("Control")]
        [Editor(typeof(GUIEditor.PropertyEditors.CParameterPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CParameter Parameter
        {
            get
            {
                return m_parameter;
            }
            set
            {
                try
                {
                    m_parameter = value;

                    // Keeps the id in step with the parameter: it is taken from the parameter's
                    // Id, or cleared to empty when the parameter is set to null.
                    if (value != null)
                    {
                        m_controlId = (m_parameter.Id);
                    }
                    else
                    {
                        m_controlId = "";
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        [Browsable(false)]
        public string ControlId
        {
            get
            {
                return m_controlId;
            }
            set
            {
                // Resolves the id through the parent's parameter chunk, so m_parent must already
                // be a CViewContainer with a DataChunk. If the id is not found, m_parameter
                // becomes null while m_controlId keeps its previous value.
                CParameterChunk chunk = (m_parent as CViewContainer).DataChunk;
                m_parameter = chunk.GetParameter(value);

                if (m_parameter != null)
                {
                    m_controlId = m_parameter.Id;
                }
            }
        }

        /// <summary>
        /// Empty means no binding; Save then writes no controlId attribute.
        /// </summary>
        protected string m_controlId = "";
        protected string m_defaultValue = "";

        [Category("Control")]
        [Editor(typeof(GUIEditor.PropertyEditors.CParameterValuePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string DefaultValue
        {
            get
            {
                return m_defaultValue;
            }
            set
            {
                m_defaultValue = value;
            }
        }

        public CControl()
            : base()
        { 
        }

        public CControl(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CControl", parent)
        { 
        }

        public CControl(CSkin skin, CLayout layout, CDialog dialog, string className, CView parent)
            : base(skin, layout, dialog, className, parent)
        {
        }

        public CControl(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // Runs after the base constructor, because the ControlId setter reads m_parent to find
            // the parameter chunk.
            if (node.Attributes["controlId"] != null)
            {
                ControlId = node.Attributes["controlId"].Value;
            }
            if (node.Attributes["defaultValue"] != null)
            {
                DefaultValue = node.Attributes["defaultValue"].Value;
            }
        }

        /// <summary>
        /// Default tag list is the single control id; subclasses with several parameters can return
        /// more.
        /// </summary>
        protected virtual string[] GetObjectiveCTags()
        {
            return new string[] { ControlId };
        }

        protected override string GetObjectiveCInitParameters()
        {
            string[] tags = GetObjectiveCTagsArray();
            string groupParameter = " ParameterGroup:";
            // An empty variable name is emitted as the Objective-C literal nil.
            string variableName = m_variableName != "" ? GetObjectiveCString(m_variableName) : "nil";

            // Controls on the dialog named "Main Dialog" get a nil parameter group; controls on
            // any other dialog pass the parameterGroup variable.
            if (m_dialog.Name == "Main Dialog")
            {
                groupParameter += "nil";
            }
            else
            {
                groupParameter += "parameterGroup";
            }

            // With no tags or one tag the id goes in as a quoted Tag; with three tags the text
            // instead contains "Tags:" plus the array variable name and "NumberOfTags:3".
            if(tags == null || tags.Length == 1)
            {
                return base.GetObjectiveCInitParameters() + groupParameter + " Tag:\"" + ControlId + "\" Editor:_controller ViewName:" + variableName;
            }
            else
            {
                return base.GetObjectiveCInitParameters() + groupParameter + " Tags:" + GetObjectiveCTagsArrayVariableName() + " NumberOfTags:" + tags.Length + " Editor:_controller ViewName:" + variableName;
            }
        }

        protected override CView CreateClone()
        {
            CControl c = base.CreateClone() as CControl;

            if (m_parameter != null)
            {
                // When both paste names are set, the parameter name is rewritten before lookup:
                // with "Osc1" to be replaced by "Osc2", a parameter named "Osc1 Level" is looked
                // up as "Osc2 Level".
                if ((CSkin.PasteProperties.ControlNamesToBeReplaced != "") &&
                   (CSkin.PasteProperties.ControlNamesToReplace != ""))
                {
                    string pasteName = m_parameter.Name.Replace(CSkin.PasteProperties.ControlNamesToBeReplaced, CSkin.PasteProperties.ControlNamesToReplace);
                    CParameter pasteParameter = null;

                    try
                    {
                        pasteParameter = CParameterMetadata.Instance.GetParameter(pasteName);
                    }
                    catch (Exception)
                    {
                        // If the lookup throws, the copy keeps this control's own parameter.
                        pasteParameter = this.Parameter;
                    }

                    c.Parameter = pasteParameter;
                }
                else
                {
                    c.Parameter = m_parameter;
                }
            }

            c.DefaultValue = DefaultValue;

            return c;
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement  viewElement = base.Save(parentElement);

            // Attributes are written only when non-empty, which matches the constructor reading
            // them only when present.
            if (m_controlId != "")
            {
                viewElement.SetAttribute("controlId", m_controlId);
            }

            if (m_defaultValue != "")
            {
                viewElement.SetAttribute("defaultValue", m_defaultValue.ToString());
            }

            return viewElement;
        }

        public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
        {
            if (m_parameter != null)
            {
                // Discrete parameters use a vertical strip of frames, one per value, each as tall
                // as the control.
                if (m_parameter.IsDiscrete)
                {
                    int backgroundImageOffset = 0;
                    CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);
                    if (m_defaultValue != "")
                    {
                        backgroundImageOffset = valueList.IndexOf(m_defaultValue);
                    }
                    else
                    {
                        backgroundImageOffset = m_parameter.DefaultValue;
                    }
                    // Frame index times control height: index 2 on a 20-pixel-tall control gives a
                    // vertical offset of 40.
                    m_backOffset.Y = backgroundImageOffset * (m_bottom - m_top);
                }
            }

            base.DrawBackground(parentLeft, parentTop, hDC, hCompatibleDC);
        }
    }
}
