/*
 * Four hit-test results, implicitly numbered 0 to 3, starting with HitTestOutsideView.
 */
namespace GUIEditor.GUI
{
	public enum HitTestEnum
	{
		HitTestOutsideView,
		HitTestInsideView,
		HitTestInsideHScrollbar,
		HitTestInsideVScrollbar,
	}
}
