/*
 * Two sample-region view modes: ViewRegions is 0 and ViewImport is 1.
 */
namespace GUIEditor.GUI
{
	public enum SampleRegionsViewType
	{
		ViewRegions = 0,
		ViewImport = 1,
	}
}
