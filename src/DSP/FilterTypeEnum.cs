/*
 * Numbers nine filter types, lowpass through peaking, as the integers 0 to 8.
 */
namespace GUIEditor.DSP
{
	public enum FilterTypeEnum
	{
		eLowpass = 0,
		eHighpass = 1,
		eBandpass = 2,
		eBandstop = 3,
		eLowShelve = 4,
		eHighShelve = 5,
		eAllpass = 6,
		eComb = 7,
		ePeaking = 8
	}
}
