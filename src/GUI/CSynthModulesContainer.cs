/*
 * Builds and draws one horizontal row of template-based child views for a synth editor container.
 * For each module family it picks one template according to the view size mode and stamps out one
 * CTemplateContainer for every parameter group whose chunk matches that template's data chunk.
 * Templates, scrollbar settings and button images are read from XML in the constructor, written
 * back by Save, and rebound to the clone's own layout and skin in CreateClone. Nearly every
 * template or mode setter calls CreateChildren, which clears the row, adds the children through
 * AddChildViewForTemplate and places them with RepositionChildViews. That last step records the
 * visible and total content widths that Draw compares to decide whether a scrollbar is shown.
 * While m_bLoadingXML is set, CreateChildren returns at once, so the XML constructor can assign
 * every template and build the children only once, at its end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml;
using GUIEditor.ParameterMetadata;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Container whose child views are never loaded from XML directly: they are regenerated from
    /// the stored templates each time CreateChildren runs. Any child added by other means is lost
    /// at the next rebuild, because CreateChildren starts by clearing m_views.
    /// </summary>
    public class CSynthModulesContainer : CViewContainer
    {
        /// <summary>
        /// Template for the optional routing view. When ShowRoutingView is true it is placed first
        /// in the row, to the left of every module. Its height is also the basis
        /// CalculateScrollbarHeight uses when a non-positive scrollbar height is requested.
        /// </summary>
        private CTemplate m_routingViewTemplate = null;
        
        // the oscDefaultTemplate will be the take-all if no maximized equivalent exists
        private CTemplate m_basicOscDefaultTemplate = null;
        /// <summary>
        /// Narrow templates are picked only when m_viewType is ContainerViewNarrow, and they have
        /// no fallback: an empty narrow slot simply leaves that family out of the row.
        /// </summary>
        private CTemplate m_basicOscNarrowTemplate = null;
        private CTemplate m_basicOscMaximizedTemplate = null;
        /// <summary>
        /// The same default/narrow/maximized triple repeats for each oscillator family.
        /// CreateChildren adds the families in the order they are declared here (basic, wavetable,
        /// granular, va, modulator, additive, vector), so that order fixes their left-to-right
        /// position in the row.
        /// </summary>
        private CTemplate m_wavetableOscDefaultTemplate = null;
        private CTemplate m_wavetableOscNarrowTemplate = null;
        private CTemplate m_wavetableOscMaximizedTemplate = null;
        private CTemplate m_granularOscDefaultTemplate = null;
        private CTemplate m_granularOscNarrowTemplate = null;
        private CTemplate m_granularOscMaximizedTemplate = null;
        private CTemplate m_vaOscDefaultTemplate = null;
        private CTemplate m_vaOscNarrowTemplate = null;
        private CTemplate m_vaOscMaximizedTemplate = null;
        private CTemplate m_modulatorOscDefaultTemplate = null;
        private CTemplate m_modulatorOscNarrowTemplate = null;
        private CTemplate m_modulatorOscMaximizedTemplate = null;
        private CTemplate m_additiveOscDefaultTemplate = null;
        private CTemplate m_additiveOscNarrowTemplate = null;
        private CTemplate m_additiveOscMaximizedTemplate = null;
        private CTemplate m_vectorOscDefaultTemplate = null;
        private CTemplate m_vectorOscNarrowTemplate = null;
        private CTemplate m_vectorOscMaximizedTemplate = null;

        /// <summary>
        /// Filter, waveshaper and operator triples take part in XML loading, Save, CreateClone and
        /// GetDependentTemplatesAndDialogs. CreateChildren's switch, however, places only the
        /// routing view and the oscillator families.
        /// </summary>
        private CTemplate m_digitalFilterDefaultTemplate = null;
        private CTemplate m_digitalFilterNarrowTemplate = null;
        private CTemplate m_digitalFilterMaximizedTemplate = null;
        private CTemplate m_vanalogFilterDefaultTemplate = null;
        private CTemplate m_vanalogFilterNarrowTemplate = null;
        private CTemplate m_vanalogFilterMaximizedTemplate = null;
        private CTemplate m_ladderFilterDefaultTemplate = null;
        private CTemplate m_ladderFilterNarrowTemplate = null;
        private CTemplate m_ladderFilterMaximizedTemplate = null;
        private CTemplate m_diodeLadderFilterDefaultTemplate = null;
        private CTemplate m_diodeLadderFilterNarrowTemplate = null;
        private CTemplate m_diodeLadderFilterMaximizedTemplate = null;
        private CTemplate m_stateVariableFilterDefaultTemplate = null;
        private CTemplate m_stateVariableFilterNarrowTemplate = null;
        private CTemplate m_stateVariableFilterMaximizedTemplate = null;
        private CTemplate m_biteFilterDefaultTemplate = null;
        private CTemplate m_biteFilterNarrowTemplate = null;
        private CTemplate m_biteFilterMaximizedTemplate = null;
        private CTemplate m_combFilterDefaultTemplate = null;
        private CTemplate m_combFilterNarrowTemplate = null;
        private CTemplate m_combFilterMaximizedTemplate = null;
        private CTemplate m_formantFilterDefaultTemplate = null;
        private CTemplate m_formantFilterNarrowTemplate = null;
        private CTemplate m_formantFilterMaximizedTemplate = null;
        private CTemplate m_phaserFilterDefaultTemplate = null;
        private CTemplate m_phaserFilterNarrowTemplate = null;
        private CTemplate m_phaserFilterMaximizedTemplate = null;
        
        /// <summary>
        /// Waveshaper triple, stored under the "Other Templates" category together with the
        /// operator triple below.
        /// </summary>
        private CTemplate m_waveshaperDefaultTemplate = null;
        private CTemplate m_waveshaperNarrowTemplate = null;
        private CTemplate m_waveshaperMaximizedTemplate = null;
        
        /// <summary>
        /// Operator triple. Like the waveshaper triple, it is saved between the filters and the
        /// oscillators in Save.
        /// </summary>
        private CTemplate m_operatorDefaultTemplate = null;
        private CTemplate m_operatorNarrowTemplate = null;
        private CTemplate m_operatorMaximizedTemplate = null;
        
        /// <summary>
        /// Style for the scrollbar. Draw paints no scrollbar while this is null, even when the
        /// content overflows and m_showScrollbar is true.
        /// </summary>
        private CStyle m_scrollbarStyle = null;
        /// <summary>
        /// Width of the tab-shaped scrollbar area handed to the GUIHelpers tab path and scrollbar
        /// helpers. The legacy XML path scales it only when it is positive, so a stored 0 or
        /// negative value is kept exactly as written.
        /// </summary>
        private int m_scrollbarWidth;
        /// <summary>
        /// Height of the scrollbar tab, 20 until XML or the setter changes it. The setter never
        /// stores a value of zero or less; such a value makes it derive the height from the routing
        /// view instead.
        /// </summary>
        private int m_scrollbarHeight = 20;
        /// <summary>
        /// Offset of the scrollbar tab along its edge, passed straight to
        /// GUIHelpers.TabbedRectanglePath and TabbedRectangleScrollbar. Nothing in this class
        /// repositions the children when it changes.
        /// </summary>
        private int m_scrollbarPosition;
        /// <summary>
        /// Corner where the scrollbar tab sits, defaulting to RectangleCornerTop. Save writes it as
        /// the enum name, which is the form the constructor's Enum.Parse reads back.
        /// </summary>
        private RectangleCorner m_scrollbarCorner = RectangleCorner.RectangleCornerTop;
        /// <summary>
        /// Gap in pixels placed before the first child, between neighbouring children and above the
        /// bottom edge. RepositionChildViews reads it, so a new value takes effect only at the next
        /// reposition.
        /// </summary>
        private int m_itemSpacing = 2;
        /// <summary>
        /// Size mode that selects which template of each triple CreateChildren uses: Default,
        /// Narrow or Maximized.
        /// </summary>
        private ContainerViewOptionsEnum m_viewType = ContainerViewOptionsEnum.ContainerViewDefault;
        /// <summary>
        /// Inner width of the container (right edge minus left edge), written by
        /// RepositionChildViews and compared in Draw against m_totalContentWidth.
        /// </summary>
        private int m_visibleContentWidth = 0;
        /// <summary>
        /// Final x cursor after laying out every child. It therefore includes the left edge offset,
        /// the leading spacing and one trailing spacing, not only the summed child widths.
        /// </summary>
        private int m_totalContentWidth = 0;
        /// <summary>
        /// Whether CreateChildren places the routing view template ahead of the modules.
        /// </summary>
        private bool m_showRoutingView = false;
        /// <summary>
        /// User switch for the scrollbar. Draw also requires that the content actually overflows
        /// and that a scrollbar style is set.
        /// </summary>
        private bool m_showScrollbar = false;
        /// <summary>
        /// Button images. Each one is registered with the image under a role name ("Show", "Add",
        /// "Delete", "Prev", "Next") for as long as it is assigned.
        /// </summary>
        private CImage m_showImage = null;
        private CImage m_addImage = null;
        private CImage m_deleteImage = null;
        private CImage m_prevImage = null;
        private CImage m_nextImage = null;

        /// <summary>
        /// Image for the "Show" role. The setter keeps the image's referencing-view list in step
        /// with this field.
        /// </summary>
        [Category("CSynthModulesContainer"),
        Editor(typeof(CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage ShowImage
        {
            get { return m_showImage; }
            set
            {
                // The old image is unregistered before the field is overwritten, so it does not
                // keep pointing at this view. Assigning the same image again removes the
                // registration and then adds it back.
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
        /// <summary>
        /// Image for the "Add" role, registered and unregistered the same way as ShowImage.
        /// </summary>
        [Category("CSynthModulesContainer"),
        Editor(typeof(CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage AddImage
        {
            get { return m_addImage; }
            set
            {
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
        /// <summary>
        /// Image for the "Delete" role, with the same remove-then-add registration as the other
        /// image properties.
        /// </summary>
        [Category("CSynthModulesContainer"),
        Editor(typeof(CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage DeleteImage
        {
            get { return m_deleteImage; }
            set
            {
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
        /// <summary>
        /// Image for the "Prev" role, with the same reference bookkeeping as the other image
        /// properties.
        /// </summary>
        [Category("CSynthModulesContainer"),
        Editor(typeof(CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage PrevImage
        {
            get { return m_prevImage; }
            set
            {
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
        /// <summary>
        /// Image for the "Next" role, with the same reference bookkeeping as the other image
        /// properties.
        /// </summary>
        [Category("CSynthModulesContainer"),
        Editor(typeof(CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage NextImage
        {
            get { return m_nextImage; }
            set
            {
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
        /// <summary>
        /// Plain field assignment with no rebuild. The new style is used at the next Draw.
        /// </summary>
        [Category("CSynthModulesContainer"),
        Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle ScrollbarStyle
        {
            get { return m_scrollbarStyle; }
            set { m_scrollbarStyle = value; }
        }
        /// <summary>
        /// Plain assignment that neither rebuilds nor repositions. Only Draw reads this width,
        /// through the tab path and scrollbar helpers.
        /// </summary>
        [Category("CSynthModulesContainer")]
        public int ScrollbarWidth
        {
            get { return m_scrollbarWidth; }
            set { m_scrollbarWidth = value; }
        }
        /// <summary>
        /// Tab height for the scrollbar. Positive values are stored as given; anything else is
        /// replaced by a value computed from the container and routing view sizes.
        /// </summary>
        [Category("CSynthModulesContainer")]
        public int ScrollbarHeight
        {
            get { return m_scrollbarHeight; }
            set
            {
                // Example: setting 30 stores 30. Setting 0 or -5 leaves the field to
                // CalculateScrollbarHeight, which expects m_routingViewTemplate and its
                // ViewContainer to be present.
                if (value > 0)
                {
                    m_scrollbarHeight = value;
                }
                else // based this on display item, so regen it when this changes
                {
                    CalculateScrollbarHeight();
                }
            }
        }
        /// <summary>
        /// Plain assignment. Draw passes it to the GUIHelpers tab routines as the position of the
        /// tab along its edge.
        /// </summary>
        [Category("CSynthModulesContainer")]
        public int ScrollbarPosition
        {
            get { return m_scrollbarPosition; }
            set { m_scrollbarPosition = value; }
        }
        /// <summary>
        /// Changing the corner repositions the existing children without rebuilding them.
        /// </summary>
        [Category("CSynthModulesContainer")]
        public RectangleCorner ScrollbarCorner
        {
            get { return m_scrollbarCorner; }
            set
            {
                m_scrollbarCorner = value;
                RepositionChildViews();
            }
        }
        /// <summary>
        /// Stored without repositioning, so the row keeps its old spacing until CreateChildren or
        /// RepositionChildViews runs again.
        /// </summary>
        [Category("CSynthModulesContainer")]
        public int ItemSpacing
        {
            get { return m_itemSpacing; }
            set { m_itemSpacing = value; }
        }
        /// <summary>
        /// Switching the size mode rebuilds the row, because each mode draws on a different
        /// template of every oscillator triple.
        /// </summary>
        [Category("CSynthModulesContainer")]
        public ContainerViewOptionsEnum ViewType
        {
            get { return m_viewType; }
            set 
            {
                // Assigning the current mode again is ignored and causes no rebuild.
                if (value != m_viewType)
                {
                    m_viewType = value;
                    CreateChildren();
                }
            }
        }
        /// <summary>
        /// Turning the routing view on or off rebuilds the row, so the modules shift right or left
        /// by the routing view's width plus one spacing.
        /// </summary>
        [Category("CSynthModulesContainer")]
        public bool ShowRoutingView
        {
            get { return m_showRoutingView; }
            set
            {
                if (value != m_showRoutingView)
                {
                    m_showRoutingView = value;
                    CreateChildren();
                }
            }
        }
        /// <summary>
        /// A change rebuilds the row, even though the flag is otherwise only read by Draw.
        /// </summary>
        [Category("CSynthModulesContainer")]
        public bool ShowScrollbar
        {
            get { return m_showScrollbar; }
            set
            {
                if (value != m_showScrollbar)
                {
                    m_showScrollbar = value;
                    CreateChildren();
                }
            }
        }

        /// <summary>
        /// Parameterless constructor. It sets only the XML node name and leaves every template
        /// null, so no children exist until templates are assigned.
        /// </summary>
        public CSynthModulesContainer()
        {
            m_nodeName = "CSynthModulesContainer";
        }

        /// <summary>
        /// Constructor for a new container placed in code. All templates start null and no children
        /// are built here.
        /// </summary>
        public CSynthModulesContainer(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CSynthModulesContainer";
        }

        /// <summary>
        /// Loading constructor. Templates, the scrollbar style and the images are read through
        /// their properties while m_bLoadingXML suppresses rebuilding, legacy plain attributes are
        /// applied next, and CreateChildren runs once at the end.
        /// </summary>
        public CSynthModulesContainer(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // Must be set before the template properties are assigned below: each of their setters
            // calls CreateChildren, which returns early while this flag is true.
            m_bLoadingXML = true;

            // first load the templates
            RoutingViewTemplate = LoadTemplate(node, "routingViewTemplate");

            // Each osc and filter family is loaded narrow, then default, then maximized. Because
            // rebuilding is suppressed, this order has no effect on the result.
            BasicOscNarrowTemplate = LoadTemplate(node, "basicOscNarrowTemplate");
            BasicOscDefaultTemplate = LoadTemplate(node, "basicOscDefaultTemplate");
            BasicOscMaximizedTemplate = LoadTemplate(node, "basicOscMaximizedTemplate");

            WavetableOscNarrowTemplate = LoadTemplate(node, "wavetableOscNarrowTemplate");
            WavetableOscDefaultTemplate = LoadTemplate(node, "wavetableOscDefaultTemplate");
            WavetableOscMaximizedTemplate = LoadTemplate(node, "wavetableOscMaximizedTemplate");
            
            VaOscNarrowTemplate = LoadTemplate(node, "vaOscNarrowTemplate");
            VaOscDefaultTemplate = LoadTemplate(node, "vaOscDefaultTemplate");
            VaOscMaximizedTemplate = LoadTemplate(node, "vaOscMaximizedTemplate");
            
            ModulatorOscNarrowTemplate = LoadTemplate(node, "modulatorOscNarrowTemplate");
            ModulatorOscDefaultTemplate = LoadTemplate(node, "modulatorOscDefaultTemplate");
            ModulatorOscMaximizedTemplate = LoadTemplate(node, "modulatorOscMaximizedTemplate");
            
            GranularOscNarrowTemplate = LoadTemplate(node, "granularOscNarrowTemplate");
            GranularOscDefaultTemplate = LoadTemplate(node, "granularOscDefaultTemplate");
            GranularOscMaximizedTemplate = LoadTemplate(node, "granularOscMaximizedTemplate");
            
            AdditiveOscNarrowTemplate = LoadTemplate(node, "additiveOscNarrowTemplate");
            AdditiveOscDefaultTemplate = LoadTemplate(node, "additiveOscDefaultTemplate");
            AdditiveOscMaximizedTemplate = LoadTemplate(node, "additiveOscMaximizedTemplate");
            
            VectorOscNarrowTemplate = LoadTemplate(node, "vectorOscNarrowTemplate");
            VectorOscDefaultTemplate = LoadTemplate(node, "vectorOscDefaultTemplate");
            VectorOscMaximizedTemplate = LoadTemplate(node, "vectorOscMaximizedTemplate");

            DigitalFilterNarrowTemplate = LoadTemplate(node, "digitalFilterNarrowTemplate");
            DigitalFilterDefaultTemplate = LoadTemplate(node, "digitalFilterDefaultTemplate");
            DigitalFilterMaximizedTemplate = LoadTemplate(node, "digitalFilterMaximizedTemplate");
            
            VanalogFilterNarrowTemplate = LoadTemplate(node, "vanalogFilterNarrowTemplate");
            VanalogFilterDefaultTemplate = LoadTemplate(node, "vanalogFilterDefaultTemplate");
            VanalogFilterMaximizedTemplate = LoadTemplate(node, "vanalogFilterMaximizedTemplate");
            
            LadderFilterNarrowTemplate = LoadTemplate(node, "ladderFilterNarrowTemplate");
            LadderFilterDefaultTemplate = LoadTemplate(node, "ladderFilterDefaultTemplate");
            LadderFilterMaximizedTemplate = LoadTemplate(node, "ladderFilterMaximizedTemplate");
            
            DiodeLadderFilterNarrowTemplate = LoadTemplate(node, "diodeLadderFilterNarrowTemplate");
            DiodeLadderFilterDefaultTemplate = LoadTemplate(node, "diodeLadderFilterDefaultTemplate");
            DiodeLadderFilterMaximizedTemplate = LoadTemplate(node, "diodeLadderFilterMaximizedTemplate");
            
            StateVariableFilterNarrowTemplate = LoadTemplate(node, "stateVariableFilterNarrowTemplate");
            StateVariableFilterDefaultTemplate = LoadTemplate(node, "stateVariableFilterDefaultTemplate");
            StateVariableFilterMaximizedTemplate = LoadTemplate(node, "stateVariableFilterMaximizedTemplate");
            
            CombFilterNarrowTemplate = LoadTemplate(node, "combFilterNarrowTemplate");
            CombFilterDefaultTemplate = LoadTemplate(node, "combFilterDefaultTemplate");
            CombFilterMaximizedTemplate = LoadTemplate(node, "combFilterMaximizedTemplate");
            
            PhaserFilterNarrowTemplate = LoadTemplate(node, "phaserFilterNarrowTemplate");
            PhaserFilterDefaultTemplate = LoadTemplate(node, "phaserFilterDefaultTemplate");
            PhaserFilterMaximizedTemplate = LoadTemplate(node, "phaserFilterMaximizedTemplate");
            
            BiteFilterNarrowTemplate = LoadTemplate(node, "biteFilterNarrowTemplate");
            BiteFilterDefaultTemplate = LoadTemplate(node, "biteFilterDefaultTemplate");
            BiteFilterMaximizedTemplate = LoadTemplate(node, "biteFilterMaximizedTemplate");
            
            FormantFilterNarrowTemplate = LoadTemplate(node, "formantFilterNarrowTemplate");
            FormantFilterDefaultTemplate = LoadTemplate(node, "formantFilterDefaultTemplate");
            FormantFilterMaximizedTemplate = LoadTemplate(node, "formantFilterMaximizedTemplate");

            WaveshaperNarrowTemplate = LoadTemplate(node, "waveshaperNarrowTemplate");
            WaveshaperDefaultTemplate = LoadTemplate(node, "waveshaperDefaultTemplate");
            WaveshaperMaximizedTemplate = LoadTemplate(node, "waveshaperMaximizedTemplate");
            
            OperatorNarrowTemplate = LoadTemplate(node, "operatorNarrowTemplate");
            OperatorDefaultTemplate = LoadTemplate(node, "operatorDefaultTemplate");
            OperatorMaximizedTemplate = LoadTemplate(node, "operatorMaximizedTemplate");

            // then load the scrollbar style and position info
            ScrollbarStyle = LoadStyle(node, "scrollbarStyle", skin);
            // Coordinates go straight into the fields by reference, bypassing the ScrollbarHeight
            // setter, so a non-positive height read here is stored as it is.
            LoadCoordinate(node, "scrollbarWidth", skin, ref m_scrollbarWidth);
            LoadCoordinate(node, "scrollbarHeight", skin, ref m_scrollbarHeight);
            LoadCoordinate(node, "itemSpacing", skin, ref m_itemSpacing);

            // Loading the images through the properties registers this view with each image it
            // finds.
            ShowImage = LoadImage(node, "showImage");
            AddImage = LoadImage(node, "addImage");
            DeleteImage = LoadImage(node, "deleteImage");
            PrevImage = LoadImage(node, "prevImage");
            NextImage = LoadImage(node, "nextImage");
          
            // The flag is cleared before the legacy block below. That block writes fields directly
            // rather than through setters, so it still triggers no rebuild.
            m_bLoadingXML = false;

            // backwards compatibility
            if (node.Attributes["itemSpacing"] != null)
            {
                // Legacy plain attributes override whatever LoadCoordinate or LoadStyle stored
                // above. Convert.ToInt32 throws on a value that is not a whole number, and the
                // result is scaled by the skin.
                m_itemSpacing = skin.Scale(Convert.ToInt32(node.Attributes["itemSpacing"].Value), true);
            }
            if (node.Attributes["scrollbarWidth"] != null)
            {
                // Unlike the other legacy numbers, the width is scaled only when it is positive.
                // For example "0" or "-1" is kept unscaled, while "40" becomes skin.Scale(40,
                // true).
                m_scrollbarWidth = Convert.ToInt32(node.Attributes["scrollbarWidth"].Value);
                if (m_scrollbarWidth > 0)
                {
                    m_scrollbarWidth = skin.Scale(m_scrollbarWidth, true);
                }
            }
            if (node.Attributes["scrollbarHeight"] != null)
            {
                // Legacy height and position are always scaled, including zero or negative values.
                m_scrollbarHeight = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarHeight"].Value), true);
            }
            if (node.Attributes["scrollbarPosition"] != null)
            {
                m_scrollbarPosition = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarPosition"].Value), true);
            }
            if (node.Attributes["scrollbarStyle"] != null)
            {
                // The legacy style is looked up by name in the skin, replacing any style LoadStyle
                // returned.
                m_scrollbarStyle = skin.GetStyle(node.Attributes["scrollbarStyle"].Value);
            }
            if (node.Attributes["scrollbarCorner"] != null)
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException if the name
                // matches no RectangleCorner member.
                m_scrollbarCorner = (RectangleCorner)Enum.Parse(typeof(RectangleCorner), node.Attributes["scrollbarCorner"].Value);
            }

            // The single rebuild of the load. It sees the final templates, the view type, the
            // flags and the spacing.
            CreateChildren();
        }

        /// <summary>
        /// Every assignment rebuilds the row, even when the same template is assigned again.
        /// </summary>
        [Category("Other Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate RoutingViewTemplate
        {
            get { return m_routingViewTemplate; }
            set
            {
                m_routingViewTemplate = value;
                CreateChildren();
            }
        }

        #region Other Templates
        /// <summary>
        /// The template setters in these regions all store the value and rebuild unconditionally.
        /// CreateClone and the XML constructor rely on them to assign each slot.
        /// </summary>
        [Category("Other Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate WaveshaperDefaultTemplate
        {
            get { return m_waveshaperDefaultTemplate; }
            set
            {
                m_waveshaperDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Other Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate WaveshaperNarrowTemplate
        {
            get { return m_waveshaperNarrowTemplate; }
            set
            {
                m_waveshaperNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Other Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate WaveshaperMaximizedTemplate
        {
            get { return m_waveshaperMaximizedTemplate; }
            set
            {
                m_waveshaperMaximizedTemplate = value;
                CreateChildren();
            }
        }
        /// <summary>
        /// Operator template slot, saved, cloned and reported as a dependency alongside the
        /// waveshaper slots.
        /// </summary>
        [Category("Other Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate OperatorDefaultTemplate
        {
            get { return m_operatorDefaultTemplate; }
            set
            {
                m_operatorDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Other Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate OperatorNarrowTemplate
        {
            get { return m_operatorNarrowTemplate; }
            set
            {
                m_operatorNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Other Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate OperatorMaximizedTemplate
        {
            get { return m_operatorMaximizedTemplate; }
            set
            {
                m_operatorMaximizedTemplate = value;
                CreateChildren();
            }
        }
        #endregion

        #region Filter Templates
        /// <summary>
        /// Filter template setters, each rebuilding the row on assignment.
        /// </summary>
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate FormantFilterDefaultTemplate
        {
            get { return m_formantFilterDefaultTemplate; }
            set
            {
                m_formantFilterDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate FormantFilterNarrowTemplate
        {
            get { return m_formantFilterNarrowTemplate; }
            set
            {
                m_formantFilterNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate FormantFilterMaximizedTemplate
        {
            get { return m_formantFilterMaximizedTemplate; }
            set
            {
                m_formantFilterMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate PhaserFilterDefaultTemplate
        {
            get { return m_phaserFilterDefaultTemplate; }
            set
            {
                m_phaserFilterDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate PhaserFilterNarrowTemplate
        {
            get { return m_phaserFilterNarrowTemplate; }
            set
            {
                m_phaserFilterNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate PhaserFilterMaximizedTemplate
        {
            get { return m_phaserFilterMaximizedTemplate; }
            set
            {
                m_phaserFilterMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate CombFilterDefaultTemplate
        {
            get { return m_combFilterDefaultTemplate; }
            set
            {
                m_combFilterDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate CombFilterNarrowTemplate
        {
            get { return m_combFilterNarrowTemplate; }
            set
            {
                m_combFilterNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate CombFilterMaximizedTemplate
        {
            get { return m_combFilterMaximizedTemplate; }
            set
            {
                m_combFilterMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate BiteFilterDefaultTemplate
        {
            get { return m_biteFilterDefaultTemplate; }
            set
            {
                m_biteFilterDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate BiteFilterNarrowTemplate
        {
            get { return m_biteFilterNarrowTemplate; }
            set
            {
                m_biteFilterNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate BiteFilterMaximizedTemplate
        {
            get { return m_biteFilterMaximizedTemplate; }
            set
            {
                m_biteFilterMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate StateVariableFilterDefaultTemplate
        {
            get { return m_stateVariableFilterDefaultTemplate; }
            set
            {
                m_stateVariableFilterDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate StateVariableFilterNarrowTemplate
        {
            get { return m_stateVariableFilterNarrowTemplate; }
            set
            {
                m_stateVariableFilterNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate StateVariableFilterMaximizedTemplate
        {
            get { return m_stateVariableFilterMaximizedTemplate; }
            set
            {
                m_stateVariableFilterMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate DiodeLadderFilterDefaultTemplate
        {
            get { return m_diodeLadderFilterDefaultTemplate; }
            set
            {
                m_diodeLadderFilterDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate DiodeLadderFilterNarrowTemplate
        {
            get { return m_diodeLadderFilterNarrowTemplate; }
            set
            {
                m_diodeLadderFilterNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate DiodeLadderFilterMaximizedTemplate
        {
            get { return m_diodeLadderFilterMaximizedTemplate; }
            set
            {
                m_diodeLadderFilterMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate LadderFilterDefaultTemplate
        {
            get { return m_ladderFilterDefaultTemplate; }
            set
            {
                m_ladderFilterDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate LadderFilterNarrowTemplate
        {
            get { return m_ladderFilterNarrowTemplate; }
            set
            {
                m_ladderFilterNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate LadderFilterMaximizedTemplate
        {
            get { return m_ladderFilterMaximizedTemplate; }
            set
            {
                m_ladderFilterMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate DigitalFilterDefaultTemplate
        {
            get { return m_digitalFilterDefaultTemplate; }
            set
            {
                m_digitalFilterDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate DigitalFilterNarrowTemplate
        {
            get { return m_digitalFilterNarrowTemplate; }
            set
            {
                m_digitalFilterNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate DigitalFilterMaximizedTemplate
        {
            get { return m_digitalFilterMaximizedTemplate; }
            set
            {
                m_digitalFilterMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate VanalogFilterDefaultTemplate
        {
            get { return m_vanalogFilterDefaultTemplate; }
            set
            {
                m_vanalogFilterDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate VanalogFilterNarrowTemplate
        {
            get { return m_vanalogFilterNarrowTemplate; }
            set
            {
                m_vanalogFilterNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Filter Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate VanalogFilterMaximizedTemplate
        {
            get { return m_vanalogFilterMaximizedTemplate; }
            set
            {
                m_vanalogFilterMaximizedTemplate = value;
                CreateChildren();
            }
        }
        #endregion

        #region Osc Templates
        /// <summary>
        /// Oscillator template setters. These are the slots whose templates CreateChildren turns
        /// into child views.
        /// </summary>
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate BasicOscDefaultTemplate
        {
            get { return m_basicOscDefaultTemplate; }
            set
            {
                m_basicOscDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate BasicOscNarrowTemplate
        {
            get { return m_basicOscNarrowTemplate; }
            set
            {
                m_basicOscNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate BasicOscMaximizedTemplate
        {
            get { return m_basicOscMaximizedTemplate; }
            set
            {
                m_basicOscMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate WavetableOscDefaultTemplate
        {
            get { return m_wavetableOscDefaultTemplate; }
            set
            {
                m_wavetableOscDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate WavetableOscNarrowTemplate
        {
            get { return m_wavetableOscNarrowTemplate; }
            set
            {
                m_wavetableOscNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate WavetableOscMaximizedTemplate
        {
            get { return m_wavetableOscMaximizedTemplate; }
            set
            {
                m_wavetableOscMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate GranularOscDefaultTemplate
        {
            get { return m_granularOscDefaultTemplate; }
            set
            {
                m_granularOscDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate GranularOscNarrowTemplate
        {
            get { return m_granularOscNarrowTemplate; }
            set
            {
                m_granularOscNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate GranularOscMaximizedTemplate
        {
            get { return m_granularOscMaximizedTemplate; }
            set
            {
                m_granularOscMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate VaOscDefaultTemplate
        {
            get { return m_vaOscDefaultTemplate; }
            set
            {
                m_vaOscDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate VaOscNarrowTemplate
        {
            get { return m_vaOscNarrowTemplate; }
            set
            {
                m_vaOscNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate VaOscMaximizedTemplate
        {
            get { return m_vaOscMaximizedTemplate; }
            set
            {
                m_vaOscMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate ModulatorOscDefaultTemplate
        {
            get { return m_modulatorOscDefaultTemplate; }
            set
            {
                m_modulatorOscDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate ModulatorOscNarrowTemplate
        {
            get { return m_modulatorOscNarrowTemplate; }
            set
            {
                m_modulatorOscNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate ModulatorOscMaximizedTemplate
        {
            get { return m_modulatorOscMaximizedTemplate; }
            set
            {
                m_modulatorOscMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate AdditiveOscDefaultTemplate
        {
            get { return m_additiveOscDefaultTemplate; }
            set
            {
                m_additiveOscDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate AdditiveOscNarrowTemplate
        {
            get { return m_additiveOscNarrowTemplate; }
            set
            {
                m_additiveOscNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate AdditiveOscMaximizedTemplate
        {
            get { return m_additiveOscMaximizedTemplate; }
            set
            {
                m_additiveOscMaximizedTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate VectorOscDefaultTemplate
        {
            get { return m_vectorOscDefaultTemplate; }
            set
            {
                m_vectorOscDefaultTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate VectorOscNarrowTemplate
        {
            get { return m_vectorOscNarrowTemplate; }
            set
            {
                m_vectorOscNarrowTemplate = value;
                CreateChildren();
            }
        }
        [Category("Osc Templates"),
        Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate VectorOscMaximizedTemplate
        {
            get { return m_vectorOscMaximizedTemplate; }
            set
            {
                m_vectorOscMaximizedTemplate = value;
                CreateChildren();
            }
        }
        #endregion Osc Templates
        
        /// <summary>
        /// Writes the base view, then every template slot, the routing template, the scrollbar
        /// settings and the images onto the same element.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            // All further data is added to the element returned by the base class, which already
            // holds the common view attributes.
            XmlElement base_elem = base.Save(parentElement);

            // Filters first
            SaveTemplate(base_elem, "digitalFilterDefaultTemplate", m_digitalFilterDefaultTemplate);
            // Each slot is written under the same attribute name that the XML constructor reads
            // with LoadTemplate.
            SaveTemplate(base_elem, "digitalFilterNarrowTemplate", m_digitalFilterNarrowTemplate);
            SaveTemplate(base_elem, "digitalFilterMaximizedTemplate", m_digitalFilterMaximizedTemplate);
            SaveTemplate(base_elem, "vanalogFilterDefaultTemplate", m_vanalogFilterDefaultTemplate);
            SaveTemplate(base_elem, "vanalogFilterNarrowTemplate", m_vanalogFilterNarrowTemplate);
            SaveTemplate(base_elem, "vanalogFilterMaximizedTemplate", m_vanalogFilterMaximizedTemplate);
            SaveTemplate(base_elem, "ladderFilterDefaultTemplate", m_ladderFilterDefaultTemplate);
            SaveTemplate(base_elem, "ladderFilterNarrowTemplate", m_ladderFilterNarrowTemplate);
            SaveTemplate(base_elem, "ladderFilterMaximizedTemplate", m_ladderFilterMaximizedTemplate);
            SaveTemplate(base_elem, "diodeLadderFilterDefaultTemplate", m_diodeLadderFilterDefaultTemplate);
            SaveTemplate(base_elem, "diodeLadderFilterNarrowTemplate", m_diodeLadderFilterNarrowTemplate);
            SaveTemplate(base_elem, "diodeLadderFilterMaximizedTemplate", m_diodeLadderFilterMaximizedTemplate);
            SaveTemplate(base_elem, "stateVariableFilterDefaultTemplate", m_stateVariableFilterDefaultTemplate);
            SaveTemplate(base_elem, "stateVariableFilterNarrowTemplate", m_stateVariableFilterNarrowTemplate);
            SaveTemplate(base_elem, "stateVariableFilterMaximizedTemplate", m_stateVariableFilterMaximizedTemplate);
            SaveTemplate(base_elem, "biteFilterDefaultTemplate", m_biteFilterDefaultTemplate);
            SaveTemplate(base_elem, "biteFilterNarrowTemplate", m_biteFilterNarrowTemplate);
            SaveTemplate(base_elem, "biteFilterMaximizedTemplate", m_biteFilterMaximizedTemplate);
            SaveTemplate(base_elem, "combFilterDefaultTemplate", m_combFilterDefaultTemplate);
            SaveTemplate(base_elem, "combFilterNarrowTemplate", m_combFilterNarrowTemplate);
            SaveTemplate(base_elem, "combFilterMaximizedTemplate", m_combFilterMaximizedTemplate);
            SaveTemplate(base_elem, "phaserFilterDefaultTemplate", m_phaserFilterDefaultTemplate);
            SaveTemplate(base_elem, "phaserFilterNarrowTemplate", m_phaserFilterNarrowTemplate);
            SaveTemplate(base_elem, "phaserFilterMaximizedTemplate", m_phaserFilterMaximizedTemplate);
            SaveTemplate(base_elem, "formantFilterDefaultTemplate", m_formantFilterDefaultTemplate);
            SaveTemplate(base_elem, "formantFilterNarrowTemplate", m_formantFilterNarrowTemplate);
            SaveTemplate(base_elem, "formantFilterMaximizedTemplate", m_formantFilterMaximizedTemplate);
            
            // then the rest of the templates
            SaveTemplate(base_elem, "waveshaperDefaultTemplate", m_waveshaperDefaultTemplate);
            SaveTemplate(base_elem, "waveshaperNarrowTemplate", m_waveshaperNarrowTemplate);
            SaveTemplate(base_elem, "waveshaperMaximizedTemplate", m_waveshaperMaximizedTemplate);
            
            SaveTemplate(base_elem, "operatorDefaultTemplate", m_operatorDefaultTemplate);
            SaveTemplate(base_elem, "operatorNarrowTemplate", m_operatorNarrowTemplate);
            SaveTemplate(base_elem, "operatorMaximizedTemplate", m_operatorMaximizedTemplate);
            
            SaveTemplate(base_elem, "basicOscDefaultTemplate", m_basicOscDefaultTemplate);
            SaveTemplate(base_elem, "basicOscNarrowTemplate", m_basicOscNarrowTemplate);
            SaveTemplate(base_elem, "basicOscMaximizedTemplate", m_basicOscMaximizedTemplate);
            
            SaveTemplate(base_elem, "wavetableOscDefaultTemplate", m_wavetableOscDefaultTemplate);
            SaveTemplate(base_elem, "wavetableOscNarrowTemplate", m_wavetableOscNarrowTemplate);
            SaveTemplate(base_elem, "wavetableOscMaximizedTemplate", m_wavetableOscMaximizedTemplate);
            
            SaveTemplate(base_elem, "granularOscDefaultTemplate", m_granularOscDefaultTemplate);
            SaveTemplate(base_elem, "granularOscNarrowTemplate", m_granularOscNarrowTemplate);
            SaveTemplate(base_elem, "granularOscMaximizedTemplate", m_granularOscMaximizedTemplate);
            
            SaveTemplate(base_elem, "vaOscDefaultTemplate", m_vaOscDefaultTemplate);
            SaveTemplate(base_elem, "vaOscNarrowTemplate", m_vaOscNarrowTemplate);
            SaveTemplate(base_elem, "vaOscMaximizedTemplate", m_vaOscMaximizedTemplate);
            
            SaveTemplate(base_elem, "modulatorOscDefaultTemplate", m_modulatorOscDefaultTemplate);
            SaveTemplate(base_elem, "modulatorOscNarrowTemplate", m_modulatorOscNarrowTemplate);
            SaveTemplate(base_elem, "modulatorOscMaximizedTemplate", m_modulatorOscMaximizedTemplate);
            
            SaveTemplate(base_elem, "additiveOscDefaultTemplate", m_additiveOscDefaultTemplate);
            SaveTemplate(base_elem, "additiveOscNarrowTemplate", m_additiveOscNarrowTemplate);
            SaveTemplate(base_elem, "additiveOscMaximizedTemplate", m_additiveOscMaximizedTemplate);
            
            SaveTemplate(base_elem, "vectorOscDefaultTemplate", m_vectorOscDefaultTemplate);
            SaveTemplate(base_elem, "vectorOscNarrowTemplate", m_vectorOscNarrowTemplate);
            SaveTemplate(base_elem, "vectorOscMaximizedTemplate", m_vectorOscMaximizedTemplate);

            // and the routing view template
            SaveTemplate(base_elem, "routingViewTemplate", m_routingViewTemplate);

            // then the scrollbar stuff
            base_elem.SetAttribute("scrollbarCorner", m_scrollbarCorner.ToString());
            // The style attribute is written only when a style is set; the constructor's legacy
            // path then looks the value up by name in the skin.
            if (m_scrollbarStyle != null)
            {
                base_elem.SetAttribute("scrollbarStyle", m_scrollbarStyle.ToString());
            }
            // The numbers written here are the in-memory values, which were already scaled when
            // loaded. Width, height, position and spacing are all written, even when they are
            // zero.
            base_elem.SetAttribute("scrollbarWidth", m_scrollbarWidth.ToString());
            base_elem.SetAttribute("scrollbarHeight", m_scrollbarHeight.ToString());
            base_elem.SetAttribute("scrollbarPosition", m_scrollbarPosition.ToString());
            base_elem.SetAttribute("itemSpacing", m_itemSpacing.ToString());

            // finally the images

            SaveImage(base_elem, "showImage", m_showImage);
            // Each image is written under the attribute name that the constructor passes to
            // LoadImage.
            SaveImage(base_elem, "addImage", m_addImage);
            SaveImage(base_elem, "deleteImage", m_deleteImage);
            SaveImage(base_elem, "prevImage", m_prevImage);
            SaveImage(base_elem, "nextImage", m_nextImage);

            // The caller receives the same element the base class created.
            return base_elem;
        }

        /// <summary>
        /// Identifies the container by its id, for example "CSynthModulesContainer, id = 12".
        /// </summary>
        public override string ToString()
        {
            return "CSynthModulesContainer, id = " + m_id;
        }

        /// <summary>
        /// Completes the base clone by rebinding templates, style and images to the clone's own
        /// layout and skin rather than sharing this view's objects.
        /// </summary>
        protected override CView CreateClone()
        {
            // The base clone is cast with "as", so the rest of this method assumes it returns a
            // CSynthModulesContainer.
            CSynthModulesContainer clone = base.CreateClone() as CSynthModulesContainer;

            // fix up the templates
            clone.BasicOscDefaultTemplate = clone.Layout.GetTemplate(m_basicOscDefaultTemplate);
            // Each template is mapped through the clone's Layout.GetTemplate. Because every setter
            // calls CreateChildren, the clone's row is rebuilt after each assignment unless its
            // loading flag is set.
            clone.BasicOscNarrowTemplate = clone.Layout.GetTemplate(m_basicOscNarrowTemplate);
            clone.BasicOscMaximizedTemplate = clone.Layout.GetTemplate(m_basicOscMaximizedTemplate);

            clone.WavetableOscDefaultTemplate = clone.Layout.GetTemplate(m_wavetableOscDefaultTemplate);
            clone.WavetableOscNarrowTemplate = clone.Layout.GetTemplate(m_wavetableOscNarrowTemplate);
            clone.WavetableOscMaximizedTemplate = clone.Layout.GetTemplate(m_wavetableOscMaximizedTemplate);

            clone.GranularOscDefaultTemplate = clone.Layout.GetTemplate(m_granularOscDefaultTemplate);
            clone.GranularOscNarrowTemplate = clone.Layout.GetTemplate(m_granularOscNarrowTemplate);
            clone.GranularOscMaximizedTemplate = clone.Layout.GetTemplate(m_granularOscMaximizedTemplate);

            clone.VaOscDefaultTemplate = clone.Layout.GetTemplate(m_vaOscDefaultTemplate);
            clone.VaOscNarrowTemplate = clone.Layout.GetTemplate(m_vaOscNarrowTemplate);
            clone.VaOscMaximizedTemplate = clone.Layout.GetTemplate(m_vaOscMaximizedTemplate);

            clone.ModulatorOscDefaultTemplate = clone.Layout.GetTemplate(m_modulatorOscDefaultTemplate);
            clone.ModulatorOscNarrowTemplate = clone.Layout.GetTemplate(m_modulatorOscNarrowTemplate);
            clone.ModulatorOscMaximizedTemplate = clone.Layout.GetTemplate(m_modulatorOscMaximizedTemplate);

            clone.AdditiveOscDefaultTemplate = clone.Layout.GetTemplate(m_additiveOscDefaultTemplate);
            clone.AdditiveOscNarrowTemplate = clone.Layout.GetTemplate(m_additiveOscNarrowTemplate);
            clone.AdditiveOscMaximizedTemplate = clone.Layout.GetTemplate(m_additiveOscMaximizedTemplate);

            clone.VectorOscDefaultTemplate = clone.Layout.GetTemplate(m_vectorOscDefaultTemplate);
            clone.VectorOscNarrowTemplate = clone.Layout.GetTemplate(m_vectorOscNarrowTemplate);
            clone.VectorOscMaximizedTemplate = clone.Layout.GetTemplate(m_vectorOscMaximizedTemplate);

            clone.DigitalFilterDefaultTemplate = clone.Layout.GetTemplate(m_digitalFilterDefaultTemplate);
            clone.DigitalFilterNarrowTemplate = clone.Layout.GetTemplate(m_digitalFilterNarrowTemplate);
            clone.DigitalFilterMaximizedTemplate = clone.Layout.GetTemplate(m_digitalFilterMaximizedTemplate);

            clone.VanalogFilterDefaultTemplate = clone.Layout.GetTemplate(m_vanalogFilterDefaultTemplate);
            clone.VanalogFilterNarrowTemplate = clone.Layout.GetTemplate(m_vanalogFilterNarrowTemplate);
            clone.VanalogFilterMaximizedTemplate = clone.Layout.GetTemplate(m_vanalogFilterMaximizedTemplate);

            clone.LadderFilterDefaultTemplate = clone.Layout.GetTemplate(m_ladderFilterDefaultTemplate);
            clone.LadderFilterNarrowTemplate = clone.Layout.GetTemplate(m_ladderFilterNarrowTemplate);
            clone.LadderFilterMaximizedTemplate = clone.Layout.GetTemplate(m_ladderFilterMaximizedTemplate);

            clone.DiodeLadderFilterDefaultTemplate = clone.Layout.GetTemplate(m_diodeLadderFilterDefaultTemplate);
            clone.DiodeLadderFilterNarrowTemplate = clone.Layout.GetTemplate(m_diodeLadderFilterNarrowTemplate);
            clone.DiodeLadderFilterMaximizedTemplate = clone.Layout.GetTemplate(m_diodeLadderFilterMaximizedTemplate);

            clone.StateVariableFilterDefaultTemplate = clone.Layout.GetTemplate(m_stateVariableFilterDefaultTemplate);
            clone.StateVariableFilterNarrowTemplate = clone.Layout.GetTemplate(m_stateVariableFilterNarrowTemplate);
            clone.StateVariableFilterMaximizedTemplate = clone.Layout.GetTemplate(m_stateVariableFilterMaximizedTemplate);

            clone.BiteFilterDefaultTemplate = clone.Layout.GetTemplate(m_biteFilterDefaultTemplate);
            clone.BiteFilterNarrowTemplate = clone.Layout.GetTemplate(m_biteFilterNarrowTemplate);
            clone.BiteFilterMaximizedTemplate = clone.Layout.GetTemplate(m_biteFilterMaximizedTemplate);

            clone.CombFilterDefaultTemplate = clone.Layout.GetTemplate(m_combFilterDefaultTemplate);
            clone.CombFilterNarrowTemplate = clone.Layout.GetTemplate(m_combFilterNarrowTemplate);
            clone.CombFilterMaximizedTemplate = clone.Layout.GetTemplate(m_combFilterMaximizedTemplate);

            clone.PhaserFilterDefaultTemplate = clone.Layout.GetTemplate(m_phaserFilterDefaultTemplate);
            clone.PhaserFilterNarrowTemplate = clone.Layout.GetTemplate(m_phaserFilterNarrowTemplate);
            clone.PhaserFilterMaximizedTemplate = clone.Layout.GetTemplate(m_phaserFilterMaximizedTemplate);

            clone.FormantFilterDefaultTemplate = clone.Layout.GetTemplate(m_formantFilterDefaultTemplate);
            clone.FormantFilterNarrowTemplate = clone.Layout.GetTemplate(m_formantFilterNarrowTemplate);
            clone.FormantFilterMaximizedTemplate = clone.Layout.GetTemplate(m_formantFilterMaximizedTemplate);

            clone.WaveshaperDefaultTemplate = clone.Layout.GetTemplate(m_waveshaperDefaultTemplate);
            clone.WaveshaperNarrowTemplate = clone.Layout.GetTemplate(m_waveshaperNarrowTemplate);
            clone.WaveshaperMaximizedTemplate = clone.Layout.GetTemplate(m_waveshaperMaximizedTemplate);

            clone.OperatorDefaultTemplate = clone.Layout.GetTemplate(m_operatorDefaultTemplate);
            clone.OperatorNarrowTemplate = clone.Layout.GetTemplate(m_operatorNarrowTemplate);
            clone.OperatorMaximizedTemplate = clone.Layout.GetTemplate(m_operatorMaximizedTemplate);

            // The routing template is remapped after the module templates, which triggers one more
            // rebuild.
            clone.RoutingViewTemplate = clone.Layout.GetTemplate(m_routingViewTemplate);

            // The style is resolved in the clone's skin, and the numeric settings are copied as
            // they are.
            clone.ScrollbarStyle = clone.Skin.GetStyle(m_scrollbarStyle);
            clone.ScrollbarWidth = m_scrollbarWidth;
            // This goes through the setter, so a non-positive height is recalculated from the
            // clone's routing template and size.
            clone.ScrollbarHeight = m_scrollbarHeight;
            clone.ItemSpacing = m_itemSpacing;
            // The images are resolved in the clone's skin. Their setters register the clone with
            // each image under its role name.
            clone.ShowImage = clone.Skin.GetImage(m_showImage);
            clone.AddImage = clone.Skin.GetImage(m_addImage);
            clone.DeleteImage = clone.Skin.GetImage(m_deleteImage);
            clone.PrevImage = clone.Skin.GetImage(m_prevImage);
            clone.NextImage = clone.Skin.GetImage(m_nextImage);

            // The clone already has its children built by the last setter call that rebuilt it.
            return clone;
        }
        /// <summary>
        /// Appends every non-null template slot, plus the routing template, to the caller's list.
        /// There is no duplicate check, so a template assigned to two slots is added twice.
        /// </summary>
        public override void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
        {
            // Oscillator slots are listed narrow, default, maximized; filter and other slots below
            // are listed default, narrow, maximized.
            if (m_basicOscNarrowTemplate != null) { dialogs.Add(m_basicOscNarrowTemplate); }
            if (m_basicOscDefaultTemplate != null) { dialogs.Add(m_basicOscDefaultTemplate); }
            if (m_basicOscMaximizedTemplate != null) { dialogs.Add(m_basicOscMaximizedTemplate); }

            if (m_wavetableOscNarrowTemplate != null) { dialogs.Add(m_wavetableOscNarrowTemplate); }
            if (m_wavetableOscDefaultTemplate != null) { dialogs.Add(m_wavetableOscDefaultTemplate); }
            if (m_wavetableOscMaximizedTemplate != null) { dialogs.Add(m_wavetableOscMaximizedTemplate); }

            if (m_granularOscNarrowTemplate != null) { dialogs.Add(m_granularOscNarrowTemplate); }
            if (m_granularOscDefaultTemplate != null) { dialogs.Add(m_granularOscDefaultTemplate); }
            if (m_granularOscMaximizedTemplate != null) { dialogs.Add(m_granularOscMaximizedTemplate); }

            if (m_vaOscNarrowTemplate != null) { dialogs.Add(m_vaOscNarrowTemplate); }
            if (m_vaOscDefaultTemplate != null) { dialogs.Add(m_vaOscDefaultTemplate); }
            if (m_vaOscMaximizedTemplate != null) { dialogs.Add(m_vaOscMaximizedTemplate); }

            if (m_modulatorOscNarrowTemplate != null) { dialogs.Add(m_modulatorOscNarrowTemplate); }
            if (m_modulatorOscDefaultTemplate != null) { dialogs.Add(m_modulatorOscDefaultTemplate); }
            if (m_modulatorOscMaximizedTemplate != null) { dialogs.Add(m_modulatorOscMaximizedTemplate); }

            if (m_additiveOscNarrowTemplate != null) { dialogs.Add(m_additiveOscNarrowTemplate); }
            if (m_additiveOscDefaultTemplate != null) { dialogs.Add(m_additiveOscDefaultTemplate); }
            if (m_additiveOscMaximizedTemplate != null) { dialogs.Add(m_additiveOscMaximizedTemplate); }

            if (m_vectorOscNarrowTemplate != null) { dialogs.Add(m_vectorOscNarrowTemplate); }
            if (m_vectorOscDefaultTemplate != null) { dialogs.Add(m_vectorOscDefaultTemplate); }
            if (m_vectorOscMaximizedTemplate != null) { dialogs.Add(m_vectorOscMaximizedTemplate); }

            // Filter dependencies come after all the oscillator ones.
            if (m_digitalFilterDefaultTemplate != null) { dialogs.Add(m_digitalFilterDefaultTemplate); }
            if (m_digitalFilterNarrowTemplate != null) { dialogs.Add(m_digitalFilterNarrowTemplate); }
            if (m_digitalFilterMaximizedTemplate != null) { dialogs.Add(m_digitalFilterMaximizedTemplate); }

            if (m_vanalogFilterDefaultTemplate != null) { dialogs.Add(m_vanalogFilterDefaultTemplate); }
            if (m_vanalogFilterNarrowTemplate != null) { dialogs.Add(m_vanalogFilterNarrowTemplate); }
            if (m_vanalogFilterMaximizedTemplate != null) { dialogs.Add(m_vanalogFilterMaximizedTemplate); }

            if (m_ladderFilterDefaultTemplate != null) { dialogs.Add(m_ladderFilterDefaultTemplate); }
            if (m_ladderFilterNarrowTemplate != null) { dialogs.Add(m_ladderFilterNarrowTemplate); }
            if (m_ladderFilterMaximizedTemplate != null) { dialogs.Add(m_ladderFilterMaximizedTemplate); }

            if (m_diodeLadderFilterDefaultTemplate != null) { dialogs.Add(m_diodeLadderFilterDefaultTemplate); }
            if (m_diodeLadderFilterNarrowTemplate != null) { dialogs.Add(m_diodeLadderFilterNarrowTemplate); }
            if (m_diodeLadderFilterMaximizedTemplate != null) { dialogs.Add(m_diodeLadderFilterMaximizedTemplate); }

            if (m_stateVariableFilterDefaultTemplate != null) { dialogs.Add(m_stateVariableFilterDefaultTemplate); }
            if (m_stateVariableFilterNarrowTemplate != null) { dialogs.Add(m_stateVariableFilterNarrowTemplate); }
            if (m_stateVariableFilterMaximizedTemplate != null) { dialogs.Add(m_stateVariableFilterMaximizedTemplate); }

            if (m_biteFilterDefaultTemplate != null) { dialogs.Add(m_biteFilterDefaultTemplate); }
            if (m_biteFilterNarrowTemplate != null) { dialogs.Add(m_biteFilterNarrowTemplate); }
            if (m_biteFilterMaximizedTemplate != null) { dialogs.Add(m_biteFilterMaximizedTemplate); }

            if (m_combFilterDefaultTemplate != null) { dialogs.Add(m_combFilterDefaultTemplate); }
            if (m_combFilterNarrowTemplate != null) { dialogs.Add(m_combFilterNarrowTemplate); }
            if (m_combFilterMaximizedTemplate != null) { dialogs.Add(m_combFilterMaximizedTemplate); }

            if (m_phaserFilterDefaultTemplate != null) { dialogs.Add(m_phaserFilterDefaultTemplate); }
            if (m_phaserFilterNarrowTemplate != null) { dialogs.Add(m_phaserFilterNarrowTemplate); }
            if (m_phaserFilterMaximizedTemplate != null) { dialogs.Add(m_phaserFilterMaximizedTemplate); }

            if (m_formantFilterDefaultTemplate != null) { dialogs.Add(m_formantFilterDefaultTemplate); }
            if (m_formantFilterNarrowTemplate != null) { dialogs.Add(m_formantFilterNarrowTemplate); }
            if (m_formantFilterMaximizedTemplate != null) { dialogs.Add(m_formantFilterMaximizedTemplate); }

            if (m_waveshaperDefaultTemplate != null) { dialogs.Add(m_waveshaperDefaultTemplate); }
            if (m_waveshaperNarrowTemplate != null) { dialogs.Add(m_waveshaperNarrowTemplate); }
            if (m_waveshaperMaximizedTemplate != null) { dialogs.Add(m_waveshaperMaximizedTemplate); }

            if (m_operatorDefaultTemplate != null) { dialogs.Add(m_operatorDefaultTemplate); }
            if (m_operatorNarrowTemplate != null) { dialogs.Add(m_operatorNarrowTemplate); }
            if (m_operatorMaximizedTemplate != null) { dialogs.Add(m_operatorMaximizedTemplate); }

            // The routing template comes last, after every module slot.
            if (m_routingViewTemplate != null) { dialogs.Add(m_routingViewTemplate); }
        }
        
        /// <summary>
        /// Rebuilds the row from scratch: it clears the children, finds the parameter group, adds
        /// the routing view and one template per family for the current mode, and then lays them
        /// out.
        /// </summary>
        protected void CreateChildren()
        {
            // Skipped while the XML constructor is assigning templates, so that loading triggers
            // only the one final rebuild.
            if (m_bLoadingXML)
                return;

            // Cleared before the parameter group check, so when no group can be found the
            // container ends up with no children at all.
            m_views.Clear();

            // With no group assigned, the last group of the chunk is used. For example, a chunk
            // with three groups gives index 2. If there is no chunk either, the group stays null
            // and nothing is built.
            if (m_parameterGroup == null)
            {
                // yuck, yuck, yuch - for maximized full screen modules just take whatever container we can get its grubby hands on
                if (m_chunk != null)
                    m_parameterGroup = m_chunk.ParameterGroups[m_chunk.ParameterGroups.Count - 1];
            }

            // assumption is that the container parameter serves as the stamper for all containers below it
            if (m_parameterGroup != null)
            {
                // The routing view needs both the flag and a template; it is added first so that
                // it sits at the left end of the row.
                if (m_showRoutingView && m_routingViewTemplate != null)
                {
                    AddChildViewForTemplate(m_routingViewTemplate);
                }

                // ContainerViewOptionsEnum values not handled by a case leave only the routing
                // view, if any.
                switch (m_viewType)
                {
                    // Default mode uses only the default templates. A null slot drops that family
                    // from the row.
                    case ContainerViewOptionsEnum.ContainerViewDefault:
                        if (m_basicOscDefaultTemplate != null) { AddChildViewForTemplate(m_basicOscDefaultTemplate); }
                        if (m_wavetableOscDefaultTemplate != null) { AddChildViewForTemplate(m_wavetableOscDefaultTemplate); }
                        if (m_granularOscDefaultTemplate != null) { AddChildViewForTemplate(m_granularOscDefaultTemplate); }
                        if (m_vaOscDefaultTemplate != null) { AddChildViewForTemplate(m_vaOscDefaultTemplate); }
                        if (m_modulatorOscDefaultTemplate != null) { AddChildViewForTemplate(m_modulatorOscDefaultTemplate); }
                        if (m_additiveOscDefaultTemplate != null) { AddChildViewForTemplate(m_additiveOscDefaultTemplate); }
                        if (m_vectorOscDefaultTemplate != null) { AddChildViewForTemplate(m_vectorOscDefaultTemplate); }
                        break;
                    // Narrow mode uses only narrow templates, with no fallback to the defaults.
                    case ContainerViewOptionsEnum.ContainerViewNarrow:
                        if (m_basicOscNarrowTemplate != null) { AddChildViewForTemplate(m_basicOscNarrowTemplate); }
                        if (m_wavetableOscNarrowTemplate != null) { AddChildViewForTemplate(m_wavetableOscNarrowTemplate); }
                        if (m_granularOscNarrowTemplate != null) { AddChildViewForTemplate(m_granularOscNarrowTemplate); }
                        if (m_vaOscNarrowTemplate != null) { AddChildViewForTemplate(m_vaOscNarrowTemplate); }
                        if (m_modulatorOscNarrowTemplate != null) { AddChildViewForTemplate(m_modulatorOscNarrowTemplate); }
                        if (m_additiveOscNarrowTemplate != null) { AddChildViewForTemplate(m_additiveOscNarrowTemplate); }
                        if (m_vectorOscNarrowTemplate != null) { AddChildViewForTemplate(m_vectorOscNarrowTemplate); }
                        break;
                    // In maximized mode each family uses its maximized template when set and its
                    // default template otherwise. A family with neither is omitted.
                    case ContainerViewOptionsEnum.ContainerViewMaximized:
                        // The else-if ensures a family never contributes both its maximized and
                        // its default template.
                        if (m_basicOscMaximizedTemplate != null) { AddChildViewForTemplate(m_basicOscMaximizedTemplate); }
                        else if (m_basicOscDefaultTemplate != null) { AddChildViewForTemplate(m_basicOscDefaultTemplate); }

                        if (m_wavetableOscMaximizedTemplate != null) { AddChildViewForTemplate(m_wavetableOscMaximizedTemplate); }
                        else if (m_wavetableOscDefaultTemplate != null) { AddChildViewForTemplate(m_wavetableOscDefaultTemplate); }

                        if (m_granularOscMaximizedTemplate != null) { AddChildViewForTemplate(m_granularOscMaximizedTemplate); }
                        else if (m_granularOscDefaultTemplate != null) { AddChildViewForTemplate(m_granularOscDefaultTemplate); }
                       
                        if (m_vaOscMaximizedTemplate != null) { AddChildViewForTemplate(m_vaOscMaximizedTemplate); }
                        else if (m_vaOscDefaultTemplate != null) { AddChildViewForTemplate(m_vaOscDefaultTemplate); }
                        
                        if (m_modulatorOscMaximizedTemplate != null) { AddChildViewForTemplate(m_modulatorOscMaximizedTemplate); }
                        else if (m_modulatorOscDefaultTemplate != null) { AddChildViewForTemplate(m_modulatorOscDefaultTemplate); }

                        if (m_additiveOscMaximizedTemplate != null) { AddChildViewForTemplate(m_additiveOscMaximizedTemplate); }
                        else if (m_additiveOscDefaultTemplate != null) { AddChildViewForTemplate(m_additiveOscDefaultTemplate); }

                        if (m_vectorOscMaximizedTemplate != null) { AddChildViewForTemplate(m_vectorOscMaximizedTemplate); }
                        else if (m_vectorOscDefaultTemplate != null) { AddChildViewForTemplate(m_vectorOscDefaultTemplate); }
                        break;
                }

                // Runs only when a parameter group was found, because the early exits above leave
                // nothing to position.
                RepositionChildViews();
            }
        }
        
        /// <summary>
        /// Adds one CTemplateContainer for every parameter group, in the chunk of the container's
        /// group, whose chunk is the template's data chunk. One template can therefore produce
        /// several children, one per matching group, in chunk order.
        /// </summary>
        protected void AddChildViewForTemplate(CTemplate template)
        {
            // A null template adds nothing. CreateChildren also checks for null before calling,
            // and it calls this method only once m_parameterGroup is non-null, which the next line
            // relies on.
            if (template == null)
                return;

            // database ROOT id may create a prepended id to the containerized parameters 
            CParameterChunk c = m_parameterGroup.Chunk;
            // When the chunk asks for dotted ids and the group has a non-empty id, child ids are
            // prefixed with it. For example, group "synth" with child group "osc1" gives
            // "synth.osc1"; without the flag the result is just "osc1".
            string parentPrefix = c.AppendDotToId && m_parameterGroup.Id.Length > 0 ? m_parameterGroup.Id + "." : "";

            // create containers from the templates
            for (int i = 0; i < c.ParameterGroups.Count; ++i)
            {
                // The loop runs over every group of the chunk, not only the container's own group.
                CParameterGroup g = c.ParameterGroups[i];
                // Groups match by comparing their chunk with the template's DataChunk using ==.
                // Groups belonging to other chunks are skipped.
                if (g.Chunk == template.DataChunk)
                {
                    // The prefixed id is what each stamped container uses to bind to its own
                    // group's parameters.
                    string parameterGroupId = parentPrefix + g.Id;

                    // Each child shares this container's skin, layout and dialog. AddView appends
                    // it to m_views, so insertion order is the layout order.
                    CTemplateContainer containerView = new CTemplateContainer(m_skin, m_layout, m_dialog);
                    containerView.Template = template;
                    containerView.ParameterGroupId = parameterGroupId;
                    AddView(containerView);
                }
            }
        }

        /// <summary>
        /// Places the children left to right along the bottom edge, in container-local coordinates,
        /// and records the inner width and the final x cursor for Draw's overflow check.
        /// </summary>
        protected void RepositionChildViews()
        {
            // Without a background style a one-pixel border is assumed, so the layout stays the
            // same whether or not a style is set.
            float backgroundSpace = m_backgroundStyle != null ? m_backgroundStyle.LineWidth : 1;
            float leftEdge = m_margin + backgroundSpace;
            // Right and bottom edges are the margin-inset size minus the frame. Example: margin 4,
            // Width 200, frame 1 gives right edge 4 + 192 - 1 = 195.
            float rightEdge = m_margin + (Width - 2 * m_margin) - backgroundSpace;
            // Example: with margin 4, Height 100 and frame 1 the bottom edge is 4 + 92 - 1 = 95,
            // and with spacing 2 the row's bottom lands at y 93.
            float bottomEdge = m_margin + (Height - 2 * m_margin) - backgroundSpace; 
            // The cursor starts one spacing to the right of the left edge. Example: margin 4 and
            // frame 1 give a left edge of 5, so the first child starts at x 7.
            float updatedX = leftEdge + m_itemSpacing;
            // All children share this bottom line, so children of different heights align at their
            // bottoms rather than their tops.
            float updatedY = bottomEdge - m_itemSpacing;

            for (int i = 0; i < m_views.Count; ++i)
            {
                CView v = m_views[i];
                    
                // Each child keeps its own size. Example: a 50 by 30 child at cursor x 7 and
                // bottom 93 gets bounds left 7, top 63, right 57, bottom 93.
                RectangleF viewBounds = RectangleF.FromLTRB(updatedX, updatedY - v.Height, updatedX + v.Width, updatedY);
                // Bounds are rounded to whole pixels with Rectangle.Round before the child is
                // moved.
                v.UpdatePosition(Rectangle.Round(viewBounds));
                // Continuing the example, the cursor advances to 7 + 50 + 2 = 59. A following
                // 60-wide child spans 59 to 119 and leaves the cursor at 121.
                updatedX += v.Width + m_itemSpacing;
            }
            // Example: with edges 5 and 195 the visible width is 190.
            m_visibleContentWidth = Convert.ToInt32(rightEdge - leftEdge);
            // Example: two children of widths 50 and 60 leave the cursor at 121. Since 121 is not
            // above 190, Draw shows no scrollbar.
            m_totalContentWidth = Convert.ToInt32(updatedX);
        }

        /// <summary>
        /// Sets the scrollbar height to the container's inner height minus two spacings, one frame
        /// width and the routing view's height. It expects m_routingViewTemplate and its
        /// ViewContainer to be present.
        /// </summary>
        private void CalculateScrollbarHeight()
        {
            float backgroundSpace = m_backgroundStyle != null ? m_backgroundStyle.LineWidth : 1;
            float topEdge = m_margin;
            float bottomEdge = m_margin + (Height - 2 * m_margin);
            // The routing view template's container height is the only child height this
            // calculation takes into account.
            float maxHeight = m_routingViewTemplate.ViewContainer.Height;
            // Example: margin 4, Height 200, spacing 2, no background style (frame 1) and a
            // routing height of 150 give 192 - 4 - 1 - 150 = 37. Only one frame width is
            // subtracted, not two.
            m_scrollbarHeight = Convert.ToInt32(bottomEdge - topEdge - 2 * m_itemSpacing - backgroundSpace - maxHeight);
        }

        /// <summary>
        /// Paints the tab-shaped background, the children clipped to the inner area, and then the
        /// scrollbar when the content is wider than the visible area.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // The caller's clip region is saved so it can be restored after the children are drawn
            // clipped.
            Region clip = g.Clip;

            // These edges are in the parent's coordinate space: the parent origin plus this view's
            // bounds, inset by the margin.
            float leftEdge = parentLeft + m_left + m_margin;
            float topEdge = parentTop + m_top + m_margin;
            float rightEdge = parentLeft + m_right - m_margin;
            float bottomEdge = parentTop + m_bottom - m_margin;

            // Unlike in RepositionChildViews, the frame width here is multiplied by scaleFactor; a
            // missing style counts as one pixel per scale step.
            float backgroundSpace = m_backgroundStyle != null ? m_backgroundStyle.LineWidth * scaleFactor : 1 * scaleFactor;
            RectangleF boundsSelect = RectangleF.FromLTRB(leftEdge, topEdge, rightEdge, bottomEdge);
            // The inner rectangle is inset by the frame on all four sides and becomes the clip for
            // the children.
            RectangleF innerSelect = RectangleF.FromLTRB(leftEdge + backgroundSpace, topEdge + backgroundSpace, rightEdge - backgroundSpace, bottomEdge - backgroundSpace);

            // Overflow comes from the last layout pass. It is a local value, separate from the
            // user flag m_showScrollbar, and both must be true for the scrollbar to be drawn.
            bool showScrollbar = m_totalContentWidth > m_visibleContentWidth;

            // draw background
            if (m_backgroundStyle != null)
            {
                // The tab path includes the scrollbar tab at the configured corner, position,
                // width and height, so the background frame follows the tab outline.
                using (GraphicsPath shapePath = GUIHelpers.TabbedRectanglePath(boundsSelect, 0, m_scrollbarCorner, m_scrollbarPosition, m_scrollbarWidth, m_scrollbarHeight))
                {
                    Pen framePen = new Pen(m_backgroundStyle.FrameColor, m_backgroundStyle.LineWidth);
                    SolidBrush backBrush = new SolidBrush(m_backgroundStyle.BackColor);

                    // Filled first and outlined second, so the frame is drawn on top of the fill.
                    g.FillPath(backBrush, shapePath);
                    g.DrawPath(framePen, shapePath);
                }
            }

            // Children that extend past the inner rectangle, for example when the content
            // overflows, are cut off at the frame.
            g.SetClip(innerSelect);
            for (int i = 0; i < m_views.Count; ++i)
            {
                // Null or hidden entries in m_views are skipped.
                if (m_views[i] != null && m_views[i].Visible)
                {
                    // When the skin is set to draw backgrounds only, only children that report
                    // isContainer are drawn.
                    if (!m_skin.DrawBackgroundsOnly || m_views[i].isContainer())
                    {
                        // Child positions are container-local, so they are drawn relative to this
                        // view's origin, shifted by the scroll offsets.
                        m_views[i].Draw(parentLeft + m_left - m_scrollLeft, parentTop + m_top - m_scrollTop, g, scaleFactor);
                    }
                }
            }
            // The caller's clip is restored with Replace before the scrollbar and border are
            // drawn, so neither is clipped to the inner area.
            g.SetClip(clip, CombineMode.Replace);

            // The scrollbar needs all three: the user flag, actual overflow and a style.
            if (m_showScrollbar && showScrollbar && m_scrollbarStyle != null)
            {
                // The scrollbar rectangle is derived from the same tab geometry as the background
                // path, inset by the scrollbar style's line width.
                RectangleF scrollRect = GUIHelpers.TabbedRectangleScrollbar(boundsSelect, 0, m_scrollbarCorner, m_scrollbarPosition, m_scrollbarWidth, m_scrollbarHeight, m_scrollbarStyle.LineWidth);
                // Both widths from the last layout pass are passed to the helper along with the
                // scrollbar rectangle and style.
                GUIHelpers.DrawScrollbar(g, scrollRect, m_scrollbarStyle, m_visibleContentWidth, m_totalContentWidth);
            }

            // and one last check for debug display
            DrawBorderAroundControl(parentLeft, parentTop, g);        
        }
    }
}
