/*
 * Capitalization modes: eNormalCaps 0, eSmallCaps 1 and eAllCaps 2.
 */
namespace GUIEditor.GUI
{
	public enum eCapsType
	{
		eNormalCaps = 0,
		eSmallCaps = 1,
		eAllCaps = 2,
	};
}
