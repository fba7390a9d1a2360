/*
 * Defines an editor view for a spectrum analyzer that fills in its own frequency curve and builds
 * its init string for the generated UI class. It also defines template dialogs and a container
 * view that shows a template. A CTemplate is built from XML, made empty, or copied by cloning
 * another template's view container while the global paste destination points at the new skin and
 * dialog. A CTemplateContainer finds its template by name, or else by its parameter group's chunk
 * name and its own size. It draws that template into a cached bitmap and reuses the bitmap until a
 * template, name or size change drops it. The m_updateViewContainerSize flag decides whether this
 * container's size changes are written back into the template's view container.
 */
using System.Xml;
using System.Drawing;
using System;

using GUIEditor.DSP;

namespace GUIEditor.GUI
{
    #region CSMSpectrumAnalyzerView
    /// <summary>
    /// Frequency display view whose curve comes from a fixed formula rather than from filter
    /// coefficients, and whose generated class is UISMSpectrumAnalyzerView.
    /// </summary>
    class CSMSpectrumAnalyzerView : CBaseFrequencyDisplayView
    {
        public CSMSpectrumAnalyzerView()
        {
            m_nodeName = "CSMSpectrumAnalyzerView";
            m_objectiveCClassType = "UISMSpectrumAnalyzerView";
        }

        public CSMSpectrumAnalyzerView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_nodeName = "CSMSpectrumAnalyzerView";
            m_objectiveCClassType = "UISMSpectrumAnalyzerView";
            // With no group id from the XML, the view falls back to the parent container's group
            // for the empty id. The parent must be a CViewContainer; otherwise the cast yields
            // null and the call throws.
            if (m_parameterGroupId == "")
            {
                m_parameterGroup = (m_parent as CViewContainer).DataChunk.GetParameterGroup("");
            }
        }

