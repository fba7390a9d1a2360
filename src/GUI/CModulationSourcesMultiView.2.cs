using System.Xml;
using GUIEditor.PropertyEditors;
using GUIEditor.ParameterMetadata;
using System.Collections.Generic;
using System.ComponentModel;

namespace GUIEditor.GUI
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // CModulationSourcesMultiView
    ////////////////////////////////////////////////////////////////////////////////////////////////////
	// The CModulationSourcesMultiView is a container which holds child views based on Templates.  The
	// container has a set of properties for holding Template objects.  Each Template is applied to a 
	// CTemplateContainer which holds a reference to the Template and to the id of the parameter group
	// it shows.  This approach makes editing the GUI layout easier and cleaner then subclassing into a compiled
	// UI component and then adding that into the GUI layout.  Any property assignment causes the child views
	// to be re-created. 
	public class CModulationSourcesMultiView : CMultiView
    {
        private CTemplate       m_adsrEnvelopeTemplate;
        private CTemplate       m_multistageEnvelopeTemplate;
        private CTemplate       m_lfoTemplate;
        private CTemplate       m_noiseTemplate;
        private CTemplate       m_sequencerTemplate;
        private CTemplate       m_keyscalerTemplate;

        /// <summary>
        /// Constructor CModulationSourcesMultiView() with no arguments for XML deserialization
        /// </summary>
        public CModulationSourcesMultiView()
        {
            m_nodeName = "CModulationSourcesMultiView";
        }

        /// <summary>
        /// Constructor CModulationSourcesMultiView() from CDialog
        /// </summary>
        public CModulationSourcesMultiView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CModulationSourcesMultiView";
        }

        /// <summary>
        /// Constructor CModulationSourcesMultiView() from XML node
        /// </summary>
        public CModulationSourcesMultiView(CSkin skin, CLayout layout, CDialog dialog, System.Xml.XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // While loading, hold off from creating the child containers until all templates are set
            m_bLoadingXML = true;
            ADSREnvelopeTemplate = LoadTemplate(node, "adsrEnvelopeTemplate");
            MultistageEnvelopeTemplate = LoadTemplate(node, "multistageEnvelopeTemplate");
            LFOTemplate = LoadTemplate(node, "lfoTemplate");
            NoiseLFOTemplate = LoadTemplate(node, "noiseTemplate");
            SequencerTemplate = LoadTemplate(node, "sequencerTemplate");
            KeyscalerTemplate = LoadTemplate(node, "keyscalerTemplate");
            m_bLoadingXML = false;
            // The single rebuild after loading sees all six templates at once.
            CreateChildren();
        }

        /// <summary>
        /// Get or set m_adsrEnvelopeTemplate
        /// </summary>
        [Category("Modulation Source Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate ADSREnvelopeTemplate
        {
            get { return m_adsrEnvelopeTemplate; }
            set
            {
                m_adsrEnvelopeTemplate = value;
                // Any assignment, even of the same template, clears and rebuilds all child views.
                CreateChildren();
            }
        }

        /// <summary>
        /// Get or set m_multistageEnvelopeTemplate
        /// </summary>
        [Category("Modulation Source Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate MultistageEnvelopeTemplate
        {
            get { return m_multistageEnvelopeTemplate; }
            set
            {
                m_multistageEnvelopeTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Get or set m_lfoTemplate
        /// </summary>
        [Category("Modulation Source Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate LFOTemplate
        {
            get { return m_lfoTemplate; }
            set
            {
                m_lfoTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Get or set m_noiseTemplate
        /// </summary>
        [Category("Modulation Source Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate NoiseLFOTemplate
        {
            get { return m_noiseTemplate; }
            set
            {
                m_noiseTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Get or set m_sequencerTemplate
        /// </summary>
        [Category("Modulation Source Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate SequencerTemplate
        {
            get { return m_sequencerTemplate; }
            set
            {
                m_sequencerTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Get or set m_keyscalerTemplate
        /// </summary>
        [Category("Modulation Source Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate KeyscalerTemplate
        {
            get { return m_keyscalerTemplate; }
            set
            {
                m_keyscalerTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// XML serialization
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement xmlChild = base.Save(parentElement);
            SaveTemplate(xmlChild, "adsrEnvelopeTemplate", m_adsrEnvelopeTemplate);
            SaveTemplate(xmlChild, "multistageEnvelopeTemplate", m_multistageEnvelopeTemplate);
            SaveTemplate(xmlChild, "lfoTemplate", m_lfoTemplate);
            SaveTemplate(xmlChild, "noiseTemplate", m_noiseTemplate);
            SaveTemplate(xmlChild, "sequencerTemplate", m_sequencerTemplate);
            SaveTemplate(xmlChild, "keyscalerTemplate", m_keyscalerTemplate);

            return xmlChild;
        }

        /// <summary>
        /// Return a human-readable debug description.
        /// </summary>
        public override string ToString()
        {
            return "CModulationSourcesMultiView, id = " + m_id;
        }

        /// <summary>
        /// Clone this view
        /// </summary>
        protected override CView CreateClone()
        {
            CModulationSourcesMultiView view = base.CreateClone() as CModulationSourcesMultiView;

            // This view needs to clone its related items since both this view and its clone will need their own instances.
            if (m_adsrEnvelopeTemplate != null)
                view.ADSREnvelopeTemplate = view.Layout.GetTemplate(m_adsrEnvelopeTemplate);
            if (m_multistageEnvelopeTemplate != null)
                view.MultistageEnvelopeTemplate = view.Layout.GetTemplate(m_multistageEnvelopeTemplate);
            if (m_lfoTemplate != null)
                view.LFOTemplate = view.Layout.GetTemplate(m_lfoTemplate);
            if (m_noiseTemplate != null)
                view.NoiseLFOTemplate = view.Layout.GetTemplate(m_noiseTemplate);
            if (m_sequencerTemplate != null)
                view.SequencerTemplate = view.Layout.GetTemplate(m_sequencerTemplate);
            if (m_keyscalerTemplate != null)
                view.KeyscalerTemplate = view.Layout.GetTemplate(m_keyscalerTemplate);

            return view;
        }

        /// <summary>
        /// Return a list of any dependent templates and dialogs needed by this view (ie. from child templates or subdialogs). 
        /// </summary>
        public override void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
        {
            // A template that is not a CDialog is added as null.
            if (m_adsrEnvelopeTemplate != null)
                dialogs.Add(m_adsrEnvelopeTemplate as CDialog);
            if (m_multistageEnvelopeTemplate != null)
                dialogs.Add(m_multistageEnvelopeTemplate as CDialog);
            if (m_lfoTemplate != null)
                dialogs.Add(m_lfoTemplate as CDialog);
            if (m_noiseTemplate != null)
                dialogs.Add(m_noiseTemplate as CDialog);
            if (m_sequencerTemplate != null)
                dialogs.Add(m_sequencerTemplate as CDialog);
            if (m_keyscalerTemplate != null)
                dialogs.Add(m_keyscalerTemplate as CDialog);
        }

        /////////////////////////////////////////////////
        // Protected methods
        /////////////////////////////////////////////////

        /// <summary>
        /// Re-create the child views from the templates and the current parameter group
        /// </summary>
        protected void CreateChildren()
        {
            // Don't run when we are still loading
            if (m_bLoadingXML)
                return;

            // Delete any existing views
            m_views.Clear();

            // Don't generate anything unless the parameter group is valid
            if (m_parameterGroup != null)
            {
                // Add the appropriate views for all the templates that were defined
                if (m_adsrEnvelopeTemplate != null)
                    AddChildViewForTemplate(m_adsrEnvelopeTemplate);
                if (m_multistageEnvelopeTemplate != null)
                    AddChildViewForTemplate(m_multistageEnvelopeTemplate);
                if (m_lfoTemplate != null)
                    AddChildViewForTemplate(m_lfoTemplate);
                if (m_noiseTemplate != null)
                    AddChildViewForTemplate(m_noiseTemplate);
                if (m_sequencerTemplate != null)
                    AddChildViewForTemplate(m_sequencerTemplate);
                if (m_keyscalerTemplate != null)
                    AddChildViewForTemplate(m_keyscalerTemplate);
            }
        }

        /// <summary>
        /// A helper for creating a child that will display a template for a particular parameter group.
        /// Each parameter group whose chunk matches the template's data chunk gets its own child view.
        /// </summary> 
        protected void AddChildViewForTemplate(CTemplate template)
        {
            CParameterChunk currentChunk = m_parameterGroup.Chunk;
            // Child ids are qualified with this group's id only when the chunk asks for it. For
            // example, group "Mod" with a child "LFO1" gives "Mod.LFO1", and otherwise just
            // "LFO1".
            string preGroupId = currentChunk.AppendDotToId ? m_parameterGroup.Id + "." : "";
            for (int i = 0; i < currentChunk.ParameterGroups.Count; ++i)
            {
                CParameterGroup group = currentChunk.ParameterGroups[i];
                // The match is by chunk reference, so a template with no data chunk matches only
                // groups whose chunk is also null, and several matching groups each get their own
                // view.
                if (group.Chunk == template.DataChunk)
                {
                    string fullGroupId = preGroupId + group.Id;
                    CTemplateContainer view = new CTemplateContainer(m_skin, m_layout, m_dialog);
                    view.Template = template;
                    view.ParameterGroupId = fullGroupId;
                    AddView(view);
                }
            }
        }
    }
}
