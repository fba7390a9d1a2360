using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Bit flags that can be combined with OR.
	/// </summary>
	public enum ControlStylesEnum
	{
		kHorizontal = 0x00000001,	// 1
		kVertical = 0x00000002,		// 2
		kShadowText = 0x00000004,		// 4
		kLeft = 0x00000008,		// 8
		kRight = 0x00000010,		// 16
		kTop = 0x00000020,		// 32
		kBottom = 0x00000040,		// 64
		k3DIn = 0x00000080,		// 128
		k3DOut = 0x00000100,		// 256
		kPopupStyle = 0x00000200,		// 512
		kCheckStyle = 0x00000400,		// 1024
		/// <summary>
		/// This value is kCheckStyle with the kHorizontal bit also set, so testing for kCheckStyle
		/// with a mask also matches kMultipleCheckStyle.
		/// </summary>
		kMultipleCheckStyle = 0x00000401,		// 1025
		kNoTextStyle = 0x00000800,		// 2048
		kNoDrawStyle = 0x00001000,		// 4096
		kDoubleClickStyle = 0x00002000,		// 8192
		kNoFrame = 0x00004000,		// 16384
	}


	/// <summary>
	/// Same values as ControlStylesEnum, so casting between the two keeps the meaning; change both
	/// together.
	/// </summary>
	public enum eControlStyle				// CControl styles
	{
		kHorizontal = 0x00000001,	// 1
		kVertical = 0x00000002,		// 2
		kShadowText = 0x00000004,		// 4
		kLeft = 0x00000008,		// 8
		kRight = 0x00000010,		// 16
		kTop = 0x00000020,		// 32
		kBottom = 0x00000040,		// 64
		k3DIn = 0x00000080,		// 128
		k3DOut = 0x00000100,		// 256
		kPopupStyle = 0x00000200,		// 512
		kCheckStyle = 0x00000400,		// 1024
		kMultipleCheckStyle = 0x00000401,		// 1025
		kNoTextStyle = 0x00000800,		// 2048
		kNoDrawStyle = 0x00001000,		// 4096
		kDoubleClickStyle = 0x00002000,		// 8192
		kNoFrame = 0x00004000,		// 16384
	}

	/// <summary>
	/// Values double as indices into a font table, so they must stay dense and in this order.
	/// </summary>
	public enum eFont						// font numbers
	{
		kSystem = 0,					//index 0 - needs to be equal to zero!
		kNormalVeryBig = 1,				//index 1
		kNormalBig = 2,					//index 2
		kNormal = 3,					//index 3-needs to be equal to three!
		kNormalSmall = 4,				//index 4
		kNormalSmaller = 5,				//index 5
		kNormalVerySmall = 6,			//index 6
		kSymbol = 7,					//index 7
		kComicSansMS = 8,
		kCourierNew = 9,
		kGeorgia = 10,
		kLucidaConsole = 11,
		kPalatinoLinotype = 12,
		kTahoma = 13,
		kTimesNewRoman = 14,
		kTrebuchetMS = 15,
		kVerdana = 16,
		kMSSansSerif = 17,
		kMSSerif = 18,
		kCalibri = 19,
	}

	/// <summary>
	/// Face values are bit flags; combine bold, italic and underline with OR, and 0 means no flags.
	/// </summary>
	public enum eTxtFace					// Text Faces
	{
		kNormalFace = 0,				// standard
		kBoldFace = 1,				// bold
		kItalicFace = 2,				// italic
		kUnderlineFace = 4,				// underline
	}

	public enum eHoriTxtAlign				// Horizontal Align
	{
		kLeftText = 0,				// align left
		kCenterText = 1,				// align center
		kRightText = 2,				// align right
	}

	public enum ePresetButtonType
	{
		SaveButton = 0,
		DeleteButton = 1,
	}

	public enum SliderTypeEnum				// CSlider types
	{
		HorizontalSlider = 0,
		VerticalSlider = 1,
	}

	public enum KnobTypeEnum				// CKnob types
	{
		InnerKnob = 1,
		OuterKnob = 2,
	}

	/// <summary>
	/// Diagonal values are sums of the two edge flags, for example ResizeUpLeft is 1 plus 4, giving
	/// 5.
	/// </summary>
	public enum ResizeDirectionEnum
	{
		ResizeNone = 0,
		ResizeUp = 1,
		ResizeDown = 2,
		ResizeLeft = 4,
		ResizeRight = 8,
		ResizeUpLeft = 5,
		ResizeUpRight = 9,
		ResizeDownLeft = 6,
		ResizeDownRight = 10,
	};

	public enum EnvelopeTypesEnums
	{
		LinearExponential,
		Exponential,
		Linear,
		MultiSegment,
	}

	/// <summary>
	/// Values run from 0 in declaration order.
	/// </summary>
	public enum LfoWaveTypesEnum : int
	{
		eLfoWaveSin,
		eLfoWaveTriangle,
		eLfoWaveSquare,
		eLfoWaveSaw,
		eLfoWaveStep,
		eLfoWaveGlide,
	}

	/// <summary>
	/// The value is the step sign, from +1 down to -1, so it can multiply an increment directly.
	/// </summary>
	public enum ButtonIncrementEnum			// Button increment type enums
	{
		Positive = 1,
		Zero = 0,
		Negative = -1,
	}

	/// <summary>
	/// Sequential layout keeps the four bytes in this order so the struct matches a native
	/// blend-function layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	[Serializable]
	public struct BLENDFUNCTION
	{
		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;
	}

	/// <summary>
	/// The Rectangle fields hold on-screen hit areas for the section and its handles.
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
	public struct EnvelopeSection2
	{
		public int length;					// in milliseconds (later to be converted to samples)
		public int scaledLength;			// the width of the section as drawn in the curve window - scaled from length
		public int type;
		public double initialX;				// between 0 and 1
		public double initialY;				// between 0 and 1
		public double finalX;				// between 0 and 1
		public double finalY;				// between 0 and 1
		public double slope;
		public Rectangle slopeRect;
		public Rectangle initialValueRect;
		public Rectangle finalValueRect;
		public Rectangle sectionRect;
	}
} // end namespace GUIEditor.GUI
