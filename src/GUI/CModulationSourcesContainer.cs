/*
 * Builds and lays out the child views of a modulation-sources panel from per-kind templates. It
 * covers ADSR envelope, multistage envelope, LFO, noise, sequencer and keyscaler, each with
 * default, narrow, minimized and maximized variants. CreateChildren picks the variant set for the
 * current ViewType and asks AddChildViewForTemplate for one CTemplateContainer per matching
 * parameter group. RepositionChildViews then lines the children up left to right along the bottom
 * edge and records the visible and total content widths. Draw reads those widths to decide whether
 * the scrollbar tab is painted. Template, style, coordinate and image settings go to and from XML
 * through the XML constructor and Save, and are carried over by CreateClone.
 */
namespace GUIEditor.GUI
{
	#region Namespaces
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Xml;

	using ParameterMetadata;
	using PropertyEditors;
	#endregion

	/// <summary>
	/// A view container whose children are never added by hand: each rebuild discards m_views and
	/// regenerates it from the template slots and the bound parameter group, so anything added
	/// directly is lost on the next template, ViewType or ShowScrollbar change.
	/// </summary>
	public class CModulationSourcesContainer : CViewContainer
	{
		#region Member Variables

        //Templates
		private CTemplate m_adsrEnvelopeDefaultTemplate = null;
        /// <summary>
        /// There are four slots per source kind, 24 in total. CreateChildren reads them by
        /// ViewType; Save, the XML constructor, CreateCloneand GetDependentTemplatesAndDialogs each
        /// list all 24 by hand, so a new slot must be added in every one of those places.
        /// </summary>
        private CTemplate m_adsrEnvelopeNarrowTemplate = null;
        private CTemplate m_adsrEnvelopeMinimizedTemplate = null;
        private CTemplate m_adsrEnvelopeMaximizedTemplate = null;
        private CTemplate m_multistageEnvelopeDefaultTemplate = null;
        private CTemplate m_multistageEnvelopeNarrowTemplate = null;
        private CTemplate m_multistageEnvelopeMinimizedTemplate = null;
        private CTemplate m_multistageEnvelopeMaximizedTemplate = null;
        private CTemplate m_lfoDefaultTemplate = null;
        private CTemplate m_lfoNarrowTemplate = null;
        private CTemplate m_lfoMinimizedTemplate = null;
        private CTemplate m_lfoMaximizedTemplate = null;
        private CTemplate m_noiseDefaultTemplate = null;
        private CTemplate m_noiseNarrowTemplate = null;
        private CTemplate m_noiseMinimizedTemplate = null;
        private CTemplate m_noiseMaximizedTemplate = null;
        private CTemplate m_sequencerDefaultTemplate = null;
        private CTemplate m_sequencerNarrowTemplate = null;
        private CTemplate m_sequencerMinimizedTemplate = null;
        private CTemplate m_sequencerMaximizedTemplate = null;
        private CTemplate m_keyscalerDefaultTemplate = null;
        private CTemplate m_keyscalerNarrowTemplate = null;
        private CTemplate m_keyscalerMinimizedTemplate = null;
        private CTemplate m_keyscalerMaximizedTemplate = null;

        //Scrollbar Style
        private CStyle m_scrollbarStyle = null;
        /// <summary>
        /// The user switch for the scrollbar. Draw shows the bar only when this is set, the content
        /// is wider than the visible area and a scrollbar style exists.
        /// </summary>
        private bool m_showScrollbar = false;
        /// <summary>
        /// These four values and m_scrollbarCorner are passed unchanged to GUIHelpers to shape the
        /// tab cut into the background outline and the rectangle the scrollbar is drawn in.
        /// </summary>
        private int m_scrollbarWidth = 0;
        private int m_scrollbarHeight = 20;
        private int m_scrollbarPosition = 0;
        private RectangleCorner m_scrollbarCorner = RectangleCorner.RectangleCornerTop;
        /// <summary>
        /// Both widths are written only by RepositionChildViews and read by Draw. They stay 0 until
        /// the first layout, so no scrollbar is shown before children have been positioned.
        /// </summary>
        private int m_visibleContentWidth = 0;
        private int m_totalContentWidth = 0;
        /// <summary>
        /// The gap in pixels before the first child, between children, and above the bottom edge
        /// where children are placed.
        /// </summary>
        private int m_itemSpacing = 2;
        /// <summary>
        /// Chooses which of the four template sets CreateChildren uses; changing it through the
        /// property rebuilds the children.
        /// </summary>
        private ContainerViewOptionsEnum m_viewType = ContainerViewOptionsEnum.ContainerViewDefault;

        // Container Action Box Images
        private CImage m_showImage = null;
        /// <summary>
        /// Images for the container's action box. Each property setter below also records this view
        /// in the image's referencing-view list under a role tag.
        /// </summary>
        private CImage m_addImage = null;
        private CImage m_deleteImage = null;
        private CImage m_prevImage = null;
        private CImage m_nextImage = null;

        #endregion

        #region Properties

