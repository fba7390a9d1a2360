#define PATCH_COMMIT

using System.Collections.Generic;

using System.Xml;

namespace GUIEditor.GUI
{
    public class CModulationSourcesMultiView : CMultiView
    {
        private CTemplate m_adsrEnvelopeTemplate;
        private CTemplate m_multistageEnvelopeTemplate;
        private CTemplate m_lfoTemplate;
        private CTemplate m_noiseTemplate;
        private CTemplate m_sequencerTemplate;
        private CTemplate m_keyscalerTemplate;


        public CModulationSourcesMultiView()
            : base()
        {
            m_nodeName = "CModulationSourcesMultiView";
        }

        public CModulationSourcesMultiView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CModulationSourcesMultiView";
        }

        public CModulationSourcesMultiView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_bLoadingXML = true;

            ADSREnvelopeTemplate = LoadTemplate(node, "adsrEnvelopeTemplate");
            MultistageEnvelopeTemplate = LoadTemplate(node, "multistageEnvelopeTemplate");
            LFOTemplate = LoadTemplate(node, "lfoTemplate");
            NoiseLFOTemplate = LoadTemplate(node, "noiseTemplate");
            SequencerTemplate = LoadTemplate(node, "sequencerTemplate");

#if PATCH_COMMIT
            KeyscalerTemplate = LoadTemplate(node, "keyscalerTemplate");
#endif
            m_bLoadingXML = false;

            CreateChildren();
        }

        // properties
        #region Properties
        [System.ComponentModel.Category("Modulation Source Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate ADSREnvelopeTemplate
        {
            get
            {
                return m_adsrEnvelopeTemplate;
            }
            set
            {
                m_adsrEnvelopeTemplate = value;
                CreateChildren();
            }
        }

        [System.ComponentModel.Category("Modulation Source Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate MultistageEnvelopeTemplate
        {
            get
            {
                return m_multistageEnvelopeTemplate;
            }
            set
            {
                m_multistageEnvelopeTemplate = value;
                CreateChildren();
            }
        }

        [System.ComponentModel.Category("Modulation Source Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate LFOTemplate
        {
            get
            {
                return m_lfoTemplate;
            }
            set
            {
                m_lfoTemplate = value;
                CreateChildren();
            }
        }

        [System.ComponentModel.Category("Modulation Source Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate NoiseLFOTemplate
        {
            get
            {
                return m_noiseTemplate;
            }
            set
            {
                m_noiseTemplate = value;
                CreateChildren();
            }
        }

        [System.ComponentModel.Category("Modulation Source Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate SequencerTemplate
        {
            get
            {
                return m_sequencerTemplate;
            }
            set
            {
                m_sequencerTemplate = value;
                CreateChildren();
            }
        }

#if PATCH_COMMIT
        [System.ComponentModel.Category("Modulation Source Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate KeyscalerTemplate
        {
            get
            {
                return m_keyscalerTemplate;
            }
            set
            {
                m_keyscalerTemplate = value;
                CreateChildren();
            }
        }
#endif

        #endregion

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement xmlInfo = base.Save(parentElement);

            SaveTemplate(xmlInfo, "adsrEnvelopeTemplate", m_adsrEnvelopeTemplate);
            SaveTemplate(xmlInfo, "multistageEnvelopeTemplate", m_multistageEnvelopeTemplate);
            SaveTemplate(xmlInfo, "lfoTemplate", m_lfoTemplate);
            SaveTemplate(xmlInfo, "noiseTemplate", m_noiseTemplate);
            SaveTemplate(xmlInfo, "sequencerTemplate", m_sequencerTemplate);

#if PATCH_COMMIT
            SaveTemplate(xmlInfo, "keyscalerTemplate", m_keyscalerTemplate);
#endif
            return xmlInfo;
        }

        public override string ToString()
        {
            return "CModulationSourcesMultiView, id = " + m_id;
        }

        protected override CView CreateClone()
        {
            CModulationSourcesMultiView clone = base.CreateClone() as CModulationSourcesMultiView;

            // slightly sketchy method of cloning templates:
            // copy a reference to the ones that loaded
            CLayout layout = clone.Layout;
            if (m_adsrEnvelopeTemplate != null) clone.ADSREnvelopeTemplate = layout.GetTemplate(m_adsrEnvelopeTemplate);
            if (m_multistageEnvelopeTemplate != null) clone.MultistageEnvelopeTemplate = layout.GetTemplate(m_multistageEnvelopeTemplate);
            if (m_lfoTemplate != null) clone.LFOTemplate = layout.GetTemplate(m_lfoTemplate);
            if (m_noiseTemplate != null) clone.NoiseLFOTemplate = layout.GetTemplate(m_noiseTemplate);
            if (m_sequencerTemplate != null) clone.SequencerTemplate = layout.GetTemplate(m_sequencerTemplate);

#if PATCH_COMMIT
            if (m_keyscalerTemplate != null) clone.KeyscalerTemplate = layout.GetTemplate(m_keyscalerTemplate);
#endif
            return clone;
        }

        public override void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
        {
            if (m_adsrEnvelopeTemplate != null) dialogs.Add(m_adsrEnvelopeTemplate);
            if (m_multistageEnvelopeTemplate != null) dialogs.Add(m_multistageEnvelopeTemplate);
            if (m_lfoTemplate != null) dialogs.Add(m_lfoTemplate);
            if (m_noiseTemplate != null) dialogs.Add(m_noiseTemplate);
            if (m_sequencerTemplate != null) dialogs.Add(m_sequencerTemplate);

#if PATCH_COMMIT
            if (m_keyscalerTemplate != null) dialogs.Add(m_keyscalerTemplate);
#endif
        }

        protected void CreateChildren()
        {
            if (m_bLoadingXML)
                return;

            m_views.Clear();

            if (m_parameterGroup != null)
            {
                if (m_adsrEnvelopeTemplate != null) AddChildViewForTemplate(m_adsrEnvelopeTemplate);
                if (m_multistageEnvelopeTemplate != null) AddChildViewForTemplate(m_multistageEnvelopeTemplate);
                if (m_lfoTemplate != null) AddChildViewForTemplate(m_lfoTemplate);
                if (m_noiseTemplate != null) AddChildViewForTemplate(m_noiseTemplate);
                if (m_sequencerTemplate != null) AddChildViewForTemplate(m_sequencerTemplate);
#if PATCH_COMMIT
                if (m_keyscalerTemplate != null) AddChildViewForTemplate(m_keyscalerTemplate);
#endif
            }
        }

        protected void AddChildViewForTemplate(CTemplate template)
        {
            GUIEditor.ParameterMetadata.CParameterChunk chunk = m_parameterGroup.Chunk;
            string parameterGroupIdPrefix = chunk.AppendDotToId ? m_parameterGroup.Id + "." : "";

            for (int i = 0; i < chunk.ParameterGroups.Count; ++i)
            {
                GUIEditor.ParameterMetadata.CParameterGroup curr = chunk.ParameterGroups[i];
								if (curr.Chunk == template.DataChunk)
                    {
										string newId = parameterGroupIdPrefix + curr.Id;
                    CTemplateContainer newChild = new CTemplateContainer(m_skin, m_layout, m_dialog);
                    newChild.Template = template;
                    newChild.ParameterGroupId = newId;
										AddView(newChild);
                }
            }
        }
    }
}
