/*
 * Numbers the parameter kinds from 0 to 13, ending with ParameterTypeUnknown, so the zero default
 * of an unset value is ParameterTypeContinuous rather than Unknown.
 */
namespace GUIEditor
{
	public enum ParameterTypeEnum
	{
		ParameterTypeContinuous = 0,
		ParameterTypeModulateable = 1,
		ParameterTypeDiscrete = 2,
		ParameterTypeInteger = 3,
		ParameterTypeWaveform = 4,
		ParameterTypeModulationSource = 5,
		ParameterTypeModulationTarget = 6,
		ParameterTypeText = 7,
		ParameterTypeUserInterface = 8,
		ParameterTypeDynamicList = 9,
		ParameterTypeEffect = 10,
		ParameterTypeModulePort = 11,
		ParameterTypeHost = 12,
		ParameterTypeUnknown = 13
	}
}
