/*
 * Two four-member enums that both list rectangle sides in left, top, right, bottom order.
 */
namespace GUIEditor.GUI
{
	public enum RectangleCorner
	{
		RectangleCornerLeft,
		RectangleCornerTop,
		RectangleCornerRight,
		RectangleCornerBottom
	}

	public enum RectangleFieldEnum
	{
		RectangleLeft,
		RectangleTop,
		RectangleRight,
		RectangleBottom
	}
}
