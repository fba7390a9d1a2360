/*
 * Five swipe kinds, numbered 0 to 4, with SwipeNone as 0.
 */
namespace GUIEditor.GUI
{
	public enum SwipeType
	{
		SwipeNone,
		SwipeLeft,
		SwipeRight,
		SwipeUp,
		SwipeDown
	}
}
