/*
 * Defines two brush path kinds, BrushPathRectangle and BrushPathElipse, numbered 0 and 1.
 */
namespace GUIEditor.GUI
{
	public enum BrushPathTypes
	{
		BrushPathRectangle,
		BrushPathElipse,
	}
}