        public CSMSpectrumAnalyzerView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CSMSpectrumAnalyzerView";
            m_objectiveCClassType = "UISMSpectrumAnalyzerView";
        }

        protected override CView CreateClone()
        {
            return base.CreateClone() as CSMSpectrumAnalyzerView;
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            return base.Save(parentElement);
        }

        /// <summary>
        /// Loops over as many points as m_frequencyResponse holds, so m_frequencyTable must have at
        /// least that many entries, each read as a radian frequency. Every point stores the log
        /// magnitude of 1 + e^(jw).
        /// </summary>
        protected override void CalculateFrequencyResponse()
        {
            int numberOfFrequencyResponsePoints = m_frequencyResponse.Length;

            Complex numerator = new Complex(1.0, 0.0);

            // We don't have cutoffs at this point (yet)
            m_cutoffFrequencies = null;

            // for the length of the sine tables
            for (int iFrequencyCounter = 0; iFrequencyCounter < numberOfFrequencyResponsePoints; iFrequencyCounter++)
            {
                // Get the Frequency
                double radianFrequency = m_frequencyTable[iFrequencyCounter];


                // The denominator for the current frequency
                Complex denominator = new Complex(Math.Cos(radianFrequency), Math.Sin(radianFrequency));

                // Worked values: at w = 0 the sum is 1 + (1 + 0j) = 2 + 0j, and at w = pi it is 1
                // + (-1 + ~0j), about 0. So the curve falls from its peak at w = 0 toward zero at
                // w = pi.
                Complex total = numerator + denominator;

                // The view's own min/max dB settings are passed as the bounds for the log
                // conversion.
                double magnitude = total.GetLogMagnitude(m_minResponseDb, m_maxResponseDb);

                m_frequencyResponse[iFrequencyCounter] = magnitude;
            }
        }

        public override string[] GetObjectiveCTagsArray()
        {
            return new string[] { ".pk" };
        }

        /// <summary>
        /// Appends key:value pairs after the base parameters in a fixed order, so the consuming
        /// init method must expect the same sequence. ShowAxis is lowercased because bool.ToString
        /// gives "True"/"False".
        /// </summary>
        protected override string GetObjectiveCInitParameters()
        {
            return
                base.GetObjectiveCInitParameters() +
                " LineColor:" + CView.GetObjectiveCColorCode(m_lineColor) +
                " LineColor2:" + CView.GetObjectiveCColorCode(m_lineColor2) +
                " BackColor:" + CView.GetObjectiveCColorCode(m_backColor) +
                " FrameColor:" + CView.GetObjectiveCColorCode(m_frameColor) +
                " GridColor:" + CView.GetObjectiveCColorCode(m_gridColor) +
                " AxisColor:" + CView.GetObjectiveCColorCode(m_axisColor) +
                " PointBackColor:" + CView.GetObjectiveCColorCode(m_pointBackColor) +
                " PointFrameColor:" + CView.GetObjectiveCColorCode(m_pointFrameColor) +
                " MaxResponseDb:" + m_maxResponseDb +
                " MinResponseDb:" + m_minResponseDb +
                " YAxisSpacingDb:" + m_yAxisSpacingDb +
                " AxisTextStyle:" + CView.GetObjectiveCStyleCode(m_axisTextStyle) +
                " XAxisSpacingSemitones:" + m_xAxisSpacingSemitones +
                " YAxisWidth:" + m_yAxisWidth +
                " PointRectSize:" + m_pointRectangeSize +
                " ShowAxis:" + m_showAxis.ToString().ToLower();
        }
    }
    #endregion

    #region CTemplate
    /// <summary>
    /// Dialog flagged with m_isTemplate, which container views embed. Each constructor sets that
    /// flag and the node name.
    /// </summary>
    public class CTemplate : CDialog
    {
        /// <summary>
        /// Filled in by CTemplateContainer.Draw only while it renders the template, then reset to
        /// null.
        /// </summary>
        private GUIEditor.ParameterMetadata.CParameterGroup m_renderParameterGroup = null;
        private string m_renderParameterGroupName = null;

        /// <summary>
        /// Copies name and data chunk from otherDialog and deep-clones its view container. The two
        /// objects share the chunk but not the views.
        /// </summary>
        public CTemplate(CSkin skin, CLayout layout, CTemplate otherDialog)
            : base(skin, layout)
        {
            this.m_name = otherDialog.Name;
            this.m_dataChunk = otherDialog.DataChunk;
            this.m_nodeName = "CTemplate";
            m_isTemplate = true;

            // Save skin + dialog
            CSkin oldDestSkin = CSkin.PasteProperties.DestinationSkin;
            CDialog oldDestDialog = CSkin.PasteProperties.DestinationDialog;

            CSkin.PasteProperties.DestinationSkin = skin;
            CSkin.PasteProperties.DestinationDialog = this;

            // Do the replacement
            this.m_viewContainer = otherDialog.ViewContainer.Clone() as CViewContainer;

            // Restore
            CSkin.PasteProperties.DestinationSkin = oldDestSkin;
            CSkin.PasteProperties.DestinationDialog = oldDestDialog;

        }

        /// <summary>
        /// Empty template bound to the "Master" chunk. No view container is created here.
        /// </summary>
        public CTemplate(CSkin skin, CLayout layout)
            : base(skin, layout)
        {
            this.m_nodeName = "CTemplate";
            this.m_name = "New Template";
            this.m_dataChunk = CParameterMetadata.Instance.GetChunk("Master");
            m_isTemplate = true;
        }

        /// <summary>
        /// Requires "name" and "dataChunk" attributes. The first child node is taken as the root
        /// view container.
        /// </summary>
        public CTemplate(CSkin skin, CLayout layout, XmlNode node)
            : base(skin, layout, node)
        {
            this.m_nodeName = "CTemplate";
            this.m_name = node.Attributes["name"].Value;
            this.m_dataChunk = CParameterMetadata.Instance.GetChunk(node.Attributes["dataChunk"].Value);
            this.m_viewContainer = CreateView(node.ChildNodes[0], null) as CViewContainer;
            m_isTemplate = true;
        }

        /// <summary>
        /// Here the node itself is the root container, the name comes from the argument, and
        /// "dataChunk" is optional, leaving the base's chunk when it is absent.
        /// </summary>
        public CTemplate(CSkin skin, CLayout layout, XmlNode node, string name)
            : base(skin, layout, name)
        {
            this.m_nodeName = "CTemplate";
            if(node.Attributes["dataChunk"] != null)
            {
                this.m_dataChunk = CParameterMetadata.Instance.GetChunk(node.Attributes["dataChunk"].Value);
            }
            this.m_viewContainer = CreateView(node, null) as CViewContainer;
            m_isTemplate = true;
        }

        /// <summary>
        /// Name and chunk are given directly, and the first child of node is the root container.
        /// </summary>
        public CTemplate(CSkin skin, CLayout layout, string name, GUIEditor.ParameterMetadata.CParameterChunk dataChunk, XmlNode node)
            : base(skin, layout)
        {
            this.m_nodeName = "CTemplate";
            this.m_name = name;
            this.m_dataChunk = dataChunk;
            this.m_viewContainer = CreateView(node.ChildNodes[0], null) as CViewContainer;
            m_isTemplate = true;
        }

        public GUIEditor.ParameterMetadata.CParameterGroup RenderParameterGroup
        {
            get { return m_renderParameterGroup; }
            set { m_renderParameterGroup = value; }
        }

        public string RenderParameterGroupName
        {
            get { return m_renderParameterGroupName; }
            set { m_renderParameterGroupName = value; }
        }
    }

    public class CTemplateContainer : CViewContainer
    {
        /// <summary>
        /// Shared template that this container displays. Other containers may point at the same
        /// instance.
        /// </summary>
        protected CTemplate m_template = null;
        /// <summary>
        /// Cached rendering of the template at the template container's size. Null means the next
        /// Draw renders it again.
        /// </summary>
        protected Bitmap m_bitmap = null;
        protected string m_templateName = null;
        protected string m_name = null;
        /// <summary>
        /// When false, changes to this container's Width/Height are not copied into the template's
        /// view container.
        /// </summary>
        protected bool m_updateViewContainerSize = true;

        /// <summary>
        /// Starts as a 100x100 box at the parent's origin.
        /// </summary>
        public CTemplateContainer(CSkin skin, CLayout layout, CDialog dialog)
            : base(skin, layout, dialog, "CTemplateContainer", null)
        {
            m_left = 0;
            m_top = 0;
            m_right = 100;
            m_bottom = 100;
            m_objectiveCClassType = "UITemplateContainer";
        }

        public CTemplateContainer(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CTemplateContainer", parent)
        {
            m_left = 0;
            m_top = 0;
            m_right = 100;
            m_bottom = 100;
            m_objectiveCClassType = "UITemplateContainer";
        }

        public CTemplateContainer(CSkin skin, CLayout layout, CDialog dialog, string className, CView parent)
            : base(skin, layout, dialog, className, parent)
        {
            m_objectiveCClassType = "UITemplateContainer";
        }

        /// <summary>
        /// Reads "template" and "name" if present. It resolves the template by name first; without
        /// a name it resolves by the parameter group's chunk name and this view's size.
        /// </summary>
        public CTemplateContainer(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UITemplateContainer";

            if (node.Attributes["template"] != null)
            {
                m_templateName = node.Attributes["template"].Value;
            }

            if (node.Attributes["name"] != null)
            {
                m_name = node.Attributes["name"].Value;
            }

            if (m_templateName != null)
            {
                Template = m_layout.GetTemplate(m_templateName);
            }
            else if (m_parameterGroup != null)
            {
                Template = m_layout.GetTemplate(this.m_parameterGroup.Chunk.Name, this.Width, this.Height);
            }
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CTemplateEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CTemplate Template
        {
            get { return m_template; }
            // A null value clears the template but keeps the name and bitmap. For a non-null
            // value, this container takes the template's size with write-back off, so resizing
            // does not alter the template. For example, a 200x50 template turns a 100x100
            // container into 200x50 and leaves the template unchanged.
            set
            {
                m_template = value;

                if (m_template != null)
                {
                    bool oldUpdate = m_updateViewContainerSize;

                    m_templateName = m_template.Name;

                    m_updateViewContainerSize = false;

                    this.Width = m_template.ViewContainer.Width;
                    this.Height = m_template.ViewContainer.Height;

                    m_updateViewContainerSize = oldUpdate;

                    if (m_bitmap != null)
                    {
                        m_bitmap.Dispose();
                        m_bitmap = null;
                    }
                }
            }
        }

        [System.ComponentModel.Category("Data")]
        public string Name
        {
            get { return m_name; }
            set
            {
                // The name is handed to the template during rendering, so the cached bitmap no
                // longer matches and is disposed.
                m_name = value;

                if (m_bitmap != null)
                {
                    m_bitmap.Dispose();
                    m_bitmap = null;
                }
            }
        }


        /// <summary>
        /// Resolves the template lazily in the same order as the XML constructor, renders it once
        /// into m_bitmap, then blits the cache.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            if (m_template == null)
            {
                if (m_templateName != null)
                {
                    Template = m_layout.GetTemplate(m_templateName);
                }
                else if (m_parameterGroup != null)
                {
                    Template = m_layout.GetTemplate(this.m_parameterGroup.Chunk.Name, this.Width, this.Height);
                }
            }

            if (m_template != null && m_bitmap == null)
            {
                int iWidth = m_template.ViewContainer.Width;
                int iHeight = m_template.ViewContainer.Height;

                // Premultiplied ARGB. The clear runs with SourceCopy so transparent pixels are
                // written as they are, then SourceOver is restored for normal blending.
                Bitmap bmp = new Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                Graphics gbmp = Graphics.FromImage(bmp);

                gbmp.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                gbmp.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                gbmp.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                gbmp.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.Default;
                gbmp.Clear(Color.Transparent);
                gbmp.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                gbmp.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

                // Because the template is shared, this container's parameter group and name are
                // set just before drawing. The group is cleared afterwards, but the name is left
                // set.
                m_template.RenderParameterGroup = m_parameterGroup;
                m_template.RenderParameterGroupName = m_name;

                m_template.ViewContainer.Draw(0, 0, gbmp, 1);

                m_template.RenderParameterGroup = null;

                m_bitmap = bmp;
            }

            if (m_bitmap != null)
            {
                // Drawn at the bitmap's own size, clipped to this view's rectangle; scaleFactor is
                // not applied to the cached image.
                g.DrawImageUnscaledAndClipped(m_bitmap, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom));
            }

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        /// <summary>
        /// Only drops the cached bitmap; base Invalidate is not called.
        /// </summary>
        public override void Invalidate()
        {
            if (m_bitmap != null)
            {
                m_bitmap.Dispose();
                m_bitmap = null;
            }
        }

        /// <summary>
        /// Saves the template by name, so loading needs the same template in the layout.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);

            element.SetAttribute("template", m_templateName);

            element.SetAttribute("name", m_name);

            return element;
        }

        /// <summary>
        /// Sets the bounds fields directly, bypassing the Width/Height setters. The bitmap
        /// reference is cleared so the next Draw renders again. A changed dimension is then copied
        /// into the template when write-back is on.
        /// </summary>
        public override void UpdatePosition(Rectangle viewRect, int margin)
        {
            int oldWidth = this.Width;
            int oldHeight = this.Height;

            m_left = viewRect.Left;
            m_top = viewRect.Top;
            m_right = viewRect.Right;
            m_bottom = viewRect.Bottom;

            m_margin = margin;

            m_totalWidth = m_right - m_left;
            m_totalHeight = m_bottom - m_top;

            m_bitmap = null;

            if (oldHeight != viewRect.Height && m_updateViewContainerSize && m_template != null)
            {
                m_template.ViewContainer.Height = viewRect.Height;
            }

            if (oldWidth != viewRect.Width && m_updateViewContainerSize && m_template != null)
            {
                m_template.ViewContainer.Width = viewRect.Width;
            }
        }

        /// <summary>
        /// Only an actual change counts: it resizes the base, optionally resizes the template's
        /// container, and drops the cache.
        /// </summary>
        public override int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                if (this.Width != value)
                {
                    base.Width = value;

                    if (m_template != null && m_updateViewContainerSize)
                    {
                        m_template.ViewContainer.Width = value;
                    }

                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Same rules as Width, applied to height.
        /// </summary>
        public override int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                if (this.Height != value)
                {
                    base.Height = value;

                    if (m_template != null && m_updateViewContainerSize)
                    {
                        m_template.ViewContainer.Height = value;
                    }

                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Adds nested templates and dialogs first, then this template, so dependencies come before
        /// the template that uses them. Duplicates are not filtered here.
        /// </summary>
        public override void GetDependentTemplatesAndDialogs(System.Collections.Generic.List<CDialog> dialogs)
        {
            if (m_template != null)
            {
                m_template.ViewContainer.GetDependentTemplatesAndDialogs(dialogs);

                // add self
                dialogs.Add(m_template);
            }
        }

        /// <summary>
        /// The clone's template is looked up through the clone's own layout from the current
        /// template, rather than sharing the reference directly.
        /// </summary>
        protected override CView CreateClone()
        {
            CTemplateContainer clone = base.CreateClone() as CTemplateContainer;

            if (m_template != null)
            {
                clone.Template = clone.Layout.GetTemplate(m_template);
            }

            return clone;
        }
    }
    #endregion
}
