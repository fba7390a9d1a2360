using System;
using System.Drawing;
using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// Lists the skin's styles, edits the selected one in the grid and previews text drawn with it.
	/// Without a Skin the global skin is listed.
	/// </summary>
	public class CStyleEditorForm : CListEditorForm
	{
		private CSkin m_skin = null;

		public CStyleEditorForm()
		{
			Text = "Skin Styles";
		}

		public CSkin Skin
		{
			get { return m_skin; }
			set
			{
				m_skin = value;
				m_list.Items.Clear();
				foreach (CStyle style in m_skin.Styles)
				{
					m_list.Items.Add(style);
				}
			}
		}

		/// <summary>
		/// The listed style that is selected; a style that is not listed selects nothing.
		/// </summary>
		public CStyle SelectedStyle
		{
			get { return m_list.SelectedItem as CStyle; }
			set
			{
				if (m_skin == null)
					Skin = CSkin.GlobalSkin;
				m_list.SelectedItem = value;
			}
		}

		protected override void DrawPreview(Graphics g, object item)
		{
			CStyle.DrawStringUsingStyle(g, new Rectangle(16, 20, 552, 44), "Text", (CStyle)item);
		}
	}
}
