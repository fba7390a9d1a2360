/*
 * Gradient kinds: eNoGradient 0, eLinearGradient 1 and ePathGradient 2.
 */
namespace GUIEditor.GUI
{
	public enum eGradientType
	{
		eNoGradient = 0,
		eLinearGradient = 1,
		ePathGradient = 2,
	}
}
