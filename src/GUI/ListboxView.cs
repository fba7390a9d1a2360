namespace GUIEditor.GUI
{
	#region enums

	/// <summary>
	/// Determines how the listbox will be displayed, list view, or grid view.
	/// </summary>
	public enum ListboxViewType
	{
		/// <summary>
		/// An unset field reads as 0, the list view.
		/// </summary>
		ListboxListView = 0,	// All items aligned in a single row or column
		ListboxGridView = 1		// Items are placed in a grid (new row starts when wrap point is reached)
	};

	/// <summary>
	/// Determines if the listbox items are horizontal or vertical.
	/// </summary>
	public enum ListboxItemAlignment
	{
		/// <summary>
		/// An unset field reads as 0, horizontal items.
		/// </summary>
		ListboxItemHorizontal = 0,
		ListboxItemVertical = 1
	};
	#endregion
}
