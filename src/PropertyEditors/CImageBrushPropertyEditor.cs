using System;
using System.Windows.Forms;
using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// Picks the brush type of a shape keyframe: "none" gives null, another type a new brush from
	/// CImageBrush.CreateBrush, and the current type keeps the current brush.
	/// </summary>
	class CImageBrushPropertyEditor : CPropertyEditorBase
	{
		protected override Control GetEditControl(string PropertyName, object CurrentValue)
		{
			m_listbox = new ListBox();
			m_listbox.DoubleClick += new EventHandler(m_listbox_DoubleClicked);

			m_listbox.Items.AddRange(new object[] { "none", "SolidBrush", "LinearGradientBrush", "TextureBrush" });
			CImageBrush brush = CurrentValue as CImageBrush;
			m_listbox.SelectedItem = (brush == null) ? "none" : brush.Type;

			return m_listbox;
		}

		protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
		{
			if (m_listbox == null || m_listbox.SelectedIndex < 0)
				return OldValue;

			string brushType = (string)m_listbox.SelectedItem;
			CImageBrush oldBrush = OldValue as CImageBrush;
			if (oldBrush != null && oldBrush.Type == brushType)
				return OldValue;

			// The edited object is the keyframe that owns the brush.
			return CImageBrush.CreateBrush((CImageLayerKeyframe)m_instance, brushType);
		}

		void m_listbox_DoubleClicked(object sender, EventArgs e)
		{
			CloseDropDownWindow();
		}

		private ListBox m_listbox;
	}
}
