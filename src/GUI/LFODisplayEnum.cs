/*
 * Two LFO display modes: LFODisplaySingle is 0 and LFODisplayDual is 1.
 */
namespace GUIEditor.GUI
{
	public enum LFODisplayEnum
	{
		LFODisplaySingle,
		LFODisplayDual
	}
}
