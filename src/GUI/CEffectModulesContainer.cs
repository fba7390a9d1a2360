/*
 * Builds and draws a horizontally scrolling row of effect panels: one CTemplateContainer per
 * matching parameter group for each of twelve effects, each effect having narrow, default and
 * maximized template slots. The XML constructor loads every template, image and scrollbar setting
 * with m_bLoadingXML raised, so the template setters' calls to CreateChildren return early, and
 * then builds the children once. CreateChildren picks one variant per effect from ViewType and
 * hands it to AddChildViewForTemplate. RepositionChildViews then lays out the row, resizes the
 * container and records the visible and total content widths. Draw reads those two widths to
 * decide whether to paint the scrollbar, and Save writes every setting back as attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Holds one template slot per effect and width variant plus an empty-effect slot, five button
	/// images and the scrollbar geometry. m_views is rebuilt from the slots whenever a template
	/// slot, ViewType or ShowScrollbar changes.
	/// </summary>
	public class CEffectModulesContainer : CViewContainer
	{
		/// <summary>
		/// Sets only the XML node name; this constructor builds no children itself.
		/// </summary>
		public CEffectModulesContainer() : base()
		{
			m_nodeName = "CEffectModulesContainer";
		}

		/// <summary>
		/// Same as the parameterless constructor but attached to a skin, layout, dialog and parent;
		/// it loads nothing and builds no children itself.
		/// </summary>
		public CEffectModulesContainer(CSkin skin, CLayout layout, CDialog dialog, CView parent) : base(skin, layout, dialog, parent)
		{
			m_nodeName = "CEffectModulesContainer";
		}

		/// <summary>
		/// Load order matters: m_bLoadingXML is raised first, so every template setter below
		/// returns from CreateChildren without touching m_views. The single CreateChildren call at
		/// the end then builds the row once, with all slots filled and the scrollbar sizes known.
		/// </summary>
		public CEffectModulesContainer(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) : base(skin, layout, dialog, node, parent)
		{
			m_bLoadingXML = true;
			// The attribute names match the ones Save writes, so a saved layout reloads into the
			// same slots; the setter still runs, but the flag suppresses its rebuild.
			EmptyEffectTemplate = LoadTemplate(node, "emptyEffectTemplate");

			DistortionNarrowTemplate = LoadTemplate(node, "distortionNarrowTemplate");
			DistortionDefaultTemplate = LoadTemplate(node, "distortionDefaultTemplate");
			DistortionMaximizedTemplate = LoadTemplate(node, "distortionMaximizedTemplate");

			LoFiNarrowTemplate = LoadTemplate(node, "loFiNarrowTemplate");
			LoFiDefaultTemplate = LoadTemplate(node, "loFiDefaultTemplate");
			LoFiMaximizedTemplate = LoadTemplate(node, "loFiMaximizedTemplate");

			EnsembleNarrowTemplate = LoadTemplate(node, "ensembleNarrowTemplate");
			EnsembleDefaultTemplate = LoadTemplate(node, "ensembleDefaultTemplate");
			EnsembleMaximizedTemplate = LoadTemplate(node, "ensembleMaximizedTemplate");

			PhaserNarrowTemplate = LoadTemplate(node, "phaserNarrowTemplate");
			PhaserDefaultTemplate = LoadTemplate(node, "phaserDefaultTemplate");
			PhaserMaximizedTemplate = LoadTemplate(node, "phaserMaximizedTemplate");

			EQNarrowTemplate = LoadTemplate(node, "eqNarrowTemplate");
			EQDefaultTemplate = LoadTemplate(node, "eqDefaultTemplate");
			EQMaximizedTemplate = LoadTemplate(node, "eqMaximizedTemplate");

			VocoderNarrowTemplate = LoadTemplate(node, "vocoderNarrowTemplate");
			VocoderDefaultTemplate = LoadTemplate(node, "vocoderDefaultTemplate");
			VocoderMaximizedTemplate = LoadTemplate(node, "vocoderMaximizedTemplate");

			ChorusNarrowTemplate = LoadTemplate(node, "chorusNarrowTemplate");
			ChorusDefaultTemplate = LoadTemplate(node, "chorusDefaultTemplate");
			ChorusMaximizedTemplate = LoadTemplate(node, "chorusMaximizedTemplate");
			
			DelayNarrowTemplate = LoadTemplate(node, "delayNarrowTemplate");
			DelayDefaultTemplate = LoadTemplate(node, "delayDefaultTemplate");
			DelayMaximizedTemplate = LoadTemplate(node, "delayMaximizedTemplate");

			TremoloNarrowTemplate = LoadTemplate(node, "tremoloNarrowTemplate");
			TremoloDefaultTemplate = LoadTemplate(node, "tremoloDefaultTemplate");
			TremoloMaximizedTemplate = LoadTemplate(node, "tremoloMaximizedTemplate");

			ReverbNarrowTemplate = LoadTemplate(node, "reverbNarrowTemplate");
			ReverbDefaultTemplate = LoadTemplate(node, "reverbDefaultTemplate");
			ReverbMaximizedTemplate = LoadTemplate(node, "reverbMaximizedTemplate");

			CompressorNarrowTemplate = LoadTemplate(node, "compressorNarrowTemplate");
			CompressorDefaultTemplate = LoadTemplate(node, "compressorDefaultTemplate");
			CompressorMaximizedTemplate = LoadTemplate(node, "compressorMaximizedTemplate");

			FilterbankNarrowTemplate = LoadTemplate(node, "filterbankNarrowTemplate");
			FilterbankDefaultTemplate = LoadTemplate(node, "filterbankDefaultTemplate");
			FilterbankMaximizedTemplate = LoadTemplate(node, "filterbankMaximizedTemplate");

			// The style and the three sizes first go through the base loaders; LoadCoordinate
			// writes straight into the fields by reference, bypassing the ScrollbarHeight setter
			// and its fallback for values of zero or less.
			ScrollbarStyle = LoadStyle(node, "scrollbarStyle", skin);
			LoadCoordinate(node, "scrollbarWidth", skin, ref m_scrollbarWidth);
			LoadCoordinate(node, "scrollbarHeight", skin, ref m_scrollbarHeight);
			LoadCoordinate(node, "itemSpacing", skin, ref m_itemSpacing);

			// The images go through their setters, so each loaded image registers this view under
			// its button key.
			ShowImage = LoadImage(node, "showImage");
			AddImage = LoadImage(node, "addImage");
			DeleteImage = LoadImage(node, "deleteImage");
			PrevImage = LoadImage(node, "prevImage");
			NextImage = LoadImage(node, "nextImage");

			// The flag is cleared before the raw attribute reads below; those reads don't call
			// CreateChildren, so the build is still deferred to the end.
			m_bLoadingXML = false;

			// Each attribute present here overwrites what LoadCoordinate stored, passing the
			// parsed integer through skin.Scale; Convert.ToInt32 throws FormatException on text
			// that isn't an integer, which aborts construction.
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
			// scrollbarPosition has no loader call above and is read only here; if the attribute
			// is absent, the field keeps its initializer of 0.
			if (node.Attributes["scrollbarPosition"] != null)
			{
				m_scrollbarPosition = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarPosition"].Value), true);
			}
			// A scrollbarStyle attribute is resolved again through skin.GetStyle, replacing the
			// value LoadStyle put into ScrollbarStyle.
			if (node.Attributes["scrollbarStyle"] != null)
			{
				m_scrollbarStyle = skin.GetStyle(node.Attributes["scrollbarStyle"].Value);
			}
			// Enum.Parse accepts only RectangleCorner member names, matched case-sensitively, and
			// throws ArgumentException otherwise; with no attribute, the corner stays at its top
			// default.
			if (node.Attributes["scrollbarCorner"] != null)
			{
				m_scrollbarCorner = (RectangleCorner)Enum.Parse(typeof(RectangleCorner), node.Attributes["scrollbarCorner"].Value);
			}
			// Runs after every slot and size is set, so RepositionChildViews sees the final
			// scrollbar height and spacing; without a parameter group or chunk, it builds nothing.
			CreateChildren();
		}

		#region Properties

		#region FX Templates

		/// <summary>
		/// Every template setter stores its slot and then rebuilds all children through
		/// CreateChildren. Any assignment, even of the same template or null, therefore discards
		/// and recreates every container, unless m_bLoadingXML is set.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate EmptyEffectTemplate
		{
			get
			{
				return m_emptyEffectTemplate;
			}
			set
			{
				m_emptyEffectTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// Filterbank is the last effect CreateChildren adds, so its containers, if any, end the
		/// row; when m_showEmptyEffect is set, RepositionChildViews pins whatever child is last to
		/// the right edge instead of flowing it.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate FilterbankDefaultTemplate
		{
			get
			{
				return m_filterbankDefaultTemplate;
			}
			set
			{
				m_filterbankDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate FilterbankNarrowTemplate
		{
			get
			{
				return m_filterbankNarrowTemplate;
			}
			set
			{
				m_filterbankNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate FilterbankMaximizedTemplate
		{
			get
			{
				return m_filterbankMaximizedTemplate;
			}
			set
			{
				m_filterbankMaximizedTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// Compressor is the seventh effect CreateChildren adds, after phaser and before delay. Its
		/// place in the row therefore depends on which earlier effects produced containers.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate CompressorDefaultTemplate
		{
			get
			{
				return m_compressorDefaultTemplate;
			}
			set
			{
				m_compressorDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate CompressorNarrowTemplate
		{
			get
			{
				return m_compressorNarrowTemplate;
			}
			set
			{
				m_compressorNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate CompressorMaximizedTemplate
		{
			get
			{
				return m_compressorMaximizedTemplate;
			}
			set
			{
				m_compressorMaximizedTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// Reverb comes ninth in CreateChildren's order, between delay and tremolo; the order in
		/// Save differs, but only CreateChildren's order decides the layout.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate ReverbDefaultTemplate
		{
			get
			{
				return m_reverbDefaultTemplate;
			}
			set
			{
				m_reverbDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate ReverbNarrowTemplate
		{
			get
			{
				return m_reverbNarrowTemplate;
			}
			set
			{
				m_reverbNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate ReverbMaximizedTemplate
		{
			get
			{
				return m_reverbMaximizedTemplate;
			}
			set
			{
				m_reverbMaximizedTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// Delay is eighth in CreateChildren's order; Save writes the delay slots first, which only
		/// affects the attribute order in the XML.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate DelayDefaultTemplate
		{
			get
			{
				return m_delayDefaultTemplate;
			}
			set
			{
				m_delayDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate DelayNarrowTemplate
		{
			get
			{
				return m_delayNarrowTemplate;
			}
			set
			{
				m_delayNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate DelayMaximizedTemplate
		{
			get
			{
				return m_delayMaximizedTemplate;
			}
			set
			{
				m_delayMaximizedTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// Tremolo is tenth in the row order built by CreateChildren, just before vocoder.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate TremoloDefaultTemplate
		{
			get
			{
				return m_tremoloDefaultTemplate;
			}
			set
			{
				m_tremoloDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate TremoloNarrowTemplate
		{
			get
			{
				return m_tremoloNarrowTemplate;
			}
			set
			{
				m_tremoloNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate TremoloMaximizedTemplate
		{
			get
			{
				return m_tremoloMaximizedTemplate;
			}
			set
			{
				m_tremoloMaximizedTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// Distortion is the first effect CreateChildren adds, so its containers start at the left
		/// edge. CalculateScrollbarHeight reads the default distortion template's ViewContainer
		/// height, so that slot has to be filled before ScrollbarHeight is set to zero or less.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate DistortionDefaultTemplate
		{
			get
			{
				return m_distortionDefaultTemplate;
			}
			set
			{
				m_distortionDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate DistortionNarrowTemplate
		{
			get
			{
				return m_distortionNarrowTemplate;
			}
			set
			{
				m_distortionNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate DistortionMaximizedTemplate
		{
			get
			{
				return m_distortionMaximizedTemplate;
			}
			set
			{
				m_distortionMaximizedTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// LoFi is third in CreateChildren's order, after chorus.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate LoFiDefaultTemplate
		{
			get
			{
				return m_loFiDefaultTemplate;
			}
			set
			{
				m_loFiDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate LoFiNarrowTemplate
		{
			get
			{
				return m_loFiNarrowTemplate;
			}
			set
			{
				m_loFiNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate LoFiMaximizedTemplate
		{
			get
			{
				return m_loFiMaximizedTemplate;
			}
			set
			{
				m_loFiMaximizedTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// EQ is fourth in CreateChildren's order, after LoFi and before ensemble.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate EQDefaultTemplate
		{
			get
			{
				return m_eqDefaultTemplate;
			}
			set
			{
				m_eqDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate EQNarrowTemplate
		{
			get
			{
				return m_eqNarrowTemplate;
			}
			set
			{
				m_eqNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate EQMaximizedTemplate
		{
			get
			{
				return m_eqMaximizedTemplate;
			}
			set
			{
				m_eqMaximizedTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// Ensemble is fifth in CreateChildren's order.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate EnsembleDefaultTemplate
		{
			get
			{
				return m_ensembleDefaultTemplate;
			}
			set
			{
				m_ensembleDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate EnsembleNarrowTemplate
		{
			get
			{
				return m_ensembleNarrowTemplate;
			}
			set
			{
				m_ensembleNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate EnsembleMaximizedTemplate
		{
			get
			{
				return m_ensembleMaximizedTemplate;
			}
			set
			{
				m_ensembleMaximizedTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// Phaser is sixth in CreateChildren's order, right before compressor.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate PhaserDefaultTemplate
		{
			get
			{
				return m_phaserDefaultTemplate;
			}
			set
			{
				m_phaserDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate PhaserNarrowTemplate
		{
			get
			{
				return m_phaserNarrowTemplate;
			}
			set
			{
				m_phaserNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate PhaserMaximizedTemplate
		{
			get
			{
				return m_phaserMaximizedTemplate;
			}
			set
			{
				m_phaserMaximizedTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// Vocoder is eleventh in CreateChildren's order, the last effect before filterbank.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate VocoderDefaultTemplate
		{
			get
			{
				return m_vocoderDefaultTemplate;
			}
			set
			{
				m_vocoderDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate VocoderNarrowTemplate
		{
			get
			{
				return m_vocoderNarrowTemplate;
			}
			set
			{
				m_vocoderNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate VocoderMaximizedTemplate
		{
			get
			{
				return m_vocoderMaximizedTemplate;
			}
			set
			{
				m_vocoderMaximizedTemplate = value;
				CreateChildren();
			}
		}

		/// <summary>
		/// Chorus is second in CreateChildren's order, although Save writes it last among the
		/// effects.
		/// </summary>
		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate ChorusDefaultTemplate
		{
			get
			{
				return m_chorusDefaultTemplate;
			}
			set
			{
				m_chorusDefaultTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate ChorusNarrowTemplate
		{
			get
			{
				return m_chorusNarrowTemplate;
			}
			set
			{
				m_chorusNarrowTemplate = value;
				CreateChildren();
			}
		}

		[Category("FX Templates")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CTemplate ChorusMaximizedTemplate
		{
			get
			{
				return m_chorusMaximizedTemplate;
			}
			set
			{
				m_chorusMaximizedTemplate = value;
				CreateChildren();
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets the image used for Show button. Show is the mode which allows user to show hidden audio modules.
		/// </summary>
		[Category("CEffectModulesContainer")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage ShowImage
		{
			get
			{
				return m_showImage;
			}
			// The old image first drops this view under the "Show" key, and then the new image
			// registers it, so each image lists only the views currently using it. A null on
			// either side skips that half, and reassigning the same image removes and then re-adds
			// it.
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
		/// <summary>
		/// Gets or sets the image used for Add button. Add is the mode which allows user to add audio module effects.
		/// </summary>
		[Category("CEffectModulesContainer")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage AddImage
		{
			get
			{
				return m_addImage;
			}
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
		/// Gets or sets the image used for Delete button. Delete is the mode which allows user to delete audio module effects.
		/// </summary>
		[Category("CEffectModulesContainer")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage DeleteImage
		{
			get
			{
				return m_deleteImage;
			}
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
		/// Gets or sets the image used for Previous page navigation button. 
		/// </summary>
		[Category("CEffectModulesContainer")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage PrevImage
		{
			get
			{
				return m_prevImage;
			}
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
		/// Gets or sets the image used for Next page navigation button.
		/// </summary>
		[Category("CEffectModulesContainer")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage NextImage
		{
			get
			{
				return m_nextImage;
			}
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
		/// Only Draw and Save read the style, so this setter triggers no relayout; with no style,
		/// Draw skips the scrollbar.
		/// </summary>
		[Category("CEffectModulesContainer")]
		[Editor(typeof(global::GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle ScrollbarStyle
		{
			get
			{
				return m_scrollbarStyle;
			}
			set
			{
				m_scrollbarStyle = value;
			}
		}
		/// <summary>
		/// Width of the scrollbar tab, passed to the path and scrollbar helpers in Draw.
		/// RepositionChildViews doesn't use it, so setting it needs no relayout; the field has no
		/// initializer and starts at 0.
		/// </summary>
		[Category("CEffectModulesContainer")]
		public int ScrollbarWidth
		{
			get
			{
				return m_scrollbarWidth;
			}
			set
			{
				m_scrollbarWidth = value;
			}
		}
		/// <summary>
		/// Starts at 20 and feeds RepositionChildViews twice: in the top offset when the corner is
		/// top, and in the container's needed height.
		/// </summary>
		private int m_scrollbarHeight = 20;
		[Category("CEffectModulesContainer")]
		public int ScrollbarHeight
		{
			get
			{
				return m_scrollbarHeight;
			}
			// A positive value is stored as is, and zero or less is replaced by
			// CalculateScrollbarHeight's result. Neither branch relayouts, so the new height shows
			// after the next RepositionChildViews.
			set
			{
				if (value > 0)
				{
					m_scrollbarHeight = value;
				}
				else
				{
					CalculateScrollbarHeight();
				}
			}
		}
		/// <summary>
		/// Offset of the scrollbar tab along the border, used only by Draw and Save.
		/// </summary>
		[Category("CEffectModulesContainer")]
		public int ScrollbarPosition
		{
			get
			{
				return m_scrollbarPosition;
			}
			set
			{
				m_scrollbarPosition = value;
			}
		}
		/// <summary>
		/// Top by default, which makes RepositionChildViews reserve room for the scrollbar above
		/// the children.
		/// </summary>
		private RectangleCorner m_scrollbarCorner = RectangleCorner.RectangleCornerTop;
		[Category("CEffectModulesContainer")]
		public RectangleCorner ScrollbarCorner
		{
			get
			{
				return m_scrollbarCorner;
			}
			// Changing the corner shifts every child vertically, so it relayouts at once instead
			// of rebuilding.
			set
			{
				m_scrollbarCorner = value;
				RepositionChildViews();
			}
		}
		/// <summary>
		/// Gap between the border and the children, between neighbouring children, and around the
		/// scrollbar; 2 unless loaded.
		/// </summary>
		private int m_itemSpacing = 2;
		[Category("CEffectModulesContainer")]
		public int ItemSpacing
		{
			get
			{
				return m_itemSpacing;
			}
			// Stored only; existing children keep their positions until the next
			// RepositionChildViews.
			set
			{
				m_itemSpacing = value;
			}
		}
		private ContainerViewOptionsEnum m_viewType = ContainerViewOptionsEnum.ContainerViewDefault;
		[Category("CEffectModulesContainer")]
		public ContainerViewOptionsEnum ViewType
		{
			get
			{
				return m_viewType;
			}
			// Rebuilds only when the value changes, since CreateChildren discards and recreates
			// every container.
			set
			{
				if (value != m_viewType)
				{
					m_viewType = value;
					CreateChildren();
				}
			}
		}

		[Category("CEffectModulesContainer")]
		public bool ShowScrollbar
		{
			get
			{
				return m_showScrollbar;
			}
			// Same change check as ViewType; this only enables the scrollbar, and Draw still hides
			// it unless the content is wider than the visible area.
			set
			{
				if (value != m_showScrollbar)
				{
					m_showScrollbar = value;
					CreateChildren();
				}
			}
		}
		#endregion

		#region Private variables

		/// <summary>
		/// Kept alongside the effect slots for Save, CreateClone and
		/// GetDependentTemplatesAndDialogs.
		/// </summary>
		private CTemplate m_emptyEffectTemplate;

		private CTemplate m_distortionDefaultTemplate;
		private CTemplate m_distortionNarrowTemplate;
		private CTemplate m_distortionMaximizedTemplate;

		private CTemplate m_loFiDefaultTemplate;
		private CTemplate m_loFiNarrowTemplate;
		private CTemplate m_loFiMaximizedTemplate;

		private CTemplate m_eqDefaultTemplate;
		private CTemplate m_eqNarrowTemplate;
		private CTemplate m_eqMaximizedTemplate;

		private CTemplate m_ensembleDefaultTemplate;
		private CTemplate m_ensembleNarrowTemplate;
		private CTemplate m_ensembleMaximizedTemplate;

		private CTemplate m_phaserDefaultTemplate;
		private CTemplate m_phaserNarrowTemplate;
		private CTemplate m_phaserMaximizedTemplate;

		private CTemplate m_vocoderDefaultTemplate;
		private CTemplate m_vocoderNarrowTemplate;
		private CTemplate m_vocoderMaximizedTemplate;

		private CTemplate m_chorusDefaultTemplate;
		private CTemplate m_chorusNarrowTemplate;
		private CTemplate m_chorusMaximizedTemplate;
		
		private CTemplate m_delayDefaultTemplate;
		private CTemplate m_delayNarrowTemplate;
		private CTemplate m_delayMaximizedTemplate;

		private CTemplate m_tremoloDefaultTemplate;
		private CTemplate m_tremoloNarrowTemplate;
		private CTemplate m_tremoloMaximizedTemplate;

		private CTemplate m_reverbDefaultTemplate;
		private CTemplate m_reverbNarrowTemplate;
		private CTemplate m_reverbMaximizedTemplate;

		private CTemplate m_compressorDefaultTemplate;
		private CTemplate m_compressorNarrowTemplate;
		private CTemplate m_compressorMaximizedTemplate;

		private CTemplate m_filterbankDefaultTemplate;
		private CTemplate m_filterbankNarrowTemplate;
		private CTemplate m_filterbankMaximizedTemplate;

		private CStyle m_scrollbarStyle;
		private int m_scrollbarWidth;
		private int m_scrollbarPosition = 0;

		/// <summary>
		/// Both widths are written by RepositionChildViews and read by Draw; they stay 0 until the
		/// first layout, so no scrollbar is drawn before it.
		/// </summary>
		private int m_visibleContentWidth;
		private int m_totalContentWidth;

		/// <summary>
		/// False by default, so no scrollbar is drawn until ShowScrollbar is set.
		/// </summary>
		private bool m_showScrollbar;
		/// <summary>
		/// When true, RepositionChildViews pins the last child to the right edge and leaves it,
		/// plus one gap, out of the flowing row and the visible width.
		/// </summary>
		private bool m_showEmptyEffect;

		/// <summary>
		/// Each non-null image lists this view among its referencing views under a button key;
		/// assign through the properties to keep that list in step.
		/// </summary>
		private CImage m_showImage;
		private CImage m_addImage;
		private CImage m_deleteImage;
		private CImage m_prevImage;
		private CImage m_nextImage;
		#endregion

		#region Public methods
		/// <summary>
		/// Writes the base attributes first, then every template slot and image under the names the
		/// XML constructor reads, then the scrollbar settings.
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement xmlElement = base.Save(parentElement);

			SaveTemplate(xmlElement, "delayDefaultTemplate", m_delayDefaultTemplate);
			SaveTemplate(xmlElement, "delayNarrowTemplate", m_delayNarrowTemplate);
			SaveTemplate(xmlElement, "delayMaximizedTemplate", m_delayMaximizedTemplate);

			SaveTemplate(xmlElement, "tremoloDefaultTemplate", m_tremoloDefaultTemplate);
			SaveTemplate(xmlElement, "tremoloNarrowTemplate", m_tremoloNarrowTemplate);
			SaveTemplate(xmlElement, "tremoloMaximizedTemplate", m_tremoloMaximizedTemplate);

			SaveTemplate(xmlElement, "reverbDefaultTemplate", m_reverbDefaultTemplate);
			SaveTemplate(xmlElement, "reverbNarrowTemplate", m_reverbNarrowTemplate);
			SaveTemplate(xmlElement, "reverbMaximizedTemplate", m_reverbMaximizedTemplate);

			SaveTemplate(xmlElement, "compressorDefaultTemplate", m_compressorDefaultTemplate);
			SaveTemplate(xmlElement, "compressorNarrowTemplate", m_compressorNarrowTemplate);
			SaveTemplate(xmlElement, "compressorMaximizedTemplate", m_compressorMaximizedTemplate);

			SaveTemplate(xmlElement, "filterbankDefaultTemplate", m_filterbankDefaultTemplate);
			SaveTemplate(xmlElement, "filterbankNarrowTemplate", m_filterbankNarrowTemplate);
			SaveTemplate(xmlElement, "filterbankMaximizedTemplate", m_filterbankMaximizedTemplate);

			SaveTemplate(xmlElement, "distortionDefaultTemplate", m_distortionDefaultTemplate);
			SaveTemplate(xmlElement, "distortionNarrowTemplate", m_distortionNarrowTemplate);
			SaveTemplate(xmlElement, "distortionMaximizedTemplate", m_distortionMaximizedTemplate);

			SaveTemplate(xmlElement, "loFiDefaultTemplate", m_loFiDefaultTemplate);
			SaveTemplate(xmlElement, "loFiNarrowTemplate", m_loFiNarrowTemplate);
			SaveTemplate(xmlElement, "loFiMaximizedTemplate", m_loFiMaximizedTemplate);

			SaveTemplate(xmlElement, "eqDefaultTemplate", m_eqDefaultTemplate);
			SaveTemplate(xmlElement, "eqNarrowTemplate", m_eqNarrowTemplate);
			SaveTemplate(xmlElement, "eqMaximizedTemplate", m_eqMaximizedTemplate);

			SaveTemplate(xmlElement, "ensembleDefaultTemplate", m_ensembleDefaultTemplate);
			SaveTemplate(xmlElement, "ensembleNarrowTemplate", m_ensembleNarrowTemplate);
			SaveTemplate(xmlElement, "ensembleMaximizedTemplate", m_ensembleMaximizedTemplate);

			SaveTemplate(xmlElement, "phaserDefaultTemplate", m_phaserDefaultTemplate);
			SaveTemplate(xmlElement, "phaserNarrowTemplate", m_phaserNarrowTemplate);
			SaveTemplate(xmlElement, "phaserMaximizedTemplate", m_phaserMaximizedTemplate);

			SaveTemplate(xmlElement, "vocoderDefaultTemplate", m_vocoderDefaultTemplate);
			SaveTemplate(xmlElement, "vocoderNarrowTemplate", m_vocoderNarrowTemplate);
			SaveTemplate(xmlElement, "vocoderMaximizedTemplate", m_vocoderMaximizedTemplate);

			SaveTemplate(xmlElement, "chorusDefaultTemplate", m_chorusDefaultTemplate);
			SaveTemplate(xmlElement, "chorusNarrowTemplate", m_chorusNarrowTemplate);
			SaveTemplate(xmlElement, "chorusMaximizedTemplate", m_chorusMaximizedTemplate);

			SaveTemplate(xmlElement, "emptyEffectTemplate", m_emptyEffectTemplate);

			SaveImage(xmlElement, "showImage", m_showImage);
			SaveImage(xmlElement, "addImage", m_addImage);
			SaveImage(xmlElement, "deleteImage", m_deleteImage);
			SaveImage(xmlElement, "prevImage", m_prevImage);
			SaveImage(xmlElement, "nextImage", m_nextImage);

			// Written as the enum member name, which is the form Enum.Parse in the constructor
			// expects.
			xmlElement.SetAttribute("scrollbarCorner", m_scrollbarCorner.ToString());
			// The style is saved as its ToString text and reloaded through skin.GetStyle, so that
			// text has to be something GetStyle resolves; a null style writes no attribute.
			if (m_scrollbarStyle != null)
			{
				xmlElement.SetAttribute("scrollbarStyle", m_scrollbarStyle.ToString());
			}
			// The sizes are written as currently stored, that is, after the skin scaling applied
			// on load.
			xmlElement.SetAttribute("scrollbarWidth", m_scrollbarWidth.ToString());
			xmlElement.SetAttribute("scrollbarHeight", m_scrollbarHeight.ToString());
			xmlElement.SetAttribute("scrollbarPosition", m_scrollbarPosition.ToString());
			xmlElement.SetAttribute("itemSpacing", m_itemSpacing.ToString());

			return xmlElement;
		}

		/// <summary>
		/// Label text built from the type name and m_id.
		/// </summary>
		public override string ToString()
		{
			return "CEffectModulesContainer, id = " + m_id;
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Copies through the base, then replaces each template with what the clone's layout
		/// returns from GetTemplate, and the style with what the clone's skin returns from
		/// GetStyle.
		/// </summary>
		protected override CView CreateClone()
		{
			CEffectModulesContainer m = base.CreateClone() as CEffectModulesContainer;

			// Every assignment goes through a setter that calls CreateChildren, so the clone's
			// children are rebuilt after each template.
			m.DistortionDefaultTemplate = m.Layout.GetTemplate(m_distortionDefaultTemplate);
			m.DistortionNarrowTemplate = m.Layout.GetTemplate(m_distortionNarrowTemplate);
			m.DistortionMaximizedTemplate = m.Layout.GetTemplate(m_distortionMaximizedTemplate);

			m.LoFiDefaultTemplate = m.Layout.GetTemplate(m_loFiDefaultTemplate);
			m.LoFiNarrowTemplate = m.Layout.GetTemplate(m_loFiNarrowTemplate);
			m.LoFiMaximizedTemplate = m.Layout.GetTemplate(m_loFiMaximizedTemplate);

			m.EQDefaultTemplate = m.Layout.GetTemplate(m_eqDefaultTemplate);
			m.EQNarrowTemplate = m.Layout.GetTemplate(m_eqNarrowTemplate);
			m.EQMaximizedTemplate = m.Layout.GetTemplate(m_eqMaximizedTemplate);

			m.EnsembleDefaultTemplate = m.Layout.GetTemplate(m_ensembleDefaultTemplate);
			m.EnsembleNarrowTemplate = m.Layout.GetTemplate(m_ensembleNarrowTemplate);
			m.EnsembleMaximizedTemplate = m.Layout.GetTemplate(m_ensembleMaximizedTemplate);
			m.EmptyEffectTemplate = m.Layout.GetTemplate(m_emptyEffectTemplate);

			m.PhaserDefaultTemplate = m.Layout.GetTemplate(m_phaserDefaultTemplate);
			m.PhaserNarrowTemplate = m.Layout.GetTemplate(m_phaserNarrowTemplate);
			m.PhaserMaximizedTemplate = m.Layout.GetTemplate(m_phaserMaximizedTemplate);

			m.VocoderDefaultTemplate = m.Layout.GetTemplate(m_vocoderDefaultTemplate);
			m.VocoderNarrowTemplate = m.Layout.GetTemplate(m_vocoderNarrowTemplate);
			m.VocoderMaximizedTemplate = m.Layout.GetTemplate(m_vocoderMaximizedTemplate);

			m.ChorusDefaultTemplate = m.Layout.GetTemplate(m_chorusDefaultTemplate);
			m.ChorusNarrowTemplate = m.Layout.GetTemplate(m_chorusNarrowTemplate);
			m.ChorusMaximizedTemplate = m.Layout.GetTemplate(m_chorusMaximizedTemplate);

			m.DelayDefaultTemplate = m.Layout.GetTemplate(m_delayDefaultTemplate);
			m.DelayNarrowTemplate = m.Layout.GetTemplate(m_delayNarrowTemplate);
			m.DelayMaximizedTemplate = m.Layout.GetTemplate(m_delayMaximizedTemplate);

			m.TremoloDefaultTemplate = m.Layout.GetTemplate(m_tremoloDefaultTemplate);
			m.TremoloNarrowTemplate = m.Layout.GetTemplate(m_tremoloNarrowTemplate);
			m.TremoloMaximizedTemplate = m.Layout.GetTemplate(m_tremoloMaximizedTemplate);

			m.ReverbDefaultTemplate = m.Layout.GetTemplate(m_reverbDefaultTemplate);
			m.ReverbNarrowTemplate = m.Layout.GetTemplate(m_reverbNarrowTemplate);
			m.ReverbMaximizedTemplate = m.Layout.GetTemplate(m_reverbMaximizedTemplate);

			m.CompressorDefaultTemplate = m.Layout.GetTemplate(m_compressorDefaultTemplate);
			m.CompressorNarrowTemplate = m.Layout.GetTemplate(m_compressorNarrowTemplate);
			m.CompressorMaximizedTemplate = m.Layout.GetTemplate(m_compressorMaximizedTemplate);

			m.FilterbankDefaultTemplate = m.Layout.GetTemplate(m_filterbankDefaultTemplate);
			m.FilterbankNarrowTemplate = m.Layout.GetTemplate(m_filterbankNarrowTemplate);
			m.FilterbankMaximizedTemplate = m.Layout.GetTemplate(m_filterbankMaximizedTemplate);

			m.ScrollbarStyle = m.Skin.GetStyle(m_scrollbarStyle);
			m.ScrollbarWidth = m_scrollbarWidth;
			// Goes through the setter, so a source height of zero or less makes the clone
			// recalculate it from its own distortion default template.
			m.ScrollbarHeight = m_scrollbarHeight;
			m.ScrollbarPosition = m_scrollbarPosition;
			m.ItemSpacing = m_itemSpacing;

			return m;
		}

		/// <summary>
		/// Every non-null template is added as a dialog. Null slots are skipped. A template
		/// assigned to two slots is added twice.
		/// </summary>
		public override void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
		{
			// List order: the seven effects from distortion through chorus, each as narrow,
			// default, maximized; then delay, tremolo, reverb, compressor and filterbank, each as
			// default, narrow, maximized; the empty effect last. CTemplate is accepted where a
			// CDialog is expected.
			if (m_distortionNarrowTemplate != null)
			{
				dialogs.Add(m_distortionNarrowTemplate);
			}
			if (m_distortionDefaultTemplate != null)
			{
				dialogs.Add(m_distortionDefaultTemplate);
			}
			if (m_distortionMaximizedTemplate != null)
			{
				dialogs.Add(m_distortionMaximizedTemplate);
			}
			if (m_loFiNarrowTemplate != null)
			{
				dialogs.Add(m_loFiNarrowTemplate);
			}
			if (m_loFiDefaultTemplate != null)
			{
				dialogs.Add(m_loFiDefaultTemplate);
			}
			if (m_loFiMaximizedTemplate != null)
			{
				dialogs.Add(m_loFiMaximizedTemplate);
			}
			if (m_eqNarrowTemplate != null)
			{
				dialogs.Add(m_eqNarrowTemplate);
			}
			if (m_eqDefaultTemplate != null)
			{
				dialogs.Add(m_eqDefaultTemplate);
			}
			if (m_eqMaximizedTemplate != null)
			{
				dialogs.Add(m_eqMaximizedTemplate);
			}
			if (m_ensembleNarrowTemplate != null)
			{
				dialogs.Add(m_ensembleNarrowTemplate);
			}
			if (m_ensembleDefaultTemplate != null)
			{
				dialogs.Add(m_ensembleDefaultTemplate);
			}
			if (m_ensembleMaximizedTemplate != null)
			{
				dialogs.Add(m_ensembleMaximizedTemplate);
			}
			if (m_phaserNarrowTemplate != null)
			{
				dialogs.Add(m_phaserNarrowTemplate);
			}
			if (m_phaserDefaultTemplate != null)
			{
				dialogs.Add(m_phaserDefaultTemplate);
			}
			if (m_phaserMaximizedTemplate != null)
			{
				dialogs.Add(m_phaserMaximizedTemplate);
			}
			if (m_vocoderNarrowTemplate != null)
			{
				dialogs.Add(m_vocoderNarrowTemplate);
			}
			if (m_vocoderDefaultTemplate != null)
			{
				dialogs.Add(m_vocoderDefaultTemplate);
			}
			if (m_vocoderMaximizedTemplate != null)
			{
				dialogs.Add(m_vocoderMaximizedTemplate);
			}
			if (m_chorusNarrowTemplate != null)
			{
				dialogs.Add(m_chorusNarrowTemplate);
			}
			if (m_chorusDefaultTemplate != null)
			{
				dialogs.Add(m_chorusDefaultTemplate);
			}
			if (m_chorusMaximizedTemplate != null)
			{
				dialogs.Add(m_chorusMaximizedTemplate);
			}

			if (m_delayDefaultTemplate != null)
			{
				dialogs.Add(m_delayDefaultTemplate);
			}
			if (m_delayNarrowTemplate != null)
			{
				dialogs.Add(m_delayNarrowTemplate);
			}
			if (m_delayMaximizedTemplate != null)
			{
				dialogs.Add(m_delayMaximizedTemplate);
			}

			if (m_tremoloDefaultTemplate != null)
			{
				dialogs.Add(m_tremoloDefaultTemplate);
			}
			if (m_tremoloNarrowTemplate != null)
			{
				dialogs.Add(m_tremoloNarrowTemplate);
			}
			if (m_tremoloMaximizedTemplate != null)
			{
				dialogs.Add(m_tremoloMaximizedTemplate);
			}

			if (m_reverbDefaultTemplate != null)
			{
				dialogs.Add(m_reverbDefaultTemplate);
			}
			if (m_reverbNarrowTemplate != null)
			{
				dialogs.Add(m_reverbNarrowTemplate);
			}
			if (m_reverbMaximizedTemplate != null)
			{
				dialogs.Add(m_reverbMaximizedTemplate);
			}

			if (m_compressorDefaultTemplate != null)
			{
				dialogs.Add(m_compressorDefaultTemplate);
			}
			if (m_compressorNarrowTemplate != null)
			{
				dialogs.Add(m_compressorNarrowTemplate);
			}
			if (m_compressorMaximizedTemplate != null)
			{
				dialogs.Add(m_compressorMaximizedTemplate);
			}

			if (m_filterbankDefaultTemplate != null)
			{
				dialogs.Add(m_filterbankDefaultTemplate);
			}
			if (m_filterbankNarrowTemplate != null)
			{
				dialogs.Add(m_filterbankNarrowTemplate);
			}
			if (m_filterbankMaximizedTemplate != null)
			{
				dialogs.Add(m_filterbankMaximizedTemplate);
			}

			if (m_emptyEffectTemplate != null)
			{
				dialogs.Add(m_emptyEffectTemplate);
			}
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Derives a scrollbar height from the space the default distortion template's container
		/// leaves after the margins, two gaps and the border. Example: Height 120, margin 5,
		/// spacing 2, line width 1, child 80 gives 110 - 4 - 1 - 80 = 25. A negative result is
		/// stored as is.
		/// </summary>
		void CalculateScrollbarHeight()
		{
			// 1. Border height
			float borderHeight = m_backgroundStyle != null ? m_backgroundStyle.LineWidth : 1;
			// 2. CEffectModulesContainer height
			float topBound = m_margin;
			// Equals Height - m_margin, so bottomBound - topBound is Height - 2 * m_margin.
			float bottomBound = m_margin + (Height - 2 * m_margin);
			// 3. Child height
			float childHeight = m_distortionDefaultTemplate.ViewContainer.Height;
			// 4. Scrollbar height
			m_scrollbarHeight = Convert.ToInt32(bottomBound - topBound - 2 * m_itemSpacing - borderHeight - childHeight);
		}

		/// <summary>
		/// Rebuilds m_views from the template slots: it picks a parameter group if none is set,
		/// adds containers for each effect in a fixed order, then relayouts. The template setters,
		/// ViewType, ShowScrollbar and the XML constructor all call it.
		/// </summary>
		protected void CreateChildren()
		{
			// Returns while the XML constructor is loading, so setters can store slots without
			// building; m_views is left untouched.
			if (m_bLoadingXML)
			{
				return;
			}
			// Clearing first means each call replaces the whole row; no container survives a
			// rebuild.
			m_views.Clear();
			// Without an assigned group, the chunk's last group is taken and kept in
			// m_parameterGroup for later rebuilds.
			if (m_parameterGroup == null && m_chunk != null)
			{
				m_parameterGroup = m_chunk.ParameterGroups[m_chunk.ParameterGroups.Count - 1];
			}
			// With neither a group nor a chunk, m_views stays empty and no relayout runs.
			if (m_parameterGroup != null)
			{
				// GUIHelpers.GetTemplate chooses among the narrow, default and maximized slots for
				// m_viewType, and AddChildViewForTemplate ignores a null result. The order of
				// these calls sets the left-to-right order of the row.
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_distortionNarrowTemplate, m_distortionDefaultTemplate, m_distortionMaximizedTemplate));
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_chorusNarrowTemplate, m_chorusDefaultTemplate, m_chorusMaximizedTemplate));
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_loFiNarrowTemplate, m_loFiDefaultTemplate, m_loFiMaximizedTemplate));
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_eqNarrowTemplate, m_eqDefaultTemplate, m_eqMaximizedTemplate));
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_ensembleNarrowTemplate, m_ensembleDefaultTemplate, m_ensembleMaximizedTemplate));
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_phaserNarrowTemplate, m_phaserDefaultTemplate, m_phaserMaximizedTemplate));
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_compressorNarrowTemplate, m_compressorDefaultTemplate, m_compressorMaximizedTemplate));
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_delayNarrowTemplate, m_delayDefaultTemplate, m_delayMaximizedTemplate));
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_reverbNarrowTemplate, m_reverbDefaultTemplate, m_reverbMaximizedTemplate));
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_tremoloNarrowTemplate, m_tremoloDefaultTemplate, m_tremoloMaximizedTemplate));
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_vocoderNarrowTemplate, m_vocoderDefaultTemplate, m_vocoderMaximizedTemplate));
				AddChildViewForTemplate(GUIHelpers.GetTemplate(m_viewType, null, m_filterbankNarrowTemplate, m_filterbankDefaultTemplate, m_filterbankMaximizedTemplate));
				// Laid out once, after all twelve effects have been added.
				RepositionChildViews();
			}
		}

		/// <summary>
		/// Adds one CTemplateContainer for the template per parameter group in the current chunk
		/// whose Chunk equals template.DataChunk; a template matching three groups yields three
		/// containers, and one matching none yields nothing.
		/// </summary>
		protected void AddChildViewForTemplate(CTemplate template)
		{
			if (template == null)
			{
				return;
			}
			global::GUIEditor.ParameterMetadata.CParameterChunk chunk = m_parameterGroup.Chunk;
			// Prefix for each container's group id: the current group's Id plus a dot when the
			// chunk sets AppendDotToId and the Id is non-empty, otherwise empty. Example: group
			// "fx" and child "delay1" give "fx.delay1", or just "delay1" without the flag.
			string parentId = chunk.AppendDotToId && m_parameterGroup.Id.Length > 0 ? m_parameterGroup.Id + "." : "";
			for (int i = 0; i < chunk.ParameterGroups.Count; ++i)
			{
				global::GUIEditor.ParameterMetadata.CParameterGroup childGroup = chunk.ParameterGroups[i];
				if (childGroup.Chunk == template.DataChunk)
				{
					string parameterGroupId = parentId + childGroup.Id;
					// Each container shares this view's skin, layout and dialog, and AddView
					// appends it to m_views in loop order.
					CTemplateContainer templateContainer = new CTemplateContainer(m_skin, m_layout, m_dialog);
					templateContainer.Template = template;
					templateContainer.ParameterGroupId = parameterGroupId;
					AddView(templateContainer);
				}
			}
		}

		/// <summary>
		/// Places the children left to right on one line inside the border, optionally pins the
		/// last one right, sets the container's Height and records the widths Draw uses. The
		/// example below assumes line width 1, spacing 2, a scrollbar of 20 on top, Width 200, and
		/// children 100 and 120 wide and 80 high.
		/// </summary>
		protected void RepositionChildViews()
		{
			if (m_views.Count == 0)
			{
				return;
			}
			// Read before the loop because, with m_showEmptyEffect, this child is placed
			// separately at the right edge.
			CView lastView = m_views[m_views.Count - 1];
			float lineWidth = m_backgroundStyle != null ? m_backgroundStyle.LineWidth : 1;
			float borderWidth = lineWidth;
			float borderHeight = lineWidth;
			// The pinned slot and its gap come off the visible width; in the example, with no
			// pinned slot, 200 - 1 gives 199.
			float visibleContentWidth = m_showEmptyEffect ? Width - lineWidth - lastView.Width - m_itemSpacing : Width - lineWidth;
			float boundLeft = borderWidth + m_itemSpacing;
			// With the scrollbar on top, children start below the border, the scrollbar and two
			// gaps; otherwise below the border and one gap. In the example, that gives 25 on top
			// and 3 otherwise.
			float boundTop = m_scrollbarCorner == RectangleCorner.RectangleCornerTop ? borderHeight + 2 * m_itemSpacing + m_scrollbarHeight : borderHeight + m_itemSpacing;
			// Only m_views[0].Height enters the sum; in the example 80 + 20 + 6 + 2 = 108.
			float heightNeeded = m_views[0].Height + m_scrollbarHeight + 3 * m_itemSpacing + 2 * lineWidth;

			// With the pinned slot, the loop stops one child short, so the last child is placed
			// after it.
			float lastIndex = m_showEmptyEffect ? m_views.Count - 1 : m_views.Count;
			for (int i = 0; i < lastIndex; i++)
			{
				CView view = m_views[i];
				// Each child keeps its own size and moves to boundLeft, boundTop; Rectangle.Round
				// snaps the position to whole units.
				RectangleF rect = RectangleF.FromLTRB(boundLeft, boundTop, boundLeft + view.Width, boundTop + view.Height);
				view.UpdatePosition(Rectangle.Round(rect));
				// Advances past the child and one gap: starting from left 3, the children occupy
				// 3..103 and 105..225, leaving boundLeft at 227.
				boundLeft = boundLeft + view.Width + m_itemSpacing;
			}
			if (m_showEmptyEffect)
			{
				// The pinned slot's right edge sits on the inner side of the right border, on the
				// same top line as the other children.
				float emptyLeft = Width - lineWidth;
				RectangleF rect = RectangleF.FromLTRB(emptyLeft - lastView.Width, boundTop, emptyLeft, boundTop + lastView.Height);
				lastView.UpdatePosition(Rectangle.Round(rect));
			}
			// One more border width is removed and the result floored: 199 gives 198. With a total
			// of 227, 227 > 198, so Draw shows the scrollbar.
			m_visibleContentWidth = Convert.ToInt32(Math.Floor(visibleContentWidth - borderWidth));
			// The total width is where the next child would start, so it includes the left border,
			// the first gap and one trailing gap.
			m_totalContentWidth = Convert.ToInt32(boundLeft);
			// Setting Height here makes the container's height follow its first child and the
			// scrollbar on every relayout.
			Height = Convert.ToInt32(heightNeeded);
		}
		#endregion

		#region  Public overrides
        /// <summary>
        /// Paints the tabbed background, then the children clipped to the content area and shifted
        /// by the scroll offset, then the scrollbar when it is needed, and finally the border;
        /// positions are relative to the parent's left and top.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// Saved so the children can be clipped to the content area and the caller's clip
			// restored afterwards.
			Region oldRegion = g.Clip;
			float borderLeft = parentLeft + m_left;
			float borderTop = parentTop + m_top;
			float borderRight = parentLeft + m_right;
			float visibleContentRight = parentLeft + m_right;
			float visibleContentBottom = parentTop + m_bottom;
			// Scaled by scaleFactor; it sets how far the content area sits inside the border.
			float lineWidth = m_backgroundStyle != null ? m_backgroundStyle.LineWidth * scaleFactor : 1 * scaleFactor;
			RectangleF border = RectangleF.FromLTRB(borderLeft,
				borderTop,
				borderRight,
				visibleContentBottom);
			RectangleF contentRect = RectangleF.FromLTRB(borderLeft + lineWidth,
				borderTop + lineWidth,
				visibleContentRight - lineWidth,
				visibleContentBottom - lineWidth);
			// Overflow test on the last layout's widths: a scrollbar is needed only when the row
			// is wider than the visible area.
			bool showScrollbar = m_totalContentWidth > m_visibleContentWidth;
			/// Determine child views to draw
			int lastIndex = m_views.Count;
			/// Draw the background
			if (m_backgroundStyle != null)
			{
				// The outline includes a tab at the scrollbar corner and position,
				// m_scrollbarWidth wide and as tall as the scrollbar plus a gap on each side; it
				// is filled first and then stroked.
				using (GraphicsPath path = GUIHelpers.TabbedRectanglePath(border, 0, m_scrollbarCorner, m_scrollbarPosition, m_scrollbarWidth, m_scrollbarHeight + 2 * m_itemSpacing))
				{
					Pen pen = new Pen(m_backgroundStyle.FrameColor, m_backgroundStyle.LineWidth);
					SolidBrush solidBrush = new SolidBrush(m_backgroundStyle.BackColor);
					g.FillPath(solidBrush, path);
					g.DrawPath(pen, path);
				}
			}
			// Children are clipped to the area inside the border, so any part beyond the visible
			// width is cut off.
			g.SetClip(contentRect);
			for (int i = 0; i < lastIndex; ++i)
			{
				if (m_views[i] != null && m_views[i].Visible)
				{
					// Null or hidden entries are skipped; when the skin's DrawBackgroundsOnly is
					// set, only container children are drawn.
					if (!m_skin.DrawBackgroundsOnly || m_views[i].isContainer())
					{
						// Children are offset by the scroll position, so a larger m_scrollLeft
						// moves the row left.
						m_views[i].Draw(parentLeft + m_left - m_scrollLeft,
							parentTop + m_top - m_scrollTop, g, scaleFactor);
					}
				}
			}
			// Restored before the scrollbar and the border, which lie on or outside the content
			// area.
			g.SetClip(oldRegion, CombineMode.Replace);
			// Drawn only when ShowScrollbar is on, the content overflows and a scrollbar style
			// exists; with plain bools, the non-short-circuit & gives the same result as &&.
			if (m_showScrollbar & showScrollbar && m_scrollbarStyle != null)
			{
				RectangleF scrollbar = GUIHelpers.TabbedRectangleScrollbar(
					border,
					0, m_scrollbarCorner, m_scrollbarPosition, m_scrollbarWidth, m_scrollbarHeight, m_scrollbarStyle.LineWidth * 2);
				// The scrollbar helper receives the visible and total widths from the last layout
				// along with its rectangle.
				GUIHelpers.DrawScrollbar(g, scrollbar, m_scrollbarStyle, m_visibleContentWidth, m_totalContentWidth);
			}
			// The base border is drawn last, over the background and the children.
			DrawBorderAroundControl(parentLeft, parentTop, g);
		}
		#endregion
	}
}
