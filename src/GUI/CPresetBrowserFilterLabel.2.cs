/*
 * Defines a label control that shows, in the editor, the name of the render parameter group of the
 * template it belongs to, drawn with a chosen text style and alignment. It can also be linked to
 * another view of the same dialog by id: the link is kept as an object reference, resolved from
 * the dialog's controls when the id is set, and turned back into an id when saved or cloned. Its
 * alignment is tied to the text style, which resets it whenever a different style is assigned.
 */
using System;
using System.Xml;
using System.Drawing;
using GUIEditor.GUI;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
	public class CPresetBrowserFilterLabel : CControl
	{
		
		//=============================================
		#region Variables
	
		protected CStyle m_textStyle = null;
		/// <summary>
		/// Overwritten with the style's own alignment whenever TextStyle changes to a different
		/// non-null style.
		/// </summary>
		protected eHorizontalTextAlignment m_horizontalAlignment = eHorizontalTextAlignment.kCenterText;
		protected CView m_multiViewControl = null;
		#endregion

		//=============================================
		#region Constructor/Destructor
		//---------------------------------------------
		public CPresetBrowserFilterLabel()
		{
			m_nodeName = "CPresetBrowserFilterLabel";
			m_objectiveCClassType = "UILabelControl";
		}

		//---------------------------------------------
		public CPresetBrowserFilterLabel(CSkin skin, CLayout layout, CDialog dialog, CView parent)
			: base(skin, layout, dialog, "CPresetBrowserFilterLabel", parent) 
		{
			m_objectiveCClassType = "UILabelControl";
		}

		//---------------------------------------------
		public CPresetBrowserFilterLabel(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent) 
		{
			m_objectiveCClassType = "UILabelControl";
			// TextStyle is applied before horizontalAlignment because the style setter resets the
			// alignment; the explicit attribute then overrides it. Enum.Parse throws on a name the
			// enum lacks. The linked view must already be among the dialog's controls when this
			// node loads, otherwise its id is dropped silently.
			if (node.Attributes["textStyle"] != null)
				TextStyle = Skin.GetStyle(node.Attributes["textStyle"].Value);
			if (node.Attributes["horizontalAlignment"] != null)
				m_horizontalAlignment = (eHorizontalTextAlignment)Enum.Parse(m_horizontalAlignment.GetType(), node.Attributes["horizontalAlignment"].Value);
			if (node.Attributes["MultiViewId"] != null)
				MultiViewId = node.Attributes["MultiViewId"].Value;
		}
		
		//---------------------------------------------
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement element = base.Save(parentElement);
			if (m_multiViewControl != null)
				element.SetAttribute("MultiViewId", m_multiViewControl.Id);
			if (m_textStyle != null) 
			{
			    element.SetAttribute("textStyle", m_textStyle.Name);
			    // Alignment is written only when it differs from the style's, since loading the
			    // style restores that value anyway; without a text style neither is written.
			    if (m_horizontalAlignment != m_textStyle.HorizontalAlignment)
			        element.SetAttribute("horizontalAlignment", m_horizontalAlignment.ToString());
			}
			return element;
		}
        
		//---------------------------------------------
		protected override CView CreateClone()
		{
			CPresetBrowserFilterLabel filterLabel = base.CreateClone() as CPresetBrowserFilterLabel;
			filterLabel.TextStyle = filterLabel.Skin.GetStyle(m_textStyle);
			// Alignment is assigned after TextStyle for the same reason as in the XML constructor.
			filterLabel.HorizontalAlignment = m_horizontalAlignment;
            if (m_multiViewControl != null) 
            {
                string id = m_multiViewControl.Id;
                // When both paste replacement strings are set, every occurrence of the first in
                // the linked id is replaced by the second, e.g. "bankA_tabs" with "bankA" to
                // "bankB" becomes "bankB_tabs"; the result links only if the clone's dialog
                // contains that id.
                if (CSkin.PasteProperties.ViewIdsToBeReplaced != "" && CSkin.PasteProperties.ViewIdsToReplace != "")
                {
                    id = id.Replace(CSkin.PasteProperties.ViewIdsToBeReplaced, CSkin.PasteProperties.ViewIdsToReplace);
                } // End if view ids are set to replace
                filterLabel.MultiViewId = id;
            } // End if we have a multiview control
            
			return filterLabel;
		}

		#endregion

		//=============================================
		#region Properties

		//---------------------------------------------
		[Browsable(false)]
		public CView MultiViewControl 
		{
			get { return m_multiViewControl; }
			set { m_multiViewControl = value; }
		}

		//---------------------------------------------
		[CategoryAttribute("CPresetBrowserFilterLabel"),
		EditorAttribute(typeof(CMultiviewPropertyEditor), typeof(UITypeEditor))]
		public string MultiViewId
		{
		    // Returns an empty string when no view is linked.
		    get {
		            if (m_multiViewControl != null)
		                return m_multiViewControl.Id;
                    else
                        return "";
		    }
		    // An id the dialog does not contain leaves the current link unchanged rather than
		    // clearing it.
		    set {
		            if (Dialog.Controls.ContainsKey(value))
		                m_multiViewControl = m_dialog.Controls[value];
		    }
		}

		//---------------------------------------------
		[CategoryAttribute("CPresetBrowserFilterLabel")]
		public eHorizontalTextAlignment HorizontalAlignment
		{
			get { return m_horizontalAlignment; }
			set { m_horizontalAlignment = value; }
		}
		
		//---------------------------------------------
		[CategoryAttribute("CPresetBrowserFilterLabel"),
		EditorAttribute(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			set 
			{
				// Returning early on the same style keeps a custom alignment when that style is
				// assigned again; assigning null keeps the current alignment.
				if (value == m_textStyle)
					return;
				m_textStyle = value;
				if (m_textStyle != null)
				{
					m_horizontalAlignment = m_textStyle.HorizontalAlignment;
				}
			}
		}
		#endregion

		//=============================================
		#region Methods
		//---------------------------------------------
		public override bool IsUsingStyle(CStyle style)
		{
			if (m_textStyle != null && m_textStyle.Equals(style))
				return true;
			return false;
		}
		
		//-----------------------------------------------
		public override string ToString()
		{
			return "CPresetBrowserFilterLabel";
		}

		//-----------------------------------------------
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			base.Draw(parentLeft, parentTop, g, scaleFactor);
			// The text stays empty unless the owning dialog is a template with a render parameter
			// group set; the cast relies on template dialogs being CTemplate instances.
			string strText = "";
			if (m_dialog.IsTemplate)
			{
				CTemplate template = m_dialog as CTemplate;
				if (template.RenderParameterGroup != null)
					strText = template.RenderParameterGroupName;
			}

			// Both the position and the margin are multiplied by scaleFactor: with parentLeft 0,
			// m_left 10, m_right 110 and a factor of 2 the bounds run from 20 to 220, and a margin
			// of 3 becomes 6, leaving 26 to 214 for the text.
			Rectangle bounds = Rectangle.FromLTRB((parentLeft + m_left) * scaleFactor, (parentTop + m_top) * scaleFactor, (parentLeft + m_right) * scaleFactor, (parentTop + m_bottom) * scaleFactor);
			int margin = m_margin * scaleFactor;
			Rectangle labelBounds = Rectangle.FromLTRB(bounds.Left + margin, bounds.Top + margin, bounds.Right - margin, bounds.Bottom - margin);
			if (m_textStyle != null)
				CStyle.DrawStringUsingStyle(g, labelBounds, strText, null, m_textStyle, scaleFactor, false, m_horizontalAlignment);
			// The border here depends on the skin's setting.
			if (m_skin.DrawBorderAroundControls)
				DrawBorderAroundControl(parentLeft, parentTop, g);
		}
		#endregion

	} // End CPresetBrowserFilterLabel
}
