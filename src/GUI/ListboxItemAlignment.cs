/*
 * Listbox item alignment: ListboxItemHorizontal is 0 and ListboxItemVertical is 1.
 */
namespace GUIEditor.GUI
{
	public enum ListboxItemAlignment
	{
		ListboxItemHorizontal = 0,
		ListboxItemVertical,
	}
}
