/*
 * Lays out one template-based child view per modulation-source parameter group in a single
 * horizontal row, and draws a tabbed frame around that row. Twenty-four template slots (six
 * sources times four view types) are read from and written back to XML attributes, and the active
 * view type decides which slots CreateChildren uses. CreateChildren clears the children and asks
 * AddChildViewForTemplate to make a CTemplateContainer for every matching parameter group.
 * RepositionChildViews then places them left to right and sets the container height, and Draw
 * reads the widths that layout stores. m_bLoadingXML holds off rebuilding while the XML
 * constructor assigns templates one by one, so the children are built once at the end.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.ParameterMetadata;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Holds the template slots and scrollbar geometry as plain fields. Template and ViewType
	/// setters rebuild the children, the ScrollbarCorner setter re-runs layout, and the other
	/// setters only store a value.
	/// </summary>
	public class CModulationSourcesContainer : CViewContainer
	{
		private CTemplate m_adsrEnvelopeDefaultTemplate = null;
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
		private CStyle m_scrollbarStyle = null;
		/// <summary>
		/// Scrollbar geometry used both for layout and for the tab in the frame path built by Draw.
		/// m_scrollbarHeight also reserves vertical space above the children when the corner is the
		/// top one.
		/// </summary>
		private int m_scrollbarWidth = 0;
		private int m_scrollbarHeight = 20;
        private int m_scrollbarPosition = 0;
        /// <summary>
        /// Layout only tests for RectangleCornerTop; any other corner starts the children directly
        /// under the top border plus one item spacing.
        /// </summary>
        private RectangleCorner m_scrollbarCorner = RectangleCorner.RectangleCornerTop;
		/// <summary>
		/// Gap before the first child and between neighbours, also counted twice or three times in
		/// the vertical sums of RepositionChildViews.
		/// </summary>
		private int m_itemSpacing = 2;
		/// <summary>
		/// Both widths are written by RepositionChildViews and read by Draw. The visible width is
		/// the inner width less both borders; the total is the x just past the last child plus its
		/// trailing spacing.
		/// </summary>
		private int m_visibleContentWidth;
		private int m_totalContentWidth;
		/// <summary>
		/// Chooses which template set CreateChildren uses; changing it through ViewType rebuilds
		/// the children.
		/// </summary>
		private ContainerViewOptionsEnum m_viewType = ContainerViewOptionsEnum.ContainerViewDefault;

		#region Properties
		/// <summary>
		/// Only stored, saved by its ToString text and looked up again through the skin when
		/// cloned; changing it triggers no relayout.
		/// </summary>
		[Category("CModulationSourcesContainer"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle ScrollbarStyle
		{
			get { return m_scrollbarStyle; }
			set { m_scrollbarStyle = value; }
		}
		/// <summary>
		/// Plain setter: a new width, height or position does not re-run RepositionChildViews, so
		/// layout keeps using the old values until the next rebuild or corner change.
		/// </summary>
		[Category("CModulationSourcesContainer")]
		public int ScrollbarWidth
		{
			get { return m_scrollbarWidth; }
			set { m_scrollbarWidth = value; }
		}
		[Category("CModulationSourcesContainer")]
		public int ScrollbarHeight
		{
			get { return m_scrollbarHeight; }
			set { m_scrollbarHeight = value; }
		}
		[Category("CModulationSourcesContainer")]
        public int ScrollbarPosition
        {
            get { return m_scrollbarPosition; }
            set { m_scrollbarPosition = value; }
        }
        /// <summary>
        /// Unlike the other scrollbar settings, a new corner re-runs RepositionChildViews at once,
        /// because the corner decides whether children start below the scrollbar band.
        /// </summary>
        [Category("CModulationSourcesContainer")]
        public RectangleCorner ScrollbarCorner
        {
            get { return m_scrollbarCorner; }
            set { m_scrollbarCorner = value; RepositionChildViews(); }
        }
		/// <summary>
		/// Plain setter; new spacing only takes effect on the next rebuild or relayout.
		/// </summary>
		[Category("CModulationSourcesContainer")]
		public int ItemSpacing
		{
			get { return m_itemSpacing; }
			set { m_itemSpacing = value; }
		}
		[Category("CModulationSourcesContainer")]
		public ContainerViewOptionsEnum ViewType
		{
			get
			{
				return m_viewType;
			}
			set
			{
				// Returning early for an unchanged value avoids clearing and recreating every
				// child view.
				if (value == m_viewType)
					return;
				m_viewType = value;
				CreateChildren();
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves every template null, so any later CreateChildren call adds nothing until a
		/// template is assigned.
		/// </summary>
		public CModulationSourcesContainer()
			: base()
		{
			m_nodeName = "CModulationSourcesContainer";
		}
		/// <summary>
		/// No children are built here; they appear once a template or ViewType is set while a
		/// parameter group exists.
		/// </summary>
		public CModulationSourcesContainer(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, parent)
		{
			m_nodeName = "CModulationSourcesContainer";
		}
		/// <summary>
		/// Reads every template slot and scrollbar setting from the node's attributes, then builds
		/// the children once at the end.
		/// </summary>
		public CModulationSourcesContainer(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			// While this flag is set CreateChildren returns at once, so the 24 template
			// assignments below do not each clear and rebuild the views.
			m_bLoadingXML = true;
			ADSREnvelopeNarrowTemplate = LoadTemplate(node, "adsrEnvelopeNarrowTemplate");
			MultistageEnvelopeNarrowTemplate = LoadTemplate(node, "multistageEnvelopeNarrowTemplate");
			LFONarrowTemplate = LoadTemplate(node, "lfoNarrowTemplate");
			NoiseLFONarrowTemplate = LoadTemplate(node, "noiseNarrowTemplate");
			SequencerNarrowTemplate = LoadTemplate(node, "sequencerNarrowTemplate");
			KeyscalerNarrowTemplate = LoadTemplate(node, "keyscalerNarrowTemplate");

			ADSREnvelopeDefaultTemplate = LoadTemplate(node, "adsrEnvelopeDefaultTemplate");
			MultistageEnvelopeDefaultTemplate = LoadTemplate(node, "multistageEnvelopeDefaultTemplate");
			LFODefaultTemplate = LoadTemplate(node, "lfoDefaultTemplate");
			NoiseLFODefaultTemplate = LoadTemplate(node, "noiseDefaultTemplate");
			SequencerDefaultTemplate = LoadTemplate(node, "sequencerDefaultTemplate");
			KeyscalerDefaultTemplate = LoadTemplate(node, "keyscalerDefaultTemplate");

			ADSREnvelopeMinimizedTemplate = LoadTemplate(node, "adsrEnvelopeMinimizedTemplate");
			MultistageEnvelopeMinimizedTemplate = LoadTemplate(node, "multistageEnvelopeMinimizedTemplate");
			LFOMinimizedTemplate = LoadTemplate(node, "lfoMinimizedTemplate");
			NoiseLFOMinimizedTemplate = LoadTemplate(node, "noiseMinimizedTemplate");
			SequencerMinimizedTemplate = LoadTemplate(node, "sequencerMinimizedTemplate");
			KeyscalerMinimizedTemplate = LoadTemplate(node, "keyscalerMinimizedTemplate");

			ADSREnvelopeMaximizedTemplate = LoadTemplate(node, "adsrEnvelopeMaximizedTemplate");
			MultistageEnvelopeMaximizedTemplate = LoadTemplate(node, "multistageEnvelopeMaximizedTemplate");
			LFOMaximizedTemplate = LoadTemplate(node, "lfoMaximizedTemplate");
			NoiseLFOMaximizedTemplate = LoadTemplate(node, "noiseMaximizedTemplate");
			SequencerMaximizedTemplate = LoadTemplate(node, "sequencerMaximizedTemplate");
			KeyscalerMaximizedTemplate = LoadTemplate(node, "keyscalerMaximizedTemplate");

			ScrollbarStyle = LoadStyle(node, "scrollbarStyle", skin);

			LoadCoordinate(node, "scrollbarWidth", skin, ref m_scrollbarWidth);
			LoadCoordinate(node, "scrollbarHeight", skin, ref m_scrollbarHeight);
			LoadCoordinate(node, "itemSpacing", skin, ref m_itemSpacing);

			// After the flag is cleared the same attributes are read again directly. The integers
			// are scaled through the skin, and the corner text is parsed with Enum.Parse, which
			// throws if it names no RectangleCorner member; Convert.ToInt32 likewise throws on
			// non-numeric text.
			m_bLoadingXML = false;
			if (node.Attributes["itemSpacing"] != null)
				m_itemSpacing = skin.Scale(Convert.ToInt32(node.Attributes["itemSpacing"].Value), true);
			if (node.Attributes["scrollbarWidth"] != null)
				m_scrollbarWidth = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarWidth"].Value), true);
			if (node.Attributes["scrollbarHeight"] != null)
				m_scrollbarHeight = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarHeight"].Value), true);
			if (node.Attributes["scrollbarPosition"] != null)
				m_scrollbarPosition = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarPosition"].Value), true);
			if (node.Attributes["scrollbarStyle"] != null)
				m_scrollbarStyle = skin.GetStyle(node.Attributes["scrollbarStyle"].Value);
            if (node.Attributes["scrollbarCorner"] != null)
                m_scrollbarCorner = (RectangleCorner)Enum.Parse(typeof(RectangleCorner), node.Attributes["scrollbarCorner"].Value);

			// Runs only now that the flag is false, so the children reflect the final view type
			// and templates.
			CreateChildren();
		}
		#endregion

		#region Templates
		/// <summary>
		/// Every template setter stores its slot and calls CreateChildren. Assigning any of the 24
		/// slots therefore clears and rebuilds all child views for the current view type, or leaves
		/// them cleared when no parameter group is set.
		/// </summary>
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate ADSREnvelopeDefaultTemplate
		{
			get { return m_adsrEnvelopeDefaultTemplate; }
			set
			{
				m_adsrEnvelopeDefaultTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate ADSREnvelopeNarrowTemplate
		{
			get { return m_adsrEnvelopeNarrowTemplate; }
			set
			{
				m_adsrEnvelopeNarrowTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate ADSREnvelopeMinimizedTemplate
		{
			get { return m_adsrEnvelopeMinimizedTemplate; }
			set
			{
				m_adsrEnvelopeMinimizedTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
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
		/// In the maximized view the multistage default slot is also used when the maximized slot
		/// is null.
		/// </summary>
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate MultistageEnvelopeDefaultTemplate
		{
			get { return m_multistageEnvelopeDefaultTemplate; }
			set
			{
				m_multistageEnvelopeDefaultTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate MultistageEnvelopeNarrowTemplate
		{
			get { return m_multistageEnvelopeNarrowTemplate; }
			set
			{
				m_multistageEnvelopeNarrowTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate MultistageEnvelopeMinimizedTemplate
		{
			get { return m_multistageEnvelopeMinimizedTemplate; }
			set
			{
				m_multistageEnvelopeMinimizedTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate MultistageEnvelopeMaximizedTemplate
		{
			get { return m_multistageEnvelopeMaximizedTemplate; }
			set
			{
				m_multistageEnvelopeMaximizedTemplate = value;
				CreateChildren();
			}
		}

		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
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
		/// The narrow LFO slot is used by both the narrow and the minimized view.
		/// </summary>
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate LFONarrowTemplate
		{
			get { return m_lfoNarrowTemplate; }
			set
			{
				m_lfoNarrowTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate LFOMinimizedTemplate
		{
			get { return m_lfoMinimizedTemplate; }
			set
			{
				m_lfoMinimizedTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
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
		/// These properties read and write the noise fields, which map to the XML attributes whose
		/// names start with noise.
		/// </summary>
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate NoiseLFODefaultTemplate
		{
			get { return m_noiseDefaultTemplate; }
			set
			{
				m_noiseDefaultTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate NoiseLFONarrowTemplate
		{
			get { return m_noiseNarrowTemplate; }
			set
			{
				m_noiseNarrowTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate NoiseLFOMinimizedTemplate
		{
			get { return m_noiseMinimizedTemplate; }
			set
			{
				m_noiseMinimizedTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate NoiseLFOMaximizedTemplate
		{
			get { return m_noiseMaximizedTemplate; }
			set
			{
				m_noiseMaximizedTemplate = value;
				CreateChildren();
			}
		}

		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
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
		/// The narrow sequencer slot is also the one the minimized view shows.
		/// </summary>
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate SequencerNarrowTemplate
		{
			get { return m_sequencerNarrowTemplate; }
			set
			{
				m_sequencerNarrowTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate SequencerMinimizedTemplate
		{
			get { return m_sequencerMinimizedTemplate; }
			set
			{
				m_sequencerMinimizedTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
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
		/// The default keyscaler slot is shown in the default and minimized views, and in the
		/// maximized view when no maximized keyscaler slot is set.
		/// </summary>
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate KeyscalerDefaultTemplate
		{
			get { return m_keyscalerDefaultTemplate; }
			set
			{
				m_keyscalerDefaultTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate KeyscalerNarrowTemplate
		{
			get { return m_keyscalerNarrowTemplate; }
			set
			{
				m_keyscalerNarrowTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate KeyscalerMinimizedTemplate
		{
			get { return m_keyscalerMinimizedTemplate; }
			set
			{
				m_keyscalerMinimizedTemplate = value;
				CreateChildren();
			}
		}
		[Category("Modulation Source Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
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

		#region Overrides
		/// <summary>
		/// Writes the base element first, then one attribute per template slot through
		/// SaveTemplate, then the scrollbar settings. The style attribute is omitted when no style
		/// is set, while corner, width, height, position and spacing are always written so the XML
		/// constructor finds them.
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement childElement = base.Save(parentElement);
			SaveTemplate(childElement, "adsrEnvelopeDefaultTemplate", m_adsrEnvelopeDefaultTemplate);
			SaveTemplate(childElement, "multistageEnvelopeDefaultTemplate", m_multistageEnvelopeDefaultTemplate);
			SaveTemplate(childElement, "lfoDefaultTemplate", m_lfoDefaultTemplate);
			SaveTemplate(childElement, "noiseDefaultTemplate", m_noiseDefaultTemplate);
			SaveTemplate(childElement, "sequencerDefaultTemplate", m_sequencerDefaultTemplate);
			SaveTemplate(childElement, "keyscalerDefaultTemplate", m_keyscalerDefaultTemplate);
			
			SaveTemplate(childElement, "adsrEnvelopeNarrowTemplate", m_adsrEnvelopeNarrowTemplate);
			SaveTemplate(childElement, "multistageEnvelopeNarrowTemplate", m_multistageEnvelopeNarrowTemplate);
			SaveTemplate(childElement, "lfoNarrowTemplate", m_lfoNarrowTemplate);
			SaveTemplate(childElement, "noiseNarrowTemplate", m_noiseNarrowTemplate);
			SaveTemplate(childElement, "sequencerNarrowTemplate", m_sequencerNarrowTemplate);
			SaveTemplate(childElement, "keyscalerNarrowTemplate", m_keyscalerNarrowTemplate);

			SaveTemplate(childElement, "adsrEnvelopeMinimizedTemplate", m_adsrEnvelopeMinimizedTemplate);
			SaveTemplate(childElement, "multistageEnvelopeMinimizedTemplate", m_multistageEnvelopeMinimizedTemplate);
			SaveTemplate(childElement, "lfoMinimizedTemplate", m_lfoMinimizedTemplate);
			SaveTemplate(childElement, "noiseMinimizedTemplate", m_noiseMinimizedTemplate);
			SaveTemplate(childElement, "sequencerMinimizedTemplate", m_sequencerMinimizedTemplate);
			SaveTemplate(childElement, "keyscalerMinimizedTemplate", m_keyscalerMinimizedTemplate);
			
			SaveTemplate(childElement, "adsrEnvelopeMaximizedTemplate", m_adsrEnvelopeMaximizedTemplate);
			SaveTemplate(childElement, "multistageEnvelopeMaximizedTemplate", m_multistageEnvelopeMaximizedTemplate);
			SaveTemplate(childElement, "lfoMaximizedTemplate", m_lfoMaximizedTemplate);
			SaveTemplate(childElement, "noiseMaximizedTemplate", m_noiseMaximizedTemplate);
			SaveTemplate(childElement, "sequencerMaximizedTemplate", m_sequencerMaximizedTemplate);
			SaveTemplate(childElement, "keyscalerMaximizedTemplate", m_keyscalerMaximizedTemplate);

            // The enum name written here is the text Enum.Parse reads back in the XML constructor.
            childElement.SetAttribute("scrollbarCorner", m_scrollbarCorner.ToString());
			if (m_scrollbarStyle != null)
				childElement.SetAttribute("scrollbarStyle", m_scrollbarStyle.ToString());
			childElement.SetAttribute("scrollbarWidth", m_scrollbarWidth.ToString());
			childElement.SetAttribute("scrollbarHeight", m_scrollbarHeight.ToString());
			childElement.SetAttribute("scrollbarPosition", m_scrollbarPosition.ToString());
			childElement.SetAttribute("itemSpacing", m_itemSpacing.ToString());
			return childElement;
		}

		public override string ToString()
		{
			return "CModulationSourcesContainer, id = " + m_id;
		}

		/// <summary>
		/// Builds the copy through the base class, then looks up each template in the clone's own
		/// layout and the scrollbar style in the clone's skin. Every template setter on the clone
		/// rebuilds its children, so the clone ends with children for its final template set.
		/// </summary>
		protected override CView CreateClone()
		{
			CModulationSourcesContainer v = base.CreateClone() as CModulationSourcesContainer;
			v.ADSREnvelopeDefaultTemplate = v.Layout.GetTemplate(this.m_adsrEnvelopeDefaultTemplate);
			v.MultistageEnvelopeDefaultTemplate = v.Layout.GetTemplate(this.m_multistageEnvelopeDefaultTemplate);
			v.LFODefaultTemplate = v.Layout.GetTemplate(this.m_lfoDefaultTemplate);
			v.NoiseLFODefaultTemplate = v.Layout.GetTemplate(this.m_noiseDefaultTemplate);
			v.SequencerDefaultTemplate = v.Layout.GetTemplate(this.m_sequencerDefaultTemplate);
			v.KeyscalerDefaultTemplate = v.Layout.GetTemplate(this.m_keyscalerDefaultTemplate);
			
			v.ADSREnvelopeNarrowTemplate = v.Layout.GetTemplate(this.m_adsrEnvelopeNarrowTemplate);
			v.MultistageEnvelopeNarrowTemplate = v.Layout.GetTemplate(this.m_multistageEnvelopeNarrowTemplate);
			v.LFONarrowTemplate = v.Layout.GetTemplate(this.m_lfoNarrowTemplate);
			v.NoiseLFONarrowTemplate = v.Layout.GetTemplate(this.NoiseLFONarrowTemplate);
			v.SequencerNarrowTemplate = v.Layout.GetTemplate(this.SequencerNarrowTemplate);
			v.KeyscalerNarrowTemplate = v.Layout.GetTemplate(this.KeyscalerNarrowTemplate);

			v.ADSREnvelopeMinimizedTemplate = v.Layout.GetTemplate(this.m_adsrEnvelopeMinimizedTemplate);
			v.MultistageEnvelopeMinimizedTemplate = v.Layout.GetTemplate(this.m_multistageEnvelopeMinimizedTemplate);
			v.LFOMinimizedTemplate = v.Layout.GetTemplate(this.m_lfoMinimizedTemplate);
			v.NoiseLFOMinimizedTemplate = v.Layout.GetTemplate(this.m_noiseMinimizedTemplate);
			v.SequencerMinimizedTemplate = v.Layout.GetTemplate(this.m_sequencerMinimizedTemplate);
			v.KeyscalerMinimizedTemplate = v.Layout.GetTemplate(this.m_keyscalerMinimizedTemplate);

			v.ADSREnvelopeMaximizedTemplate = v.Layout.GetTemplate(this.m_adsrEnvelopeMaximizedTemplate);
			v.MultistageEnvelopeMaximizedTemplate = v.Layout.GetTemplate(this.m_multistageEnvelopeMaximizedTemplate);
			v.LFOMaximizedTemplate = v.Layout.GetTemplate(this.m_lfoMaximizedTemplate);
			v.NoiseLFOMaximizedTemplate = v.Layout.GetTemplate(this.m_noiseMaximizedTemplate);
			v.SequencerMaximizedTemplate = v.Layout.GetTemplate(this.m_sequencerMaximizedTemplate);
			v.KeyscalerMaximizedTemplate = v.Layout.GetTemplate(this.m_keyscalerMaximizedTemplate);

			v.ScrollbarStyle = v.Skin.GetStyle(this.m_scrollbarStyle);
			// Sizes and spacing are plain copies; their setters trigger no relayout.
			v.ScrollbarWidth = this.m_scrollbarWidth;
			v.ScrollbarHeight = this.m_scrollbarHeight;
			v.ItemSpacing = this.m_itemSpacing;
			return v;
		}
		/// <summary>
		/// Appends every non-null template slot to the caller's list, so a CTemplate is accepted
		/// where a CDialog is expected. There is no duplicate check, so one template held in
		/// several slots is added once per slot, and the list is not cleared first.
		/// </summary>
		public override void GetDependentTemplatesAndDialogs(System.Collections.Generic.List<CDialog> dialogs)
		{
			if (m_adsrEnvelopeNarrowTemplate != null)
				dialogs.Add(m_adsrEnvelopeNarrowTemplate);
			if (m_multistageEnvelopeNarrowTemplate != null)
				dialogs.Add(m_multistageEnvelopeNarrowTemplate);
			if (m_lfoNarrowTemplate != null)
				dialogs.Add(m_lfoNarrowTemplate);
			if (m_noiseNarrowTemplate != null)
				dialogs.Add(m_noiseNarrowTemplate);
			if (m_sequencerNarrowTemplate != null)
				dialogs.Add(m_sequencerNarrowTemplate);
			if (m_keyscalerNarrowTemplate != null)
				dialogs.Add(m_keyscalerNarrowTemplate);

			if (m_adsrEnvelopeDefaultTemplate != null)
				dialogs.Add(m_adsrEnvelopeDefaultTemplate);
			if (m_multistageEnvelopeDefaultTemplate != null)
				dialogs.Add(m_multistageEnvelopeDefaultTemplate);
			if (m_lfoDefaultTemplate != null)
				dialogs.Add(m_lfoDefaultTemplate);
			if (m_noiseDefaultTemplate != null)
				dialogs.Add(m_noiseDefaultTemplate);
			if (m_sequencerDefaultTemplate != null)
				dialogs.Add(m_sequencerDefaultTemplate);
			if (m_keyscalerDefaultTemplate != null)
				dialogs.Add(m_keyscalerDefaultTemplate);

			if (m_adsrEnvelopeMinimizedTemplate != null)
				dialogs.Add(m_adsrEnvelopeMinimizedTemplate);
			if (m_multistageEnvelopeMinimizedTemplate != null)
				dialogs.Add(m_multistageEnvelopeMinimizedTemplate);
			if (m_lfoMinimizedTemplate != null)
				dialogs.Add(m_lfoMinimizedTemplate);
			if (m_noiseMinimizedTemplate != null)
				dialogs.Add(m_noiseMinimizedTemplate);
			if (m_sequencerMinimizedTemplate != null)
				dialogs.Add(m_sequencerMinimizedTemplate);
			if (m_keyscalerMinimizedTemplate != null)
				dialogs.Add(m_keyscalerMinimizedTemplate);

			if (m_adsrEnvelopeMaximizedTemplate != null)
				dialogs.Add(m_adsrEnvelopeMaximizedTemplate);
			if (m_multistageEnvelopeMaximizedTemplate != null)
				dialogs.Add(m_multistageEnvelopeMaximizedTemplate);
			if (m_lfoMaximizedTemplate != null)
				dialogs.Add(m_lfoMaximizedTemplate);
			if (m_noiseMaximizedTemplate != null)
				dialogs.Add(m_noiseMaximizedTemplate);
			if (m_sequencerMaximizedTemplate != null)
				dialogs.Add(m_sequencerMaximizedTemplate);
			if (m_keyscalerMaximizedTemplate != null)
				dialogs.Add(m_keyscalerMaximizedTemplate);
		}
		/// <summary>
		/// Rebuilds the child list for the current view type. It adds the chosen templates in a
		/// fixed source order, and that order becomes the left-to-right order on screen once
		/// RepositionChildViews runs.
		/// </summary>
		protected void CreateChildren()
		{
			// Skipped during XML loading; the constructor calls this once at its end.
			if (m_bLoadingXML)
				return;
			// Children are cleared even when no parameter group is set, which leaves the container
			// empty and skips relayout.
			m_views.Clear();
			if (m_parameterGroup != null)
			{
				switch (m_viewType)
				{
					case ContainerViewOptionsEnum.ContainerViewDefault:
						if (m_adsrEnvelopeDefaultTemplate != null)
							AddChildViewForTemplate(m_adsrEnvelopeDefaultTemplate);
						if (m_multistageEnvelopeDefaultTemplate != null)
							AddChildViewForTemplate(m_multistageEnvelopeDefaultTemplate);
						if (m_lfoDefaultTemplate != null)
							AddChildViewForTemplate(m_lfoDefaultTemplate);
						if (m_noiseDefaultTemplate != null)
							AddChildViewForTemplate(m_noiseDefaultTemplate);
						if (m_sequencerDefaultTemplate != null)
							AddChildViewForTemplate(m_sequencerDefaultTemplate);
						if (m_keyscalerDefaultTemplate != null)
							AddChildViewForTemplate(m_keyscalerDefaultTemplate);
						break;
					// This view takes minimized slots for the first three sources, narrow slots
					// for LFO and sequencer, and the default slot for keyscaler.
					case ContainerViewOptionsEnum.ContainerViewMinimized:
						if (m_adsrEnvelopeMinimizedTemplate != null)
							AddChildViewForTemplate(m_adsrEnvelopeMinimizedTemplate);
						if (m_multistageEnvelopeMinimizedTemplate != null)
							AddChildViewForTemplate(m_multistageEnvelopeMinimizedTemplate);
						if (m_noiseMinimizedTemplate != null)
							AddChildViewForTemplate(m_noiseMinimizedTemplate);
						if (m_lfoNarrowTemplate != null)
							AddChildViewForTemplate(m_lfoNarrowTemplate);
						if (m_sequencerNarrowTemplate != null)
							AddChildViewForTemplate(m_sequencerNarrowTemplate);
						if (m_keyscalerDefaultTemplate != null)
							AddChildViewForTemplate(m_keyscalerDefaultTemplate);
						break;
					case ContainerViewOptionsEnum.ContainerViewNarrow:
						if (m_adsrEnvelopeNarrowTemplate != null)
							AddChildViewForTemplate(m_adsrEnvelopeNarrowTemplate);
						if (m_multistageEnvelopeNarrowTemplate != null)
							AddChildViewForTemplate(m_multistageEnvelopeNarrowTemplate);
						if (m_lfoNarrowTemplate != null)
							AddChildViewForTemplate(m_lfoNarrowTemplate);
						if (m_noiseNarrowTemplate != null)
							AddChildViewForTemplate(m_noiseNarrowTemplate);
						if (m_sequencerNarrowTemplate != null)
							AddChildViewForTemplate(m_sequencerNarrowTemplate);
						if (m_keyscalerNarrowTemplate != null)
							AddChildViewForTemplate(m_keyscalerNarrowTemplate);
						break;
					// Each source falls back to its default template when no maximized one is set,
					// so a source is left out only when both slots are null.
					case ContainerViewOptionsEnum.ContainerViewMaximized:
						if (m_adsrEnvelopeMaximizedTemplate != null)
							AddChildViewForTemplate(m_adsrEnvelopeMaximizedTemplate);
						else if (m_adsrEnvelopeDefaultTemplate != null)
							AddChildViewForTemplate(m_adsrEnvelopeDefaultTemplate);
						if (m_multistageEnvelopeMaximizedTemplate != null)
							AddChildViewForTemplate(m_multistageEnvelopeMaximizedTemplate);
						else if (m_multistageEnvelopeDefaultTemplate != null)
							AddChildViewForTemplate(m_multistageEnvelopeDefaultTemplate);
						if (m_lfoMaximizedTemplate != null)
							AddChildViewForTemplate(m_lfoMaximizedTemplate);
						else if (m_lfoDefaultTemplate != null)
							AddChildViewForTemplate(m_lfoDefaultTemplate);
						if (m_noiseMaximizedTemplate != null)
							AddChildViewForTemplate(m_noiseMaximizedTemplate);
						else if (m_noiseDefaultTemplate != null)
							AddChildViewForTemplate(m_noiseDefaultTemplate);
						if (m_sequencerMaximizedTemplate != null)
							AddChildViewForTemplate(m_sequencerMaximizedTemplate);
						else if (m_sequencerDefaultTemplate != null)
							AddChildViewForTemplate(m_sequencerDefaultTemplate);
						if (m_keyscalerMaximizedTemplate != null)
							AddChildViewForTemplate(m_keyscalerMaximizedTemplate);
						else if (m_keyscalerDefaultTemplate != null)
							AddChildViewForTemplate(m_keyscalerDefaultTemplate);
						break;
					// Any other enum value adds nothing but still runs the layout below.
					default:
						break;
				}
				RepositionChildViews();
			}
		}
		/// <summary>
		/// Creates a CTemplateContainer for every parameter group in this container's chunk whose
		/// own chunk matches the template's data chunk. One template can therefore yield several
		/// children, or none when nothing matches.
		/// </summary>
		protected void AddChildViewForTemplate(CTemplate template)
		{
			CParameterChunk chunk = m_parameterGroup.Chunk;
			// The child id gets this group's id and a dot as a prefix only when the chunk asks for
			// it. For example, parent id "group" and child id "item1" give "group.item1", or just
			// "item1" otherwise.
			string parentId = chunk.AppendDotToId ? m_parameterGroup.Id + '.' : "";
			for (int j = 0; j < chunk.ParameterGroups.Count; ++j)
			{
				CParameterGroup childGroup = chunk.ParameterGroups[j];
				// Groups are matched by chunk, not by id.
				if (childGroup.Chunk == template.DataChunk)
				{
					string childId = parentId + childGroup.Id;

					CTemplateContainer templateContainer = new CTemplateContainer(m_skin, m_layout, m_dialog);
					templateContainer.Template = template;
					templateContainer.ParameterGroupId = childId;
					AddView(templateContainer);
				}
			}
		}

		/// <summary>
		/// Places the children in one row and derives the container height and both content widths
		/// from them.
		/// </summary>
		protected void RepositionChildViews()
		{
			// Without a background style a 1-pixel border is assumed.
			int borderWidth = m_backgroundStyle != null ? m_backgroundStyle.LineWidth : 1;
			int left = borderWidth;
			// With border 1, spacing 2 and scrollbar height 20, a top corner gives top = 1 + 4 +
			// 20 = 25, which reserves the scrollbar band; any other corner gives 1 + 2 = 3.
			int top = m_scrollbarCorner == RectangleCorner.RectangleCornerTop ? borderWidth + 2 * m_itemSpacing + m_scrollbarHeight : borderWidth + m_itemSpacing;
			int widthp = Width - borderWidth;
			int heightp = Height - borderWidth;

			int x = left + m_itemSpacing;
			int y = top;

			// Height comes from the first child only, and the scrollbar height is counted whatever
			// the corner. A first child 100 high gives 100 + 20 + 6 + 2 = 128.
			int newMaxHeight = (m_views.Count > 0 ? m_views[0].Height : 0) + m_scrollbarHeight + 3 * m_itemSpacing + 2 * borderWidth;

			// Children keep their own size and are packed left to right. With x starting at 3, two
			// 80-wide children land at 3..83 and 85..165, leaving x = 167.
			for (int i = 0; i < m_views.Count; ++i)
			{
				CView v = m_views[i];
				v.UpdatePosition(Rectangle.FromLTRB(x, y, x + v.Width, y + v.Height));
				x += v.Width + m_itemSpacing;
			}
			// For a Width of 150 the visible width is 150 - 1 - 1 = 148, less than the total of
			// 167, so in that case the content is wider than the visible area.
			m_visibleContentWidth = widthp - borderWidth;
			m_totalContentWidth = x;
			// Only Height is changed here; Width stays as it was.
			Height = newMaxHeight;
		}

		/// <summary>
		/// Draws the tabbed frame, then the children clipped to the inner rectangle, then the
		/// border, and finally restores the caller's clip.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// Saved so the clip set below can be put back before returning, which keeps drawing
			// that follows unaffected.
			Region oldClipRegion = g.Clip;

			int absoluteLeft = parentLeft + m_left;
			int absoluteTop = parentTop + m_top;
			int absoluteRight = parentLeft + m_right;
			int absoluteBottom = parentTop + m_bottom;

			// The border inset scales with scaleFactor; without a style it is one unit times
			// scaleFactor.
			int borderWidthp = m_backgroundStyle != null ? m_backgroundStyle.LineWidth * scaleFactor : scaleFactor;

			RectangleF borderRect = RectangleF.FromLTRB(absoluteLeft, absoluteTop, absoluteRight, absoluteBottom);
			// Inner rectangle inset by the scaled border width on every side; anything children
			// draw outside it is cut off.
			Rectangle borderRectInt = Rectangle.FromLTRB(absoluteLeft + borderWidthp, absoluteTop + borderWidthp, absoluteRight - borderWidthp, absoluteBottom - borderWidthp);
			bool needHorizontalScrollbar = m_totalContentWidth > m_visibleContentWidth;
			if (m_backgroundStyle != null)
			{
				// The frame path is built from the outer rectangle with the scrollbar corner,
				// position and width, and a band height of scrollbar height plus two spacings, the
				// same band layout reserves.
				using (GraphicsPath borderPath = GUIHelpers.TabbedRectanglePath(borderRect, 0, m_scrollbarCorner, m_scrollbarPosition, m_scrollbarWidth, m_scrollbarHeight + 2 * m_itemSpacing))
				{
					Pen p = new Pen(m_backgroundStyle.FrameColor, m_backgroundStyle.LineWidth);
					SolidBrush sb = new SolidBrush(m_backgroundStyle.BackColor);
					// Filling before outlining keeps the frame line on top of the background.
					g.FillPath(sb, borderPath);
					g.DrawPath(p, borderPath);
				}
			}

			// The clip is applied after the frame, so only the children and border drawing are
			// confined.
			g.SetClip(borderRectInt);
			DrawChildren(parentLeft, parentTop, g, scaleFactor);
			DrawBorderAroundControl(parentLeft, parentTop, g);
			// Replace mode restores exactly the region saved at the start.
			g.SetClip(oldClipRegion, CombineMode.Replace);
		}
		#endregion
	}
}
