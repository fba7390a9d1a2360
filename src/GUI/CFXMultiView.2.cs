/*
 * Gives a multi-view control sixteen named effect template slots, plus five template containers
 * when the control is built fresh. Each slot goes through the same path: it is read from an XML
 * key in the node constructor, edited through a property, written back under the same key in Save,
 * remapped into the clone's layout in CreateClone, and reported as a dependency in
 * GetDependentTemplatesAndDialogs. A null slot is skipped by the clone and dependency steps. A new
 * slot has to be added to all five places, with the identical key string in the load and save
 * lists, or it will be lost between sessions.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;

namespace GUIEditor.GUI
{
    //////////////////////////////////////////////////////////////////////////////////
    /// CFXMultiView
    ///  !<adds new members                    
    //////////////////////////////////////////////////////////////////////////////////
    public class CFXMultiView : CMultiView
    {
        /// <summary>
        /// Effect template slots, one per effect kind. Each is independent and may be null. Nothing
        /// here stops the same template from sitting in several slots.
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
        private CTemplate m_EmptyTemplate;
        private CTemplate m_HarmonicExciterFXTemplate;
        private CTemplate m_OverdriveFXTemplate;
        private CTemplate m_GuitarCabinFXTemplate;

        /// <summary>
        /// Parameterless constructor. It only sets the node name and adds no child views, unlike
        /// the constructor that takes a skin and layout.
        /// </summary>
        public CFXMultiView()
        {
            // Node name used for this control type, matching the text ToString reports.
            m_nodeName = "CFXMultiView";
        }



        //////////////////////////////////////////////////////////////////////////////////
        public CFXMultiView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            // Sets the node name again after the base constructor has run, so this type's name is
            // the one kept.
            m_nodeName = "CFXMultiView";
            // Adds five CTemplateContainer children, each parented to this view, so a newly
            // created control starts with five container views. All template slots stay null until
            // they are assigned.
            AddView(new CTemplateContainer(skin, layout, dialog, this));
            AddView(new CTemplateContainer(skin, layout, dialog, this));
            AddView(new CTemplateContainer(skin, layout, dialog, this));
            AddView(new CTemplateContainer(skin, layout, dialog, this));
            AddView(new CTemplateContainer(skin, layout, dialog, this));
        }


        //////////////////////////////////////////////////////////////////////////////////
        public CFXMultiView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // Loads every slot from the XML node by its key. These keys must match those in Save
            // character for character, or a saved slot will not be read back. This constructor
            // sets no node name and adds no containers itself.
            m_DistortionFXTemplate = LoadTemplate(node, "distortionFXTemplate");
            m_LoFiFXTemplate = LoadTemplate(node, "loFiFXTemplate");
            m_CompressorFXTemplate = LoadTemplate(node, "compressorFXTemplate");
            m_EnsembleFXTemplate = LoadTemplate(node, "ensembleFXTemplate");
            m_PhaserFXTemplate = LoadTemplate(node, "phaserFXTemplate");
            m_EQFXTemplate = LoadTemplate(node, "eqFXTemplate");
            m_VocoderFXTemplate = LoadTemplate(node, "vocoderFXTemplate");
            m_DelayFXTemplate = LoadTemplate(node, "delayFXTemplate");
            m_ChorusFXTemplate = LoadTemplate(node, "chorusFXTemplate");
            // The tremolo key is "tremoloTemplate", without the "FX" the other keys carry. Save
            // uses the same spelling, so the pair round-trips; renaming one side alone would drop
            // the slot.
            m_TremoloFXTemplate = LoadTemplate(node, "tremoloTemplate");
            m_ReverbFXTemplate = LoadTemplate(node, "reverbFXTemplate");
            m_FilterbankFXTemplate = LoadTemplate(node, "filterbankFXTemplate");
            m_EmptyTemplate = LoadTemplate(node, "emptyFXTemplate");
            m_HarmonicExciterFXTemplate = LoadTemplate(node, "harmonicExciterFXTemplate");
            m_OverdriveFXTemplate = LoadTemplate(node, "overdriveFXTemplate");
            // The key "guitarcabinFXTemplate" is all lower case after "guitar", unlike the
            // property name; Save uses the same form.
            m_GuitarCabinFXTemplate = LoadTemplate(node, "guitarcabinFXTemplate");
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate DistortionFXTemplate
        {
            // The Category attribute groups this property under "Effect Templates" in the property
            // grid, and the Editor attribute opens CTemplateEditor to pick the value. The setter
            // stores whatever it is given, null included, and a null slot is then skipped when
            // cloning and when listing dependencies. The other template properties follow the same
            // pattern.
            get { return m_DistortionFXTemplate; }
            set { m_DistortionFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate LoFiFXTemplate
        {
            get { return m_LoFiFXTemplate; }
            set { m_LoFiFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate CompressorFXTemplate
        {
            get { return m_CompressorFXTemplate; }
            set { m_CompressorFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate EnsembleFXTemplate
        {
            get { return m_EnsembleFXTemplate; }
            set { m_EnsembleFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate PhaserFXTemplate
        {
            get { return m_PhaserFXTemplate; }
            set { m_PhaserFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate EQFXTemplate
        {
            get { return m_EQFXTemplate; }
            set { m_EQFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate VocoderFXTemplate
        {
            get { return m_VocoderFXTemplate; }
            set { m_VocoderFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate DelayFXTemplate
        {
            get { return m_DelayFXTemplate; }
            set { m_DelayFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate ChorusFXTemplate
        {
            get { return m_ChorusFXTemplate; }
            set { m_ChorusFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate TremoloFXTemplate
        {
            get { return m_TremoloFXTemplate; }
            set { m_TremoloFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate ReverbFXTemplate
        {
            get { return m_ReverbFXTemplate; }
            set { m_ReverbFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate FilterbankFXTemplate
        {
            get { return m_FilterbankFXTemplate; }
            set { m_FilterbankFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate EmptyFXTemplate
        {
            // Exposed as EmptyFXTemplate but backed by m_EmptyTemplate and saved under
            // "emptyFXTemplate". The property name is what CreateClone assigns through.
            get { return m_EmptyTemplate; }
            set { m_EmptyTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate HarmonicExciterFXTemplate
        {
            get { return m_HarmonicExciterFXTemplate; }
            set { m_HarmonicExciterFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate GuitarCabinFXTemplate
        {
            get { return m_GuitarCabinFXTemplate; }
            set { m_GuitarCabinFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        [Category("Effect Templates"), Editor(typeof(PropertyEditors.CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate OverdriveFXTemplate
        {
            get { return m_OverdriveFXTemplate; }
            set { m_OverdriveFXTemplate = value; }
        }

        //////////////////////////////////////////////////////////////////////////////////
        public override XmlElement Save(XmlElement parentElement)
        {
            // The base class writes its own element first and returns it, and every template is
            // written into that returned element, not into parentElement. That element is also
            // what this method returns.
            XmlElement parentNode = base.Save(parentElement);
            // Writes the sixteen slots in the same order the node constructor reads them. Only the
            // key strings matter for the round trip, not the order.
            SaveTemplate(parentNode, "distortionFXTemplate", m_DistortionFXTemplate);
            SaveTemplate(parentNode, "loFiFXTemplate", m_LoFiFXTemplate);
            SaveTemplate(parentNode, "compressorFXTemplate", m_CompressorFXTemplate);
            SaveTemplate(parentNode, "ensembleFXTemplate", m_EnsembleFXTemplate);
            SaveTemplate(parentNode, "phaserFXTemplate", m_PhaserFXTemplate);
            SaveTemplate(parentNode, "eqFXTemplate", m_EQFXTemplate);
            SaveTemplate(parentNode, "vocoderFXTemplate", m_VocoderFXTemplate);
            SaveTemplate(parentNode, "delayFXTemplate", m_DelayFXTemplate);
            SaveTemplate(parentNode, "chorusFXTemplate", m_ChorusFXTemplate);
            SaveTemplate(parentNode, "tremoloTemplate", m_TremoloFXTemplate);
            SaveTemplate(parentNode, "reverbFXTemplate", m_ReverbFXTemplate);
            SaveTemplate(parentNode, "filterbankFXTemplate", m_FilterbankFXTemplate);
            SaveTemplate(parentNode, "emptyFXTemplate", m_EmptyTemplate);
            SaveTemplate(parentNode, "harmonicExciterFXTemplate", m_HarmonicExciterFXTemplate);
            SaveTemplate(parentNode, "overdriveFXTemplate", m_OverdriveFXTemplate);
            SaveTemplate(parentNode, "guitarcabinFXTemplate", m_GuitarCabinFXTemplate);

            // Returns the element the base created, so callers and subclasses can add more to it.
            return parentNode;
        }

        public override String ToString()
        {
            // Builds the display text from the id, so an id of 7 gives "CFXMultiView, id = 7".
            return "CFXMultiView, id = " + m_id;
        }

        protected override CView CreateClone()
        {
            // Relies on base.CreateClone producing an instance of this type: the "as" cast gives
            // null for any other type, and the next line reads p.Layout.
            CFXMultiView p = base.CreateClone() as CFXMultiView;
            // Each non-null template is not copied directly. It is passed to the clone's layout
            // through GetTemplate, and the result is assigned through the property, so the clone
            // points at the template its own layout returns. A null slot is never looked up, and
            // the clone's property keeps whatever base.CreateClone left there. The order of these
            // lines differs from the load and save lists, which is harmless because each
            // assignment stands alone.
            if (m_EmptyTemplate != null) p.EmptyFXTemplate = p.Layout.GetTemplate(m_EmptyTemplate);
            if (m_ChorusFXTemplate != null) p.ChorusFXTemplate = p.Layout.GetTemplate(m_ChorusFXTemplate);
            if (m_CompressorFXTemplate != null) p.CompressorFXTemplate = p.Layout.GetTemplate(m_CompressorFXTemplate);
            if (m_DelayFXTemplate != null) p.DelayFXTemplate = p.Layout.GetTemplate(m_DelayFXTemplate);
            if (m_DistortionFXTemplate != null) p.DistortionFXTemplate = p.Layout.GetTemplate(m_DistortionFXTemplate);
            if (m_EnsembleFXTemplate != null) p.EnsembleFXTemplate = p.Layout.GetTemplate(m_EnsembleFXTemplate);
            if (m_EQFXTemplate != null) p.EQFXTemplate = p.Layout.GetTemplate(m_EQFXTemplate);
            if (m_FilterbankFXTemplate != null) p.FilterbankFXTemplate = p.Layout.GetTemplate(m_FilterbankFXTemplate);
            if (m_LoFiFXTemplate != null) p.LoFiFXTemplate = p.Layout.GetTemplate(m_LoFiFXTemplate);
            if (m_PhaserFXTemplate != null) p.PhaserFXTemplate = p.Layout.GetTemplate(m_PhaserFXTemplate);
            if (m_ReverbFXTemplate != null) p.ReverbFXTemplate = p.Layout.GetTemplate(m_ReverbFXTemplate);
            if (m_TremoloFXTemplate != null) p.TremoloFXTemplate = p.Layout.GetTemplate(m_TremoloFXTemplate);
            if (m_VocoderFXTemplate != null) p.VocoderFXTemplate = p.Layout.GetTemplate(m_VocoderFXTemplate);
            if (m_HarmonicExciterFXTemplate != null) p.HarmonicExciterFXTemplate = p.Layout.GetTemplate(m_HarmonicExciterFXTemplate);
            if (m_OverdriveFXTemplate != null) p.OverdriveFXTemplate = p.Layout.GetTemplate(m_OverdriveFXTemplate);
            if (m_GuitarCabinFXTemplate != null) p.GuitarCabinFXTemplate = p.Layout.GetTemplate(m_GuitarCabinFXTemplate);

            return p;
        }

        public override void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
        {
            // Appends each non-null template to the caller's list; CTemplate values go into a List
            // of CDialog, so CTemplate is assignable to CDialog. The list is neither cleared nor
            // checked for duplicates here, so a template held in two slots is added twice. Entries
            // already in the list are kept.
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
            // With all sixteen slots set, sixteen entries are appended; with none set, the list is
            // unchanged.
            if (m_GuitarCabinFXTemplate != null) dialogs.Add(m_GuitarCabinFXTemplate);
        }
    }
}
