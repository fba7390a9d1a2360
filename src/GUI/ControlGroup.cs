/*
 * Declares two GUI enums: dialog animation kinds, with AnimationNone as zero, and the four results
 * of a view hit test, from outside the view to inside either scrollbar.
 */
namespace GUIEditor.GUI
{
	#region enum DialogAnimationType
	public enum DialogAnimationType
	{
		AnimationNone		= 0,
		AnimationFadeIn		= 1,
		AnimationFadeOut	= 2,
		AnimationMoveDown	= 3,
		AnimationMoveUp		= 4,
		AnimationMoveLeft	= 5,
		AnimationMoveRight	= 6,
	};
	#endregion

	#region enumeration CView.HitTestEnum
	/// <summary>
	/// enumeration of possible return values of CView.HitTest() function
	/// </summary>
	public enum HitTestEnum
	{
		HitTestOutsideView			= 0,
		HitTestInsideView			= 1,
		HitTestInsideHScrollbar		= 2,
		HitTestInsideVScrollbar		= 3,
	};
	#endregion
}
