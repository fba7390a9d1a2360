/*
 * Four container view sizes, numbered 0 to 3, from ContainerViewMinimized to
 * ContainerViewMaximized.
 */
namespace GUIEditor.GUI
{
	public enum ContainerViewOptionsEnum
	{
		ContainerViewMinimized = 0,
		ContainerViewNarrow,
		ContainerViewDefault,
		ContainerViewMaximized
	}
}