        [Category("CModulationSourcesContainer"),
            Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage ShowImage
        {
            get { return m_showImage; }
            // The old image is unregistered before the new one is registered, so the image's
            // back-reference list stays in step. Assigning the same image again removes and
            // re-adds the same entry, and null just clears it.
            set
            {
                if (m_showImage != null)
                {
                    m_showImage.RemoveReferencingView(this, "Show");
                }
                m_showImage = value;
                if (m_showImage != null)
                {
                    m_showImage.AddReferencingView(this, "Show");
                }
            }
        }

        [Category("CModulationSourcesContainer"),
            Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage AddImage
        {
            get { return m_addImage; }
            set
            {
                // Same unregister-then-register pattern as ShowImage, under the "Add" role tag.
                if (m_addImage != null)
                {
                    m_addImage.RemoveReferencingView(this, "Add");
                }
                m_addImage = value;
                if (m_addImage != null)
                {
                    m_addImage.AddReferencingView(this, "Add");
                }
            }
        }

        [Category("CModulationSourcesContainer"),
           Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage DeleteImage
        {
            get { return m_deleteImage; }
            set
            {
                // Same pattern as ShowImage, under the "Delete" role tag.
                if (m_deleteImage != null)
                {
                    m_deleteImage.RemoveReferencingView(this, "Delete");
                }
                m_deleteImage = value;
                if (m_deleteImage != null)
                {
                    m_deleteImage.AddReferencingView(this, "Delete");
                }
            }
        }

        [Category("CModulationSourcesContainer"),
           Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage PrevImage
        {
            get { return m_prevImage; }
            set
            {
                // Same pattern as ShowImage, under the "Prev" role tag.
                if (m_prevImage != null)
                {
                    m_prevImage.RemoveReferencingView(this, "Prev");
                }
                m_prevImage = value;
                if (m_prevImage != null)
                {
                    m_prevImage.AddReferencingView(this, "Prev");
                }
            }
        }

        [Category("CModulationSourcesContainer"),
            Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
        public CImage NextImage
        {
            get { return m_nextImage; }
            set
            {
                // Same pattern as ShowImage, under the "Next" role tag.
                if (m_nextImage != null)
                {
                    m_nextImage.RemoveReferencingView(this, "Next");
                }
                m_nextImage = value;
                if (m_nextImage != null)
                {
                    m_nextImage.AddReferencingView(this, "Next");
                }
            }
        }

        [Category("CModulationSourcesContainer"),
            Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle ScrollbarStyle
        {
            get { return m_scrollbarStyle; }
            // Stored with no side effects; it only affects the next Draw and whether Save writes
            // the scrollbarStyle attribute.
            set { m_scrollbarStyle = value; }
        }

        [Category("CModulationSourcesContainer")]
        public int ScrollbarWidth
        {
            get { return m_scrollbarWidth; }
            // Unlike most setters here, this triggers no relayout; the new width is used at the
            // next Draw.
            set { m_scrollbarWidth = value; }
        }
        [Category("CModulationSourcesContainer")]
        public int ScrollbarHeight
        {
            get { return m_scrollbarHeight; }
            set
            {
                // A positive value is stored as given.
                if (value > 0)
                {
                    m_scrollbarHeight = value;
                }
                else // When set to a non-positive value, the height will be set automatically
                {
                    // Derived from the view height and the ADSR default template's height, so that
                    // template must already be set when a value of zero or less is assigned.
                    CalculateScrollbarHeight();
                }
            }
        }

        [Category("CModulationSourcesContainer")]
        public int ScrollbarPosition
        {
            get { return m_scrollbarPosition; }
            // An offset passed to the tab-shape helpers along with the corner; it has no effect on
            // child layout.
            set { m_scrollbarPosition = value; }
        }

        [Category("CModulationSourcesContainer")]
        public RectangleCorner ScrollbarCorner
        {
            get
            {
                return m_scrollbarCorner;
            }
            set
            {
                // The children are laid out again after the corner is stored, although the layout
                // itself does not read the corner.
                m_scrollbarCorner = value;
                RepositionChildViews();
            }
        }


        [Category("CModulationSourcesContainer")]
        public bool ShowScrollbar
        {
            get
            {
                return m_showScrollbar;
            }
            set
            {
                // Comparing first avoids a full rebuild when the same value is assigned again.
                if (value != m_showScrollbar)
                {
                    m_showScrollbar = value;
                    // Rebuilds the children rather than only repainting. This is harmless while
                    // XML is loading, because CreateChildren returns at once then.
                    CreateChildren();
                }
            }
        }

        [Category("CModulationSourcesContainer")]
        public int ItemSpacing
        {
            get { return m_itemSpacing; }
            // Only read at the next layout, so a change here shows once something calls
            // CreateChildren or RepositionChildViews.
            set { m_itemSpacing = value; }
        }

        [
        Category("CModulationSourcesContainer")]
        public ContainerViewOptionsEnum ViewType
        {
            get { return m_viewType; }
            set
            {
                // Rebuilds only when the mode really changes, because every rebuild throws away
                // and recreates all child containers.
                if (value != m_viewType)
                {
                    m_viewType = value;
                    CreateChildren();
                }
            }
        }

        #region Templates

        /// <summary>
		/// Gets or sets the CModulationSourcesContainer view's ADSREnvelopeDefault.
		/// </summary>
		[Category("Modulation Source Templates"),
		Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate ADSREnvelopeDefaultTemplate
		{
			get { return m_adsrEnvelopeDefaultTemplate; }
			set
			{
				// Every template setter rebuilds all children, so assigning N templates in a row
				// causes N rebuilds unless m_bLoadingXML is set; the XML constructor relies on
				// that flag to avoid them.
				m_adsrEnvelopeDefaultTemplate = value;
                CreateChildren();
			}
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's ADSREnvelopeNarrow.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate ADSREnvelopeNarrowTemplate
        {
            get { return m_adsrEnvelopeNarrowTemplate; }
            set
            {
                m_adsrEnvelopeNarrowTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's ADSREnvelopeMinimized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate ADSREnvelopeMinimizedTemplate
        {
            get { return m_adsrEnvelopeMinimizedTemplate; }
            set
            {
                m_adsrEnvelopeMinimizedTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's ADSREnvelopeMaximized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate ADSREnvelopeMaximizedTemplate
        {
            get { return m_adsrEnvelopeMaximizedTemplate; }
            set
            {
                m_adsrEnvelopeMaximizedTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
		/// Gets or sets the CModulationSourcesContainer view's MultistageEnvelopeDefault.
		/// </summary>
		[Category("Modulation Source Templates"),
		Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate MultistageEnvelopeDefaultTemplate
		{
			get { return m_multistageEnvelopeDefaultTemplate; }
			set
			{
				m_multistageEnvelopeDefaultTemplate = value;
                CreateChildren();
			}
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's MultistageEnvelopeNarrow.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate MultistageEnvelopeNarrowTemplate
        {
            get { return m_multistageEnvelopeNarrowTemplate; }
            set
            {
                m_multistageEnvelopeNarrowTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's MultistageEnvelopeMinimized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate MultistageEnvelopeMinimizedTemplate
        {
            get { return m_multistageEnvelopeMinimizedTemplate; }
            set
            {
                m_multistageEnvelopeMinimizedTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's MultistageEnvelopeMaximized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate MultistageEnvelopeMaximizedTemplate
        {
            get { return m_multistageEnvelopeMaximizedTemplate; }
            set
            {
                m_multistageEnvelopeMaximizedTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
		/// Gets or sets the CModulationSourcesContainer view's LFODefault.
		/// </summary>
		[Category("Modulation Source Templates"),
		Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate LFODefaultTemplate
		{
			get { return m_lfoDefaultTemplate; }
			set
			{
				m_lfoDefaultTemplate = value;
                CreateChildren();
			}
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's LFONarrow.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate LFONarrowTemplate
        {
            get { return m_lfoNarrowTemplate; }
            set
            {
                m_lfoNarrowTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's LFOMinimized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate LFOMinimizedTemplate
        {
            get { return m_lfoMinimizedTemplate; }
            set
            {
                m_lfoMinimizedTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's LFOMaximized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate LFOMaximizedTemplate
        {
            get { return m_lfoMaximizedTemplate; }
            set
            {
                m_lfoMaximizedTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
		/// Gets or sets the CModulationSourcesContainer view's NoiseDefault.
		/// </summary>
		[Category("Modulation Source Templates"),
		Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate NoiseLFODefaultTemplate
		{
			get { return m_noiseDefaultTemplate; }
			set
			{
				m_noiseDefaultTemplate = value;
                CreateChildren();
			}
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's NoiseNarrow.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate NoiseLFONarrowTemplate
        {
            get { return m_noiseNarrowTemplate; }
            set
            {
                m_noiseNarrowTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's NoiseMinimized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate NoiseLFOMinimizedTemplate
        {
            get { return m_noiseMinimizedTemplate; }
            set
            {
                m_noiseMinimizedTemplate = value;
                CreateChildren();
            }
        }
        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's NoiseMaximized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate NoiseLFOMaximizedTemplate
        {
            get { return m_noiseMaximizedTemplate; }
            set
            {
                m_noiseMaximizedTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
		/// Gets or sets the CModulationSourcesContainer view's SequencerDefault.
		/// </summary>
		[Category("Modulation Source Templates"),
		Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate SequencerDefaultTemplate
		{
			get { return m_sequencerDefaultTemplate; }
			set
			{
				m_sequencerDefaultTemplate = value;
                CreateChildren();
			}
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's SequencerNarrow.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate SequencerNarrowTemplate
        {
            get { return m_sequencerNarrowTemplate; }
            set
            {
                m_sequencerNarrowTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's SequencerMinimized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate SequencerMinimizedTemplate
        {
            get { return m_sequencerMinimizedTemplate; }
            set
            {
                m_sequencerMinimizedTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's SequencerMaximized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate SequencerMaximizedTemplate
        {
            get { return m_sequencerMaximizedTemplate; }
            set
            {
                m_sequencerMaximizedTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
		/// Gets or sets the CModulationSourcesContainer view's KeyscalerDefault.
		/// </summary>
		[Category("Modulation Source Templates"),
		Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate KeyscalerDefaultTemplate
		{
			get { return m_keyscalerDefaultTemplate; }
			set
			{
				m_keyscalerDefaultTemplate = value;
                CreateChildren();
			}
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's KeyscalerNarrow.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate KeyscalerNarrowTemplate
        {
            get { return m_keyscalerNarrowTemplate; }
            set
            {
                m_keyscalerNarrowTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's KeyscalerMinimized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate KeyscalerMinimizedTemplate
        {
            get { return m_keyscalerMinimizedTemplate; }
            set
            {
                m_keyscalerMinimizedTemplate = value;
                CreateChildren();
            }
        }

        /// <summary>
        /// Gets or sets the CModulationSourcesContainer view's KeyscalerMaximized.
        /// </summary>
        [Category("Modulation Source Templates"),
        Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate KeyscalerMaximizedTemplate
        {
            get { return m_keyscalerMaximizedTemplate; }
            set
            {
                m_keyscalerMaximizedTemplate = value;
                CreateChildren();
            }
        }

        #endregion

        #endregion

        #region Constructors

        public CModulationSourcesContainer()
            : base()
        {
            // The node name is set here and in the other plain constructor; the XML constructor
            // leaves it to the base.
            m_nodeName = "CModulationSourcesContainer";
        }

        public CModulationSourcesContainer(CSkin skin, CLayout layout, CDialog dialog, CView parent) 
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CModulationSourcesContainer";
        }

        public CModulationSourcesContainer(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // While this flag is true, each property setter's CreateChildren call returns early.
            // The 24 template assignments below therefore cost no rebuilds, and a single rebuild
            // happens at the end.
            m_bLoadingXML = true;
            // Each slot is looked up under its own attribute name. The noise slots use
            // "noise...Template" names, which do not match the NoiseLFO... property names, so Save
            // must keep using the same strings.
            this.ADSREnvelopeNarrowTemplate = LoadTemplate(node, "adsrEnvelopeNarrowTemplate");
            this.MultistageEnvelopeNarrowTemplate = LoadTemplate(node, "multistageEnvelopeNarrowTemplate");
            this.LFONarrowTemplate = LoadTemplate(node, "lfoNarrowTemplate");
            this.NoiseLFONarrowTemplate = LoadTemplate(node, "noiseNarrowTemplate");
            this.SequencerNarrowTemplate = LoadTemplate(node, "sequencerNarrowTemplate");
            this.KeyscalerNarrowTemplate = LoadTemplate(node, "keyscalerNarrowTemplate");

            this.ADSREnvelopeDefaultTemplate = LoadTemplate(node, "adsrEnvelopeDefaultTemplate");
            this.MultistageEnvelopeDefaultTemplate = LoadTemplate(node, "multistageEnvelopeDefaultTemplate");
            this.LFODefaultTemplate = LoadTemplate(node, "lfoDefaultTemplate");
            this.NoiseLFODefaultTemplate = LoadTemplate(node, "noiseDefaultTemplate");
            this.SequencerDefaultTemplate = LoadTemplate(node, "sequencerDefaultTemplate");
            this.KeyscalerDefaultTemplate = LoadTemplate(node, "keyscalerDefaultTemplate");

            this.ADSREnvelopeMinimizedTemplate = LoadTemplate(node, "adsrEnvelopeMinimizedTemplate");
            this.MultistageEnvelopeMinimizedTemplate = LoadTemplate(node, "multistageEnvelopeMinimizedTemplate");
            this.LFOMinimizedTemplate = LoadTemplate(node, "lfoMinimizedTemplate");
            this.NoiseLFOMinimizedTemplate = LoadTemplate(node, "noiseMinimizedTemplate");
            this.SequencerMinimizedTemplate = LoadTemplate(node, "sequencerMinimizedTemplate");
            this.KeyscalerMinimizedTemplate = LoadTemplate(node, "keyscalerMinimizedTemplate");

            this.ADSREnvelopeMaximizedTemplate = LoadTemplate(node, "adsrEnvelopeMaximizedTemplate");
            this.MultistageEnvelopeMaximizedTemplate = LoadTemplate(node, "multistageEnvelopeMaximizedTemplate");
            this.LFOMaximizedTemplate = LoadTemplate(node, "lfoMaximizedTemplate");
            this.NoiseLFOMaximizedTemplate = LoadTemplate(node, "noiseMaximizedTemplate");
            this.SequencerMaximizedTemplate = LoadTemplate(node, "sequencerMaximizedTemplate");
            this.KeyscalerMaximizedTemplate = LoadTemplate(node, "keyscalerMaximizedTemplate");

            // The style and the three coordinates are loaded through the base helpers first, and
            // some are overwritten again from raw attributes further down.
            this.ScrollbarStyle = LoadStyle(node, "scrollbarStyle", skin);
            LoadCoordinate(node, "scrollbarWidth", skin, ref m_scrollbarWidth);
            LoadCoordinate(node, "scrollbarHeight", skin, ref m_scrollbarHeight);
            LoadCoordinate(node, "itemSpacing", skin, ref m_itemSpacing);

            // Assigning through the properties, not the fields, registers this view with each
            // loaded image.
            this.ShowImage = LoadImage(node, "showImage");
            this.AddImage = LoadImage(node, "addImage");
            this.DeleteImage = LoadImage(node, "deleteImage");
            this.PrevImage = LoadImage(node, "prevImage");
            this.NextImage = LoadImage(node, "nextImage");

            // The flag is cleared before the raw attribute pass below, but none of those lines go
            // through a property setter, so no rebuild happens until the explicit CreateChildren
            // call.
            m_bLoadingXML = false;
            // A present attribute is parsed as an integer and passed through skin.Scale, replacing
            // whatever LoadCoordinate stored. Convert.ToInt32 throws if the text is not a number.
            if (node.Attributes["itemSpacing"] != null)
            {
                m_itemSpacing = skin.Scale(Convert.ToInt32(node.Attributes["itemSpacing"].Value), true);
            }
            if (node.Attributes["scrollbarWidth"] != null)
            {
                m_scrollbarWidth = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarWidth"].Value), true);
            }
            if (node.Attributes["scrollbarHeight"] != null)
            {
                m_scrollbarHeight = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarHeight"].Value), true);
            }
            if (node.Attributes["scrollbarPosition"] != null)
            {
                // The scroll position is read only here, not in the LoadCoordinate block above.
                m_scrollbarPosition = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarPosition"].Value), true);
            }
            if (node.Attributes["scrollbarStyle"] != null)
            {
                // Assigning to the field directly replaces the style LoadStyle returned, by
                // looking the attribute's text up in the skin.
                m_scrollbarStyle = skin.GetStyle(node.Attributes["scrollbarStyle"].Value);
            }
            if (node.Attributes["scrollbarCorner"] != null)
            {
                // Enum.Parse expects a RectangleCorner member name such as "RectangleCornerTop",
                // the form Save writes with ToString, and throws on an unknown name.
                m_scrollbarCorner = (RectangleCorner)Enum.Parse(typeof(RectangleCorner), node.Attributes["scrollbarCorner"].Value);
            }
            // The only rebuild in XML loading. It runs after every template and the spacing are in
            // place, so the first layout uses the loaded values.
            CreateChildren();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes out the XML for a CModulationSourcesContainer view.
        /// </summary>
        /// <returns>
        /// XmlElement representing a CModulationSourcesContainer view.
        /// </returns>
        public override XmlElement Save(XmlElement parentElement)
		{
            // The base writes the common view attributes first. The attributes below are added to
            // the same element, so names must not clash with base ones.
            XmlElement node = base.Save(parentElement);

            // The attribute names written here must match the ones the XML constructor passes to
            // LoadTemplate, or saved templates will not load back.
            SaveTemplate(node, "adsrEnvelopeDefaultTemplate", m_adsrEnvelopeDefaultTemplate);
            SaveTemplate(node, "multistageEnvelopeDefaultTemplate", m_multistageEnvelopeDefaultTemplate);
            SaveTemplate(node, "lfoDefaultTemplate", m_lfoDefaultTemplate);
            SaveTemplate(node, "noiseDefaultTemplate", m_noiseDefaultTemplate);
            SaveTemplate(node, "sequencerDefaultTemplate", m_sequencerDefaultTemplate);
            SaveTemplate(node, "keyscalerDefaultTemplate", m_keyscalerDefaultTemplate);

            SaveTemplate(node, "adsrEnvelopeNarrowTemplate", m_adsrEnvelopeNarrowTemplate);
            SaveTemplate(node, "multistageEnvelopeNarrowTemplate", m_multistageEnvelopeNarrowTemplate);
            SaveTemplate(node, "lfoNarrowTemplate", m_lfoNarrowTemplate);
            SaveTemplate(node, "noiseNarrowTemplate", m_noiseNarrowTemplate);
            SaveTemplate(node, "sequencerNarrowTemplate", m_sequencerNarrowTemplate);
            SaveTemplate(node, "keyscalerNarrowTemplate", m_keyscalerNarrowTemplate);

            SaveTemplate(node, "adsrEnvelopeMinimizedTemplate", m_adsrEnvelopeMinimizedTemplate);
            SaveTemplate(node, "multistageEnvelopeMinimizedTemplate", m_multistageEnvelopeMinimizedTemplate);
            SaveTemplate(node, "lfoMinimizedTemplate", m_lfoMinimizedTemplate);
            SaveTemplate(node, "noiseMinimizedTemplate", m_noiseMinimizedTemplate);
            SaveTemplate(node, "sequencerMinimizedTemplate", m_sequencerMinimizedTemplate);
            SaveTemplate(node, "keyscalerMinimizedTemplate", m_keyscalerMinimizedTemplate);

            SaveTemplate(node, "adsrEnvelopeMaximizedTemplate", m_adsrEnvelopeMaximizedTemplate);
            SaveTemplate(node, "multistageEnvelopeMaximizedTemplate", m_multistageEnvelopeMaximizedTemplate);
            SaveTemplate(node, "lfoMaximizedTemplate", m_lfoMaximizedTemplate);
            SaveTemplate(node, "noiseMaximizedTemplate", m_noiseMaximizedTemplate);
            SaveTemplate(node, "sequencerMaximizedTemplate", m_sequencerMaximizedTemplate);
            SaveTemplate(node, "keyscalerMaximizedTemplate", m_keyscalerMaximizedTemplate);

            // The corner is written by name, which lets Enum.Parse in the XML constructor read it
            // back.
            node.SetAttribute("scrollbarCorner", m_scrollbarCorner.ToString());
            // Only written when a style is set. On load a missing attribute leaves the style from
            // LoadStyle in place.
            if (m_scrollbarStyle != null) node.SetAttribute("scrollbarStyle", m_scrollbarStyle.ToString());
            // The raw pixel values are written; the XML constructor passes them through skin.Scale
            // again when reading them back.
            node.SetAttribute("scrollbarWidth", m_scrollbarWidth.ToString());
            node.SetAttribute("scrollbarHeight", m_scrollbarHeight.ToString());
            node.SetAttribute("scrollbarPosition", m_scrollbarPosition.ToString());
            node.SetAttribute("itemSpacing", m_itemSpacing.ToString());

            // The image attribute names match those read by LoadImage in the XML constructor.
            SaveImage(node, "showImage", m_showImage);
            SaveImage(node, "addImage", m_addImage);
            SaveImage(node, "deleteImage", m_deleteImage);
            SaveImage(node, "prevImage", m_prevImage);
            SaveImage(node, "nextImage", m_nextImage);

			// The element is returned so callers can add further content to it.
			return node;
		}

		/// <summary>
		/// Overrides the Object.ToString() method.
		/// </summary>
		/// <returns>
		/// String representing the current CModulationSourcesContainer view.
		/// </returns>
		public override string ToString()
		{
			// Identifies the view by class name and id, for example "CModulationSourcesContainer,
			// id = 12" when m_id is 12.
			return "CModulationSourcesContainer, id = " + m_id;
		}

		/// <summary>
		/// Creates and returns a copy of this CModulationSourcesContainer.
		/// </summary>
		/// <returns>
		/// A copy of this CModulationSourcesContainer.
		/// </returns>
		protected override CView CreateClone()
		{
			// The base clone is cast back to this type; each template is then looked up in the
			// clone's own layout rather than copied, so the clone points at that layout's matching
			// template objects.
			CModulationSourcesContainer cloned = base.CreateClone() as CModulationSourcesContainer;

            // Each of these assignments goes through a property setter and therefore rebuilds the
            // clone's children, so the clone ends up with children built from its own templates.
            cloned.ADSREnvelopeDefaultTemplate = cloned.Layout.GetTemplate(m_adsrEnvelopeDefaultTemplate);
            cloned.MultistageEnvelopeDefaultTemplate = cloned.Layout.GetTemplate(m_multistageEnvelopeDefaultTemplate);
            cloned.LFODefaultTemplate = cloned.Layout.GetTemplate(m_lfoDefaultTemplate);
            cloned.NoiseLFODefaultTemplate = cloned.Layout.GetTemplate(m_noiseDefaultTemplate);
            cloned.SequencerDefaultTemplate = cloned.Layout.GetTemplate(m_sequencerDefaultTemplate);
            cloned.KeyscalerDefaultTemplate = cloned.Layout.GetTemplate(m_keyscalerDefaultTemplate);
            cloned.ADSREnvelopeNarrowTemplate = cloned.Layout.GetTemplate(m_adsrEnvelopeNarrowTemplate);
            cloned.MultistageEnvelopeNarrowTemplate = cloned.Layout.GetTemplate(m_multistageEnvelopeNarrowTemplate);
            cloned.LFONarrowTemplate = cloned.Layout.GetTemplate(m_lfoNarrowTemplate);
            cloned.NoiseLFONarrowTemplate = cloned.Layout.GetTemplate(m_noiseNarrowTemplate);
            cloned.SequencerNarrowTemplate = cloned.Layout.GetTemplate(m_sequencerNarrowTemplate);
            cloned.KeyscalerNarrowTemplate = cloned.Layout.GetTemplate(m_keyscalerNarrowTemplate);
            cloned.ADSREnvelopeMinimizedTemplate = cloned.Layout.GetTemplate(m_adsrEnvelopeMinimizedTemplate);
            cloned.MultistageEnvelopeMinimizedTemplate = cloned.Layout.GetTemplate(m_multistageEnvelopeMinimizedTemplate);
            cloned.LFOMinimizedTemplate = cloned.Layout.GetTemplate(m_lfoMinimizedTemplate);
            cloned.NoiseLFOMinimizedTemplate = cloned.Layout.GetTemplate(m_noiseMinimizedTemplate);
            cloned.SequencerMinimizedTemplate = cloned.Layout.GetTemplate(m_sequencerMinimizedTemplate);
            cloned.KeyscalerMinimizedTemplate = cloned.Layout.GetTemplate(m_keyscalerMinimizedTemplate);
            cloned.ADSREnvelopeMaximizedTemplate = cloned.Layout.GetTemplate(m_adsrEnvelopeMaximizedTemplate);
            cloned.MultistageEnvelopeMaximizedTemplate = cloned.Layout.GetTemplate(m_multistageEnvelopeMaximizedTemplate);
            cloned.LFOMaximizedTemplate = cloned.Layout.GetTemplate(m_lfoMaximizedTemplate);
            cloned.NoiseLFOMaximizedTemplate = cloned.Layout.GetTemplate(m_noiseMaximizedTemplate);
            cloned.SequencerMaximizedTemplate = cloned.Layout.GetTemplate(m_sequencerMaximizedTemplate);
            cloned.KeyscalerMaximizedTemplate = cloned.Layout.GetTemplate(m_keyscalerMaximizedTemplate);
            // The style is resolved through the clone's skin in the same way the templates are
            // resolved through its layout.
            cloned.ScrollbarStyle = cloned.Skin.GetStyle(m_scrollbarStyle);
            // Width, height and spacing are copied as plain values. A height of 0 or less would go
            // to CalculateScrollbarHeight instead of being copied.
            cloned.ScrollbarWidth = m_scrollbarWidth;
            cloned.ScrollbarHeight = m_scrollbarHeight;
            cloned.ItemSpacing = m_itemSpacing;
            // Images are shared, not copied. The setters add the clone as a further referencing
            // view of each image.
            cloned.ShowImage = m_showImage;
            cloned.AddImage = m_addImage;
            cloned.DeleteImage = m_deleteImage;
            cloned.PrevImage = m_prevImage;
            cloned.NextImage = m_nextImage;

            // The clone's scroll position and corner are left to the base clone.
            return cloned;
		}
        /// <summary>
        /// Adds every non-null template slot to the caller's list, so dependent templates can be
        /// gathered, for example before saving. The list is appended to, not cleared, and a
        /// template set in more than one slot is added once per slot.
        /// </summary>
        public override void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
        {
            // The order here is narrow, default, minimized, maximized, which differs from the
            // order in Save; anything that depends on order must account for that.
            if (m_adsrEnvelopeNarrowTemplate != null) dialogs.Add(m_adsrEnvelopeNarrowTemplate);
            if (m_multistageEnvelopeNarrowTemplate != null) dialogs.Add(m_multistageEnvelopeNarrowTemplate);
            if (m_lfoNarrowTemplate != null) dialogs.Add(m_lfoNarrowTemplate);
            if (m_noiseNarrowTemplate != null) dialogs.Add(m_noiseNarrowTemplate);
            if (m_sequencerNarrowTemplate != null) dialogs.Add(m_sequencerNarrowTemplate);
            if (m_keyscalerNarrowTemplate != null) dialogs.Add(m_keyscalerNarrowTemplate);
            
            if (m_adsrEnvelopeDefaultTemplate != null) dialogs.Add(m_adsrEnvelopeDefaultTemplate);
            if (m_multistageEnvelopeDefaultTemplate != null) dialogs.Add(m_multistageEnvelopeDefaultTemplate);
            if (m_lfoDefaultTemplate != null) dialogs.Add(m_lfoDefaultTemplate);
            if (m_noiseDefaultTemplate != null) dialogs.Add(m_noiseDefaultTemplate);
            if (m_sequencerDefaultTemplate != null) dialogs.Add(m_sequencerDefaultTemplate);
            if (m_keyscalerDefaultTemplate != null) dialogs.Add(m_keyscalerDefaultTemplate);

            if (m_adsrEnvelopeMinimizedTemplate != null) dialogs.Add(m_adsrEnvelopeMinimizedTemplate);
            if (m_multistageEnvelopeMinimizedTemplate != null) dialogs.Add(m_multistageEnvelopeMinimizedTemplate);
            if (m_lfoMinimizedTemplate != null) dialogs.Add(m_lfoMinimizedTemplate);
            if (m_noiseMinimizedTemplate != null) dialogs.Add(m_noiseMinimizedTemplate);
            if (m_sequencerMinimizedTemplate != null) dialogs.Add(m_sequencerMinimizedTemplate);
            if (m_keyscalerMinimizedTemplate != null) dialogs.Add(m_keyscalerMinimizedTemplate);

            if (m_adsrEnvelopeMaximizedTemplate != null) dialogs.Add(m_adsrEnvelopeMaximizedTemplate);
            if (m_multistageEnvelopeMaximizedTemplate != null) dialogs.Add(m_multistageEnvelopeMaximizedTemplate);
            if (m_lfoMaximizedTemplate != null) dialogs.Add(m_lfoMaximizedTemplate);
            if (m_noiseMaximizedTemplate != null) dialogs.Add(m_noiseMaximizedTemplate);
            if (m_sequencerMaximizedTemplate != null) dialogs.Add(m_sequencerMaximizedTemplate);
            if (m_keyscalerMaximizedTemplate != null) dialogs.Add(m_keyscalerMaximizedTemplate);
        }

        /// <summary>
        /// Rebuilds the child list from the template set for the current ViewType. Called by the
        /// template, ShowScrollbar and ViewType setters and once at the end of XML loading.
        /// </summary>
        protected void CreateChildren()
        {
            // Returns early while XML is loading so that the many setter calls in the XML
            // constructor do not each rebuild.
            if (m_bLoadingXML)
            {
                return;
            }

            // All existing children are dropped before the new ones are built, so nothing from the
            // previous mode remains.
            m_views.Clear();

            // Without a bound parameter group, nothing is built and no layout is done, so the
            // container stays empty.
            if (m_parameterGroup != null)
            {
                // Each case adds children in a fixed kind order, and that order becomes the
                // left-to-right order in RepositionChildViews.
                switch (m_viewType)
                {
                    // Default mode uses each kind's default template, skipping kinds whose slot is
                    // empty.
                    case ContainerViewOptionsEnum.ContainerViewDefault:
                        if (m_adsrEnvelopeDefaultTemplate != null) AddChildViewForTemplate(m_adsrEnvelopeDefaultTemplate);
                        if (m_multistageEnvelopeDefaultTemplate != null) AddChildViewForTemplate(m_multistageEnvelopeDefaultTemplate);
                        if (m_lfoDefaultTemplate != null) AddChildViewForTemplate(m_lfoDefaultTemplate);
                        if (m_noiseDefaultTemplate != null) AddChildViewForTemplate(m_noiseDefaultTemplate);
                        if (m_sequencerDefaultTemplate != null) AddChildViewForTemplate(m_sequencerDefaultTemplate);
                        if (m_keyscalerDefaultTemplate != null) AddChildViewForTemplate(m_keyscalerDefaultTemplate); 
                        break;
                    // Minimized mode mixes sets: ADSR, multistage and noise use their minimized
                    // templates, LFO and sequencer their narrow ones, and the keyscaler its
                    // default one.
                    case ContainerViewOptionsEnum.ContainerViewMinimized:
                        if (m_adsrEnvelopeMinimizedTemplate != null) AddChildViewForTemplate(m_adsrEnvelopeMinimizedTemplate);
                        if (m_multistageEnvelopeMinimizedTemplate != null) AddChildViewForTemplate(m_multistageEnvelopeMinimizedTemplate);
                        if (m_noiseMinimizedTemplate != null) AddChildViewForTemplate(m_noiseMinimizedTemplate);
                        if (m_lfoNarrowTemplate != null) AddChildViewForTemplate(m_lfoNarrowTemplate);
                        if (m_sequencerNarrowTemplate != null) AddChildViewForTemplate(m_sequencerNarrowTemplate);
                        if (m_keyscalerDefaultTemplate != null) AddChildViewForTemplate(m_keyscalerDefaultTemplate); 
                        break;
                    // Narrow mode uses each kind's narrow template.
                    case ContainerViewOptionsEnum.ContainerViewNarrow:
                        if (m_adsrEnvelopeNarrowTemplate != null) AddChildViewForTemplate(m_adsrEnvelopeNarrowTemplate);
                        if (m_multistageEnvelopeNarrowTemplate != null) AddChildViewForTemplate(m_multistageEnvelopeNarrowTemplate);
                        if (m_lfoNarrowTemplate != null) AddChildViewForTemplate(m_lfoNarrowTemplate);
                        if (m_noiseNarrowTemplate != null) AddChildViewForTemplate(m_noiseNarrowTemplate);
                        if (m_sequencerNarrowTemplate != null) AddChildViewForTemplate(m_sequencerNarrowTemplate);
                        if (m_keyscalerNarrowTemplate != null) AddChildViewForTemplate(m_keyscalerNarrowTemplate);
                        break;
                    // Maximized mode prefers each kind's maximized template and falls back to its
                    // default one; a kind with neither is left out.
                    case ContainerViewOptionsEnum.ContainerViewMaximized:
                        if (m_adsrEnvelopeMaximizedTemplate != null)
                        {
                            AddChildViewForTemplate(m_adsrEnvelopeMaximizedTemplate);
                        }
                        else if (m_adsrEnvelopeDefaultTemplate != null)
                        {
                            AddChildViewForTemplate(m_adsrEnvelopeDefaultTemplate);
                        }
                        if (m_multistageEnvelopeMaximizedTemplate != null)
                        {
                            AddChildViewForTemplate(m_multistageEnvelopeMaximizedTemplate);
                        }
                        else if (m_multistageEnvelopeDefaultTemplate != null)
                        {
                            AddChildViewForTemplate(m_multistageEnvelopeDefaultTemplate);
                        }
                        if (m_lfoMaximizedTemplate != null)
                        {
                            AddChildViewForTemplate(m_lfoMaximizedTemplate);
                        }
                        else if (m_lfoDefaultTemplate != null)
                        {
                            AddChildViewForTemplate(m_lfoDefaultTemplate);
                        }
                        if (m_noiseMaximizedTemplate != null)
                        {
                            AddChildViewForTemplate(m_noiseMaximizedTemplate);
                        }
                        else if (m_noiseDefaultTemplate != null)
                        {
                            AddChildViewForTemplate(m_noiseDefaultTemplate);
                        }
                        if (m_sequencerMaximizedTemplate != null)
                        {
                            AddChildViewForTemplate(m_sequencerMaximizedTemplate);
                        }
                        else if (m_sequencerDefaultTemplate != null)
                        {
                            AddChildViewForTemplate(m_sequencerDefaultTemplate);
                        }
                        if (m_keyscalerMaximizedTemplate != null)
                        {
                            AddChildViewForTemplate(m_keyscalerMaximizedTemplate);
                        }
                        else if (m_keyscalerDefaultTemplate != null)
                        {
                            AddChildViewForTemplate(m_keyscalerDefaultTemplate);
                        }
                        break;
                }
                // Layout runs only after all children exist, so the content widths cover the full
                // set.
                RepositionChildViews();
            }
        }

        /// <summary>
        /// Adds one CTemplateContainer for each parameter group in the bound chunk whose chunk is
        /// the template's data chunk, so one template can yield zero, one or several children.
        /// </summary>
        protected void AddChildViewForTemplate(CTemplate template)
        {
            // A null template adds nothing. Callers already check, but this keeps direct calls
            // harmless.
            if (template == null) return;

            // Needs m_parameterGroup to be non-null; CreateChildren checks that before any call
            // here.
            CParameterChunk chunk = m_parameterGroup.Chunk;
            // With AppendDotToId set and a parent id "mod", a group "lfo1" becomes "mod.lfo1". An
            // empty parent id gives just "lfo1", with no leading dot.
            string parentPrefix = (chunk.AppendDotToId && m_parameterGroup.Id.Length > 0) ? m_parameterGroup.Id + "." : "";
            int parameterGroupCount = chunk.ParameterGroups.Count;
            // The count is read once; the groups are only read here, never changed.
            for (int index = 0; index < parameterGroupCount; index++)
            {
                CParameterGroup group = chunk.ParameterGroups[index];
                // Groups are matched by chunk reference equality, so only groups built on exactly
                // the template's data chunk get a child.
                if (group.Chunk == template.DataChunk)
                {
                    string parameterGroupId = (parentPrefix + group.Id);
                    // Each child shares this container's skin, layout and dialog, and is told
                    // which template to show and which parameter group id to bind to.
                    CTemplateContainer container = new CTemplateContainer(m_skin, m_layout, m_dialog);
                    container.Template = template;
                    container.ParameterGroupId = parameterGroupId;
                    // Children are appended in match order, which RepositionChildViews keeps.
                    AddView(container);
                }
            }
        }
        /// <summary>
        /// Places the children side by side from the left, each bottom-aligned on the same
        /// baseline, and records the widths Draw uses for the scrollbar decision.
        /// </summary>
        protected void RepositionChildViews()
        {
            // Without a background style a line width of 1 is assumed, the same default
            // CalculateScrollbarHeight uses.
            float ringlineWidth = (m_backgroundStyle != null) ? (float)m_backgroundStyle.LineWidth : 1.0f;

            // With margin 4 and line width 1, content starts at x = 5.
            float left = m_margin + ringlineWidth;
            float top = m_margin;
            // With Width 300, margin 4 and line width 1: right = 4 + 292 - 1 = 295, and with
            // Height 200, bottom = 195.
            float right = (m_margin) + (Width - (2 * m_margin)) - ringlineWidth;
            float bottom = (m_margin) + (Height - (2 * m_margin)) - ringlineWidth;

            // The first child starts one spacing in from the left (7 in the example) and sits one
            // spacing above the bottom (baseline 193).
            float xPos = left + m_itemSpacing;
            float yPos = bottom - m_itemSpacing;
            foreach (CView view in m_views)
            {
                // Each child keeps its own size and only moves: a 100 by 80 child gets the frame
                // (7, 113)-(107, 193), bottom-aligned on the baseline.
                RectangleF frame = RectangleF.FromLTRB(xPos, yPos - view.Height, xPos + view.Width, yPos);
                view.UpdatePosition(Rectangle.Round(frame));
                // The next child starts after this one plus one spacing: 7 + 100 + 2 = 109.
                xPos = xPos + view.Width + m_itemSpacing;
            }
            // Visible width is right minus left, 290 in the example.
            m_visibleContentWidth = Convert.ToInt32(right - left);
            // Total width is the final x position, which includes the left start and the trailing
            // spacing: two 100-wide children give 211.
            m_totalContentWidth = Convert.ToInt32(xPos);
        }
        /// <summary>
        /// Sets the scrollbar height to the vertical room left under the ADSR default template,
        /// after subtracting spacing and line width.
        /// </summary>
        private void CalculateScrollbarHeight()
        {
            float lineWidth = (m_backgroundStyle != null) ? (float)m_backgroundStyle.LineWidth : 1.0f;
            float top = m_margin;
            float bottom = (m_margin + (Height - (2 * m_margin)));
            // Reads the ADSR default template's view height, so that slot must hold a template
            // with a view container.
            float templateHeight = m_adsrEnvelopeDefaultTemplate.ViewContainer.Height;
            // With Height 200, margin 4, spacing 2, line width 1 and template height 150: 192 - 4
            // - 1 - 150 = 37.
            m_scrollbarHeight = Convert.ToInt32(bottom - (top) - (2.0f * (float)m_itemSpacing) - lineWidth - templateHeight);
        }

        /// <summary>
        /// Paints the tabbed background, then the clipped and scrolled children, then the scrollbar
        /// if needed, then the border.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // The caller's clip is saved so it can be restored after the children are drawn into
            // the content area.
            Region oldClip = g.Clip;
            float viewLeft = (float)(parentLeft + m_left + m_margin);
            float viewTop = (float)(parentTop + m_top + m_margin);
            float viewRight = (float)(parentLeft + m_right - m_margin);
            float viewBottom = (float)(parentTop + m_bottom - m_margin);
            // Unlike layout, the line width here is multiplied by scaleFactor, and with no style
            // it equals scaleFactor itself.
            float ringlineWidth = (m_backgroundStyle != null) ? (float)m_backgroundStyle.LineWidth * scaleFactor : scaleFactor;

            // The background rectangle is inset by the margin; the content rectangle is inset by a
            // further line width on each side, so children cannot paint over the frame.
            RectangleF backgroundRect = RectangleF.FromLTRB(viewLeft, viewTop, viewRight, viewBottom);
            RectangleF contentRect = RectangleF.FromLTRB(
                viewLeft + ringlineWidth, 
                viewTop + ringlineWidth, 
                viewRight - ringlineWidth, 
                viewBottom - ringlineWidth);

            // Overflow is judged from the widths recorded by the last RepositionChildViews; until
            // that runs both are 0 and no scrollbar is shown.
            bool showScrollbar = m_totalContentWidth > m_visibleContentWidth;
            if (m_backgroundStyle != null)
            {
                // The background outline includes a tab at the chosen corner and position with the
                // scrollbar width and height, so the frame leaves room for the scrollbar even when
                // no bar is drawn.
                using (GraphicsPath path = GUIHelpers.TabbedRectanglePath(backgroundRect, 0, m_scrollbarCorner, m_scrollbarPosition, m_scrollbarWidth, m_scrollbarHeight))
                {
                    Pen framePen = new Pen(m_backgroundStyle.FrameColor, m_backgroundStyle.LineWidth);
                    SolidBrush fillBrush = new SolidBrush(m_backgroundStyle.BackColor);
                    g.FillPath(fillBrush, path);
                    g.DrawPath(framePen, path);
                }
            }
            // Children are clipped to the inner content rectangle, so a child scrolled or placed
            // past the edge is cut off.
            g.SetClip(contentRect);
            for (int index = 0; index < m_views.Count; index++)
            {
                // Null and hidden children are skipped; when the skin draws backgrounds only, just
                // container children are drawn.
                if (m_views[index] != null && m_views[index].Visible && ((!m_skin.DrawBackgroundsOnly) || m_views[index].isContainer())) // if DrawBackgroundsOnly hide non-containers
                {
                    // Children are drawn relative to this view's origin, moved by the current
                    // scroll offsets, so scrolling moves content without changing the child
                    // frames.
                    m_views[index].Draw(parentLeft + m_left - m_scrollLeft, parentTop + m_top - m_scrollTop, g, scaleFactor);
                }
            }
            // The caller's clip is restored before the scrollbar and border are drawn, so those
            // are not cut to the content area.
            g.SetClip(oldClip, CombineMode.Replace);

            // Draw the scrollbar
            if (m_showScrollbar & showScrollbar && m_scrollbarStyle != null)
            {
                // The scrollbar rectangle comes from the same corner, position and size values as
                // the background tab, inset by the scrollbar style's line width, so the bar sits
                // inside the tab.
                RectangleF scrollbarRect = GUIHelpers.TabbedRectangleScrollbar(backgroundRect, 0, m_scrollbarCorner, m_scrollbarPosition, 
                    m_scrollbarWidth, m_scrollbarHeight, m_scrollbarStyle.LineWidth);

                // The thumb size and position come from the ratio of visible to total content
                // width computed in the last layout.
                GUIHelpers.DrawScrollbar(g, scrollbarRect, m_scrollbarStyle, m_visibleContentWidth, m_totalContentWidth);
            }
            // The border is drawn last so it lies above the background, children and scrollbar.
            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        #endregion
    }
}
