/*
 * Listbox view kinds: ListboxListView is 0 and ListboxGridView is 1.
 */
namespace GUIEditor.GUI
{
	public enum ListboxViewType
	{
		ListboxListView = 0,
		ListboxGridView,
	}
}
