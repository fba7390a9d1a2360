/*
 * Declares the named constants of the GUI code: plain enums for corners, sliders, swipes, tab
 * views, module filters and text alignment, and bit-flag enums for resize direction, anchors,
 * scaling, control style and text face. Each option in a flag enum has its own power-of-two bit,
 * so options combine with bitwise OR and are tested with AND, and several named members are such
 * combinations. Some later enums give other names to bits of eControlStyle, so one style integer
 * can be tested through any of them. None carries the Flags attribute, so ToString on a combined
 * value that has no name prints the number.
 */
using System.Drawing;
using System.Drawing.Text;

namespace GUIEditor
{
	namespace GUI
	{
        public enum RectangleCorner
        {
            /// <summary>
            /// Members without explicit values number from 0 upward, so Left is 0 and Bottom is 3,
            /// in the same order as RectangleFieldEnum; a cast between the two keeps the side.
            /// </summary>
            RectangleCornerLeft,
            RectangleCornerTop,
            RectangleCornerRight,
            RectangleCornerBottom
        }

        public enum RectangleFieldEnum
		{
			RectangleLeft,
			RectangleTop,
			RectangleRight,
			RectangleBottom
		}

        /// <summary>
        /// Each single direction is its own bit, so a diagonal is the OR of two, e.g.
        /// ResizeDownRight = 2 | 8 = 10; test one direction with (value &amp; ResizeLeft) != 0. Up
        /// with Down (3) has no name.
        /// </summary>
        public enum ResizeDirectionEnum
        {
            ResizeNone      = 0,
            ResizeUp        = 1,
            ResizeDown      = 2,
            ResizeLeft      = 4,
            ResizeRight     = 8,

            ResizeUpLeft    = ResizeUp      | ResizeLeft,
            ResizeUpRight   = ResizeUp      | ResizeRight,
            ResizeDownLeft  = ResizeDown    | ResizeLeft,
            ResizeDownRight = ResizeDown    | ResizeRight
        }

        public enum ResizeTypeEnum { 
            ResizeFrameSize,
            ResizeFrameWidth
        };

        public enum SampleRegionsViewType
        {
            ViewRegions,
            ViewImport
        }

        public enum SliderTypeEnum { 
            HorizontalSlider,
            VerticalSlider
        };
        
        public enum SwipeType
        {
            /// <summary>
            /// SwipeNone is 0, the default value of a field of this type.
            /// </summary>
            SwipeNone,
            SwipeLeft,
            SwipeRight,
            SwipeUp,
            SwipeDown
        }

        public enum SynthModuleFilter
        {
            /// <summary>
            /// SynthModuleAll is 0 and so the default value of an unset filter.
            /// </summary>
            SynthModuleAll,
            SynthModuleGenerator,
            SynthModuleEffect,
            SynthModuleModulationSource,
            SynthModuleLayer
        }

        public enum SynthModuleTabActions
        {
            SynthModuleTabActionAdd,
            SynthModuleTabActionDelete,
            SynthModuleTabActionView,
            SynthModuleTabActionOther
        }

        public enum TabViewType
        {
            eViewTabs,
            eViewCategories,
            Static
        }

        /// <summary>
        /// Left, Right, Top and Bottom take bits 1, 2, 4 and 8, and every one of the 16
        /// combinations from 0 to 15 has a name, e.g. AnchorBottomTopLeft = 8 | 4 | 1 = 13.
        /// </summary>
        public enum ViewAnchorEnum
        {
            AnchorNone              = 0,
            AnchorLeft              = 1,
            AnchorRight             = 2,
            AnchorLeftRight         = AnchorLeft | AnchorRight,
            AnchorTop               = 4,
            AnchorTopLeft           = AnchorTop | AnchorLeft,        
            AnchorTopRight          = AnchorTop | AnchorRight,
            AnchorTopLeftRight      = AnchorTop | AnchorLeft | AnchorRight,
            AnchorBottom            = 8,
            AnchorBottomLeft        = AnchorBottom | AnchorLeft,        
            AnchorBottomRight       = AnchorBottom | AnchorRight,
            AnchorBottomLeftRight   = AnchorBottom | AnchorLeft | AnchorRight,
            AnchorBottomTop         = AnchorBottom | AnchorTop,        
            AnchorBottomTopLeft     = AnchorBottom | AnchorTop | AnchorLeft,        
            AnchorBottomTopRight    = AnchorBottom | AnchorTop | AnchorRight,        
            AnchorBottomTopLeftRight= AnchorBottom | AnchorTop | AnchorLeft | AnchorRight
        }
        
