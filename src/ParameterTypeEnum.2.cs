/*
 * Fourteen parameter kinds, implicitly numbered 0 to 13 and ending with ParameterTypeUnknown;
 * reordering the members changes every later value.
 */
namespace GUIEditor
{
	public enum ParameterTypeEnum
	{
		ParameterTypeContinuous,
		ParameterTypeModulateable,
		ParameterTypeDiscrete,
		ParameterTypeInteger,
		ParameterTypeWaveform,
		ParameterTypeModulationSource,
		ParameterTypeModulationTarget,
		ParameterTypeText,
		ParameterTypeUserInterface,
		ParameterTypeDynamicList,
		ParameterTypeEffect,
		ParameterTypeModulePort,
		ParameterTypeHost,
		ParameterTypeUnknown
	}

}
