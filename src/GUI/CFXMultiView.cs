/*
 * Keeps one template reference for each effect kind of an effects multi-view and moves those
 * references between XML, a property grid, clones and dependency lists. The XML constructor fills
 * every field through LoadTemplate under a fixed key. Save writes the same fields back under the
 * same keys, so a template survives a save and load only while both key lists stay identical.
 * CreateClone re-resolves each set template through the clone's layout.
 * GetDependentTemplatesAndDialogs reports the set ones to the caller. Fields can be null; clone
 * and dependency code skip them, and setting a template never rebuilds child views.
 */
using System.Collections.Generic;

using System.Xml;

namespace GUIEditor.GUI
{
    public class CFXMultiView : CMultiView
    {
        /// <summary>
        /// One slot per effect kind; each is loaded, saved, cloned and reported under the same name
        /// in every method below, so a new effect needs an entry in all five places.
        /// </summary>
        private CTemplate m_DistortionFXTemplate;
        private CTemplate m_LoFiFXTemplate;
        private CTemplate m_CompressorFXTemplate;
        private CTemplate m_EnsembleFXTemplate;
        private CTemplate m_PhaserFXTemplate;
        private CTemplate m_EQFXTemplate;
        private CTemplate m_VocoderFXTemplate;
        private CTemplate m_DelayFXTemplate;
        private CTemplate m_ChorusFXTemplate;
        private CTemplate m_TremoloFXTemplate;
        private CTemplate m_ReverbFXTemplate;
        private CTemplate m_FilterbankFXTemplate;
        /// <summary>
        /// Exposed through the EmptyFXTemplate property and stored under the "emptyFXTemplate" key,
        /// although the field name lacks "FX".
        /// </summary>
        private CTemplate m_EmptyTemplate;
        private CTemplate m_HarmonicExciterFXTemplate;
        private CTemplate m_OverdriveFXTemplate;
        private CTemplate m_GuitarCabinFXTemplate;

        /// <summary>
        /// Parameterless constructor sets only the node name; no child views or templates are
        /// created.
        /// </summary>
        public CFXMultiView()
            : base()
        {
            m_nodeName = "CFXMultiView";
        }
        /// <summary>
        /// Constructor for a view created in the editor rather than read from XML; it builds a
        /// fixed set of empty children.
        /// </summary>
        public CFXMultiView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CFXMultiView";

            // Adds five CTemplateContainer children with this view as parent; none is given a
            // template or parameter group here, and the count is fixed regardless of how many
            // effect templates are later set.
            AddView(new CTemplateContainer(skin, layout, dialog, this));
            AddView(new CTemplateContainer(skin, layout, dialog, this));
            AddView(new CTemplateContainer(skin, layout, dialog, this));
            AddView(new CTemplateContainer(skin, layout, dialog, this));
            AddView(new CTemplateContainer(skin, layout, dialog, this));
        }

