/*
 * Two tab view modes: eViewTabs is 0 and eViewCategories is 1.
 */
namespace GUIEditor.GUI
{
	public enum TabViewType
	{
		eViewTabs = 0,
		eViewCategories,
	}
}
