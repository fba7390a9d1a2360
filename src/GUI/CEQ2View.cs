/*
 * Defines an editor view for a two-band equalizer display that links six parameters (a frequency,
 * a gain and a type for each of a low and a high band) to the parent's parameter chunk. Links are
 * resolved by id from XML attributes on load, written back as ids by Save, carried over by
 * CreateClone and emitted in fixed order as tags for the generated Objective-C view.
 * CalculateFrequencyResponse fills the base class's response array for the preview curve.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor;
using GUIEditor.PropertyEditors;
using GUIEditor.ParameterMetadata;
using GUIEditor.DSP;


namespace GUIEditor.GUI
{
	internal class CEQ2View : CBaseFrequencyDisplayView
	{
		/// <summary>
		/// Each link stays null until set from an XML attribute, the property grid or a clone; Save
		/// skips a null link.
		/// </summary>
		private CParameter m_lowBandFreqParameter = null;
		private CParameter m_lowBandGainParameter = null;
		private CParameter m_lowBandTypeParameter = null;
		private CParameter m_highBandFreqParameter = null;
		private CParameter m_highBandGainParameter = null;
		private CParameter m_highBandTypeParameter = null;
		
		#region Class Properties
		
		/// <summary>
		/// The Editor attribute makes the property grid edit this and the five properties below
		/// through CParameterPropertyEditor.
		/// </summary>
		[ Editor( typeof( CParameterPropertyEditor ), typeof( UITypeEditor ) ) ]
		public CParameter LowBandFreqParameter
		{
			get { return m_lowBandFreqParameter; }
			set { m_lowBandFreqParameter = value; }
		}
		
		[ Editor( typeof( CParameterPropertyEditor ), typeof( UITypeEditor ) ) ]
		public CParameter LowBandGainParameter
		{
			get { return m_lowBandGainParameter; }
			set { m_lowBandGainParameter = value; }
		}

		[ Editor( typeof( CParameterPropertyEditor ), typeof( UITypeEditor ) ) ]
		public CParameter LowBandTypeParameter
		{
			get { return m_lowBandTypeParameter; }
			set { m_lowBandTypeParameter = value; }
		}

		
		[ Editor( typeof( CParameterPropertyEditor ), typeof( UITypeEditor ) ) ]
		public CParameter HighBandFreqParameter
		{
			get { return m_highBandFreqParameter; }
			set { m_highBandFreqParameter = value; }
		}

		[ Editor( typeof( CParameterPropertyEditor ), typeof( UITypeEditor ) ) ]
		public CParameter HighBandGainParameter
		{
			get { return m_highBandGainParameter; }
			set { m_highBandGainParameter = value; }
		}

		[ Editor( typeof( CParameterPropertyEditor ), typeof( UITypeEditor ) ) ]
		public CParameter HighBandTypeParameter
		{
			get { return m_highBandTypeParameter; }
			set { m_highBandTypeParameter = value; }
		}

		#endregion
	
		#region Constructors

		/// <summary>
		/// Used when the view is created fresh rather than loaded from XML; it sets the XML node
		/// name and the Objective-C class name.
		/// </summary>
		public CEQ2View()
		{
			m_nodeName						= "CEQ2View";
			m_objectiveCClassType			= "UIEQ2SpectrumView";
		}

		public CEQ2View( CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent )
			: base( skin, layout, dialog, node, parent )
		{
			// The parent must be a CViewContainer, since the cast throws for any other type, and
			// its data chunk is where parameter ids are looked up.
			CParameterChunk chunk = ((CViewContainer)parent).DataChunk;
			m_objectiveCClassType			= "UIEQ2SpectrumView";
	
			// Each attribute is optional and an absent one leaves its link null, which Save then
			// omits, so a load followed by a save keeps the same set of attributes.
			if ( node.Attributes["lowBandFreqParameter"] != null )
			{
				m_lowBandFreqParameter = chunk.GetParameter( node.Attributes["lowBandFreqParameter"].Value );
			}
			
			if ( node.Attributes["lowBandGainParameter"] != null )
			{
				m_lowBandGainParameter = chunk.GetParameter( node.Attributes["lowBandGainParameter"].Value );
			}
			
			if ( node.Attributes["lowBandTypeParameter"] != null )
			{
				m_lowBandTypeParameter = chunk.GetParameter( node.Attributes["lowBandTypeParameter"].Value );
			}

			if ( node.Attributes["highBandFreqParameter"] != null )
			{
				m_highBandFreqParameter = chunk.GetParameter( node.Attributes["highBandFreqParameter"].Value );
			}
			
			if ( node.Attributes["highBandGainParameter"] != null )
			{
				m_highBandGainParameter = chunk.GetParameter( node.Attributes["highBandGainParameter"].Value );
			}
			
			if ( node.Attributes["highBandTypeParameter"] != null )
			{
				m_highBandTypeParameter = chunk.GetParameter( node.Attributes["highBandTypeParameter"].Value );
			}
			
		}

		public CEQ2View( CSkin skin, CLayout layout, CDialog dialog, CView parent )
			: base( skin, layout, dialog, parent )
		{
			m_nodeName						= "CEQ2View";
			m_objectiveCClassType			= "UIEQ2SpectrumView";
		}

		protected override CView CreateClone( )
		{
			// The base builds the copy and this method adds the six links; only references are
			// copied, so the original and the clone share the same CParameter objects.
			CEQ2View newView			= base.CreateClone() as CEQ2View;

			newView.LowBandFreqParameter	= LowBandFreqParameter;
			newView.LowBandGainParameter	= LowBandGainParameter;
			newView.LowBandTypeParameter	= LowBandTypeParameter;
			
			newView.HighBandFreqParameter	= HighBandFreqParameter;
			newView.HighBandGainParameter	= HighBandGainParameter;
			newView.HighBandTypeParameter	= HighBandTypeParameter;
			
			return newView;
		}
		#endregion

	
		public override XmlElement Save( XmlElement parentElement )
		{
			// The base writes the common attributes and returns the element, to which the links
			// are added as parameter ids under the same attribute names the loading constructor
			// reads.
			XmlElement element = base.Save( parentElement );
	
			if ( m_lowBandFreqParameter != null )
			{
				element.SetAttribute( "lowBandFreqParameter", m_lowBandFreqParameter.Id );
			}

			if ( m_lowBandGainParameter != null )
			{
				element.SetAttribute( "lowBandGainParameter", m_lowBandGainParameter.Id );
			}
		
			if ( m_lowBandTypeParameter != null )
			{
				element.SetAttribute( "lowBandTypeParameter", m_lowBandTypeParameter.Id );
			}


			if ( m_highBandFreqParameter != null )
			{
				element.SetAttribute( "highBandFreqParameter", m_highBandFreqParameter.Id );
			}

			if ( m_highBandGainParameter != null )
			{
				element.SetAttribute( "highBandGainParameter", m_highBandGainParameter.Id );
			}
		
			if ( m_highBandTypeParameter != null )
			{
				element.SetAttribute( "highBandTypeParameter", m_highBandTypeParameter.Id );
			}
			
			return element;
		}


		#region Frequency Response Calculation

		protected override void CalculateFrequencyResponse( )
		{
			// The two band positions are fixed at one fifth and four fifths of the table using
			// integer division: with 100 points the indices are 20 and 80, with 7 points they are
			// 1 and 5 (28/5). None of the six linked parameters is read here.
			int numPoints	= m_frequencyResponse.Length;
			m_cutoffFrequencies = new int[ 2 ];
			m_cutoffFrequencies[0] = numPoints/5;
			m_cutoffFrequencies[1] = 4 * numPoints/5;
			
			
			int lowFreqIndex = m_cutoffFrequencies[0];
			int highFreqIndex = m_cutoffFrequencies[1];
			
			// The low band is a lowpass and the high band a highpass biquad, each at the table
			// frequency of its index, with fixed constant arguments.
			BiquadFilterCoefficients lowBandFilterCoefficients = new BiquadFilterCoefficients( FilterTypeEnum.eLowpass, m_frequencyTable[ lowFreqIndex ], 0.5, 1.0 );
			BiquadFilterCoefficients highBandFilterCoefficients = new BiquadFilterCoefficients( FilterTypeEnum.eHighpass, m_frequencyTable[ highFreqIndex ], 0.5, 0.5 );


			Complex unity = new Complex( 1.0, 0.0 );
			
			// At each point one is added to each band's complex response and the two sums are
			// multiplied, so the curve is the product of both bands; its log magnitude is taken
			// against the display's dB range.
			for ( int i=0; i<numPoints; i++ )
			{
				Complex hz1 = unity + lowBandFilterCoefficients.ComplexResponseAt( m_frequencyTable[ i ] ); 
				Complex hz2 = unity + highBandFilterCoefficients.ComplexResponseAt( m_frequencyTable[ i ] );
				
				Complex hz =  hz1 * hz2;
				
				m_frequencyResponse[ i ] = hz.GetLogMagnitude( m_minResponseDb, m_maxResponseDb );
			}
		}
		
		#endregion
		
		
		#region ObjectiveC Methods

		/// <summary>
		/// An unset link gives an empty tag. The order is low then high,
		/// each as frequency, gain, type.
		/// </summary>
		public override string[] GetObjectiveCTagsArray( )
		{
			return new string[]
			{
				GetParameterTag( m_lowBandFreqParameter ),
				GetParameterTag( m_lowBandGainParameter ),
				GetParameterTag( m_lowBandTypeParameter ),

				GetParameterTag( m_highBandFreqParameter ),
				GetParameterTag( m_highBandGainParameter ),
				GetParameterTag( m_highBandTypeParameter )
			};
		}

		/// <summary>
		/// Used only by GetObjectiveCTagsArray to turn each link into its id.
		/// </summary>
		private static string GetParameterTag( CParameter parameter )
		{
			return parameter != null ? parameter.Id : string.Empty;
		}
		
		protected override string GetObjectiveCInitParameters( )
		{
			// Appends space-separated Key:value pairs to the base string; colors and the text
			// style go through CView helpers, numbers through default string conversion, and
			// ShowAxis is lowercased so it reads true or false.
			return base.GetObjectiveCInitParameters()
				+ " LineColor:" + CView.GetObjectiveCColorCode(m_lineColor) 
				+ " LineColor2:" + CView.GetObjectiveCColorCode(m_lineColor2) 
				+ " BackColor:" + CView.GetObjectiveCColorCode(m_backColor) 
				+ " FrameColor:" + CView.GetObjectiveCColorCode(m_frameColor)
				+ " GridColor:" + CView.GetObjectiveCColorCode(m_gridColor)
				+ " AxisColor:" + CView.GetObjectiveCColorCode(m_axisColor)
				+ " PointBackColor:" + CView.GetObjectiveCColorCode(m_pointBackColor)
				+ " PointFrameColor:" + CView.GetObjectiveCColorCode(m_pointFrameColor)
				+ " MaxResponseDb:" + m_maxResponseDb
				+ " MinResponseDb:" + m_minResponseDb
				+ " YAxisSpacingDb:" + m_yAxisSpacingDb
				+ " AxisTextStyle:" + CView.GetObjectiveCStyleCode(m_axisTextStyle)
				+ " XAxisSpacingSemitones:" +m_xAxisSpacingSemitones.ToString()
				+ " YAxisWidth:" + m_yAxisWidth
				+ " PointRectSize:" + m_pointRectangeSize
				+ " ShowAxis:" + m_showAxis.ToString().ToLower();
		}

		#endregion
	}
}
