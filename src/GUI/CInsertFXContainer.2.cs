/*
 * Skin-editor view for a list of insert-effect slots: it holds sixteen effect templates plus slot
 * layout and scrollbar settings, reads them from skin XML, writes them back, and draws outline
 * rectangles for the visible slots. Templates arrive in one of two forms: attributes naming
 * existing layout templates when the node has no children, or one nested EffectTemplates child
 * whose children become new layout templates in a fixed order. Save writes only the attribute
 * form. Draw recomputes slot width and height on every call, so ViewWidth and ViewHeight report
 * the last drawn size. GetDependentTemplatesAndDialogs and CreateClone walk the same template
 * fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using GUIEditor.PropertyEditors;
using System.Collections.Generic;

namespace GUIEditor.GUI
{
	public class CInsertFXContainer : CViewContainer
	{
		/// <summary>
		/// One template per effect kind; any of them may stay null, and every use below checks for
		/// null before touching it.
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
		/// Gap in pixels between stacked slots; Draw also uses it as the inset on the left and
		/// right, so slot width is Width minus twice this value.
		/// </summary>
		private int m_viewSpacing = 1;
		/// <summary>
		/// Set from effectHeight when loading, but overwritten by the next Draw, which derives it
		/// from Height, the slot count and the spacing.
		/// </summary>
		private int m_viewHeight = 0;
		private int m_viewWidth = 0;
		/// <summary>
		/// Number of slots drawn; Draw divides by it with integer division, so it must be at least
		/// 1 or Draw throws DivideByZeroException.
		/// </summary>
		private int m_numberOfVisibleViews = 5;

		private CStyle m_scrollbarStyle;
		private int m_scrollbarSize = 20;
		private int m_scrollbarPadding = 2;
		private bool m_showScrollbar = false;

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
		/// Read-only because the value is computed in Draw rather than chosen in the editor.
		/// </summary>
		[Category("Control")]
		public int ViewHeight
		{
			get { return m_viewHeight; }
		}

		[Category("Control")]
		public int ViewWidth
		{
			get { return m_viewWidth; }
		}

		[Category("Scrollbar"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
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

		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate DistortionFXTemplate
		{
			get { return m_DistortionFXTemplate; }
			set { m_DistortionFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate LoFiFXTemplate
		{
			get { return m_LoFiFXTemplate; }
			set { m_LoFiFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate CompressorFXTemplate
		{
			get { return m_CompressorFXTemplate; }
			set { m_CompressorFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate EnsembleFXTemplate
		{
			get { return m_EnsembleFXTemplate; }
			set { m_EnsembleFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate PhaserFXTemplate
		{
			get { return m_PhaserFXTemplate; }
			set { m_PhaserFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate EQFXTemplate
		{
			get { return m_EQFXTemplate; }
			set { m_EQFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate VocoderFXTemplate
		{
			get { return m_VocoderFXTemplate; }
			set { m_VocoderFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate DelayFXTemplate
		{
			get { return m_DelayFXTemplate; }
			set { m_DelayFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate ChorusFXTemplate
		{
			get { return m_ChorusFXTemplate; }
			set { m_ChorusFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate TremoloFXTemplate
		{
			get { return m_TremoloFXTemplate; }
			set { m_TremoloFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate ReverbFXTemplate
		{
			get { return m_ReverbFXTemplate; }
			set { m_ReverbFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate FilterbankFXTemplate
		{
			get { return m_FilterbankFXTemplate; }
			set { m_FilterbankFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate EmptyFXTemplate
		{
			get { return m_EmptyTemplate; }
			set { m_EmptyTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate HarmonicExciterFXTemplate
		{
			get { return m_HarmonicExciterFXTemplate; }
			set { m_HarmonicExciterFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate OverdriveFXTemplate
		{
			get { return m_OverdriveFXTemplate; }
			set { m_OverdriveFXTemplate = value; }
		}
		[Category("Effect Templates"), Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
		public CTemplate GuitarCabinFXTemplate
		{
			get { return m_GuitarCabinFXTemplate; }
			set { m_GuitarCabinFXTemplate = value; }
		}

		public CInsertFXContainer()
		{
			m_nodeName = "CInsertFXContainer";
		}

		public CInsertFXContainer(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CInsertFXContainer", parent)
		{
		}

        //constructor used when loading a skin
		public CInsertFXContainer(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			// int.Parse throws FormatException on a non-numeric value; no other check is made, and
			// the slot count is not scaled.
			if(node.Attributes["effectsPerPage"] != null)
				m_numberOfVisibleViews = int.Parse(node.Attributes["effectsPerPage"].Value);
			
            // The height passes false to Scale, while spacing and the scrollbar values pass true.
            if (node.Attributes["effectHeight"] != null)
                m_viewHeight = skin.Scale(int.Parse(node.Attributes["effectHeight"].Value), false);

			if (node.Attributes["effectSpacing"] != null)
				m_viewSpacing = skin.Scale(int.Parse(node.Attributes["effectSpacing"].Value), true);

			// The style is looked up by name in the skin; the result is stored as returned.
			if (node.Attributes["scrollbarStyle"] != null)
			{
				string styleName = node.Attributes["scrollbarStyle"].Value;
				m_scrollbarStyle = skin.GetStyle(styleName);
			}
			if(node.Attributes["scrollbarSize"] != null)
				m_scrollbarSize = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarSize"].Value), true);
			if(node.Attributes["scrollbarPadding"] != null)
				m_scrollbarPadding = skin.Scale(Convert.ToInt32(node.Attributes["scrollbarPadding"].Value), true);

			// Template attributes are read only when the node has no children; a node that holds
			// children takes its templates from the nested EffectTemplates form in LoadChildren
			// instead.
			if (node.ChildNodes.Count == 0)
			{
				m_DistortionFXTemplate = LoadTemplate(node, "distortionFXTemplate");
				m_LoFiFXTemplate = LoadTemplate(node, "loFiFXTemplate");
				m_CompressorFXTemplate = LoadTemplate(node, "compressorFXTemplate");
				m_EnsembleFXTemplate = LoadTemplate(node, "ensembleFXTemplate");
				m_PhaserFXTemplate = LoadTemplate(node, "phaserFXTemplate");
				m_EQFXTemplate = LoadTemplate(node, "eqFXTemplate");
				m_VocoderFXTemplate = LoadTemplate(node, "vocoderFXTemplate");
				m_DelayFXTemplate = LoadTemplate(node, "delayFXTemplate");
				m_ChorusFXTemplate = LoadTemplate(node, "chorusFXTemplate");
				// The key here is tremoloTemplate, without FX; Save uses the same key, and the two
				// must stay matched or the tremolo template is lost on reload.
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
		/// Empty override: no child elements are written, so templates survive a save only as the
		/// attribute references that Save adds.
		/// </summary>
		public override void SaveChildren(XmlElement newElement)
		{
		}

        //saves this to the skin xml
		public override XmlElement Save(XmlElement parentElement)
		{

			 // The base element is created first so these attributes land on the element that
			 // represents this view.
			 XmlElement newElement = base.Save(parentElement);

            newElement.SetAttribute("effectsPerPage", m_numberOfVisibleViews.ToString());
            // Writes whatever height is held now, which after any Draw is the computed slot height
            // rather than the loaded value.
            newElement.SetAttribute("effectHeight", m_viewHeight.ToString());
            newElement.SetAttribute("effectSpacing", m_viewSpacing.ToString());
            newElement.SetAttribute("scrollbarSize", m_scrollbarSize.ToString());
            newElement.SetAttribute("scrollbarPadding", m_scrollbarPadding.ToString());

			// Style and templates are written through helpers; each attribute name matches the key
			// the loading constructor reads.
			SaveStyle(newElement, "scrollbarStyle", m_scrollbarStyle);
			SaveTemplate(newElement, "distortionFXTemplate", m_DistortionFXTemplate);
			SaveTemplate(newElement, "loFiFXTemplate", m_LoFiFXTemplate);
			SaveTemplate(newElement, "compressorFXTemplate", m_CompressorFXTemplate);
			SaveTemplate(newElement, "ensembleFXTemplate", m_EnsembleFXTemplate);
			SaveTemplate(newElement, "phaserFXTemplate", m_PhaserFXTemplate);
			SaveTemplate(newElement, "eqFXTemplate", m_EQFXTemplate);
			SaveTemplate(newElement, "vocoderFXTemplate", m_VocoderFXTemplate);
			SaveTemplate(newElement, "delayFXTemplate", m_DelayFXTemplate);
			SaveTemplate(newElement, "chorusFXTemplate", m_ChorusFXTemplate);
			SaveTemplate(newElement, "tremoloTemplate", m_TremoloFXTemplate);
			SaveTemplate(newElement, "reverbFXTemplate", m_ReverbFXTemplate);
			SaveTemplate(newElement, "filterbankFXTemplate", m_FilterbankFXTemplate);
			SaveTemplate(newElement, "emptyFXTemplate", m_EmptyTemplate);
			SaveTemplate(newElement, "harmonicExciterFXTemplate", m_HarmonicExciterFXTemplate);
			SaveTemplate(newElement, "overdriveFXTemplate", m_OverdriveFXTemplate);
			SaveTemplate(newElement, "guitarcabinFXTemplate", m_GuitarCabinFXTemplate);

			return newElement;
		}
		
		/// <summary>
		/// Builds a new layout template from an XML node and registers it in the layout. When the
		/// name is taken, "2" is appended once: "Delay Template" becomes "Delay Template2". The new
		/// name is not checked again, so a second clash keeps that name.
		/// </summary>
		protected CTemplate CreateTemplate(XmlNode node, string templateName)
		{
			bool sameName = (m_layout.GetTemplate(templateName) != null);
			if (sameName)
				templateName += "2";

			CTemplate copy = new CTemplate(m_skin, m_layout, node, templateName);
			m_layout.AddTemplate(copy);
			return copy;
		}

        /// <summary>
        /// Reads only when there is exactly one child, and only if it is named EffectTemplates; any
        /// other shape leaves the template fields as they were.
        /// </summary>
        protected override void LoadChildren(XmlNode node)
        {
			//note that only one set of templates will be saved
            if (node.ChildNodes.Count == 1)
            {
				XmlNode effectTemplateNode = node.ChildNodes[0];
				if (effectTemplateNode.Name == "EffectTemplates")
				{
					// Children are matched by position, not by name, so the XML must list exactly
					// this order: Empty first, Compressor at index 11, GuitarCabin before
					// Overdrive. That order differs from the attribute order used by Save.
					m_EmptyTemplate = CreateTemplate(effectTemplateNode.ChildNodes[0], "Empty FX");
					m_DistortionFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[1], "Distortion Template");
					m_LoFiFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[2], "LoFi Template");
					m_EnsembleFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[3], "Ensemble Template");
					m_PhaserFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[4], "Phaser Template");
					m_EQFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[5], "EQ Template");
					m_VocoderFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[6], "Vocoder Template");
					m_DelayFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[7], "Delay Template");
					m_ChorusFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[8], "Chorus Template");
					m_TremoloFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[9], "Tremolo Template");
					m_ReverbFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[10], "Reverb Template");
					m_CompressorFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[11], "Compressor Template");
					m_FilterbankFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[12], "Filterbank Template");
					m_HarmonicExciterFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[13], "HarmonicExciter Template");
					m_GuitarCabinFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[14], "GuitarCabin Template");
					m_OverdriveFXTemplate = CreateTemplate(effectTemplateNode.ChildNodes[15], "Overdrive Template");
				}
            }
        }

		/// <summary>
		/// Draws the base view and then one outline per visible slot, stacked from the top. For
		/// example, Height 500, five slots and spacing 1 give (500 - 4) / 5 = 99 as slot height.
		/// Slots start at offsets 0, 100, 200, 300 and 400 and fill 499 pixels, so the one pixel
		/// left over by integer division stays blank at the bottom. Width 200 gives a slot width of
		/// 198.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			base.Draw(parentLeft, parentTop, g, scaleFactor);

			m_viewWidth = Width - 2*m_viewSpacing;
            m_viewHeight = (Height - (m_numberOfVisibleViews - 1) * m_viewSpacing) / m_numberOfVisibleViews;
			// Half-transparent gray, one pixel wide, used for every slot outline.
			Pen pen = new Pen(new SolidBrush(Color.FromArgb(128, 128, 128, 128)), 1);
			
            // Slots are inset horizontally by the spacing but start flush with the top edge, with
            // no gap above the first slot.
            int x1 = parentLeft + m_left + m_viewSpacing;
            int y1 = parentTop + m_top;
            int x2 = x1 + m_viewWidth;
            int y2 = y1 + m_viewHeight;
            for (int i = 0; i < m_numberOfVisibleViews; ++i)
            {
                Rectangle rect = Rectangle.FromLTRB(x1, y1, x2, y2);
                g.DrawRectangle(pen, rect);

				// Both edges step by one slot height plus one gap, so each rectangle keeps the
				// same height.
				y1 += m_viewHeight + m_viewSpacing;
				y2 += m_viewHeight + m_viewSpacing;
            }
		}

        /// <summary>
        /// Adds each non-null template to the caller's list; a CTemplate is accepted as a CDialog
        /// here. Nothing checks for entries already in the list, so a template assigned to two
        /// slots is added twice.
        /// </summary>
        public override void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
        {
			if(m_DistortionFXTemplate != null)
				dialogs.Add(m_DistortionFXTemplate);
			if(m_LoFiFXTemplate != null)
				dialogs.Add(m_LoFiFXTemplate);
			if(m_CompressorFXTemplate != null)
				dialogs.Add(m_CompressorFXTemplate);
			if(m_EnsembleFXTemplate != null)
				dialogs.Add(m_EnsembleFXTemplate);
			if(m_PhaserFXTemplate != null)
				dialogs.Add(m_PhaserFXTemplate);
			if(m_EQFXTemplate != null)
				dialogs.Add(m_EQFXTemplate);
			if(m_VocoderFXTemplate != null)
				dialogs.Add(m_VocoderFXTemplate);
			if(m_DelayFXTemplate != null)
				dialogs.Add(m_DelayFXTemplate);
			if(m_ChorusFXTemplate != null)
				dialogs.Add(m_ChorusFXTemplate);
			if(m_TremoloFXTemplate != null)
				dialogs.Add(m_TremoloFXTemplate);
			if(m_ReverbFXTemplate != null)
				dialogs.Add(m_ReverbFXTemplate);
			if(m_FilterbankFXTemplate != null)
				dialogs.Add(m_FilterbankFXTemplate);
			if(m_EmptyTemplate != null)
				dialogs.Add(m_EmptyTemplate);
			if(m_HarmonicExciterFXTemplate != null)
				dialogs.Add(m_HarmonicExciterFXTemplate);
			if(m_OverdriveFXTemplate != null)
				dialogs.Add(m_OverdriveFXTemplate);
			if(m_GuitarCabinFXTemplate != null)
				dialogs.Add(m_GuitarCabinFXTemplate);
        }

		/// <summary>
		/// The base clone is cast to this type, and only the slot count, spacing and templates are
		/// set here. Each template is resolved through the clone's own layout from the source
		/// template, rather than having the reference assigned directly, and null templates are
		/// skipped.
		/// </summary>
		protected override CView CreateClone()
		{
			CInsertFXContainer clone = base.CreateClone() as CInsertFXContainer;
			clone.NumberOfVisibleViews = m_numberOfVisibleViews;
			clone.ViewSpacing = m_viewSpacing;

			if (m_EmptyTemplate != null)
				clone.EmptyFXTemplate = clone.Layout.GetTemplate(m_EmptyTemplate);
			if (m_ChorusFXTemplate != null)
				clone.ChorusFXTemplate = clone.Layout.GetTemplate(m_ChorusFXTemplate);
			if (m_CompressorFXTemplate != null)
				clone.CompressorFXTemplate = clone.Layout.GetTemplate(m_CompressorFXTemplate);
			if (m_DelayFXTemplate != null)
				clone.DelayFXTemplate = clone.Layout.GetTemplate(m_DelayFXTemplate);
			if (m_DistortionFXTemplate != null)
				clone.DistortionFXTemplate = clone.Layout.GetTemplate(m_DistortionFXTemplate);
			if (m_EnsembleFXTemplate != null)
				clone.EnsembleFXTemplate = clone.Layout.GetTemplate(m_EnsembleFXTemplate);
			if (m_EQFXTemplate != null)
				clone.EQFXTemplate = clone.Layout.GetTemplate(m_EQFXTemplate);
			if (m_FilterbankFXTemplate != null)
				clone.FilterbankFXTemplate = clone.Layout.GetTemplate(m_FilterbankFXTemplate);
			if (m_LoFiFXTemplate != null)
				clone.LoFiFXTemplate = clone.Layout.GetTemplate(m_LoFiFXTemplate);
			if (m_PhaserFXTemplate != null)
				clone.PhaserFXTemplate = clone.Layout.GetTemplate(m_PhaserFXTemplate);
			if (m_ReverbFXTemplate != null)
				clone.ReverbFXTemplate = clone.Layout.GetTemplate(m_ReverbFXTemplate);
			if (m_TremoloFXTemplate != null)
				clone.TremoloFXTemplate = clone.Layout.GetTemplate(m_TremoloFXTemplate);
			if (m_VocoderFXTemplate != null)
				clone.VocoderFXTemplate = clone.Layout.GetTemplate(m_VocoderFXTemplate);
			if (m_HarmonicExciterFXTemplate != null)
				clone.HarmonicExciterFXTemplate = clone.Layout.GetTemplate(m_HarmonicExciterFXTemplate);
			if (m_OverdriveFXTemplate != null)
				clone.OverdriveFXTemplate = clone.Layout.GetTemplate(m_OverdriveFXTemplate);
			if (m_GuitarCabinFXTemplate != null)
				clone.GuitarCabinFXTemplate = clone.Layout.GetTemplate(m_GuitarCabinFXTemplate);

			return clone;
		}
	}
}
