/*
 * Embeds a rendered copy of a template from the layout and keeps its size in step with the
 * template. The template is looked up either by its saved name or, when there is no name, by the
 * parameter group's chunk name and the container's current size. That lookup runs in the XML
 * constructor and again in Draw for as long as no template is set. Draw renders the template's
 * view container once into a cached bitmap and reuses it until Template, Name, Width, Height,
 * Invalidate or UpdatePosition clears the cache. Resizing the container writes the new size into
 * the template's view container while m_updateViewContainerSize is true.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;

using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    public class CTemplateContainer : CViewContainer
    {
        /// <summary>
        /// The resolved template. It can remain null after a failed lookup, in which case each Draw
        /// tries the lookup again.
        /// </summary>
        protected CTemplate m_template = null;
        /// <summary>
        /// Cached rendering of the template at its own size. Null means the next Draw must render
        /// it again.
        /// </summary>
        protected Bitmap m_bitmap = null;
        /// <summary>
        /// Lookup key, saved as the "template" attribute. It is kept even while m_template is null,
        /// so Save still writes the reference.
        /// </summary>
        protected string m_templateName = null;
        /// <summary>
        /// Passed to the template as RenderParameterGroupName while rendering and saved as the
        /// "name" attribute.
        /// </summary>
        protected string m_name = null;
        /// <summary>
        /// Controls whether the Width and Height setters and UpdatePosition write sizes into the
        /// template's view container. The Template setter clears it while it copies the template's
        /// own size into this container.
        /// </summary>
        protected bool m_updateViewContainerSize = true;

        /// <summary>
        /// Starts at (0,0) with 100x100 bounds and no template. The template is resolved later
        /// through Template or lazily in Draw.
        /// </summary>
        public CTemplateContainer( CSkin skin, CLayout layout, CDialog dialog ) : 
            base( skin, layout, dialog, "CTemplateContainer", null )
        {
            this.m_left = 0;
            this.m_top = 0;
            this.m_right = 100;
            this.m_bottom = 100;

            this.m_objectiveCClassType = "UITemplateContainer";
        }

        public CTemplateContainer( CSkin skin, CLayout layout, CDialog dialog, CView parent ) : 
            base( skin, layout, dialog, "CTemplateContainer", parent )
        {
            this.m_left = 0;
            this.m_top = 0;
            this.m_right = 100;
            this.m_bottom = 100;

            this.m_objectiveCClassType = "UITemplateContainer";
        }

        /// <summary>
        /// Leaves the bounds to the base constructor, unlike the two constructors above.
        /// </summary>
        public CTemplateContainer( CSkin skin, CLayout layout, CDialog dialog, string className, CView parent ) :
            base( skin, layout, dialog, className, parent )
        {
            this.m_objectiveCClassType = "UITemplateContainer";
        }

        public CTemplateContainer( CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent ) :
            base( skin, layout, dialog, node, parent )
        {
            this.m_objectiveCClassType = "UITemplateContainer";

            // Attributes are read before the lookup below, because the lookup depends on them.
            if ( node.Attributes["template"] != null )
                this.m_templateName = node.Attributes["template"].Value;

            if ( node.Attributes["name"] != null )
                this.m_name = node.Attributes["name"].Value;

            // An explicit template name takes priority. Otherwise the lookup uses the chunk name
            // together with the width and height the base constructor read from the node. With
            // neither, the template stays null.
            if( this.m_templateName != null )
                this.Template = this.m_layout.GetTemplate(this.m_templateName);
            else
            {
                if( this.m_parameterGroup != null )
                    this.Template = this.m_layout.GetTemplate(this.m_parameterGroup.Chunk.Name, this.Width, this.Height);
            }
        }

        [Category("Data")]
        [Editor(typeof(CTemplateEditor), typeof(UITypeEditor))]
        public CTemplate Template
        {
            get { return this.m_template; }
            set
            {
                // Assigning null only clears the reference. m_templateName and any cached bitmap
                // are left as they were.
                this.m_template = value;

                if( this.m_template != null )
                {
                    // The flag is saved and restored around the size copy, so the Width and Height
                    // setters do not write the template's own size back into its view container.
                    bool updateSize = this.m_updateViewContainerSize;
                    this.m_templateName = this.m_template.Name;

                    this.m_updateViewContainerSize = false;
                    // The container takes the template's size, and each setter whose value changes
                    // also calls Invalidate.
                    this.Width = this.m_template.ViewContainer.Width;
                    this.Height = this.m_template.ViewContainer.Height;
                    this.m_updateViewContainerSize = updateSize;

                    // Clears the cache even when the size did not change, so a template of the
                    // same size is still redrawn.
                    if( this.m_bitmap != null )
                    {
                        this.m_bitmap.Dispose();
                        this.m_bitmap = null;
                    }
                }
            }
        }

        [Category("Data")]
        public string Name
        {
            get { return this.m_name; }
            // The name feeds the rendering through RenderParameterGroupName, so changing it clears
            // the cached bitmap.
            set
            {
                this.m_name = value;
                if( this.m_bitmap != null )
                {
                    this.m_bitmap.Dispose();
                    this.m_bitmap = null;
                }
            }
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // Same lookup order as the XML constructor. It repeats on every Draw until a template
            // is found.
            if ( this.m_template == null )
            {
                if( this.m_templateName != null )
                    this.Template = this.m_layout.GetTemplate(this.m_templateName);
                else
                {
                    if( this.m_parameterGroup != null )
                        this.Template = this.m_layout.GetTemplate(this.m_parameterGroup.Chunk.Name, this.Width, this.Height);
                }
            }

            if ( this.m_template != null && this.m_bitmap == null )
            {
                // The bitmap is sized from the template's view container, not from this
                // container's bounds.
                int width = this.m_template.ViewContainer.Width;
                int height = this.m_template.ViewContainer.Height;

			    Bitmap bitmap = new Bitmap(width,height,PixelFormat.Format32bppPArgb);
			    Graphics g2 = Graphics.FromImage(bitmap);

                g2.InterpolationMode = InterpolationMode.HighQualityBicubic;									
                g2.SmoothingMode = SmoothingMode.AntiAlias;
                // The SourceCopy fill sets every pixel to fully transparent. SourceOver is then
                // restored so the template's drawing blends over that background.
                g2.CompositingMode = CompositingMode.SourceCopy;
                g2.CompositingQuality = CompositingQuality.Default;
                g2.FillRectangle(new SolidBrush (Color.Transparent), Rectangle.FromLTRB(0,0,bitmap.Width,bitmap.Height));
                g2.CompositingMode = CompositingMode.SourceOver;
                g2.CompositingQuality = CompositingQuality.HighQuality;
                
                // The render parameter group is set only for the duration of this draw call and
                // reset to null afterwards, so the shared template does not keep this container's
                // group.
                this.m_template.RenderParameterGroup = this.m_parameterGroup;
                this.m_template.RenderParameterGroupName = this.m_name;
                // Drawn at origin (0,0) with scale 1, so the bitmap holds the template at its own
                // pixel size.
                this.m_template.ViewContainer.Draw(0, 0, g2, 1);
                this.m_template.RenderParameterGroup = null;

                this.m_bitmap = bitmap;
            }

            // The bitmap is drawn at its natural size and clipped to the container rectangle, and
            // scaleFactor is not applied. For example, a 200x50 bitmap in a 100x100 container
            // shows only its left 100 columns.
            if( this.m_bitmap != null )
                g.DrawImageUnscaledAndClipped( this.m_bitmap, Rectangle.FromLTRB(parentLeft+this.m_left, parentTop+this.m_top, parentLeft+this.m_right, parentTop+this.m_bottom) );

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        public override void Invalidate()
        {
            if ( this.m_bitmap != null )
            {
                this.m_bitmap.Dispose();
                this.m_bitmap = null;
            }
        }

        public override XmlElement Save( XmlElement parentElement )
        {
            // The template name is written from m_templateName, so an unresolved template still
            // keeps its reference. Debug.Print only reports that the template is null.
            XmlElement element = base.Save(parentElement);

            element.SetAttribute("template", this.m_templateName);
            if (this.m_template == null)
            {
                Debug.Print("template null!");
            }
            element.SetAttribute("name", this.m_name);

            return element;
        }

        public override void UpdatePosition(Rectangle viewRect)
        {
            // The bounds are set directly, bypassing the Width and Height setters, so the
            // template's view container is updated explicitly below.
            int oldWidth = this.Width;
            int oldHeight = this.Height;

            this.m_left = viewRect.Left;
            this.m_top = viewRect.Top;
            this.m_right = viewRect.Right;
            this.m_bottom = viewRect.Bottom;
            this.m_totalWidth = this.m_right - this.m_left;
            this.m_totalHeight = this.m_bottom - this.m_top;

            // Clears the cache so the next Draw renders at the new size.
            this.m_bitmap = null;

            // Only a changed axis is pushed into the template. For example, going from 100x100 to
            // a 100x60 rectangle sets only the template's view container height.
            if (oldHeight != viewRect.Height && this.m_updateViewContainerSize && this.m_template != null)
                this.m_template.ViewContainer.Height = viewRect.Height;
            if (oldWidth != viewRect.Width && this.m_updateViewContainerSize && this.m_template != null)
                this.m_template.ViewContainer.Width = viewRect.Width;
        }

        public override int Width
        {
            get { return base.Width; }
            set 
            {
                // Equal values are ignored. Otherwise the base width changes, the template follows
                // when the flag allows, and the bitmap is discarded.
                if (this.Width != value)
                {
                    base.Width = value;
                    if (this.m_template != null && this.m_updateViewContainerSize) this.m_template.ViewContainer.Width = value;
                    this.Invalidate();
                }
            }
        }

        public override int Height
        {
            get { return base.Height; }
            set
            {
                // Works like the Width setter, for height.
                if (this.Height != value)
                {
                    base.Height = value;
                    if (this.m_template != null && this.m_updateViewContainerSize) this.m_template.ViewContainer.Height = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Recurses through the template's view container, so nested templates are collected as
        /// well. Nothing is added when no template is set, and the list is not checked for
        /// duplicates.
        /// </summary>
        public override void GetDependentTemplatesAndDialogs(List<CDialog> dialogs)
        {
            if( this.m_template != null )
            {
                this.m_template.ViewContainer.GetDependentTemplatesAndDialogs(dialogs);

                // The template is added after its own dependencies, so dependencies come first in
                // the list.
                dialogs.Add(this.m_template);
            }
        }

        protected override CView CreateClone()
        {
            CTemplateContainer cloneView = base.CreateClone() as CTemplateContainer;

            // The clone's template is looked up in the clone's own layout from this template. The
            // Template setter then copies its size into the clone.
            if ( this.m_template != null )
                cloneView.Template = cloneView.Layout.GetTemplate( this.m_template );

            return cloneView;
        }
    }
}
