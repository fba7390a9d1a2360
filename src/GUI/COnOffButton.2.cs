/*
 * Editor model of a two-state button with on and off parameter values, a caption, a style for each
 * state, and an optional link to a view found in the skin by id. It is read from and written back
 * to XML attributes, cloned with its settings, and drawn either from a cached image or directly.
 * The cached image is twice the control's height, with the off state in the top half and the on
 * state in the bottom half. Drawing picks the half through the vertical back offset, based on
 * whether the parameter's default value equals the on value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;

namespace GUIEditor.GUI
{
	public class COnOffButton : CControl
	{
		#region Member variables

		private int m_onValue = 1;
		private int m_offValue = 0;
		private string m_text;
		private CStyle m_onStyle = null;
		private CStyle m_offStyle = null;
		/// <summary>
		/// The linked view is kept as an object and shown in the property grid only through its id,
		/// via MultiViewId.
		/// </summary>
		private CView m_multiViewControl = null;
		#endregion


		#region Property related functions

		[
		Browsable( false)
		]
		public CView MultiViewControl
		{
			get{ return m_multiViewControl;}
			set{m_multiViewControl = value;}
		}

		[
		Category("COnOffButton"),
		Editor( typeof(GUIEditor.PropertyEditors.CMultiviewPropertyEditor), typeof(System.Drawing.Design.UITypeEditor) )
		]
		public string MultiViewId
		{
			get
			{
				if( m_multiViewControl != null )
				{
					return m_multiViewControl.Id;
				}
				return "";
			}
			set
			{
				// Looks the id up among the skin's controls. A result that is not a CView leaves
				// the link null, and the getter then reports an empty id.
				m_multiViewControl = m_skin.Controls[value] as CView;
			}
		}

		[
		Category("COnOffButton"),
		Editor( typeof(GUIEditor.PropertyEditors.CParameterValuePropertyEditor), typeof(System.Drawing.Design.UITypeEditor) )
		]
		public int OnValue
		{
			get{ return m_onValue;}
			set{ m_onValue = value;}
		}

		[
		Category("COnOffButton"),
		Editor( typeof(GUIEditor.PropertyEditors.CParameterValuePropertyEditor), typeof(System.Drawing.Design.UITypeEditor) )
		]
		public int OffValue
		{
			get{return m_offValue;}
			set{m_offValue = value;}
		}

		[
		Category("COnOffButton")
		]
		public string Text
		{
			get{return m_text;}
			set{m_text = value;}
		}

		[
		Category("COnOffButton"),
		Editor( typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor) )
		]
		public CStyle OffStyle
		{
			get{return m_offStyle;}
			set{m_offStyle = value;}
		}
		[
		Category("COnOffButton"),
		Editor( typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor) )
		]
		public CStyle OnStyle
		{
			get{return m_onStyle;}
			set{m_onStyle = value;}
		}

		#endregion

		/// <summary>
		/// Sets only the XML node name and passes no skin or parent to the base.
		/// </summary>
		public COnOffButton()
		{
			m_nodeName = "COnOffButton";
		}

		#region Constructors

		public COnOffButton(CSkin skin, CView parent )
			: base( skin, "COnOffButton", parent )
		{
		}

		/// <summary>
		/// Every attribute is optional, and absent ones keep the field defaults. Styles are looked
		/// up by name in the given skin. MultiViewId goes through its setter, so the link can only
		/// resolve to controls already in the skin when this node is read.
		/// </summary>
		public COnOffButton( CSkin skin, XmlNode node, CView parent )
			: base( skin, node, parent )
		{
			if( node.Attributes["text"] != null )
			{
				m_text = node.Attributes["text"].Value;
			}
			if( node.Attributes["onStyle"] != null )
			{
				m_onStyle = skin.GetStyle( node.Attributes["onStyle"].Value);
			}
			if( node.Attributes["offStyle"] != null )
			{
				m_offStyle = skin.GetStyle( node.Attributes["offStyle"].Value);
			}
			if( node.Attributes["MultiViewId"] != null )
			{
				MultiViewId = node.Attributes["MultiViewId"].Value;
			}
		}

		#endregion

		#region XML serializing
		/// <summary>
		/// Writes the base attributes first, then adds only the settings that are present, using
		/// the attribute names the XML constructor reads. OnValue and OffValue are not written
		/// here.
		/// </summary>
		override public System.Xml.XmlElement Save( System.Xml.XmlElement parentElement )
		{
			System.Xml.XmlElement element = base.Save (parentElement);

			if( m_multiViewControl != null )
			{
				element.SetAttribute("MultiViewId", m_multiViewControl.Id);
			}
			if( m_offStyle != null )
			{
				element.SetAttribute("offStyle", m_offStyle.Name);
			}
			if( m_onStyle != null )
			{
				element.SetAttribute("onStyle", m_onStyle.Name );
			}
			if( m_text != "" )
			{
				element.SetAttribute("text", m_text );
			}
			return element;
		}

		#endregion

		#region Main functions
        
		/// <summary>
		/// Styles are looked up again in the clone's own skin, so the copy refers to that skin's
		/// style objects.
		/// </summary>
		protected override CView CreateClone()
		{
			COnOffButton newControl = base.CreateClone() as COnOffButton;
			
			newControl.Text = m_text;
			newControl.OffStyle = newControl.Skin.GetStyle( m_offStyle );
			newControl.OnStyle = newControl.Skin.GetStyle( m_onStyle );
	
			newControl.OffValue = m_offValue;
			newControl.OnValue = m_onValue;

			if( m_multiViewControl != null )
			{
				// Handle replacing here
				string newId = m_multiViewControl.Id;
				// Both paste settings must be non-empty. Every occurrence of the first in the
				// linked id is then replaced by the second: id "view1" with "1" and "2" gives
				// "view2", and the clone links to whatever view has that id.
				if( ( CSkin.PasteProperties.ViewIdsToBeReplaced != "" ) &&
					( CSkin.PasteProperties.ViewIdsToReplace != "" ) )
				{
					newId = newId.Replace( CSkin.PasteProperties.ViewIdsToBeReplaced, CSkin.PasteProperties.ViewIdsToReplace );
				}
				
				newControl.MultiViewId = newId;
			}
			return newControl;
		}

		protected override string GetRenderedImageName()
		{
			// Uses the same condition RenderImage checks: without both styles there is nothing to
			// cache, so an empty name is returned.
			if( m_offStyle == null || m_onStyle == null )
			{
				return "";
			}
			// The key combines everything that changes the rendered pixels, so a changed style,
			// caption, value or size gives a different name.
			string imageName = m_onStyle.Name + "_" + m_offStyle.Name + "_" + m_text + m_onValue.ToString() + "_" + m_offValue.ToString() + "_" + Height.ToString() + "_" + Width.ToString();
			int hashCode = imageName.GetHashCode();
			// A negative hash is made positive and prefixed with "m". A hash of -123 gives "m123",
			// which stays distinct from "123", the name for a positive hash of the same size.
			if( hashCode < 0 )
			{
				hashCode = -hashCode; 
				return "m" + hashCode.ToString();
			}
			return hashCode.ToString();
			
		}
		protected override void GetRenderedImageInfo(ref int height, ref int width, ref PixelFormat format )
		{
			// Double height holds both states stacked, matching the two rectangles in RenderImage.
			height = 2 * Height;
			width = Width;
			format = PixelFormat.Format32bppArgb;
		}

		protected override void RenderImage(Graphics g)
		{
			if( m_offStyle == null || m_onStyle == null )
			{
				return;
			}
			// The off state goes in rows 0 to Height and the on state below it. Draw chooses
			// between them with a Y offset of 0 or Height.
			Rectangle offRect = Rectangle.FromLTRB( 0, 0, Width, Height);
			Rectangle onRect = Rectangle.FromLTRB( 0, Height, Width, 2 * Height );
			CStyle.DrawStringUsingStyle(g, offRect, m_text, m_offStyle ); 
			CStyle.DrawStringUsingStyle(g, onRect, m_text, m_onStyle ); 

		}
		
		public override void Draw( int parentLeft, int parentTop, System.Drawing.Graphics g)
		{
			bool invert = false;
			// Once the cached image has been rendered, the cache is dropped and render-to-image is
			// turned off, so this call and later ones take the direct drawing branch.
			if( m_backgroundImage != null && m_backgroundImage.Rendered )
			{
				m_renderToImage = false;
				m_backgroundImage = null;
			}

			// The on state is shown only when the parameter's default value equals OnValue. Any
			// other value, or no parameter at all, shows the off state.
			if( m_parameter != null && m_parameter.DefaultValue == m_onValue )
			{
				invert = true;
			}
			int actualLeft = parentLeft + m_left;
			int actualRight = actualLeft + m_right - m_left;
			int actualTop = parentTop + m_top;
			int actualBottom = actualTop + m_bottom - m_top;

			Rectangle actualRect = Rectangle.FromLTRB( actualLeft, actualTop, actualRight, actualBottom);

			if( invert )
			{
				m_backOffset.Y = Height ;
			}
			else
			{
				m_backOffset.Y = 0 ;
			}

			if( m_renderToImage )
			{
				RenderImage();
				if( m_backgroundImage != null )
				{
					// Copies a control-sized region from the cached image, starting at the back
					// offset, so a Y offset of Height shows the on half.
					g.DrawImage( m_backgroundImage.Image,
						Rectangle.FromLTRB( parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom),
						m_backOffset.X, m_backOffset.Y, m_right - m_left, m_bottom - m_top, GraphicsUnit.Pixel );


				}
			}
			else
			{


				// The base is drawn first so the caption is painted over it. If the on state is
				// chosen but has no style, the off style is used when one is set.
				base.Draw( parentLeft, parentTop, g);

				if( invert && m_onStyle != null)
				{
					CStyle.DrawStringUsingStyle( g, actualRect, m_text, m_onStyle );
			
				}
				else if( m_offStyle != null)
				{
					CStyle.DrawStringUsingStyle(g, actualRect, m_text, m_offStyle ); 
				}

				
			}

			DrawBorderAroundControl( parentLeft, parentTop, g );
		}

		#endregion
	}
}
