/*
 * Text directions: left-to-right 0, top-to-bottom 1 and bottom-to-top 2.
 */
namespace GUIEditor.GUI
{
	public enum eTextDirection
	{
		kTextDirectionLeftRight = 0,
		kTextDirectionTopBottom = 1,
		kTextDirectionBottomTop = 2,
	};
}
