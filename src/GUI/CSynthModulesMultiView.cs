/*
 * Builds a GUI view whose children show synth module parameters: for each configured template, it
 * adds one template container per parameter group in the bound group's chunk that matches that
 * template's data chunk. The view has seventeen template slots, seven on the generator side (six
 * oscillators plus mod) and ten on the effect side (nine filters plus waveshaper), and a module
 * filter that decides which side is used. Every template setter rebuilds all the children at once
 * through CreateChildren. The XML constructor stops those rebuilds while it loads and then builds
 * once at the end. Save writes the same slots and the filter back so that the XML constructor can
 * read them again.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Design;
using GUIEditor.ParameterMetadata;
using GUIEditor.PropertyEditors;

// the default behaviour for this GUI object is to display parameters
// that belong to specific module types.

// Each synth module parameter has a template/panel object for the GUI
// Any parameter group that is a parent of the module parameters but
// appends "dot" to its id, is taken to be a collection of synth
// module parameters, and this CView will add corresponding children view/t
// emplate objects, then place the parameters for each synth module in the
// parameter group.

namespace GUIEditor.GUI
{
	/// <summary>
	/// A multi view whose children are CTemplateContainer objects made from the template slots
	/// below, rather than views that are edited one by one.
	/// </summary>
	public class CSynthModulesMultiView : CMultiView
    {
        /// <summary>
        /// Template slots. A null slot is skipped by CreateChildren, CreateClone and
        /// GetDependentTemplatesAndDialogs, so leaving a slot empty simply produces no children for
        /// that module type.
        /// </summary>
        CTemplate m_basicOscTemplate;
        CTemplate m_granularOscTemplate;
        CTemplate m_additiveOscTemplate;
        CTemplate m_vectorOscTemplate;
        CTemplate m_wavetableOscTemplate;
        CTemplate m_vaOscTemplate;
        /// <summary>
        /// The mod template is built in the generator block of CreateChildren, together with the
        /// six oscillator templates, not with the effects.
        /// </summary>
        CTemplate m_modTemplate;
        CTemplate m_digitalFilterTemplate;
        CTemplate m_vanalogFilterTemplate;
        CTemplate m_ladderFilterTemplate;
        CTemplate m_diodeLadderFilterTemplate;
        CTemplate m_stateVariableFilterTemplate;
        CTemplate m_biteFilterTemplate;
        CTemplate m_combFilterTemplate;
        CTemplate m_phaserFilterTemplate;
        CTemplate m_formantFilterTemplate;
        CTemplate m_waveshaperTemplate;
        /// <summary>
        /// With this default, only the seven generator-side slots produce children, unless the XML
        /// or the ModuleFilter property chooses another filter.
        /// </summary>
        SynthModuleFilter m_moduleFilter = SynthModuleFilter.SynthModuleGenerator;

        /// <summary>
        /// Does not call CreateChildren, so the view has no children until a template setter runs.
        /// </summary>
        public CSynthModulesMultiView()
            : base()
        {
            m_nodeName = "CSynthModulesMultiView";
        }

        public CSynthModulesMultiView(
            CSkin skin,
            CLayout layout,
            CDialog dialog,
            CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CSynthModulesMultiView";
        }

        /// <summary>
        /// The base constructor runs first with the node, so m_parameterGroup, which CreateChildren
        /// needs, can already be set from the XML by the time the final build runs.
        /// </summary>
        public CSynthModulesMultiView(
            CSkin skin,
            CLayout layout,
            CDialog dialog,
            XmlNode node,
            CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // While this flag is set, each template setter's CreateChildren call returns at once.
            // Without it, loading would rebuild the children seventeen times, and those rebuilds
            // would use the default filter because moduleFilter is not read until afterwards.
            m_bLoadingXML = true;
            BasicOscTemplate = LoadTemplate(node, "basicOscTemplate");
            GranularOscTemplate = LoadTemplate(node, "granularOscTemplate");
            AdditiveOscTemplate = LoadTemplate(node, "additiveOscTemplate");
            WavetableOscTemplate = LoadTemplate(node, "wavetableOscTemplate");
            VectorOscTemplate = LoadTemplate(node, "vectorOscTemplate");
            VAnalogOscTemplate = LoadTemplate(node, "vaOscTemplate");
            ModTemplate = LoadTemplate(node, "modTemplate");
            DigitalFilterTemplate = LoadTemplate(node, "digitalFilterTemplate");
            VAnalogFilterTemplate = LoadTemplate(node, "vanalogFilterTemplate");
            LadderFilterTemplate = LoadTemplate(node, "ladderFilterTemplate");
            DiodeLadderFilterTemplate = LoadTemplate(node, "diodeLadderFilterTemplate");
            StateVariableFilterTemplate = LoadTemplate(node, "stateVariableFilterTemplate");
            BiteFilterTemplate = LoadTemplate(node, "biteFilterTemplate");
            CombFilterTemplate = LoadTemplate(node, "combFilterTemplate");
            FormantFilterTemplate = LoadTemplate(node, "formantFilterTemplate");
            PhaserFilterTemplate = LoadTemplate(node, "phaserFilterTemplate");
            WaveshaperTemplate = LoadTemplate(node, "waveshaperTemplate");
            // The value is parsed by enum member name, which is the form Save writes with
            // ToString. If the attribute is absent, the field keeps its SynthModuleGenerator
            // initializer.
            if (node.Attributes["moduleFilter"] != null)
                Enum.TryParse(node.Attributes["moduleFilter"].Value, out m_moduleFilter);
            m_bLoadingXML = false;
            // The single real build, run after every slot and the filter are in place.
            CreateChildren();
        }

        /// <summary>
        /// Unlike the template setters, this setter does not rebuild. Changing only the filter
        /// leaves the current children in place until something else calls CreateChildren.
        /// </summary>
        public SynthModuleFilter ModuleFilter
        {
            get { return m_moduleFilter; }
            set { m_moduleFilter = value; }
        }

        /// <summary>
        /// Shown in the designer's property grid under this category and edited with
        /// CTemplateEditor. Assigning any template clears and rebuilds every child, not only the
        /// children from this slot.
        /// </summary>
        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate BasicOscTemplate
        {
            get { return m_basicOscTemplate; }

            // Setting the same template again still triggers a full rebuild, because there is no
            // equality check.
            set
            {
                m_basicOscTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate GranularOscTemplate
        {
            get { return m_granularOscTemplate; }

            set
            {
                m_granularOscTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate AdditiveOscTemplate
        {
            get { return m_additiveOscTemplate; }

            set
            {
                m_additiveOscTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate WavetableOscTemplate
        {
            get { return m_wavetableOscTemplate; }

            set
            {
                m_wavetableOscTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate VAnalogOscTemplate
        {
            get { return m_vaOscTemplate; }

            set
            {
                m_vaOscTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate VectorOscTemplate
        {
            get { return m_vectorOscTemplate; }

            set
            {
                m_vectorOscTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate ModTemplate
        {
            get { return m_modTemplate; }

            set
            {
                m_modTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate DigitalFilterTemplate
        {
            get { return m_digitalFilterTemplate; }

            set
            {
                m_digitalFilterTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate VAnalogFilterTemplate
        {
            get { return m_vanalogFilterTemplate; }

            set
            {
                m_vanalogFilterTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate LadderFilterTemplate
        {
            get { return m_ladderFilterTemplate; }

            set
            {
                m_ladderFilterTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate DiodeLadderFilterTemplate
        {
            get { return m_diodeLadderFilterTemplate; }

            set
            {
                m_diodeLadderFilterTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate StateVariableFilterTemplate
        {
            get { return m_stateVariableFilterTemplate; }

            set
            {
                m_stateVariableFilterTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate BiteFilterTemplate
        {
            get { return m_biteFilterTemplate; }

            set
            {
                m_biteFilterTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate CombFilterTemplate
        {
            get { return m_combFilterTemplate; }

            set
            {
                m_combFilterTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate PhaserFilterTemplate
        {
            get { return m_phaserFilterTemplate; }

            set
            {
                m_phaserFilterTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate FormantFilterTemplate
        {
            get { return m_formantFilterTemplate; }

            set
            {
                m_formantFilterTemplate = value;
                CreateChildren();
            }
        }

        [Category("Synth Module Templates")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate WaveshaperTemplate
        {
            get { return m_waveshaperTemplate; }

            set
            {
                m_waveshaperTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// The base class creates and fills this view's element first, and the template slots and
        /// filter are added to it afterwards. The keys match the ones the XML constructor passes to
        /// LoadTemplate, so a save followed by a load gives back the same slots.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement thisElement = base.Save(parentElement);
            SaveTemplate(thisElement, "basicOscTemplate", m_basicOscTemplate);
            SaveTemplate(thisElement, "granularOscTemplate", m_granularOscTemplate);
            SaveTemplate(thisElement, "additiveOscTemplate", m_additiveOscTemplate);
            SaveTemplate(thisElement, "vectorOscTemplate", m_vectorOscTemplate);
            SaveTemplate(thisElement, "wavetableOscTemplate", m_wavetableOscTemplate);
            SaveTemplate(thisElement, "vaOscTemplate", m_vaOscTemplate);
            SaveTemplate(thisElement, "modTemplate", m_modTemplate);
            SaveTemplate(thisElement, "digitalFilterTemplate", m_digitalFilterTemplate);
            SaveTemplate(thisElement, "vanalogFilterTemplate", m_vanalogFilterTemplate);
            SaveTemplate(thisElement, "ladderFilterTemplate", m_ladderFilterTemplate);
            SaveTemplate(thisElement, "diodeLadderFilterTemplate", m_diodeLadderFilterTemplate);
            SaveTemplate(thisElement, "combFilterTemplate", m_combFilterTemplate);
            SaveTemplate(thisElement, "biteFilterTemplate", m_biteFilterTemplate);
            SaveTemplate(thisElement, "stateVariableFilterTemplate", m_stateVariableFilterTemplate);
            SaveTemplate(thisElement, "phaserFilterTemplate", m_phaserFilterTemplate);
            SaveTemplate(thisElement, "formantFilterTemplate", m_formantFilterTemplate);
            SaveTemplate(thisElement, "waveshaperTemplate", m_waveshaperTemplate);
            // The enum's ToString gives the member name, which is the text Enum.TryParse expects
            // when the node is read back.
            thisElement.SetAttribute("moduleFilter", m_moduleFilter.ToString());
            return thisElement;
        }

        public override String ToString()
        {
            return "CSynthModulesMultiView, id = " + m_id;
        }

        /// <summary>
        /// The clone's templates are looked up again through the clone's own layout rather than
        /// copied as references. Each assignment goes through a setter, so the clone's children are
        /// rebuilt once per template that is set.
        /// </summary>
        protected override CView CreateClone()
        {
            // The clone starts from the base class copy. Its template slots are then filled one by
            // one below.
            CSynthModulesMultiView theClone = base.CreateClone() as CSynthModulesMultiView;
            // The filter is set before any template so that each rebuild the template setters
            // trigger already uses the copied filter. Otherwise the intermediate rebuilds would
            // follow the clone's default generator filter until a later setter ran.
            theClone.ModuleFilter = m_moduleFilter;
            // Empty slots are left alone, so the clone's matching slot stays null and adds no
            // children. For example, a source with only a ladder filter set causes exactly one
            // rebuild in the clone.
            if (m_basicOscTemplate != null)
                theClone.BasicOscTemplate = theClone.Layout.GetTemplate(m_basicOscTemplate);
            if (m_granularOscTemplate != null)
                theClone.GranularOscTemplate = theClone.Layout.GetTemplate(m_granularOscTemplate);
            if (m_additiveOscTemplate != null)
                theClone.AdditiveOscTemplate = theClone.Layout.GetTemplate(m_additiveOscTemplate);
            if (m_vectorOscTemplate != null)
                theClone.VectorOscTemplate = theClone.Layout.GetTemplate(m_vectorOscTemplate);
            if (m_wavetableOscTemplate != null)
                theClone.WavetableOscTemplate = theClone.Layout.GetTemplate(m_wavetableOscTemplate);
            if (m_vaOscTemplate != null)
                theClone.VAnalogOscTemplate = theClone.Layout.GetTemplate(m_vaOscTemplate);
            if (m_modTemplate != null)
                theClone.ModTemplate = theClone.Layout.GetTemplate(m_modTemplate);
            if (m_digitalFilterTemplate != null)
                theClone.DigitalFilterTemplate = theClone.Layout.GetTemplate(m_digitalFilterTemplate);
            if (m_vanalogFilterTemplate != null)
                theClone.VAnalogFilterTemplate = theClone.Layout.GetTemplate(m_vanalogFilterTemplate);
            if (m_ladderFilterTemplate != null)
                theClone.LadderFilterTemplate = theClone.Layout.GetTemplate(m_ladderFilterTemplate);
            if (m_diodeLadderFilterTemplate != null)
                theClone.DiodeLadderFilterTemplate = theClone.Layout.GetTemplate(m_diodeLadderFilterTemplate);
            if (m_combFilterTemplate != null)
                theClone.CombFilterTemplate = theClone.Layout.GetTemplate(m_combFilterTemplate);
            if (m_biteFilterTemplate != null)
                theClone.BiteFilterTemplate = theClone.Layout.GetTemplate(m_biteFilterTemplate);
            if (m_stateVariableFilterTemplate != null)
                theClone.StateVariableFilterTemplate = theClone.Layout.GetTemplate(m_stateVariableFilterTemplate);
            if (m_phaserFilterTemplate != null)
                theClone.PhaserFilterTemplate = theClone.Layout.GetTemplate(m_phaserFilterTemplate);
            if (m_formantFilterTemplate != null)
                theClone.FormantFilterTemplate = theClone.Layout.GetTemplate(m_formantFilterTemplate);
            if (m_waveshaperTemplate != null)
                theClone.WaveshaperTemplate = theClone.Layout.GetTemplate(m_waveshaperTemplate);
            return theClone;
        }

        /// <summary>
        /// Appends each non-null template to the caller's list. The list is not cleared and not
        /// de-duplicated, so a template assigned to two slots appears twice and entries from
        /// earlier calls are kept.
        /// </summary>
        public override void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
        {
            if (m_basicOscTemplate != null)
                dialogs.Add(m_basicOscTemplate);
            if (m_granularOscTemplate != null)
                dialogs.Add(m_granularOscTemplate);
            if (m_additiveOscTemplate != null)
                dialogs.Add(m_additiveOscTemplate);
            if (m_vectorOscTemplate != null)
                dialogs.Add(m_vectorOscTemplate);
            if (m_wavetableOscTemplate != null)
                dialogs.Add(m_wavetableOscTemplate);
            if (m_vaOscTemplate != null)
                dialogs.Add(m_vaOscTemplate);
            if (m_modTemplate != null)
                dialogs.Add(m_modTemplate);
            if (m_digitalFilterTemplate != null)
                dialogs.Add(m_digitalFilterTemplate);
            if (m_vanalogFilterTemplate != null)
                dialogs.Add(m_vanalogFilterTemplate);
            if (m_ladderFilterTemplate != null)
                dialogs.Add(m_ladderFilterTemplate);
            if (m_diodeLadderFilterTemplate != null)
                dialogs.Add(m_diodeLadderFilterTemplate);
            if (m_stateVariableFilterTemplate != null)
                dialogs.Add(m_stateVariableFilterTemplate);
            if (m_biteFilterTemplate != null)
                dialogs.Add(m_biteFilterTemplate);
            if (m_combFilterTemplate != null)
                dialogs.Add(m_combFilterTemplate);
            if (m_phaserFilterTemplate != null)
                dialogs.Add(m_phaserFilterTemplate);
            if (m_formantFilterTemplate != null)
                dialogs.Add(m_formantFilterTemplate);
            if (m_waveshaperTemplate != null)
                dialogs.Add(m_waveshaperTemplate);
        }

        /// <summary>
        /// Rebuilds the child views from nothing. It does nothing while XML is loading. After
        /// clearing, it adds children only if a parameter group is bound, so an unbound view ends
        /// up with no children. Within each block the order is fixed: generator templates come
        /// before effect templates.
        /// </summary>
        protected void CreateChildren()
        {
            if (m_bLoadingXML)
                return;
            // Clearing first stops the repeated setter calls from piling up duplicate containers.
            m_views.Clear();
            if (m_parameterGroup != null)
            {
                // SynthModuleAll enables both blocks. For example, with All and only the basic
                // oscillator and ladder slots set, the basic oscillator containers come first,
                // then the ladder containers.
                if (m_moduleFilter == SynthModuleFilter.SynthModuleAll ||
                    m_moduleFilter == SynthModuleFilter.SynthModuleGenerator)
                {
                    // Here the vector slot is built before the wavetable slot, while the XML
                    // constructor loads wavetable first. The load order does not affect the
                    // children because building is deferred until loading ends.
                    if (m_basicOscTemplate != null)
                        AddChildViewForTemplate(m_basicOscTemplate);
                    if (m_granularOscTemplate != null)
                        AddChildViewForTemplate(m_granularOscTemplate);
                    if (m_additiveOscTemplate != null)
                        AddChildViewForTemplate(m_additiveOscTemplate);
                    if (m_vectorOscTemplate != null)
                        AddChildViewForTemplate(m_vectorOscTemplate);
                    if (m_wavetableOscTemplate != null)
                        AddChildViewForTemplate(m_wavetableOscTemplate);
                    if (m_vaOscTemplate != null)
                        AddChildViewForTemplate(m_vaOscTemplate);
                    if (m_modTemplate != null)
                        AddChildViewForTemplate(m_modTemplate);
                }
                // Filter and waveshaper templates are used only for SynthModuleAll or
                // SynthModuleEffect.
                if (m_moduleFilter == SynthModuleFilter.SynthModuleAll ||
                    m_moduleFilter == SynthModuleFilter.SynthModuleEffect)
                {
                    if (m_digitalFilterTemplate != null)
                        AddChildViewForTemplate(m_digitalFilterTemplate);
                    if (m_vanalogFilterTemplate != null)
                        AddChildViewForTemplate(m_vanalogFilterTemplate);
                    if (m_ladderFilterTemplate != null)
                        AddChildViewForTemplate(m_ladderFilterTemplate);
                    if (m_diodeLadderFilterTemplate != null)
                        AddChildViewForTemplate(m_diodeLadderFilterTemplate);
                    if (m_stateVariableFilterTemplate != null)
                        AddChildViewForTemplate(m_stateVariableFilterTemplate);
                    if (m_biteFilterTemplate != null)
                        AddChildViewForTemplate(m_biteFilterTemplate);
                    if (m_combFilterTemplate != null)
                        AddChildViewForTemplate(m_combFilterTemplate);
                    if (m_phaserFilterTemplate != null)
                        AddChildViewForTemplate(m_phaserFilterTemplate);
                    if (m_formantFilterTemplate != null)
                        AddChildViewForTemplate(m_formantFilterTemplate);
                    if (m_waveshaperTemplate != null)
                        AddChildViewForTemplate(m_waveshaperTemplate);
                }
            }
        }

        /// <summary>
        /// Callers invoke this only inside the non-null m_parameterGroup check, which it relies on.
        /// It scans every parameter group in the bound group's chunk and makes one container for
        /// each group whose chunk compares equal to the template's data chunk. One template can
        /// therefore produce zero, one or many children: three matching groups give three
        /// containers that share this template.
        /// </summary>
        protected void AddChildViewForTemplate(CTemplate template)
        {
            CParameterChunk chunk = m_parameterGroup.Chunk;
            // When the chunk appends a dot, child ids are qualified with the bound group's id. For
            // example, a bound id "osc" and a matched group id "2" give "osc.2". Without the dot,
            // the id is just "2".
            string prefix = chunk.AppendDotToId ? m_parameterGroup.Id + "." : "";
            for (int j = 0; j < chunk.ParameterGroups.Count; j++)
            {
                CParameterGroup g = chunk.ParameterGroups[j];
                // The match is made on chunk identity, not on group id or name. A template whose
                // data chunk differs from every group's chunk adds nothing.
                if (g.Chunk == template.DataChunk)
                {
                    string parameterGroupId = prefix + g.Id;
                    // Each container uses this view's skin, layout and dialog. Its parent is set
                    // through AddView rather than through the constructor.
                    CTemplateContainer child = new CTemplateContainer(m_skin, m_layout, m_dialog);
                    child.Template = template;
                    // The template and the qualified id are both assigned before AddView attaches
                    // the container to this view.
                    child.ParameterGroupId = parameterGroupId;
                    AddView(child);
                }
            }
        }
    }
}
