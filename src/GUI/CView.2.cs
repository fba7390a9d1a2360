/*
 * Base view of the skin editor. Each CView holds a rectangle in its parent's coordinates, a
 * background image, tooltip texts, style flags and an id registered in its CSkin. A view is built
 * either with default bounds or from an XML node through Load, and Save writes the same attributes
 * back. Style flags are turned to and from '+'-joined names by ParseStyle and StyleToString.
 * HitTest, Draw and DrawBackground add the parent's offset to the stored bounds for picking and
 * painting. RenderImage lets subclasses paint a bitmap that becomes a shared skin image, and
 * assigning BackgroundImage resizes the view and keeps the image's list of referencing views
 * current.
 */
using System;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Implementa las acciones básicas de todos las vistas de la aplicación
	/// </summary>
	public class CView : ICloneable
	{
		#region protected fields
		/// <summary>
		/// Bounds are stored as edges relative to the parent; Width and Height are derived as right
		/// minus left and bottom minus top.
		/// </summary>
		protected int m_bottom = 100;
		protected int m_right = 100;
		/// <summary>
		/// Element name used when saving, returned by ToString and used by CreateClone to create a
		/// view of the same kind.
		/// </summary>
		protected string m_nodeName;
		/// <summary>
		/// Key under which the view is registered in the skin's Controls table; while it is empty
		/// the Id setter has nothing to remove.
		/// </summary>
		protected string m_id ="";
		protected int m_top;
		protected int m_left;
		protected int m_style;
		protected bool m_selected = false;
		protected bool m_resizing = false;
		/// <summary>
		/// Written only by HitTest, from the edges the last tested point was close to.
		/// </summary>
		protected ResizeDirectionEnum m_resizeDirection;		
		protected CView m_parent = null;
		protected string m_tooltipTitle;
		protected string m_tooltipText;
		protected bool m_transparentBackground;
		protected bool m_renderToImage = false;
		/// <summary>
		/// Top-left corner inside the background image from which Draw and DrawBackground copy a
		/// view-sized area.
		/// </summary>
		protected Point m_backOffset = new Point();
		protected CSkin m_skin = null;
		protected CImage m_backgroundImage = null;
		/// <summary>
		/// Name of the image last produced by RenderImage; rendering is skipped while
		/// GetRenderedImageName keeps returning this name.
		/// </summary>
		protected string m_lastRenderedImageName = "";
		#endregion

		#region helper rendering methods
		/// <summary>
		/// Obtenemos el nombre del fichero
		/// </summary>
		protected virtual string GetRenderedImageName()
		{
			return "";
		}
		/// <summary>
		/// Lets a subclass ask for a bitmap larger than the view, such as several stacked frames;
		/// RenderImage divides the returned height by Height to count the frames.
		/// </summary>
		protected virtual void GetRenderedImageInfo(ref int height,ref int width, ref System.Drawing.Imaging.PixelFormat format)
		{
			height	= Height;
			width	= Width;
			format	= System.Drawing.Imaging.PixelFormat.Format32bppArgb;
		}
		/// <summary>
		/// Renderiza la imagen a un bitmap y la guarda en el fichero de imagen
		/// </summary>
		protected void RenderImage()
		{
			// render the images
			const string format =".png";
			// The name stands for the rendered look; while it is unchanged the current
			// BackgroundImage is kept and nothing is painted. It starts equal to what the base
			// GetRenderedImageName returns, so a view that doesn't override that method never
			// renders.
			string name =GetRenderedImageName();
			if(name != m_lastRenderedImageName) {
				// actualizamos lastrendered
				m_lastRenderedImageName =name;
				// creates the background image
				CImage backgroundImage =null;

				// creamos la imagen bitmap si no existe
				System.Drawing.Bitmap backgroundBitmap =null;
				// An image already in the skin under this name is reused instead of being painted
				// and written again.
				if(!m_skin.ContainsImage(name))
				{
					int height =Height;
					int width =Width;
					System.Drawing.Imaging.PixelFormat bitmapFormat =System.Drawing.Imaging.PixelFormat.Format32bppArgb;
				
					// The defaults come from the view size, so a subclass that doesn't override
					// GetRenderedImageInfo gets a single frame.
					GetRenderedImageInfo(ref height,ref width,ref bitmapFormat);
					backgroundBitmap =new System.Drawing.Bitmap(width,height,bitmapFormat);
				
					System.Drawing.Graphics bmpGraphics =System.Drawing.Graphics.FromImage(backgroundBitmap);
					// The subclass paint hook draws onto the bitmap, and its Graphics is disposed
					// once painting is done.
					RenderImage(bmpGraphics);
					bmpGraphics.Dispose();

					// guardamos la imagen
					backgroundBitmap.Save( m_skin.Path + CSkin.DIRECTORY_SEPARATOR + name + format);

					// añadimos la imagen con el numero de imagenes
					backgroundImage =m_skin.AddImage(m_skin.Path + CSkin.DIRECTORY_SEPARATOR + name + format);
					// Frame count comes from the rendered height: a 300-pixel bitmap for a
					// 100-pixel-high view gives 3. Integer division drops any remainder, and a
					// Height of 0 throws DivideByZeroException.
					backgroundImage.NumberOfImages =(height / Height);
				}
				else
				{
					// obtenemos la imagen de las imágenes del skin
					backgroundImage =m_skin.GetImage(name);
				}
				// Assigned through the property so the view registers with the image and takes its
				// size.
				BackgroundImage =backgroundImage;
			}
		}
		protected virtual void RenderImage(System.Drawing.Graphics g)
		{
		}
		#endregion

		#region public properties
		/// <summary>
		/// con cierto algoritmo de bounds se dibuja la imagen en esta resolucion y
		/// se guarda en el xml por si ha de renderizarse.
		/// </summary>
		[Category("Common")]
		public bool RenderToImage
		{
			get 
			{
				return m_renderToImage;
			}
			set 
			{
				// Switching rendering off drops a background image that was produced by rendering;
				// any other image is kept.
				if(!value && m_backgroundImage != null && m_backgroundImage.Rendered)
					BackgroundImage = null;

				m_renderToImage = value;
			}
		}
		[Category("Common")]
		public bool TransparentBackground
		{
			get 
			{
				return m_transparentBackground;
			}
			set 
			{
				m_transparentBackground = value;
			}
		}		
		[Category("Common")]
		public string TooltipTitle
		{
			get 
			{
				return m_tooltipTitle;
			}
			set 
			{
				m_tooltipTitle = value;
			}
		}		
		[Category("Common")]
		public string TooltipText
		{
			get 
			{
				return m_tooltipText;
			}
			set 
			{
				m_tooltipText = value;
			}
		}
		#endregion

		#region properties
		[Browsable(false)]
		public CView Parent 
		{
			get 
			{
				return m_parent;
			}
			set 
			{
				m_parent = value;
			}
		}
		/// <summary>
		/// Indicates whether the view has the size bars around him
		/// </summary>
		[Browsable(false)]
		public bool Resizing 
		{
			get 
			{
				return m_resizing;
			}
			set 
			{
				m_resizing = value;
			}
		}
		[Browsable(false)]
		public ResizeDirectionEnum ResizeDirection 
		{
			get 
			{
				return m_resizeDirection;
			}	
		}
		[Browsable(false)]
		public virtual bool Selected 
		{
			get
			{
				return m_selected;
			}
			set 
			{
				m_selected = value;
			}
		}		
		[Editor(typeof(PropertyEditors.CControlStylePropertyEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[Category("Common")]
		public int Style 
		{
			get 
			{
				return m_style;
			}
			set 
			{
				m_style = value;
			}
		}
		public override string ToString()
		{
			return this.m_nodeName;
		}
		#endregion

		#region virtual methods
		public virtual bool isContainer()
		{
			return false;
		}
		public virtual bool isMultiviewContainer()
		{
			return false;
		}
		#endregion

		/// <summary>
		/// Los parametros top y left son obligatorios dentro de surfaces y su valor no
		/// esta limitado por los skins o grupos contenedores.
		/// </summary>
		[Category("Position")]
		public int Top 
		{
			get 
			{
				return m_top;
			}
			set 
			{
				 m_top = value;				
			}
		}
		[Category("Position")]
		public int Left 
		{
			get 
			{
				return m_left;
			}
			set 
			{
				m_left = value;
			}
		}
		/// <summary>
		/// Permite conocer la posicion absoluta de la vista
		/// </summary>
		[Browsable(false)]
		public int OffsetLeft
		{
			get 
			{
				int posicion = m_left;
				// Adds the Left of every ancestor that itself has a parent, so the topmost
				// ancestor is not counted: left 10 inside a group at 20 inside the root gives 30.
				for(CView Padre = m_parent; Padre != null && Padre.Parent != null; Padre = Padre.Parent)
				{
					posicion = posicion + Padre.Left;
				}
				return posicion;
			}
		}
		[Browsable(false)]
		public int OffsetTop
		{
			get 
			{
				int posicion = m_top;
				// Same walk as OffsetLeft, summing Top values.
				for(CView Padre = m_parent; Padre != null && Padre.Parent != null; Padre = Padre.Parent)
				{
					posicion = posicion + Padre.Top;
				}
				return posicion;
			}
		}
		[Category("Position")]
		public virtual int Bottom 
		{
			get 
			{
				return m_bottom;
			}
			set 
			{
				m_bottom = value;
			}
		}
		[Category("Position")]
		public virtual int Right 
		{
			get 
			{
				return m_right; 
			}
			set 
			{
				m_right = value;
			}
		}
		[Category("Position")]
		public virtual int Width 
		{
			get 
			{
				return m_right - m_left; 
			}
			set 
			{
				// Setting the width moves only the right edge; Left stays where it is.
				m_right = m_left + value; 
			}
		}
		[Category("Position")]
		public virtual int Height 
		{
			get 
			{
				return m_bottom - m_top; 
			}
			set 
			{
				// Setting the height moves only the bottom edge; Top stays where it is.
				m_bottom = m_top + value; 
			}
		}
		[Editor(typeof(PropertyEditors.CImagePropertyEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[Category("Common")]
		public CImage BackgroundImage 
		{
			get 
			{
				return m_backgroundImage;
			}
			set 
			{
				// The old image drops this view before the new one records it, so each image's
				// ReferencingViews holds only the views currently using it.
				if(m_backgroundImage != null) {
					m_backgroundImage.ReferencingViews.Remove(this);
				}
				m_backgroundImage =value;
				if(m_backgroundImage != null) {
					m_backgroundImage.ReferencingViews.Add(this);
					// The height is one frame of a vertical strip: a 40-pixel-wide, 120-pixel-high
					// image with 3 images gives a 40 by 40 view, grown from the current Top and
					// Left.
					Height = (Int16)m_backgroundImage.Image.Height / m_backgroundImage.NumberOfImages;
					Width = (Int16)(m_backgroundImage.Image.Width);
				}
			}
		}

		[Browsable(false)]
		public CSkin Skin 
		{
			get 
			{
				return m_skin;
			}
		}

		[Category("Common")]
		public string Id
		{
			get 
			{
				return m_id;
			}
			set 
			{
				// The old key is removed before the new one is added, so the view stays under one
				// entry; m_skin must already be set.
				if ( m_id != "" ) {
					m_skin.Controls.Remove(m_id);
				}
				m_id = value;
				// Indexer assignment replaces any view already registered under the same id.
				m_skin.Controls[m_id] = this;
			}
		}
		#region constructor
		/// <summary>
		/// Default constructor required for automatic serialization
		/// </summary>
		public CView()
		{
		}
		/// <summary>
		/// Empty constructor
		/// </summary>
		public CView(CSkin skin, string nodeName, CView parent)
		{
			m_skin = skin;
			m_nodeName = nodeName;
			// The default view is 150 by 100 at its parent's origin.
			m_left = 0;
			m_top = 0;
			m_right = 150;
			m_bottom = 100;
			m_parent = parent;
		}
		/// <summary>
		/// Constructor de CView, obtiene los datos del XML
		/// </summary>
		/// <param name="node"></param>
		public CView(CSkin skin, XmlNode node, CView parent)
		{
			// Load is virtual and runs from this constructor, so a subclass override executes
			// before the subclass constructor body.
			Load(skin, node, parent);
		}
		#endregion

		/// <summary>
		/// Carga la vista desde el nodo XML del skin
		/// </summary>
		protected virtual void Load(CSkin skin, XmlNode node, CView parent)
		{
			// Skin and parent are set first because the BackgroundImage and Id steps below read
			// m_skin.
			m_skin = skin;
			m_parent = parent;
			m_nodeName = node.Name;

			// The four edge attributes are required. A missing one makes the indexer return null
			// and reading Value throws, and values outside the Int16 range throw
			// OverflowException.
			m_top = Convert.ToInt16(node.Attributes["top"].Value);
			m_left = Convert.ToInt16(node.Attributes["left"].Value);
			m_bottom = Convert.ToInt16(node.Attributes["bottom"].Value);
			m_right = Convert.ToInt16(node.Attributes["right"].Value);

			if(node.Attributes["tooltipTitle"] != null)
				m_tooltipTitle = node.Attributes["tooltipTitle"].Value;

			if(node.Attributes["tooltipText"] != null)
				m_tooltipText = node.Attributes["tooltipText"].Value;

			// The image is assigned after the edges, so its frame size overrides the bottom and
			// right read from XML.
			if(node.Attributes["backgroundImageId"] != null)
				BackgroundImage = m_skin.GetImage(node.Attributes["backgroundImageId"].Value);
			else
				BackgroundImage = null;

			if(node.Attributes["transparentBackground"] != null)
				m_transparentBackground = bool.Parse(node.Attributes["transparentBackground"].Value);

			if(node.Attributes["id"] != null)
				Id = node.Attributes["id"].Value;

			if(node.Attributes["style"] != null)
				m_style = ParseStyle(node.Attributes["style"].Value);

			// Written straight to the field rather than through RenderToImage, so loading doesn't
			// clear the background image just assigned.
			m_renderToImage = false;
			if(node.Attributes["renderBackground"] != null)
			{
				string renderBackground = node.Attributes["renderBackground"].Value;
				m_renderToImage = bool.Parse(renderBackground);
			}
		}

		/// <summary>
		/// Save the view to the skin file (XML)
		/// </summary>
		public virtual XmlElement Save(XmlElement parentElement)
		{
			XmlElement viewElement;

			//Creamos un XMLnode con el nombre 
			viewElement = parentElement.OwnerDocument.CreateElement(m_nodeName);

			// The element is attached to the parent before its attributes are set, and is returned
			// so callers can append children to it.
			parentElement.AppendChild(viewElement);

			// give the element the neccessary attributes
			viewElement.SetAttribute("top",m_top.ToString());
			viewElement.SetAttribute("left",m_left.ToString());
			viewElement.SetAttribute("bottom",m_bottom.ToString());
			viewElement.SetAttribute("right",m_right.ToString());

			if(m_tooltipTitle != null && m_tooltipTitle.Length > 0)
				viewElement.SetAttribute("tooltipTitle",m_tooltipTitle);
				
			if(m_tooltipText != null && m_tooltipText.Length > 0)
				viewElement.SetAttribute("tooltipText",m_tooltipText);

			viewElement.SetAttribute("tooltipTitle",m_tooltipTitle);
			viewElement.SetAttribute("transparentBackground",m_transparentBackground.ToString());

			if(m_backgroundImage != null)
				viewElement.SetAttribute("backgroundImageId",m_backgroundImage.Id);

			if(m_id != "")
				viewElement.SetAttribute("id",m_id);

			// Style 0 is left out, and Load then leaves m_style at its current value.
			if(m_style > 0)
				viewElement.SetAttribute("style",StyleToString(m_style));

			// renderBackground is always written, so Load always sets the flag explicitly.
			if(this.m_renderToImage)
				viewElement.SetAttribute("renderBackground","true");
			else
				viewElement.SetAttribute("renderBackground","false");

			return viewElement;
		}
		public virtual void OnViewMoved()
		{
		}
		public virtual CView HitTest(int mouseX,int mouseY)
		{
			// The bounds test includes the edges. Each edge within one pixel of the point adds its
			// ResizeDirectionEnum value, so a corner sums two of them. A point outside resets the
			// direction and returns null.
			if(m_left <= mouseX && m_right >= mouseX && m_top <= mouseY && m_bottom >= mouseY) {
				int ResizeDirection = 0;
				if(Math.Abs(m_top - mouseY) <= 1) {
					ResizeDirection += (int)ResizeDirectionEnum.ResizeTop;
				}
				if(Math.Abs(m_bottom - mouseY) <= 1) {
					ResizeDirection += (int)ResizeDirectionEnum.ResizeBottom;
				}
				if(Math.Abs(m_left - mouseX) <= 1) {
					ResizeDirection += (int)ResizeDirectionEnum.ResizeLeft;
				}
				if(Math.Abs(m_right - mouseX) <= 1) {
					ResizeDirection += (int)ResizeDirectionEnum.ResizeRight;
				}

				this.m_resizeDirection =(ResizeDirectionEnum)ResizeDirection;

				return this;
			}

			this.m_resizeDirection = ResizeDirectionEnum.ResizeNone;
			return null;
		}
		/// <summary>
		/// GDI counterpart of Draw's background step: hDC is the target, and hCompatibleDC is a
		/// scratch DC into which the image bitmap is selected.
		/// </summary>
		public virtual void DrawBackground(int parentLeft,int parentTop,nint hDC,nint hCompatibleDC)
		{
			// si no tenemos ninguna imagen no dibujamos el background
			// (si no fijamos una imagen en Background Image no hay background)
			if(m_backgroundImage != null) {
				int x1 = parentLeft + m_left;
				// x1 and y1 are absolute positions, while x2 and y2 hold the width and height that
				// the blit calls take.
				int x2 = m_right - m_left;
				int y1 = parentTop + m_top;
				int y2 = m_bottom - m_top;
                int xImage = m_backOffset.X;
				int yImage = m_backOffset.Y;

				// seleccionamos la imagen
				nint oldObject = CWin32Helpers.SelectObject(hCompatibleDC, m_backgroundImage.HBitmap);

				// should we use alpha blending?
				if(!m_backgroundImage.Transparent) {
					// Images without transparency are copied pixel for pixel.
					CWin32Helpers.BitBlt(hDC,x1,y1,x2,y2,hCompatibleDC,xImage,yImage,CWin32Helpers.TernaryRasterOperations.SRCCOPY);
				} else {
					// do alpha blending!
					// create blend function for Win32
					BLENDFUNCTION bf = new BLENDFUNCTION();
					bf.BlendFlags = 0x00;
					// A constant alpha of 255 together with the source-alpha format leaves the
					// bitmap's per-pixel alpha as the only blend factor.
					bf.SourceConstantAlpha = 0xFF;
					bf.AlphaFormat = 0x01; // allow for alpha blending
					bf.BlendOp = 0x00;
					CWin32Helpers.AlphaBlend(hDC,x1,y1,x2,y2,hCompatibleDC,xImage,yImage,x2,y2,bf);
				}
				// Putting back the previous object releases the bitmap from the scratch DC.
				CWin32Helpers.SelectObject(hCompatibleDC, oldObject);
			}
		}
		public virtual void Draw(int parentLeft,int parentTop,System.Drawing.Graphics g)
		{
			// si no tenemos ninguna imagen no dibujamos el background
			// (si no fijamos una imagen en Background Image no hay background)
			if(m_backgroundImage != null) {
				// Source and destination are the same size, so only the view-sized area starting
				// at m_backOffset shows, which is one frame of a multi-frame image.
				g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB(parentLeft + m_left,
																			parentTop + m_top,
																			parentLeft + m_right,
																			parentTop + m_bottom),
																			m_backOffset.X,m_backOffset.Y,
																			m_right - m_left,
																			m_bottom - m_top,
																			GraphicsUnit.Pixel);				
			}

			// The editing outline is drawn after the background so it stays on top.
			this.DrawBorderAroundControl(parentLeft,parentTop,g);
		}
		protected virtual void DrawBorderAroundControl(int parentLeft,int parentTop,System.Drawing.Graphics g)
		{
			Pen p =null;
			if(m_resizing == false) {
				// An idle view gets a faint dotted outline, and a view being resized gets a solid
				// 3-pixel one.
				p = new Pen(new SolidBrush(Color.FromArgb(127,127,127,127)));
				p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			}
			else {
				p = new Pen(new SolidBrush(Color.FromArgb(255,127,127,127)));
				p.Width = 3;
			}
			// The outline lies one pixel outside the view so it doesn't cover the view's own
			// pixels.
			Rectangle outLine = Rectangle.FromLTRB(parentLeft + m_left - 1, parentTop + m_top - 1,
													parentLeft + m_right + 1, parentTop + m_bottom + 1);

			g.DrawRectangle(p, outLine);

			// While the view is selected and not resizing, 4 by 4 white squares mark the corners;
			// the fifth point repeats the top-left one.
			if (m_selected && !m_resizing) {
				Point[] rectPoints = new Point[]{new Point(parentLeft + this.m_left,parentTop + this.m_top),
												new Point(parentLeft + this.m_right,parentTop +this.m_top),
												new Point(parentLeft + this.m_right,parentTop + this.m_bottom),
												new Point(parentLeft + this.m_left,parentTop + this.m_bottom),
												new Point(parentLeft + this.m_left,parentTop +this.m_top)};

				for (int i = 0; i < 5; i++) {
					g.FillRectangle(Brushes.White,Rectangle.FromLTRB(rectPoints[i].X - 2, rectPoints[i].Y - 2,
																rectPoints[i].X + 2, rectPoints[i].Y + 2));
				}
			}
		}
		#region helper methods
		/// <summary>
		/// A style's bit comes from its position here: Horizontal is 1, Vertical 2, Left 8, Popup
		/// 512, and so on up to NoFrame at 16384.
		/// </summary>
		private static readonly string [] m_styleNames =new string[]{
			"Horizontal",
			"Vertical",
			"ShadowText",
			"Left",
			"Right",
			"Top",
			"Bottom",
			"3DIn",
			"3DOut",
			"Popup",
			"Checked",
			"NoText",
			"NoDraw",
			"DoubleClick",
			"NoFrame"
		};
		public static int ParseStyle(string styleName)
		{
			int alignment =0;
			// A plain number is returned as the flag value unchanged.
			if(int.TryParse(styleName,out alignment))
				return alignment;
			
			// Names match without regard to case, and unknown names add nothing: 'vertical+Popup'
			// gives 2 + 512 = 514.
			string [] components =styleName.ToUpper().Split(new string[]{"+"},StringSplitOptions.None);
			for(int componentIndex=0;componentIndex<components.Length;componentIndex++) {
				for(int styleNameIndex=0;styleNameIndex<m_styleNames.Length;styleNameIndex++) {
					if(components[componentIndex].Equals(m_styleNames[styleNameIndex].ToUpper())) {
						alignment +=(1 << styleNameIndex);
					}
				}
			}
			return alignment;
		}
		/// <summary>
		/// Converts a style (int) in a string
		/// </summary>
		public static string StyleToString(int style)
		{
			StringBuilder sb =new StringBuilder();

			bool first =true;
			// Only bits 0 to 14 have names, so higher bits are dropped and 0 gives an empty
			// string; 514 gives 'Vertical+Popup'.
			for(int i=0;i<m_styleNames.Length;i++) {
				int currentFlag =(1 << i);
				if((style & currentFlag) > 0) {
					if(!first)
						sb.Append("+");
					first =false;
					sb.Append(m_styleNames[i]);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Dibuja un rectangulo con las esquinas redondeadas
		/// </summary>
		public static void DrawRoundRectangle(System.Drawing.Graphics g, Rectangle rect, Brush backBrush, int radius)
		{
			// Circles of diameter 2*radius fill the four corners, a full-height band covers the
			// width minus the radius on each side, and two side bands fill the strips left between
			// the circles.
			g.FillEllipse(backBrush, Rectangle.FromLTRB(rect.Left,rect.Top, rect.Left + 2*radius, rect.Top + 2*radius));
			g.FillEllipse(backBrush, Rectangle.FromLTRB(rect.Right - 2*radius,rect.Top, rect.Right, rect.Top + 2*radius));
			g.FillEllipse(backBrush, Rectangle.FromLTRB(rect.Left,rect.Bottom - 2*radius, rect.Left + 2*radius, rect.Bottom));
			g.FillEllipse(backBrush, Rectangle.FromLTRB(rect.Right - 2*radius,rect.Bottom - 2*radius, rect.Right, rect.Bottom));
			g.FillRectangle(backBrush, Rectangle.FromLTRB(rect.Left + radius,rect.Top, rect.Right - radius, rect.Bottom));
			g.FillRectangle(backBrush, Rectangle.FromLTRB(rect.Left,rect.Top + radius, rect.Left + radius, rect.Bottom - radius));
			g.FillRectangle(backBrush, Rectangle.FromLTRB(rect.Right - radius,rect.Top + radius, rect.Right, rect.Bottom - radius));
		}
		#endregion

		#region cloning
		/// <summary>
		/// Creates a clone of the view
		/// (invokes the CreateClone method)
		/// </summary>
		public object Clone()
		{
			return CreateClone();
		}
		/// <summary>
		/// Creates a clone of the view as a CView to be able to modify it afterwards.
		/// Inheriting classes should invoke the parent's implemenation to get the default graphical
		/// properties cloned in auto.
		/// </summary>
		protected virtual CView CreateClone()
		{
			// A paste into another skin sets DestinationSkin beforehand; otherwise the clone goes
			// into this view's skin, and that choice then stays in the static setting for later
			// clones.
			if(CSkin.PasteProperties.DestinationSkin == null)
				CSkin.PasteProperties.DestinationSkin =m_skin;

			CView newView = CSkin.PasteProperties.DestinationSkin.CreateView(m_nodeName, null);
			int offset = 0;

			// Edges are copied before the background image, whose setter then resizes the clone to
			// the image's frame size.
			newView.Left = (Int16)(this.m_left + offset);
			newView.Top = (Int16)(this.m_top + offset);
			newView.Right = (Int16)(this.m_right + offset);
			newView.Bottom = (Int16)(this.m_bottom + offset);
			newView.BackgroundImage = CSkin.PasteProperties.DestinationSkin.GetImage(this.BackgroundImage);
			newView.RenderToImage = this.RenderToImage;

			// view id
			{
				string sId =Id;
				// When both replacement strings are set, every occurrence of ViewIdsToBeReplaced
				// in the id is swapped: 'play1' becomes 'play2' when '1' is replaced by '2'.
				if(CSkin.PasteProperties.ViewIdsToReplace != "" && CSkin.PasteProperties.ViewIdsToBeReplaced != "")
					sId =sId.Replace(CSkin.PasteProperties.ViewIdsToBeReplaced, CSkin.PasteProperties.ViewIdsToReplace);
				// The Id setter registers the clone in its own skin's Controls table.
				newView.Id =sId;
			}

			return newView;
		}
		#endregion

    }
}
