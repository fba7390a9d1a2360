/*
 * Places a dropdown-like control with one text style and a modulation index, read from the
 * textStyle and modulationIndex attributes, written back by Save and copied by CreateClone. For
 * Objective-C export it uses the class type UIDropdown and appends the text style as
 * BackgroundStyle to the base parameters. Draw paints an optional background image slice, then the
 * sample text "X" across the whole control in the text style, then the border. The text is blanked
 * while the skin renders to an image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using GUIEditor.PropertyEditors;


namespace GUIEditor.GUI
{
	/// <summary>
	/// Summary description for CModMatrixModulationType.
	/// </summary>
	public class CModMatrixModulationType : GUIEditor.GUI.CControl
	{
		#region Member Variables

		// instance variables
		private CStyle m_textStyle;
		/// <summary>
		/// Kept in step with the modulationIndex attribute by the XML constructor and Save, and
		/// copied by CreateClone.
		/// </summary>
		int m_modulationIndex;
		
		#endregion

		#region Custom Properties
		/// <summary>
		/// Modulation index
		/// </summary>
		[CategoryAttribute("CModMatrixModulationType")] 
		public int ModulationIndex
		{
			get 
			{ 
				return m_modulationIndex;
			}
			set
			{
				m_modulationIndex = value;
			}
		}

		/// <summary>
		/// TextStyle
		/// </summary>
		[CategoryAttribute("CModMatrixModulationType")]
		[EditorAttribute(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle TextStyle
		{
			get 
			{ 
				return m_textStyle;
			}
			set
			{
				m_textStyle = value;
			}
		}
		#endregion

		#region IsUsingStyle(CStyle style)
		/// <summary>
		/// IsUsingStyle
		/// </summary>
		public override bool IsUsingStyle(CStyle style)
		{
			// check our texstyle for this style
			if (m_textStyle != null && m_textStyle.Equals(style))
			{
				// Only a non-null text style equal to the argument counts, so with no style set
				// this always returns false.
				return true;
			}
			// if we got here return false
			return false;
		}
		#endregion

		#region Local member variables
		/// <summary>
		/// Sample text drawn in the editor; it is neither saved nor read from XML.
		/// </summary>
		private string m_text		= "X";
		#endregion

		#region CModMatrixModulationType()
		/// <summary>
		/// CModMatrixModulationType
		/// </summary>
		public CModMatrixModulationType() : base()
		{			
			// Without arguments the node name is set here; the other constructors hand it to the
			// base class or get it from the node through the base class.
			m_nodeName					= "CModMatrixModulationType";
			m_objectiveCClassType		= "UIDropdown";

		}
		#endregion

		#region CModMatrixModulationType(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		/// <summary>
		/// CModMatrixModulationType
		/// </summary>
		public CModMatrixModulationType(CSkin skin, CLayout layout, CDialog dialog, CView parent) 
			: base(skin, layout, dialog, "CModMatrixModulationType", parent)
		{			
			m_objectiveCClassType		= "UIDropdown";
		}
		#endregion

		#region CModMatrixModulationType(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
		/// <summary>
		/// CModMatrixModulationType
		/// </summary>
		public CModMatrixModulationType(CSkin skin, CLayout layout, CDialog dialog, 
			XmlNode node, CView parent) : 
			base(skin, layout, dialog, node, parent)
		{			
			m_objectiveCClassType		= "UIDropdown";

			// textStyle
			if (node.Attributes["textStyle"] != null) 
			{
				// The style is resolved by name through the skin passed in; if the attribute is
				// absent it stays null and Draw shows no text.
				m_textStyle		= skin.GetStyle(node.Attributes["textStyle"].Value);
			}

			// "modulationIndex"
			if (node.Attributes["modulationIndex"] != null)
			{
				// Int32.Parse throws on non-integer text, which stops this control from loading.
				m_modulationIndex = Int32.Parse(node.Attributes["modulationIndex"].Value);
			}
		}
		#endregion

		#region GetObjectiveCInitParameters()
		/// <summary>
		/// GetObjectiveCInitParameters
		/// </summary>
		protected override string GetObjectiveCInitParameters()
		{
			// Only the text style is appended, under the BackgroundStyle label, after whatever the
			// base class produces.
			return base.GetObjectiveCInitParameters() 
				+ " BackgroundStyle:" + GetObjectiveCStyleCode(m_textStyle);
		}
		#endregion

		#region Save(XmlElement parentElement)
		/// <summary>
		/// Save
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			// call base class
			XmlElement node = base.Save (parentElement);

			// "textStyle"
			if (m_textStyle != null) 
			{
				// The style name is left out when unset, so a reload keeps it null; the index is
				// written every time.
				node.SetAttribute("textStyle", m_textStyle.Name);
			}
			
			// "modulationIndex"
			node.SetAttribute("modulationIndex", m_modulationIndex.ToString());
					
			// return
			return node;
		}
		#endregion

		#region Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// local vars
			int left		= parentLeft + m_left;
			int right		= left + m_right - m_left;
			int top			= parentTop + m_top;
			int bottom		= top + m_bottom - m_top;
			Rectangle rectDraw = Rectangle.FromLTRB( left, top, right, bottom);

			// if we have an image draw it
			if (m_backgroundImage != null) 
			{
                // Draws a control-sized slice of the image, taken from m_backOffset, at its
                // natural size over the control.
                g.DrawImage(m_backgroundImage.Image,
							Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top,
								parentLeft + m_right, parentTop + m_bottom),
							m_backOffset.X,
							m_backOffset.Y,
							m_right - m_left,
							m_bottom - m_top, 
							GraphicsUnit.Pixel);
			}
			// draw text with its formatting
			string text = m_text;
			// While the skin renders a control that renders to an image, the text is cleared but
			// the style is still drawn.
			if (m_skin.IsRendering && m_renderToImage)
			{
				text		= "";
			}
		
			if (m_textStyle != null) 
			{
				// The text uses the whole control rectangle, with no margin inset.
				CStyle.DrawStringUsingStyle(g, rectDraw, text, m_textStyle);
			}
			
			// draw any border around control
			DrawBorderAroundControl(parentLeft, parentTop, g);
		}
		#endregion

		#region CreateClone()
		/// <summary>
		/// CreateClone
		/// </summary>
		protected override CView CreateClone()
		{
			// call base class
			CModMatrixModulationType ctrlClone		= base.CreateClone() as CModMatrixModulationType;
			// The text style is looked up through the clone's skin; the modulation index is copied.
			ctrlClone.TextStyle						= ctrlClone.Skin.GetStyle(m_textStyle);
			ctrlClone.ModulationIndex				= m_modulationIndex;

			return ctrlClone;
		}
		#endregion
	}
}
