using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// Base of the property-grid editors. A subclass builds the edit control and reads the value back
	/// from it; a Form is shown as a modal dialog, any other control as a drop-down.
	/// </summary>
	public abstract class CPropertyEditorBase : UITypeEditor
	{
		/// <summary>
		/// The edited object as a view, or null when it is no view (brushes, fonts, images).
		/// </summary>
		protected CView m_view = null;

		/// <summary>
		/// The edited object as an image, or null when it is no image.
		/// </summary>
		protected CImage m_image = null;

		/// <summary>
		/// The edited object itself, whatever its type.
		/// </summary>
		protected object m_instance = null;

		private IWindowsFormsEditorService m_service = null;
		private Control m_control = null;

		protected abstract Control GetEditControl(string PropertyName, object CurrentValue);

		protected abstract object GetEditedValue(Control EditControl, string PropertyName, object OldValue);

		/// <summary>
		/// Modal when the editor keeps its edit control in a field of a Form type, as the form editors
		/// do; this avoids building the control just to ask.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
			{
				if (typeof(Form).IsAssignableFrom(field.FieldType))
				{
					return UITypeEditorEditStyle.Modal;
				}
			}
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			m_service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			// The grid keeps one editor per type, so the edited object is taken afresh each time.
			m_instance = context.Instance;
			m_view = m_instance as CView;
			m_image = m_instance as CImage;

			string name = context.PropertyDescriptor.Name;
			Control control = GetEditControl(name, value);
			m_control = control;
			if (control is Form)
			{
				m_service.ShowDialog((Form)control);
			}
			else
			{
				m_service.DropDownControl(control);
			}
			return GetEditedValue(control, name, value);
		}

		/// <summary>
		/// Closes the drop-down; the grid then reads the value through GetEditedValue. Ignored while the
		/// drop-down is not shown: Mono hides the control as it places it, and the editors that close
		/// when their control hides must not close the drop-down before it opens.
		/// </summary>
		protected void CloseDropDownWindow()
		{
			if (m_control.Parent != null && m_control.Parent.Visible)
			{
				m_service.CloseDropDown();
			}
		}
	}
}
