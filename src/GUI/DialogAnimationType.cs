/*
 * Seven dialog animation kinds, explicitly numbered 0 to 6, with AnimationNone as 0.
 */
namespace GUIEditor.GUI
{
	public enum DialogAnimationType
	{
		AnimationNone = 0,
		AnimationFadeIn = 1,
		AnimationFadeOut = 2,
		AnimationMoveDown = 3,
		AnimationMoveUp = 4,
		AnimationMoveLeft = 5,
		AnimationMoveRight = 6,
	}
}
