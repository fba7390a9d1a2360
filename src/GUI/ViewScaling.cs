/*
 * Three view scaling modes: ScaleOff 0, ScaleCenter 1 and ScaleSize 2.
 */
namespace GUIEditor.GUI
{
	public enum ViewScaling
	{
		ScaleOff = 0,
		ScaleCenter = 1,
		ScaleSize = 2,
	}
}