        /// <summary>
        /// Builds the view from an XML node; unlike the other two constructors it assigns no
        /// m_nodeName here and adds no child views itself.
        /// </summary>
        public CFXMultiView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // Each call reads one template by key; a slot whose key is absent may come back null,
            // which CreateClone and GetDependentTemplatesAndDialogs both tolerate.
            m_DistortionFXTemplate = LoadTemplate(node, "distortionFXTemplate");
            m_LoFiFXTemplate = LoadTemplate(node, "loFiFXTemplate");
            m_CompressorFXTemplate = LoadTemplate(node, "compressorFXTemplate");
            m_EnsembleFXTemplate = LoadTemplate(node, "ensembleFXTemplate");
            m_PhaserFXTemplate = LoadTemplate(node, "phaserFXTemplate");
            m_EQFXTemplate = LoadTemplate(node, "eqFXTemplate");
            m_VocoderFXTemplate = LoadTemplate(node, "vocoderFXTemplate");
            m_DelayFXTemplate = LoadTemplate(node, "delayFXTemplate");
            m_ChorusFXTemplate = LoadTemplate(node, "chorusFXTemplate");
            // The tremolo key has no "FX" in it; Save uses the same spelling, and changing only
            // one side would drop the tremolo template on the next load.
            m_TremoloFXTemplate = LoadTemplate(node, "tremoloTemplate");
            m_ReverbFXTemplate = LoadTemplate(node, "reverbFXTemplate");
            m_FilterbankFXTemplate = LoadTemplate(node, "filterbankFXTemplate");
            m_EmptyTemplate = LoadTemplate(node, "emptyFXTemplate");
            m_HarmonicExciterFXTemplate = LoadTemplate(node, "harmonicExciterFXTemplate");
            m_OverdriveFXTemplate = LoadTemplate(node, "overdriveFXTemplate");
            m_GuitarCabinFXTemplate = LoadTemplate(node, "guitarcabinFXTemplate");
        }

        // properties
        #region Properties
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate DistortionFXTemplate
        {
            // Every property in this region is a plain get/set over its field with no validation
            // or side effect; the Category attribute groups them under "Effect Templates" in a
            // property grid and the Editor attribute opens CTemplateEditor to pick the value.
            get
            {
                return m_DistortionFXTemplate;
            }
            set
            {
                m_DistortionFXTemplate = value;
            }
        }
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate LoFiFXTemplate
        {
            // Setting a property only swaps the reference; existing child containers keep whatever
            // template they had.
            get
            {
                return m_LoFiFXTemplate;
            }
            set
            {
                m_LoFiFXTemplate = value;
            }
        }
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate CompressorFXTemplate
        {
            get
            {
                return m_CompressorFXTemplate;
            }
            set
            {
                m_CompressorFXTemplate = value;
            }
        }
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate EnsembleFXTemplate
        {
            get
            {
                return m_EnsembleFXTemplate;
            }
            set
            {
                m_EnsembleFXTemplate = value;
            }
        }
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate PhaserFXTemplate
        {
            get
            {
                return m_PhaserFXTemplate;
            }
            set
            {
                m_PhaserFXTemplate = value;
            }
        }
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate EQFXTemplate
        {
            get
            {
                return m_EQFXTemplate;
            }
            set
            {
                m_EQFXTemplate = value;
            }
        }
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate VocoderFXTemplate
        {
            get
            {
                return m_VocoderFXTemplate;
            }
            set
            {
                m_VocoderFXTemplate = value;
            }
        }
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate DelayFXTemplate
        {
            get
            {
                return m_DelayFXTemplate;
            }
            set
            {
                m_DelayFXTemplate = value;
            }

        }
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate ChorusFXTemplate
        {
            get
            {
                return m_ChorusFXTemplate;
            }
            set
            {
                m_ChorusFXTemplate = value;
            }
        }
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate TremoloFXTemplate
        {
            get
            {
                return m_TremoloFXTemplate;
            }
            set
            {
                m_TremoloFXTemplate = value;
            }

        }
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate ReverbFXTemplate
        {
            get
            {
                return m_ReverbFXTemplate;
            }
            set
            {
                m_ReverbFXTemplate = value;
            }

        }
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate FilterbankFXTemplate
        {
            get
            {
                return m_FilterbankFXTemplate;
            }
            set
            {
                m_FilterbankFXTemplate = value;
            }
        }

        /// <summary>
        /// Maps to m_EmptyTemplate; CreateClone assigns through this property name, so renaming it
        /// also means updating that call.
        /// </summary>
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate EmptyFXTemplate
        {
            get
            {
                return m_EmptyTemplate;
            }
            set
            {
                m_EmptyTemplate = value;
            }
        }

        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate HarmonicExciterFXTemplate
        {
            get
            {
                return m_HarmonicExciterFXTemplate;
            }
            set
            {
                m_HarmonicExciterFXTemplate = value;
            }
        }

        /// <summary>
        /// Declared before OverdriveFXTemplate, but Save, the XML constructor and the dependency
        /// list handle overdrive first; the order of these properties affects only source layout.
        /// </summary>
        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate GuitarCabinFXTemplate
        {
            get
            {
                return m_GuitarCabinFXTemplate;
            }
            set
            {
                m_GuitarCabinFXTemplate = value;
            }
        }

        [System.ComponentModel.Category("Effect Templates")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate OverdriveFXTemplate
        {
            get
            {
                return m_OverdriveFXTemplate;
            }
            set
            {
                m_OverdriveFXTemplate = value;
            }
        }

        #endregion

        /// <summary>
        /// Lets the base class write its own data and return the element, then appends each
        /// template under its key. This relies on base.Save returning the element created for this
        /// view, so the templates land beside the base attributes.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement xmlInfo = base.Save(parentElement);

            // Keys and their order mirror the XML constructor; the load side looks templates up by
            // key, so only the key spelling has to match.
            SaveTemplate(xmlInfo, "distortionFXTemplate", m_DistortionFXTemplate);
            SaveTemplate(xmlInfo, "loFiFXTemplate", m_LoFiFXTemplate);
            SaveTemplate(xmlInfo, "compressorFXTemplate", m_CompressorFXTemplate);
            SaveTemplate(xmlInfo, "ensembleFXTemplate", m_EnsembleFXTemplate);
            SaveTemplate(xmlInfo, "phaserFXTemplate", m_PhaserFXTemplate);
            SaveTemplate(xmlInfo, "eqFXTemplate", m_EQFXTemplate);
            SaveTemplate(xmlInfo, "vocoderFXTemplate", m_VocoderFXTemplate);
            SaveTemplate(xmlInfo, "delayFXTemplate", m_DelayFXTemplate);
            SaveTemplate(xmlInfo, "chorusFXTemplate", m_ChorusFXTemplate);
            // Must stay "tremoloTemplate" to match the key read at construction.
            SaveTemplate(xmlInfo, "tremoloTemplate", m_TremoloFXTemplate);
            SaveTemplate(xmlInfo, "reverbFXTemplate", m_ReverbFXTemplate);
            SaveTemplate(xmlInfo, "filterbankFXTemplate", m_FilterbankFXTemplate);
            SaveTemplate(xmlInfo, "emptyFXTemplate", m_EmptyTemplate);
            SaveTemplate(xmlInfo, "harmonicExciterFXTemplate", m_HarmonicExciterFXTemplate);
            SaveTemplate(xmlInfo, "overdriveFXTemplate", m_OverdriveFXTemplate);
            SaveTemplate(xmlInfo, "guitarcabinFXTemplate", m_GuitarCabinFXTemplate);

            return xmlInfo;
        }

        /// <summary>
        /// Text form used wherever the view is shown as a string, e.g. an id of 7 gives
        /// "CFXMultiView, id = 7".
        /// </summary>
        public override string ToString()
        {
            return "CFXMultiView, id = " + m_id;
        }

        /// <summary>
        /// Copies the base view, then points each of the clone's template slots at the template its
        /// own layout returns for the original one.
        /// </summary>
        protected override CView CreateClone()
        {
            // The cast expects base.CreateClone to produce a CFXMultiView; any other result makes
            // clone null, and the next statement dereferences it.
            CFXMultiView clone = base.CreateClone() as CFXMultiView;

            // slightly sketchy method of cloning templates:
            // copy a reference to the ones that loaded
            CLayout layout = clone.Layout;
            // Null slots are skipped, so the clone's matching property is simply not assigned; set
            // slots go through the public setters, which here only store the reference.
            if (m_EmptyTemplate != null) clone.EmptyFXTemplate = layout.GetTemplate(m_EmptyTemplate);
            if (m_ChorusFXTemplate != null) clone.ChorusFXTemplate = layout.GetTemplate(m_ChorusFXTemplate);
            if (m_CompressorFXTemplate != null) clone.CompressorFXTemplate = layout.GetTemplate(m_CompressorFXTemplate);
            if (m_DelayFXTemplate != null) clone.DelayFXTemplate = layout.GetTemplate(m_DelayFXTemplate);
            if (m_DistortionFXTemplate != null) clone.DistortionFXTemplate = layout.GetTemplate(m_DistortionFXTemplate);
            if (m_EnsembleFXTemplate != null) clone.EnsembleFXTemplate = layout.GetTemplate(m_EnsembleFXTemplate);
            if (m_EQFXTemplate != null) clone.EQFXTemplate = layout.GetTemplate(m_EQFXTemplate);
            if (m_FilterbankFXTemplate != null) clone.FilterbankFXTemplate = layout.GetTemplate(m_FilterbankFXTemplate);
            if (m_LoFiFXTemplate != null) clone.LoFiFXTemplate = layout.GetTemplate(m_LoFiFXTemplate);
            if (m_PhaserFXTemplate != null) clone.PhaserFXTemplate = layout.GetTemplate(m_PhaserFXTemplate);
            if (m_ReverbFXTemplate != null) clone.ReverbFXTemplate = layout.GetTemplate(m_ReverbFXTemplate);
            if (m_TremoloFXTemplate != null) clone.TremoloFXTemplate = layout.GetTemplate(m_TremoloFXTemplate);
            if (m_VocoderFXTemplate != null) clone.VocoderFXTemplate = layout.GetTemplate(m_VocoderFXTemplate);
            if (m_HarmonicExciterFXTemplate != null) clone.HarmonicExciterFXTemplate = layout.GetTemplate(m_HarmonicExciterFXTemplate);
            if (m_OverdriveFXTemplate != null) clone.OverdriveFXTemplate = layout.GetTemplate(m_OverdriveFXTemplate);
			// Guitar cabin is handled last here, after overdrive, matching the order used in Save.
			if (m_GuitarCabinFXTemplate != null) clone.GuitarCabinFXTemplate = layout.GetTemplate(m_GuitarCabinFXTemplate);

            return clone;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it; every non-null template is added, so
        /// the same template held in two slots appears twice, and an all-null view adds nothing.
        /// </summary>
        public override void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
        {
            // Passing a CTemplate to a List<CDialog> compiles only because CTemplate converts to
            // CDialog, so templates count as dialogs for whoever consumes this list.
            if (m_DistortionFXTemplate != null) dialogs.Add(m_DistortionFXTemplate);
            if (m_LoFiFXTemplate != null) dialogs.Add(m_LoFiFXTemplate);
            if (m_CompressorFXTemplate != null) dialogs.Add(m_CompressorFXTemplate);
            if (m_EnsembleFXTemplate != null) dialogs.Add(m_EnsembleFXTemplate);
            if (m_PhaserFXTemplate != null) dialogs.Add(m_PhaserFXTemplate);
            if (m_EQFXTemplate != null) dialogs.Add(m_EQFXTemplate);
            if (m_VocoderFXTemplate != null) dialogs.Add(m_VocoderFXTemplate);
            if (m_DelayFXTemplate != null) dialogs.Add(m_DelayFXTemplate);
            if (m_ChorusFXTemplate != null) dialogs.Add(m_ChorusFXTemplate);
            if (m_TremoloFXTemplate != null) dialogs.Add(m_TremoloFXTemplate);
            if (m_ReverbFXTemplate != null) dialogs.Add(m_ReverbFXTemplate);
            if (m_FilterbankFXTemplate != null) dialogs.Add(m_FilterbankFXTemplate);
            if (m_EmptyTemplate != null) dialogs.Add(m_EmptyTemplate);
            if (m_HarmonicExciterFXTemplate != null) dialogs.Add(m_HarmonicExciterFXTemplate);
            if (m_OverdriveFXTemplate != null) dialogs.Add(m_OverdriveFXTemplate);
            if (m_GuitarCabinFXTemplate != null) dialogs.Add(m_GuitarCabinFXTemplate);
        }
    }
}
