/*
 * Anchor flags where Left is 1, Right 2, Top 4 and Bottom 8; each combined member's value is the
 * sum of its sides.
 */
namespace GUIEditor.GUI
{
	public enum ViewAnchorEnum
	{
		AnchorNone = 0,
		AnchorLeft = 1,
		AnchorRight = 2,
		AnchorLeftRight = 3,
		AnchorTop = 4,
		AnchorTopLeft = 5,
		AnchorTopRight = 6,
		AnchorTopLeftRight = 7,
		AnchorBottom = 8,
		AnchorBottomLeft = 9,
		AnchorBottomRight = 10,
		AnchorBottomLeftRight = 11,
		AnchorBottomTop = 12,
		AnchorBottomTopLeft = 13,
		AnchorBottomTopRight = 14,
		AnchorBottomTopLeftRight = 15,
	}
}
