/*
 * Two image kinds: ImageTypeBitmap is 0 and ImageTypeRendered is 1.
 */
namespace GUIEditor.GUI
{
	public enum ImageTypeEnum
	{
		ImageTypeBitmap = 0,
		ImageTypeRendered,
	}
}
