/*
 * Declares the two item layout directions, horizontal as 0 and vertical as 1.
 */
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;

using GUIEditor;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
	public enum ItemLayout
	{
		HorizontalLayout = 0,
		VerticalLayout = 1
	};
}
