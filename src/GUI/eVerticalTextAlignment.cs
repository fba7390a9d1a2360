/*
 * Vertical text alignment: kTopText 0, kCenterTextVertical 1 and kBottomText 2.
 */
namespace GUIEditor.GUI
{
	public enum eVerticalTextAlignment
	{
		kTopText = 0,
		kCenterTextVertical = 1,
		kBottomText = 2,
	};
}
