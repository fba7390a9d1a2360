/*
 * Blend kinds: eBlendNone 0, eBlendLinear 1 and eBlendSine 2.
 */
namespace GUIEditor.GUI
{
	public enum eBlendType
	{
		eBlendNone = 0,
		eBlendLinear = 1,
		eBlendSine = 2,
	}
}
