/*
 * Declares shared GUI enums and plain data structs: LFO wave shapes, envelope and image types,
 * button increments, brush path shapes, container sizes, control style bits, effect, knob, LFO
 * display, MIDI message and module action codes, and envelope segment records. They hold no
 * behavior, and most enums fix each member's number explicitly.
 */
using System;
using System.Drawing;
using System.Drawing.Design;

using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
	#region lfo wave types enum
	/// <summary>
	/// This is an enumeration of all the wave types an lfo can have.  Used when drawing lfos.
	/// </summary>
	public enum LfoWaveTypesEnum
	{
		/// <summary>
		/// Only the first member is numbered; the rest follow as 1 to 5.
		/// </summary>
		eLfoWaveSin= 0,
		eLfoWaveTriangle,
		eLfoWaveSquare,
		eLfoWaveSaw,
		eLfoWaveStep,
		eLfoWaveGlide,
	}
	#endregion

	#region EnvelopeTypesEnums
	/// <summary>
	/// This enum determines the behavior of the segments of an envelope
	/// </summary>
	public enum EnvelopeTypesEnums
	{
		LinearExponential = 0,
		Exponential = 1,
		Linear = 2,
		MultiSegment = 3
	};
	#endregion

	#region ImageTypeEnum
	public enum ImageTypeEnum
	{
		ImageTypeBitmap = 0,			// Bitmap image with varying transparency
		ImageTypeRendered = 1			// image where transparent pixel are one specific color
	}
	#endregion

	/// <summary>
	/// Each member's value is the sign it names: 1, 0 and -1.
	/// </summary>
	public enum ButtonIncrementEnum
	{
		Positive = 1,
		Zero = 0,
		Negative = -1
	}

	#region BLENDFUNCTION
	/// <summary>
	/// Four one-byte fields; Serializable lets the struct pass through .NET runtime serialization.
	/// </summary>
	[Serializable]
	public struct BLENDFUNCTION
	{
		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;
	}
	#endregion

	#region BrushPathTypes
	public enum BrushPathTypes
	{
		BrushPathRectangle = 0,
		BrushPathElipse = 1
	}
	#endregion

	#region ContainerViewOptionsEnum
	public enum ContainerViewOptionsEnum
	{
		ContainerViewMinimized = 0,
		ContainerViewNarrow = 1,
		ContainerViewDefault = 2,
		ContainerViewMaximized = 3
	}
	#endregion

	#region ControlStylesEnum
	/// <summary>
	/// Bit values, each a power of two except kMultipleCheckStyle, so styles combine with bitwise
	/// OR and are tested by masking.
	/// </summary>
	public enum ControlStylesEnum
	{
		kHorizontal = 1,
		kVertical = 2,
		kShadowText = 4,
		kLeft = 8,
		kRight = 16,
		kTop = 32,
		kBottom = 64,
		k3DIn = 128,
		k3DOut = 256,
		kPopupStyle = 512,
		kCheckStyle = 1024,
		/// <summary>
		/// 1025 is kCheckStyle (1024) plus kHorizontal (1), so a mask test for either bit also
		/// matches this value.
		/// </summary>
		kMultipleCheckStyle = 1025,
		kNoTextStyle = 2048,
		kNoDrawStyle = 4096,
		kDoubleClickStyle = 8192,
		kNoFrame = 16384
	}
	#endregion

	#region EffectTypeEnum
	public enum EffectTypeEnum
	{
		EffectTypeNone = 0,
		EffectTypeDistortion = 1,
		EffectTypeLoFi = 2,
		EffectTypeEnsemble = 3,
		EffectTypePhaser = 4,
		EffectTypeEQ = 5,
		EffectTypeVocoder = 6,
		EffectTypeDelay = 7,
		EffectTypeChorus = 8,
		EffectTypeTremolo = 9,
		EffectTypeReverb = 10,
		EffectTypeCompressor = 11,
		EffectTypeFilterbank = 12,
		EffectTypeHarmonicExciter = 13
	}
	#endregion

	#region EnvelopeSection
	/// <summary>
	/// One envelope segment: lengths and a type code, start and end values and a slope, plus four
	/// rectangles.
	/// </summary>
	public struct EnvelopeSection
	{
		public int length;
		public int scaledLength;
		public int type;
		public double initialValue;
		public double finalValue;
		public double slope;
		public Rectangle slopeRect;
		public Rectangle initialValueRect;
		public Rectangle finalValueRect;
		public Rectangle sectionRect;
	}

	/// <summary>
	/// Same layout as EnvelopeSection but with separate x and y coordinates for the start and end
	/// points.
	/// </summary>
	public struct EnvelopeSection2
	{
		public int length;
		public int scaledLength;
		public int type;
		public double initialX;
		public double initialY;
		public double finalX;
		public double finalY;
		public double slope;
		public Rectangle slopeRect;
		public Rectangle initialValueRect;
		public Rectangle finalValueRect;
		public Rectangle sectionRect;
	}
	#endregion

	#region KeyImageStretchType
	public enum KeyImageStretchType
	{
		ClipImageTop = 0,
		StretchImageHeight = 1,
		StretchImageHeightAndWidth = 2
	}
	#endregion

	#region KnobTypeEnum
	/// <summary>
	/// Numbering starts at 1, so the zero default of an unassigned field matches neither member.
	/// </summary>
	public enum KnobTypeEnum
	{
		InnerKnob = 1,
		OuterKnob = 2
	}
	#endregion

	#region LFODisplayEnum
	public enum LFODisplayEnum
	{
		LFODisplaySingle = 0,
		LFODisplayDual = 1
	}
	#endregion

	#region MidiMessageTypeEnum
	public enum MidiMessageTypeEnum
	{
		MidiMessageControlChange = 0,
		MidiMessagePitchBend = 1,
		MidiMessageAftertouch = 2
	}
	#endregion

	#region ModuleAction
	public enum ModuleAction
	{
		ModuleActionNone = 0,
		ModuleActionAll = 1,
		ModuleActionHelp = 2,
		ModuleActionLoadPreset = 3,
		ModuleActionLoadRandom = 4,
		ModuleActionLock = 5,
		ModuleActionView = 6,
		ModuleActionZoom = 7
	}
	#endregion
}
