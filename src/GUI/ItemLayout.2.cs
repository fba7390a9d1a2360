/*
 * Two item layout directions: HorizontalLayout is 0 and VerticalLayout is 1.
 */
namespace GUIEditor.GUI
{
	public enum ItemLayout
	{
		HorizontalLayout = 0,
		VerticalLayout,
	};
}
