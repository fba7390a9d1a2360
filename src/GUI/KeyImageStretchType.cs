namespace GUIEditor.GUI
{
	/// <summary>
	/// How the overlay image of a key is fitted to the mask picture.
	/// </summary>
	public enum KeyImageStretchType
	{
		ClipImageTop = 0, // Default, the image will not be stretched. The image will be ajusted up or down to be aligned with the bottom of the mask pic.
		StretchImageHeight, // The overlay image will be stretched in height to the mask pic size.
		StretchImageHeightAndWidth, // The overlay image will be stretched in height and width to the mask pic size.
	}
}
