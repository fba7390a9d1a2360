/*
 * Holds a vertical stack of insert-effect slots for a skin layout: how many slots fit on a page,
 * the slot spacing, the scrollbar look, and one template per effect type. The XML constructor
 * reads the sizes from attributes, which are scaled by the skin. Templates come from one of two
 * formats. A node with no children gets its templates from attributes. A node with a single
 * "EffectTemplates" child gets them from LoadChildren, which builds and registers new templates by
 * position. Save writes everything back as attributes. Draw recomputes the slot size on each call
 * and outlines the slots, and CreateClone points the copy's templates at the matching templates in
 * the copy's layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    public class CInsertFXContainer : CViewContainer
    {
        /// <summary>
        /// Gap in pixels between slots, and also the left inset of every slot. Unscaled when it is
        /// not read from XML.
        /// </summary>
        private int m_viewSpacing = 1;
        /// <summary>
        /// Slots shown at once. Draw divides by this value, so it must not be zero.
        /// </summary>
        private int m_numberOfVisibleViews = 5;
        /// <summary>
        /// Starts as the scaled "effectHeight" attribute, but each Draw call overwrites it with the
        /// height computed from the container size. Save writes whichever value was set last.
        /// </summary>
        private int m_viewHeight;
        /// <summary>
        /// Never read from XML. It is only set by Draw, so it stays 0 until the first draw.
        /// </summary>
        private int m_viewWidth;

        /// <summary>
        /// One template per effect type. Each may be null, and every method that uses them checks
        /// for null first, except Save, which hands null straight to SaveTemplate.
        /// </summary>
        CTemplate m_DistortionFXTemplate;
        CTemplate m_LoFiFXTemplate;
        CTemplate m_CompressorFXTemplate;
        CTemplate m_EnsembleFXTemplate;
        CTemplate m_PhaserFXTemplate;
        CTemplate m_EQFXTemplate;
        CTemplate m_VocoderFXTemplate;
        CTemplate m_DelayFXTemplate;
        CTemplate m_ChorusFXTemplate;
        CTemplate m_TremoloFXTemplate;
        CTemplate m_ReverbFXTemplate;
        CTemplate m_FilterbankFXTemplate;
        CTemplate m_EmptyTemplate;
        CTemplate m_HarmonicExciterFXTemplate;
        CTemplate m_OverdriveFXTemplate;
        CTemplate m_GuitarCabinFXTemplate;

        /// <summary>
        /// Set from the skin by name. The looked-up result is stored without a null check.
        /// </summary>
        private CStyle m_scrollbarStyle;
        /// <summary>
        /// The defaults of 20 and 2 are used unscaled. Only values read from XML pass through
        /// skin.Scale.
        /// </summary>
        private int m_scrollbarSize = 20;
        private int m_scrollbarPadding = 2;
        /// <summary>
        /// Has no default from XML. The constructor does not read it and Save does not write it.
        /// </summary>
        private bool m_showScrollbar;

        /// <summary>
        /// Constructor
        /// </summary>
        public CInsertFXContainer()
        {
            // The other constructors hand this node name to the base class instead of setting the
            // field directly.
            m_nodeName = "CInsertFXContainer";
        }

        public CInsertFXContainer(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CInsertFXContainer", parent)
        {
        }

        /// <summary>
        /// Each attribute below is optional, and a missing one leaves the field default in place.
        /// Values that are present must be whole integers, or int.Parse and Convert.ToInt32 throw
        /// while the skin is loading.
        /// </summary>
        public CInsertFXContainer(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            if (node.Attributes["effectsPerPage"] != null)
            {
                this.m_numberOfVisibleViews = int.Parse(node.Attributes["effectsPerPage"].Value);
            }

            if (node.Attributes["effectHeight"] != null)
            {
                // Height is scaled with false while spacing and the scrollbar sizes use true, so
                // the skin scales them differently.
                this.m_viewHeight = skin.Scale(int.Parse(node.Attributes["effectHeight"].Value), false);
            }

            if (node.Attributes["effectSpacing"] != null)
            {
                this.m_viewSpacing = skin.Scale(int.Parse(node.Attributes["effectSpacing"].Value), true);
            }

            if (node.Attributes["scrollbarStyle"] != null)
            {
                string styleName = node.Attributes["scrollbarStyle"].Value;
                m_scrollbarStyle = skin.GetStyle(styleName);
            }

            if (node.Attributes["scrollbarSize"] != null)
            {
                m_scrollbarSize = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarSize"].Value), true);
            }

            if (node.Attributes["scrollbarPadding"] != null)
            {
                m_scrollbarPadding = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarPadding"].Value), true);
            }

            // If there's no child node, we're dealing with an old file.
            // Load the old default templates
            if (node.ChildNodes.Count == 0)
            {
                // Reads the older format, where each template is referenced by an attribute on
                // this node. The attribute names match the ones Save writes, including
                // "tremoloTemplate" without "FX", so a file saved by this class can be read back
                // by this branch.
                m_DistortionFXTemplate = LoadTemplate(node, "distortionFXTemplate");
                m_LoFiFXTemplate = LoadTemplate(node, "loFiFXTemplate");
                m_CompressorFXTemplate = LoadTemplate(node, "compressorFXTemplate");
                m_EnsembleFXTemplate = LoadTemplate(node, "ensembleFXTemplate");
                m_PhaserFXTemplate = LoadTemplate(node, "phaserFXTemplate");
                m_EQFXTemplate = LoadTemplate(node, "eqFXTemplate");
                m_VocoderFXTemplate = LoadTemplate(node, "vocoderFXTemplate");
                m_DelayFXTemplate = LoadTemplate(node, "delayFXTemplate");
                m_ChorusFXTemplate = LoadTemplate(node, "chorusFXTemplate");
                m_TremoloFXTemplate = LoadTemplate(node, "tremoloTemplate");
                m_ReverbFXTemplate = LoadTemplate(node, "reverbFXTemplate");
                m_FilterbankFXTemplate = LoadTemplate(node, "filterbankFXTemplate");
                m_EmptyTemplate = LoadTemplate(node, "emptyFXTemplate");
                m_HarmonicExciterFXTemplate = LoadTemplate(node, "harmonicExciterFXTemplate");
                m_OverdriveFXTemplate = LoadTemplate(node, "overdriveFXTemplate");
                m_GuitarCabinFXTemplate = LoadTemplate(node, "guitarcabinFXTemplate");
            }
        }

        /// <summary>
        /// The Category attribute groups the property in a PropertyGrid. The setter changes only
        /// the count, and slot height follows on the next Draw.
        /// </summary>
        [Category("Control")]
        public int NumberOfVisibleViews
        {
            get { return m_numberOfVisibleViews; }
            set { m_numberOfVisibleViews = value; }
        }

        [Category("Control")]
        public int ViewSpacing
        {
            get { return m_viewSpacing; }
            set { m_viewSpacing = value; }
        }

        /// <summary>
        /// Read-only. The value reflects the last Draw call, or the scaled XML value if no draw has
        /// happened yet.
        /// </summary>
        [Category("Control")]
        public int ViewHeight
        {
            get { return m_viewHeight; }
        }

        /// <summary>
        /// Read-only. It is 0 until Draw has run once.
        /// </summary>
        [Category("Control")]
        public int ViewWidth
        {
            get { return m_viewWidth; }
        }

        /// <summary>
        /// The Editor attribute lets a PropertyGrid pick the style with CStylePropertyEditor
        /// instead of a plain text box.
        /// </summary>
        [Category("Scrollbar")]
        [Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle ScrollbarStyle
        {
            get { return m_scrollbarStyle; }
            set { m_scrollbarStyle = value; }
        }

        [Category("Scrollbar")]
        public int ScrollbarSize
        {
            get { return m_scrollbarSize; }
            set { m_scrollbarSize = value; }
        }

        [Category("Scrollbar")]
        public int ScrollbarPadding
        {
            get { return m_scrollbarPadding; }
            set { m_scrollbarPadding = value; }
        }

        [Category("Scrollbar")]
        public bool ShowScrollbar
        {
            get { return m_showScrollbar; }
            set { m_showScrollbar = value; }
        }

        /// <summary>
        /// Each template property uses CTemplateEditor so the user can pick a template in the
        /// property grid. Setting one to null removes it from saving, cloning and the dependency
        /// list.
        /// </summary>
        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate DistortionFXTemplate
        {
            get { return m_DistortionFXTemplate; }
            set { m_DistortionFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate LoFiFXTemplate
        {
            get { return m_LoFiFXTemplate; }
            set { m_LoFiFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate CompressorFXTemplate
        {
            get { return m_CompressorFXTemplate; }
            set { m_CompressorFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate EnsembleFXTemplate
        {
            get { return m_EnsembleFXTemplate; }
            set { m_EnsembleFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate PhaserFXTemplate
        {
            get { return m_PhaserFXTemplate; }
            set { m_PhaserFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate EQFXTemplate
        {
            get { return m_EQFXTemplate; }
            set { m_EQFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate VocoderFXTemplate
        {
            get { return m_VocoderFXTemplate; }
            set { m_VocoderFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate DelayFXTemplate
        {
            get { return m_DelayFXTemplate; }
            set { m_DelayFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate ChorusFXTemplate
        {
            get { return m_ChorusFXTemplate; }
            set { m_ChorusFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate TremoloFXTemplate
        {
            get { return m_TremoloFXTemplate; }
            set { m_TremoloFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate ReverbFXTemplate
        {
            get { return m_ReverbFXTemplate; }
            set { m_ReverbFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate FilterbankFXTemplate
        {
            get { return m_FilterbankFXTemplate; }
            set { m_FilterbankFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate EmptyFXTemplate
        {
            get { return m_EmptyTemplate; }
            set { m_EmptyTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate HarmonicExciterFXTemplate
        {
            get { return m_HarmonicExciterFXTemplate; }
            set { m_HarmonicExciterFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate OverdriveFXTemplate
        {
            get { return m_OverdriveFXTemplate; }
            set { m_OverdriveFXTemplate = value; }
        }

        [Category("Effect Templates")]
        [Editor(typeof(CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate GuitarCabinFXTemplate
        {
            get { return m_GuitarCabinFXTemplate; }
            set { m_GuitarCabinFXTemplate = value; }
        }

        /// <summary>
        /// Writes nothing. Templates are stored as attributes in Save, so this container writes no
        /// child elements of its own.
        /// </summary>
        public override void SaveChildren(XmlElement newElement)
        {
        }

        /// <summary>
        /// Stores the container as attributes on the element from base.Save. Templates go through
        /// SaveTemplate by name, in a fixed order unrelated to the index order LoadChildren
        /// expects. For example, the compressor is saved third but read from child 11.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            element.SetAttribute("effectsPerPage", this.m_numberOfVisibleViews.ToString());
            // Saves the height from the last Draw, which is scaled again when loaded.
            element.SetAttribute("effectHeight", this.m_viewHeight.ToString());
            element.SetAttribute("effectSpacing", this.m_viewSpacing.ToString());
            element.SetAttribute("scrollbarSize", m_scrollbarSize.ToString());
            element.SetAttribute("scrollbarPadding", m_scrollbarPadding.ToString());
            SaveStyle(element, "scrollbarStyle", m_scrollbarStyle);
            SaveTemplate(element, "distortionFXTemplate", m_DistortionFXTemplate);
            SaveTemplate(element, "loFiFXTemplate", m_LoFiFXTemplate);
            SaveTemplate(element, "compressorFXTemplate", m_CompressorFXTemplate);
            SaveTemplate(element, "ensembleFXTemplate", m_EnsembleFXTemplate);
            SaveTemplate(element, "phaserFXTemplate", m_PhaserFXTemplate);
            SaveTemplate(element, "eqFXTemplate", m_EQFXTemplate);
            SaveTemplate(element, "vocoderFXTemplate", m_VocoderFXTemplate);
            SaveTemplate(element, "delayFXTemplate", m_DelayFXTemplate);
            SaveTemplate(element, "chorusFXTemplate", m_ChorusFXTemplate);
            SaveTemplate(element, "tremoloTemplate", m_TremoloFXTemplate);
            SaveTemplate(element, "reverbFXTemplate", m_ReverbFXTemplate);
            SaveTemplate(element, "filterbankFXTemplate", m_FilterbankFXTemplate);
            SaveTemplate(element, "emptyFXTemplate", m_EmptyTemplate);
            SaveTemplate(element, "harmonicExciterFXTemplate", m_HarmonicExciterFXTemplate);
            SaveTemplate(element, "overdriveFXTemplate", m_OverdriveFXTemplate);
            SaveTemplate(element, "guitarcabinFXTemplate", m_GuitarCabinFXTemplate);
            
            return element;
        }

        /// <summary>
        /// Builds a template from a child node, registers it in the layout, and returns it. If the
        /// layout already has a template with that name, "2" is added once. For example, "Delay
        /// Template" becomes "Delay Template2". The new name is not checked again, so a second
        /// clash keeps the suffixed name.
        /// </summary>
        protected CTemplate CreateTemplate(XmlNode node, string templateName)
        {
            if (m_layout.GetTemplate(templateName) != null)
                templateName += "2";

            CTemplate template = new CTemplate(m_skin, m_layout, node, templateName);
            m_layout.AddTemplate(template);
            return template;
        }
        /// <summary>
        /// Handles the newer format: exactly one child named "EffectTemplates", whose children are
        /// the templates in a fixed order. Any other child count or name leaves every template
        /// unchanged.
        /// </summary>
        protected override void LoadChildren(XmlNode node)
        {
            if (node.ChildNodes.Count == 1)
            {
                XmlNode node2 = node.ChildNodes[0];
                if (node2.Name == "EffectTemplates")
                {
                    // Children are read by index. Index 0 must be the empty slot, followed by
                    // fifteen effects in this order, so reordering the XML assigns templates to
                    // the wrong effects. This order differs from the one used by Save and the
                    // legacy attributes.
                    m_EmptyTemplate = CreateTemplate(node2.ChildNodes[0], "Empty FX");

                    m_DistortionFXTemplate = CreateTemplate(node2.ChildNodes[1], "Distortion Template");
                    m_LoFiFXTemplate = CreateTemplate(node2.ChildNodes[2], "LoFi Template");
                    m_EnsembleFXTemplate = CreateTemplate(node2.ChildNodes[3], "Ensemble Template");
                    m_PhaserFXTemplate = CreateTemplate(node2.ChildNodes[4], "Phaser Template");
                    m_EQFXTemplate = CreateTemplate(node2.ChildNodes[5], "EQ Template");
                    m_VocoderFXTemplate = CreateTemplate(node2.ChildNodes[6], "Vocoder Template");
                    m_DelayFXTemplate = CreateTemplate(node2.ChildNodes[7], "Delay Template");
                    m_ChorusFXTemplate = CreateTemplate(node2.ChildNodes[8], "Chorus Template");
                    m_TremoloFXTemplate = CreateTemplate(node2.ChildNodes[9], "Tremolo Template");
                    m_ReverbFXTemplate = CreateTemplate(node2.ChildNodes[10], "Reverb Template");
                    m_CompressorFXTemplate = CreateTemplate(node2.ChildNodes[11], "Compressor Template");
                    m_FilterbankFXTemplate = CreateTemplate(node2.ChildNodes[12], "Filterbank Template");
                    m_HarmonicExciterFXTemplate = CreateTemplate(node2.ChildNodes[13], "HarmonicExciter Template");
                    m_GuitarCabinFXTemplate = CreateTemplate(node2.ChildNodes[14], "GuitarCabin Template");
                    m_OverdriveFXTemplate = CreateTemplate(node2.ChildNodes[15], "Overdrive Template");
                }
            }
        }

        /// <summary>
        /// Recomputes the slot size from the current bounds, then outlines every visible slot, top
        /// to bottom. This preview does not draw the templates or the scrollbar.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            base.Draw(parentLeft, parentTop, g, scaleFactor);
            // Slots are inset by the spacing on both sides. For example, Width 200 with spacing 1
            // gives a slot width of 198.
            this.m_viewWidth = this.Width - (2 * this.m_viewSpacing);
            // The container height minus the gaps between slots is split evenly, using integer
            // division. For example, Height 104, 5 slots and spacing 1 give (104 - 4) / 5 = 20.
            // Any remainder is left unused at the bottom, and a count of 0 throws
            // DivideByZeroException.
            this.m_viewHeight = (this.Height - ((this.m_numberOfVisibleViews - 1) * this.m_viewSpacing)) / this.m_numberOfVisibleViews;
            
            // A half-transparent grey, 1 pixel wide, so the slot outlines stay light over the base
            // drawing.
            Pen pen = new Pen(new SolidBrush(Color.FromArgb(128, 128, 128, 128)), 1);
            
            // Only the horizontal start is inset by the spacing. The first slot sits flush with
            // the container's top.
            int left = parentLeft + this.m_left + this.m_viewSpacing;
            int top = parentTop + this.m_top;
            int right = left + this.m_viewWidth;
            int bottom = top + this.m_viewHeight;

            for (int i = 0; i < this.m_numberOfVisibleViews; i++)
            {
                Rectangle r = Rectangle.FromLTRB(left, top, right, bottom);
                g.DrawRectangle(pen, r);
                // Each step moves down one slot height plus one gap, so the last slot ends near
                // the bottom. For the example above, the five slots start at offsets 0, 21, 42, 63
                // and 84.
                top += this.m_viewHeight + this.m_viewSpacing;
                bottom += this.m_viewHeight + this.m_viewSpacing;
            }
        }

        /// <summary>
        /// Gets a list of all the associated templates and dialogs.
        /// </summary>
        public override void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
        {
            // Appends to the caller's list without clearing it or checking for duplicates. Null
            // templates are skipped, and a template shared by two slots is added twice.
            if (m_DistortionFXTemplate != null)
            {
                dialogs.Add(m_DistortionFXTemplate);
            }

            if (m_LoFiFXTemplate != null)
            {
                dialogs.Add(m_LoFiFXTemplate);
            }

            if (m_CompressorFXTemplate != null)
            {
                dialogs.Add(m_CompressorFXTemplate);
            }

            if (m_EnsembleFXTemplate != null)
            {
                dialogs.Add(m_EnsembleFXTemplate);
            }

            if (m_PhaserFXTemplate != null)
            {
                dialogs.Add(m_PhaserFXTemplate);
            }

            if (m_EQFXTemplate != null)
            {
                dialogs.Add(m_EQFXTemplate);
            }

            if (m_VocoderFXTemplate != null)
            {
                dialogs.Add(m_VocoderFXTemplate);
            }

            if (m_DelayFXTemplate != null)
            {
                dialogs.Add(m_DelayFXTemplate);
            }

            if (m_ChorusFXTemplate != null)
            {
                dialogs.Add(m_ChorusFXTemplate);
            }

            if (m_TremoloFXTemplate != null)
            {
                dialogs.Add(m_TremoloFXTemplate);
            }

            if (m_ReverbFXTemplate != null)
            {
                dialogs.Add(m_ReverbFXTemplate);
            }

            if (m_FilterbankFXTemplate != null)
            {
                dialogs.Add(m_FilterbankFXTemplate);
            }

            if (m_EmptyTemplate != null)
            {
                dialogs.Add(m_EmptyTemplate);
            }

            if (m_HarmonicExciterFXTemplate != null)
            {
                dialogs.Add(m_HarmonicExciterFXTemplate);
            }

            if (m_OverdriveFXTemplate != null)
            {
                dialogs.Add(m_OverdriveFXTemplate);
            }

            if (m_GuitarCabinFXTemplate != null)
            {
                dialogs.Add(m_GuitarCabinFXTemplate);
            }
        }
        /// <summary>
        /// Relies on the base clone returning a CInsertFXContainer. If it does not, the "as" cast
        /// gives null and the next line throws. Only the slot count, the spacing and the templates
        /// are copied here.
        /// </summary>
        protected override CView CreateClone()
        {
            CInsertFXContainer clone = base.CreateClone() as CInsertFXContainer;
            clone.NumberOfVisibleViews = m_numberOfVisibleViews;
            clone.ViewSpacing = m_viewSpacing;

            // A template is not copied directly. It is looked up through the clone's layout, so
            // the clone refers to the matching template in its own layout. Null templates stay
            // null in the clone.
            if (m_EmptyTemplate != null)
            {
                clone.EmptyFXTemplate = clone.Layout.GetTemplate(m_EmptyTemplate);
            }
            if (m_ChorusFXTemplate != null)
            {
                clone.ChorusFXTemplate = clone.Layout.GetTemplate(m_ChorusFXTemplate);
            }
            if (m_CompressorFXTemplate != null)
            {
                clone.CompressorFXTemplate = clone.Layout.GetTemplate(m_CompressorFXTemplate);
            }
            if (m_DelayFXTemplate != null)
            {
                clone.DelayFXTemplate = clone.Layout.GetTemplate(m_DelayFXTemplate);
            }
            if (m_DistortionFXTemplate != null)
            {
                clone.DistortionFXTemplate = clone.Layout.GetTemplate(m_DistortionFXTemplate);
            }
            if (m_EnsembleFXTemplate != null)
            {
                clone.EnsembleFXTemplate = clone.Layout.GetTemplate(m_EnsembleFXTemplate);
            }
            if (m_EQFXTemplate != null)
            {
                clone.EQFXTemplate = clone.Layout.GetTemplate(m_EQFXTemplate);
            }
            if (m_FilterbankFXTemplate != null)
            {
                clone.FilterbankFXTemplate = clone.Layout.GetTemplate(m_FilterbankFXTemplate);
            }
            if (m_LoFiFXTemplate != null)
            {
                clone.LoFiFXTemplate = clone.Layout.GetTemplate(m_LoFiFXTemplate);
            }
            if (m_PhaserFXTemplate != null)
            {
                clone.PhaserFXTemplate = clone.Layout.GetTemplate(m_PhaserFXTemplate);
            }
            if (m_ReverbFXTemplate != null)
            {
                clone.ReverbFXTemplate = clone.Layout.GetTemplate(m_ReverbFXTemplate);
            }
            if (m_TremoloFXTemplate != null)
            {
                clone.TremoloFXTemplate = clone.Layout.GetTemplate(m_TremoloFXTemplate);
            }
            if (m_VocoderFXTemplate != null)
            {
                clone.VocoderFXTemplate = clone.Layout.GetTemplate(m_VocoderFXTemplate);
            }
            if (m_HarmonicExciterFXTemplate != null)
            {
                clone.HarmonicExciterFXTemplate = clone.Layout.GetTemplate(m_HarmonicExciterFXTemplate);
            }
            if (m_OverdriveFXTemplate != null)
            {
                clone.OverdriveFXTemplate = clone.Layout.GetTemplate(m_OverdriveFXTemplate);
            }
            if (m_GuitarCabinFXTemplate != null)
            {
                clone.GuitarCabinFXTemplate = clone.Layout.GetTemplate(m_GuitarCabinFXTemplate);
            }

            // ViewHeight and ViewWidth are not copied, because the clone's first Draw recomputes
            // them.
            return clone;
        }
    }
}
