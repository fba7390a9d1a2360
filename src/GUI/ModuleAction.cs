/*
 * Seven module actions, explicitly numbered 0 to 6, with ModuleActionNone as 0.
 */
namespace GUIEditor.GUI
{
	public enum ModuleAction
	{
		ModuleActionNone = 0,
		ModuleActionAll = 1,
		ModuleActionHelp = 2,
		ModuleActionLoadPreset = 3,
		ModuleActionLoadRandom = 4,
		ModuleActionLock = 5,
		ModuleActionView = 6,
	}
}
