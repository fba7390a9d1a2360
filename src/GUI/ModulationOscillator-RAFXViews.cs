/*
 * Builds a multi-view editor element that shows one template container for each synth module found
 * in a bound parameter chunk. It holds eighteen module templates as properties: seven generator
 * slots and eleven effect slots. Each template is read by name from the XML node on load, written
 * back on save, mapped to the clone's layout on clone, and reported as a dependency. Whenever a
 * template is assigned, CreateChildren throws away all child views and rebuilds them by matching
 * each template's data chunk against the parameter groups of the bound chunk. The XML constructor
 * sets a loading flag so that its many setter calls do not each trigger a rebuild, then rebuilds
 * once at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using GUIEditor.PropertyEditors;
using GUIEditor.CommandObjects;
using GUIEditor.ParameterMetadata;
using System.Windows.Forms;

namespace GUIEditor.GUI
{
  /// <summary>
  /// Chooses which slot groups CreateChildren builds views for: the generator slots, the effect
  /// slots, or both.
  /// </summary>
  public enum SynthModuleFilter
  {
    /// <summary>
    /// As the first member this has value zero, so it is the type's default value and is what a
    /// failed parse in the XML constructor leaves behind.
    /// </summary>
    SynthModuleBoth,
    SynthModuleGenerator,
    SynthModuleEffect
  };
  /// <summary>
  /// Child views are never added here directly from outside; m_views is cleared and refilled from
  /// the assigned templates and the bound parameter group every time CreateChildren runs.
  /// </summary>
  public class CSynthModulesMultiView : CMultiView
  {
    /// <summary>
    /// Only sets the XML node name that names this view type; no templates are assigned, so no
    /// children exist yet.
    /// </summary>
    public CSynthModulesMultiView()
      : base()
    {
      m_nodeName = "CSynthModulesMultiView";
    }

    /// <summary>
    /// Attaches the view to a skin, layout, dialog and parent and sets the node name; as in the
    /// parameterless form, no templates are assigned and no children are built.
    /// </summary>
    public CSynthModulesMultiView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
      : base(skin, layout, dialog, parent)
    {
      m_nodeName = "CSynthModulesMultiView";
    }

    /// <summary>
    /// Restores a saved view from XML: each of the eighteen templates is loaded from its own
    /// attribute key, then the optional filter is read, and children are built once.
    /// </summary>
    public CSynthModulesMultiView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      // Every template setter below calls CreateChildren, which returns at once while this flag is
      // set, so these eighteen assignments cause no rebuilds.
      m_bLoadingXML = true;
      this.BasicOscTemplate = LoadTemplate(node, "basicOscTemplate");
      this.GranularOscTemplate = LoadTemplate(node, "granularOscTemplate");
      this.AdditiveOscTemplate = LoadTemplate(node, "additiveOscTemplate");
      this.WavetableOscTemplate = LoadTemplate(node, "wavetableOscTemplate");
      this.VectorOscTemplate = LoadTemplate(node, "vectorOscTemplate");
      this.VAnalogOscTemplate = LoadTemplate(node, "vaOscTemplate");
      this.ModTemplate = LoadTemplate(node, "modTemplate");
      this.DigitalFilterTemplate = LoadTemplate(node, "digitalFilterTemplate");
      this.VAnalogFilterTemplate = LoadTemplate(node, "vanalogFilterTemplate");
      this.LadderFilterTemplate = LoadTemplate(node, "ladderFilterTemplate");
      this.DiodeLadderFilterTemplate = LoadTemplate(node, "diodeLadderFilterTemplate");
      this.StateVariableFilterTemplate = LoadTemplate(node, "stateVariableFilterTemplate");
      this.BiteFilterTemplate = LoadTemplate(node, "biteFilterTemplate");
      this.CombFilterTemplate = LoadTemplate(node, "combFilterTemplate");
      this.FormantFilterTemplate = LoadTemplate(node, "formantFilterTemplate");
      this.PhaserFilterTemplate = LoadTemplate(node, "phaserFilterTemplate");
      this.WaveshaperTemplate = LoadTemplate(node, "waveshaperTemplate");
      this.OperatorTemplate = LoadTemplate(node, "operatorTemplate");

      // Without this attribute the field keeps its initializer, SynthModuleGenerator.
      if (node.Attributes["moduleFilter"] != null)
      {
        SynthModuleFilter moduleFilter;
        // This TryParse overload is case-sensitive, and on failure it sets moduleFilter to
        // SynthModuleBoth, the zero value, which is then stored; for example "SynthModuleEffect"
        // selects only the effect slots, while "effect" falls back to both groups.
        Enum.TryParse<SynthModuleFilter>(node.Attributes["moduleFilter"].Value, out moduleFilter);
        m_moduleFilter = moduleFilter;
      }
      // The flag must be cleared before the call below, otherwise CreateChildren would return
      // without building anything.
      m_bLoadingXML = false;
      CreateChildren();
    }

    /// <summary>
    /// Applies when neither the XML nor any caller sets a filter, so by default only the generator
    /// slots produce child views.
    /// </summary>
    private SynthModuleFilter m_moduleFilter = SynthModuleFilter.SynthModuleGenerator;
    /// <summary>
    /// The setter only stores the value and does not rebuild; the children reflect the new filter
    /// the next time CreateChildren runs, which any template assignment triggers.
    /// </summary>
    public SynthModuleFilter ModuleFilter
    {
      get { return m_moduleFilter; }
      set { m_moduleFilter = value; }
    }

    /// <summary>
    /// Adds one CTemplateContainer for each parameter group in the bound chunk whose own chunk is
    /// the template's data chunk, so the same template can appear several times. It requires
    /// m_parameterGroup to be non-null, which CreateChildren checks before calling.
    /// </summary>
    protected void AddChildViewForTemplate(CTemplate template)
    {
      CParameterChunk chunk = m_parameterGroup.Chunk;
      // Builds the id prefix for the containers: with AppendDotToId set and a parent group id of
      // "synth", a group "osc1" becomes "synth.osc1"; without it the id stays "osc1".
      String prefix = (chunk.AppendDotToId) ? m_parameterGroup.Id + "." : "";
      for (int i = 0; i < chunk.ParameterGroups.Count; ++i)
      {
        CParameterGroup group = chunk.ParameterGroups[i];
        // A template whose data chunk matches three groups yields three containers, added in group
        // order; a template that matches no group adds nothing.
        if (group.Chunk == template.DataChunk)
        {
          String parameterGroupId = prefix + group.Id;
          CTemplateContainer templateContainer = new CTemplateContainer(m_skin, m_layout, m_dialog);
          templateContainer.Template = template;
          templateContainer.ParameterGroupId = parameterGroupId;
          this.AddView(templateContainer);
        }
      }
    }
    /// <summary>
    /// Rebuilds every child view from scratch, and only outside XML loading. The order of the
    /// checks below fixes the order of the children: generators first, then effects, each group in
    /// a fixed slot order.
    /// </summary>
    protected void CreateChildren()
    {
      if (m_bLoadingXML)
        return;

      // Clearing happens before the null check, so with no bound parameter group the view is left
      // with no children.
      m_views.Clear();
      if (m_parameterGroup != null)
      {
        // Generator order is basic, granular, additive, vector, wavetable, virtual-analog, then
        // mod. An unassigned slot is skipped.
        if (m_moduleFilter == SynthModuleFilter.SynthModuleBoth || m_moduleFilter == SynthModuleFilter.SynthModuleGenerator)
        {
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
        // Effect order is digital, virtual-analog, ladder, diode ladder, state variable, bite,
        // comb, phaser, formant, waveshaper, then operator. With SynthModuleBoth these children
        // follow all generator children.
        if (m_moduleFilter == SynthModuleFilter.SynthModuleBoth || m_moduleFilter == SynthModuleFilter.SynthModuleEffect)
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
          if (m_operatorTemplate != null)
            AddChildViewForTemplate(m_operatorTemplate);
        }
      }
    }

    private CTemplate m_basicOscTemplate;
    /// <summary>
    /// Category groups this slot in the property grid under "Synth Module Templates", and Editor
    /// lets it be picked through CTemplateEditor; every template property below uses the same pair.
    /// </summary>
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate BasicOscTemplate
    {
      get
      {
        return m_basicOscTemplate;
      }
      set
      {
        m_basicOscTemplate = value;
        // Any assignment, including null, clears and re-creates all child containers, not only the
        // ones for this slot.
        CreateChildren();
      }
    }

    private CTemplate m_granularOscTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate GranularOscTemplate
    {
      get
      {
        return m_granularOscTemplate;
      }
      set
      {
        m_granularOscTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_additiveOscTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate AdditiveOscTemplate
    {
      get
      {
        return m_additiveOscTemplate;
      }
      set
      {
        m_additiveOscTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_vectorOscTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate VectorOscTemplate
    {
      get
      {
        return m_vectorOscTemplate;
      }
      set
      {
        m_vectorOscTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_wavetableOscTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate WavetableOscTemplate
    {
      get
      {
        return m_wavetableOscTemplate;
      }
      set
      {
        m_wavetableOscTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_vaOscTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate VAnalogOscTemplate
    {
      get
      {
        return m_vaOscTemplate;
      }
      set
      {
        m_vaOscTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_modTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate ModTemplate
    {
      get
      {
        return m_modTemplate;
      }
      set
      {
        m_modTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_digitalFilterTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate DigitalFilterTemplate
    {
      get
      {
        return m_digitalFilterTemplate;
      }
      set
      {
        m_digitalFilterTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_vanalogFilterTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate VAnalogFilterTemplate
    {
      get
      {
        return m_vanalogFilterTemplate;
      }
      set
      {
        m_vanalogFilterTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_ladderFilterTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate LadderFilterTemplate
    {
      get
      {
        return m_ladderFilterTemplate;
      }
      set
      {
        m_ladderFilterTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_diodeLadderFilterTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate DiodeLadderFilterTemplate
    {
      get
      {
        return m_diodeLadderFilterTemplate;
      }
      set
      {
        m_diodeLadderFilterTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_stateVariableFilterTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate StateVariableFilterTemplate
    {
      get
      {
        return m_stateVariableFilterTemplate;
      }
      set
      {
        m_stateVariableFilterTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_biteFilterTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate BiteFilterTemplate
    {
      get
      {
        return m_biteFilterTemplate;
      }
      set
      {
        m_biteFilterTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_combFilterTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate CombFilterTemplate
    {
      get
      {
        return m_combFilterTemplate;
      }
      set
      {
        m_combFilterTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_phaserFilterTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate PhaserFilterTemplate
    {
      get
      {
        return m_phaserFilterTemplate;
      }
      set
      {
        m_phaserFilterTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_formantFilterTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate FormantFilterTemplate
    {
      get
      {
        return m_formantFilterTemplate;
      }
      set
      {
        m_formantFilterTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_waveshaperTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate WaveshaperTemplate
    {
      get
      {
        return m_waveshaperTemplate;
      }
      set
      {
        m_waveshaperTemplate = value;
        CreateChildren();
      }
    }

    private CTemplate m_operatorTemplate;
    [Category("Synth Module Templates")]
    [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
    public CTemplate OperatorTemplate
    {
      get
      {
        return m_operatorTemplate;
      }
      set
      {
        m_operatorTemplate = value;
        CreateChildren();
      }
    }

    /// <summary>
    /// Writes the base element and then each template under the same key the XML constructor reads
    /// it from. The order here differs from loading, but it does not matter, because each value is
    /// looked up by key.
    /// </summary>
    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement element = base.Save(parentElement);

      SaveTemplate(element, "basicOscTemplate", m_basicOscTemplate);
      SaveTemplate(element, "granularOscTemplate", m_granularOscTemplate);
      SaveTemplate(element, "additiveOscTemplate", m_additiveOscTemplate);
      SaveTemplate(element, "vectorOscTemplate", m_vectorOscTemplate);
      SaveTemplate(element, "wavetableOscTemplate", m_wavetableOscTemplate);
      SaveTemplate(element, "vaOscTemplate", m_vaOscTemplate);
      SaveTemplate(element, "modTemplate", m_modTemplate);
      SaveTemplate(element, "digitalFilterTemplate", m_digitalFilterTemplate);
      SaveTemplate(element, "vanalogFilterTemplate", m_vanalogFilterTemplate);
      SaveTemplate(element, "ladderFilterTemplate", m_ladderFilterTemplate);
      SaveTemplate(element, "diodeLadderFilterTemplate", m_diodeLadderFilterTemplate);
      SaveTemplate(element, "combFilterTemplate", m_combFilterTemplate);
      SaveTemplate(element, "biteFilterTemplate", m_biteFilterTemplate);
      SaveTemplate(element, "stateVariableFilterTemplate", m_stateVariableFilterTemplate);
      SaveTemplate(element, "phaserFilterTemplate", m_phaserFilterTemplate);
      SaveTemplate(element, "formantFilterTemplate", m_formantFilterTemplate);
      SaveTemplate(element, "waveshaperTemplate", m_waveshaperTemplate);
      SaveTemplate(element, "operatorTemplate", m_operatorTemplate);
      // Stored as the enum member name, which is the exact text the XML constructor's
      // case-sensitive TryParse reads back.
      element.SetAttribute("moduleFilter", m_moduleFilter.ToString());

      return element;
    }

    public override string ToString()
    {
      // Uses the base view's m_id, so views of this type are told apart by id in lists and debug
      // output.
      return "CSynthModulesMultiView, id = " + m_id;
    }

    /// <summary>
    /// Starts from the base clone and then gives the copy its own counterpart of each assigned
    /// template, looked up through the copy's layout.
    /// </summary>
    protected override CView CreateClone()
    {
      CSynthModulesMultiView res = base.CreateClone() as CSynthModulesMultiView;
      if (m_basicOscTemplate != null)
        res.BasicOscTemplate = res.Layout.GetTemplate(m_basicOscTemplate);
      if (m_granularOscTemplate != null)
        res.GranularOscTemplate = res.Layout.GetTemplate(m_granularOscTemplate);
      if (m_additiveOscTemplate != null)
        res.AdditiveOscTemplate = res.Layout.GetTemplate(m_additiveOscTemplate);
      if (m_vectorOscTemplate != null)
        res.VectorOscTemplate = res.Layout.GetTemplate(m_vectorOscTemplate);
      if (m_wavetableOscTemplate != null)
        res.WavetableOscTemplate = res.Layout.GetTemplate(m_wavetableOscTemplate);
      if (m_vaOscTemplate != null)
        res.VAnalogOscTemplate = res.Layout.GetTemplate(m_vaOscTemplate);
      if (m_modTemplate != null)
        res.ModTemplate = res.Layout.GetTemplate(m_modTemplate);
      if (m_digitalFilterTemplate != null)
        res.DigitalFilterTemplate = res.Layout.GetTemplate(m_digitalFilterTemplate);
      if (m_vanalogFilterTemplate != null)
        res.VAnalogFilterTemplate = res.Layout.GetTemplate(m_vanalogFilterTemplate);
      if (m_ladderFilterTemplate != null)
        res.LadderFilterTemplate = res.Layout.GetTemplate(m_ladderFilterTemplate);
      if (m_diodeLadderFilterTemplate != null)
        res.DiodeLadderFilterTemplate = res.Layout.GetTemplate(m_diodeLadderFilterTemplate);
      if (m_combFilterTemplate != null)
        res.CombFilterTemplate = res.Layout.GetTemplate(m_combFilterTemplate);
      if (m_biteFilterTemplate != null)
        res.BiteFilterTemplate = res.Layout.GetTemplate(m_biteFilterTemplate);
      if (m_stateVariableFilterTemplate != null)
        res.StateVariableFilterTemplate = res.Layout.GetTemplate(m_stateVariableFilterTemplate);
      if (m_phaserFilterTemplate != null)
        res.PhaserFilterTemplate = res.Layout.GetTemplate(m_phaserFilterTemplate);
      if (m_formantFilterTemplate != null)
        res.FormantFilterTemplate = res.Layout.GetTemplate(m_formantFilterTemplate);
      if (m_waveshaperTemplate != null)
        res.WaveshaperTemplate = res.Layout.GetTemplate(m_waveshaperTemplate);
      if (m_operatorTemplate != null)
        res.OperatorTemplate = res.Layout.GetTemplate(m_operatorTemplate);

      return res;
    }
    /// <summary>
    /// Appends every assigned template to the caller's list, in generator-then-effect slot order,
    /// and skips null slots. No check for existing entries is made, so a template used in two slots
    /// is added twice.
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
      if (m_operatorTemplate != null)
        dialogs.Add(m_operatorTemplate);
    }

  }
}
