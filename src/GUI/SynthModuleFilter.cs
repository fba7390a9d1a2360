/*
 * Five synth module filters, implicitly numbered 0 to 4, starting with SynthModuleAll.
 */
namespace GUIEditor.GUI
{
	public enum SynthModuleFilter
	{
		SynthModuleAll,
		SynthModuleGenerator,
		SynthModuleEffect,
		SynthModuleModulationSource,
		SynthModuleLayer
	}
}
