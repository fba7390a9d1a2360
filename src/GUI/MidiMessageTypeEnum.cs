/*
 * Three MIDI message kinds, control change, pitch bend and aftertouch, numbered 0 to 2.
 */
namespace GUIEditor.GUI
{
	public enum MidiMessageTypeEnum
	{
		MidiMessageControlChange,
		MidiMessagePitchBend,
		MidiMessageAftertouch,
	}
}
