/*
 * Places a control with two text styles, a modulation index and a target count, loaded from an XML
 * node's attributes, saved back and copied on clone. IsUsingStyle reports a match on either style.
 * The Objective-C init parameters append both styles to those of the base class. Draw paints an
 * optional background image slice, then the sample text "CC0" in the text style inside a margin,
 * then the border. The text is blanked while rendering to an image or when the control is narrower
 * than it is tall.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Summary description for CModMatrixModulationSource.
	/// </summary>
	public class CModMatrixModulationSource : GUIEditor.GUI.CControl
	{
		#region Member Variables

		// instance variables
		private CStyle m_textStyle;
		/// <summary>
		/// Companion to m_textStyle; it is exported as SelectedStyle and checked by IsUsingStyle,
		/// and stays null unless the node or the property sets it.
		/// </summary>
		private CStyle m_selectedTextStyle;
		int m_modulationIndex;
		
		#endregion

		#region Custom Properties

		/// <summary>
		/// Backed by m_numberOfTargets, declared further down with a default of 1. Save always
		/// writes it, and the XML constructor overrides it only when the attribute is present.
		/// </summary>
		[CategoryAttribute("CModMatrixModulationSource")] 
		public int NumberOfTargets
		{
			get 
			{ 
				return m_numberOfTargets;
			}
			set
			{
				m_numberOfTargets = value;
			}
		}

		/// <summary>
		/// Modulation index
		/// </summary>
		[CategoryAttribute("CModMatrixModulationSource")] 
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
		[CategoryAttribute("CModMatrixModulationSource")] 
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

		/// <summary>
		/// SelectedTextStyle
		/// </summary>
		[CategoryAttribute("CModMatrixModulationSource")] 
		[EditorAttribute(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle SelectedTextStyle
		{
			get 
			{ 
				return m_selectedTextStyle;
			}
			set
			{
				m_selectedTextStyle = value;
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
				// Null styles are skipped, so a control with neither style set never reports using
				// one. A match on either style through CStyle.Equals is enough.
				return true;
			}
			// check our selected text style for this style
			if (m_selectedTextStyle != null && m_selectedTextStyle.Equals(style))
			{
				return true;
			}
			// if we got here return false
			return false;
		}
		#endregion

		#region Local member variables
		/// <summary>
		/// Fixed sample text shown in the editor; it is neither saved nor loaded.
		/// </summary>
		private string m_text		= "CC0";
		private int m_numberOfTargets		= 1;
		#endregion

		#region CModMatrixModulationSource()
		/// <summary>
		/// CModMatrixModulationSource
		/// </summary>
		public CModMatrixModulationSource() : base()
		{			
			// This path sets the node name itself; the other constructors pass it to the base
			// class or leave it to the base class's node handling.
			m_nodeName					= "CModMatrixModulationSource";
			m_objectiveCClassType		= "UIModulationSourceDropdown";
		}
		#endregion

		#region CModMatrixModulationSource(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		/// <summary>
		/// CModMatrixModulationSource
		/// </summary>
		public CModMatrixModulationSource(CSkin skin, CLayout layout, CDialog dialog, CView parent) 
			: base(skin, layout, dialog, "CModMatrixModulationSource", parent)
		{			
			m_objectiveCClassType		= "UIModulationSourceDropdown";
		}
		#endregion

		#region CModMatrixModulationSource(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
		/// <summary>
		/// CModMatrixModulationSource
		/// </summary>
		public CModMatrixModulationSource(CSkin skin, CLayout layout, CDialog dialog, 
			XmlNode node, CView parent) : 
			base(skin, layout, dialog, node, parent)
		{			
			m_objectiveCClassType		= "UIModulationSourceDropdown";

			// textStyle
			if (node.Attributes["textStyle"] != null) 
			{
				// Styles are looked up by name in the skin passed to the constructor; a missing
				// attribute leaves the style null.
				m_textStyle		= skin.GetStyle(node.Attributes["textStyle"].Value);
			}
			// selectedTextStyle
			if (node.Attributes["selectedTextStyle"] != null) 
			{
				m_selectedTextStyle= skin.GetStyle(node.Attributes["selectedTextStyle"].Value);
			}
			// "modulationIndex"
			if (node.Attributes["modulationIndex"] != null)
			{
				// Int32.Parse throws on text that is not an integer, which aborts loading this
				// control; the same holds for numberOfTargets below.
				m_modulationIndex = Int32.Parse(node.Attributes["modulationIndex"].Value);
			}
			// "numberOfTargets"
			if (node.Attributes["numberOfTargets"] != null)
			{
				m_numberOfTargets = Int32.Parse(node.Attributes["numberOfTargets"].Value);
			}
		}
		#endregion

		#region GetObjectiveCInitParameters()
		/// <summary>
		/// GetObjectiveCInitParameters
		/// </summary>
		protected override string GetObjectiveCInitParameters()
		{
			// The two styles follow the base parameters in a fixed order: the text style under
			// BackgroundStyle, then the selected style under SelectedStyle.
			return base.GetObjectiveCInitParameters() 
				+ " BackgroundStyle:" + GetObjectiveCStyleCode(m_textStyle) 
                + " SelectedStyle:" + GetObjectiveCStyleCode(m_selectedTextStyle);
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
				// Styles are saved by name only when set, so a reload leaves unset ones null. The
				// index and target count below are written every time.
				node.SetAttribute("textStyle", m_textStyle.Name);
			}
			// "selectedTextStyle"
			if (m_selectedTextStyle != null) 
			{
				node.SetAttribute("selectedTextStyle", m_selectedTextStyle.Name);
			}

			// "modulationIndex"
			node.SetAttribute("modulationIndex", m_modulationIndex.ToString());
			// "numberOfTargets"
			node.SetAttribute("numberOfTargets", m_numberOfTargets.ToString());
					
			// return
			return node;
		}
		#endregion

		#region Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// local vars
			int left		= parentLeft + m_left;
			// Adding the width to the absolute left equals parentLeft + m_right; for parentLeft 5,
			// m_left 10 and m_right 60 this gives left 15 and right 65.
			int right		= left + m_right - m_left;
			int top			= parentTop + m_top;
			int bottom		= top + m_bottom - m_top;
			Rectangle rectDraw = Rectangle.FromLTRB( left, top, right, bottom);

			// if we have an image draw it
			if (m_backgroundImage != null) 
			{
                // Copies a control-sized slice of the image starting at m_backOffset and draws it
                // unscaled into the control's bounds, in pixel units.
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
			// While the skin renders and this control renders to an image, the style is still
			// drawn, but with empty text.
			if (m_skin.IsRendering && m_renderToImage)
			{
				text		= "";
			}
            // A control narrower than it is tall, say 20 wide and 40 high, also gets empty text.
            if (Width < Height)
            {
                text = "";
            }
			// Without a text style, only the background image and border are drawn.
			if (m_textStyle != null) 
			{
				// get border
				int border			= m_margin;
				// get text position
				Rectangle rectCalc	= Rectangle.FromLTRB(rectDraw.Left + border, rectDraw.Top + border, rectDraw.Right - border, rectDraw.Bottom - border);
				// draw it
				CStyle.DrawStringUsingStyle(g, rectCalc, text, m_textStyle);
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
			CModMatrixModulationSource ctrlClone	= base.CreateClone() as CModMatrixModulationSource;
			// Styles are resolved through the clone's skin, while the index and target count are
			// copied as plain values.
			ctrlClone.TextStyle				= ctrlClone.Skin.GetStyle(m_textStyle);
			ctrlClone.SelectedTextStyle		= ctrlClone.Skin.GetStyle(m_selectedTextStyle);
			ctrlClone.ModulationIndex		= m_modulationIndex;
			ctrlClone.NumberOfTargets		= m_numberOfTargets;

			return ctrlClone;
		}
		#endregion
	}
}
