/*
 * Horizontal text alignment: kLeftText 0, kCenterText 1 and kRightText 2.
 */
namespace GUIEditor.GUI
{
	public enum eHorizontalTextAlignment
	{
		kLeftText = 0,
		kCenterText = 1,
		kRightText = 2,
	};
}