        public enum ViewScaling
        {
            /// <summary>
            /// ScaleCenter and ScaleSize are separate bits and can be ORed to 3, which has no name.
            /// </summary>
            ScaleOff    = 0x0000,
            ScaleCenter = 0x0001,
            ScaleSize   = 0x0002,
            /// <summary>
            /// NoScaling shares the value 0 with ScaleOff, so turning 0 back into a name may give
            /// either.
            /// </summary>
            NoScaling   = ScaleOff,
        }

        public enum eBlendType { eBlendNone, eBlendLinear, eBlendSine };

        // Caps types.
        public enum eCapsType
        {
            eNormalCaps = 0, 
            eSmallCaps  = 1, 
            eAllCaps    = 2, 
        };

        /// <summary>
        /// Each style is a bit in one integer, so a control's styles combine by OR and are tested
        /// with AND.
        /// </summary>
        public enum eControlStyle
		{
			kHorizontal     = 0x0001,
			kVertical       = 0x0002,
			kShadowText     = 0x0004,
            kLeft           = 0x0008,
            kRight          = 0x0010,
            kTop            = 0x0020,
            kBottom         = 0x0040,
            k3DIn           = 0x0080,
            k3DOut          = 0x0100,
            kPopupStyle     = 0x0200,
            kCheckStyle     = 0x0400,
            /// <summary>
            /// kMultipleCheckStyle is kCheckStyle plus the kHorizontal bit (0x0400 | 0x0001), so a
            /// test of (style &amp; kCheckStyle) != 0 is true for both; equality or a test of the
            /// 0x0001 bit tells them apart.
            /// </summary>
            kMultipleCheckStyle = 0x0401,
            kNoTextStyle    = 0x0800,
            kNoDrawStyle    = 0x1000,
            kDoubleClickStyle=0x2000,
            kNoFrame        = 0x4000,
        };

        // Font types.
        public enum eFont
        {
            kSystem         = 0,
            kNormalVeryBig  = 1,
            kNormalBig      = 2,
            kNormal         = 3,
            kNormalSmall    = 4,
            kNormalSmaller  = 5,
            kNormalVerySmall= 6,
            kSymbol         = 7,
			kComicSansMS    = 8,
            kCourierNew     = 9,
            kGeorgia        = 10,
            kLucidaConsole  = 11,
            kPalatinoLinotype=12,
            kTahoma         = 13,
            kTimesNewRoman  = 14,
            kTrebuchetMS    = 15,
            kVerdana        = 16,
            kMSSansSerif    = 17,
            kMSSerif        = 18,
            kCalibri        = 19,
			/// <summary>
			/// kCustom is 20, one past the last named font.
			/// </summary>
			kCustom	        = 20
        };

        /// <summary>
        /// eGradient_None is a second name for eNoGradient, value 0.
        /// </summary>
        public enum eGradientType { eNoGradient, eLinearGradient, ePathGradient, eGradient_None = eNoGradient };

        public enum eHorizontalTextAlignment { kLeftText, kCenterText, kRightText };

        public enum ePresetButtonType { SaveButton, DeleteButton };

        public enum eTextDirection
        {
            kTextDirectionLeftRight,
            kTextDirectionTopBottom,
            kTextDirectionBottomTop
        };

        public enum eTxtFace
        {
            /// <summary>
            /// Face bits combine, e.g. bold italic is 0x01 | 0x02 = 3; kNormalFace is 0, with no
            /// bits set.
            /// </summary>
            kNormalFace = 0x00,
            kBoldFace = 0x01,
            kItalicFace = 0x02,
            kUnderlineFace = 0x04,
        };

        public enum eVerticalTextAlignment { kTopText, kCenterTextVertical, kBottomText };  

        /// <summary>
        /// Bits of CStyle.Style that rendered tab images test. NO_FILL is the kNoFrame bit: the tab
        /// gets no outline.
        /// </summary>
        public enum StateStyle
        {
            NO_FILL = 0x4000
        };

        /// <summary>
        /// Bits of CStyle.Style that rendered button images test; they are the kNoFrame and
        /// kShadowText bits of eControlStyle.
        /// </summary>
        public enum eStyleFlags
        {
            styleDialogShadow = 0x0004,
            styleInvisibleFrame = 0x4000
        };

        /// <summary>
        /// A view style bit above those of eControlStyle: the background image has one frame per
        /// value, and the default value picks the frame.
        /// </summary>
        public enum eDrawStyle
        {
            kDrawStyleIsActiveBackImage = 0x8000
        };

        /// <summary>
        /// View style bits of the dropdowns: kStyleList is the kPopupStyle bit, and
        /// kStyleImageDisplaysValue the bit of eDrawStyle.kDrawStyleIsActiveBackImage.
        /// </summary>
        public enum EnumStyles
        {
            kStyleList = 0x0200,
            kStyleImageDisplaysValue = 0x8000
        };
    }
}
