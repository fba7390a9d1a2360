/*
 * Lists filter kinds; CEQ2View uses the lowpass and highpass values.
 */
namespace GUIEditor.DSP
{
	public enum FilterTypeEnum
	{
		eLowpass,
		eHighpass,
		eBandpass,
		eBandstop,
		eLowShelve,
		eHighShelve,
		eAllpass,
		eComb,
		ePeaking,
	}

} // end namespace GUIEditor.DSP
