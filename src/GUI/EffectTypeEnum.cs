/*
 * Fourteen effect kinds numbered implicitly from 0, with EffectTypeNone as 0; inserting a member
 * shifts the values of all later ones.
 */
namespace GUIEditor.GUI
{
	public enum EffectTypeEnum
	{
		EffectTypeNone,
		EffectTypeDistortion,
		EffectTypeLoFi,
		EffectTypeEnsemble,
		EffectTypePhaser,
		EffectTypeEQ,
		EffectTypeVocoder,
		EffectTypeDelay,
		EffectTypeChorus,
		EffectTypeTremolo,
		EffectTypeReverb,
		EffectTypeCompressor,
		EffectTypeFilterbank,
		EffectTypeHarmonicExciter
	}
}
