/*
 * Holds one named waveform (sample data plus length, sampling rate and interval) and writes it to,
 * and reads it from, an XML element with the samples as comma-separated integers. Static helpers
 * fill caller-supplied buffers with one cycle of a standard shape, either plain or built from an
 * attack/hold/decay pulse. Other helpers reshape buffers by peak normalizing, phase rotation,
 * symmetry warping and resampling. Helpers that wrap indices with length - 1 as a bit mask expect
 * power-of-two lengths.
 */
using System;
using System.Xml;
namespace GUIEditor.WaveData
{
	public class Waveform
	{
		/// <summary>
		/// The defaults give a zero-filled buffer of 1024 samples.
		/// </summary>
		public Waveform()
		{
			Name = "New waveform";
			Length = 1024;
			SamplingRate = 44100;
			SamplingInterval = 2;
			Data = new float[Length];
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// All five attributes are required. Data is sized from the length attribute and the
		/// samples list is read into it, so the list must hold no more values than length.
		/// </summary>
		public Waveform( XmlNode node)
		{
			Name = node.Attributes["name"].Value;
			Length = Convert.ToInt32( node.Attributes["length"].Value);
			SamplingRate = Convert.ToInt32( node.Attributes["samplingRate"].Value);
			SamplingInterval = Convert.ToInt32( node.Attributes["samplingInterval"].Value);
			Data = new float[Length];
			ConvertStringToSamples( node.Attributes["samples"].Value, Data);


	}
		/// <summary>
		/// Builds a detached Waveform element with the attributes the XML constructor reads; the
		/// caller must append it to the document.
		/// </summary>
		public System.Xml.XmlElement Save(XmlDocument xmlDocument)
		{
			System.Xml.XmlElement parentElement = xmlDocument.CreateElement("Waveform");

			XmlAttribute attribute = xmlDocument.CreateAttribute("name");
			XmlAttribute attribute2 = xmlDocument.CreateAttribute("length");	
			XmlAttribute attribute3 = xmlDocument.CreateAttribute("samplingRate");	
			XmlAttribute attribute4 = xmlDocument.CreateAttribute("samplingInterval");	
			XmlAttribute attribute5 = xmlDocument.CreateAttribute("samples");	

			attribute.Value = Name;
			attribute2.Value = Length.ToString();
			attribute3.Value = SamplingRate.ToString();
			attribute4.Value = SamplingInterval.ToString();

			attribute5.Value = ConvertSamplesToString( Data);

			parentElement.Attributes.Append(attribute);
			parentElement.Attributes.Append(attribute2);
			parentElement.Attributes.Append(attribute3);
			parentElement.Attributes.Append(attribute4);
			parentElement.Attributes.Append(attribute5);

			return parentElement;
		}

		public static void CreaveWaveformSine( float[] buffer )
		{
			// Writes one full sine period across the buffer. A length of 4 gives 0, 1, 0, -1, to
			// float precision.
			double omega = 2.0 * Math.PI / Convert.ToDouble(buffer.Length);
			for(int i=0; i<buffer.Length; i++)
			{
				buffer[i] = Convert.ToSingle( Math.Sin( Convert.ToDouble( i ) * omega ));
			}
		}

		public static void CreateWaveformPulse(float[] buffer, float pulseWidthPercentage, float attackTimePercentage, float attackCurve, float decayTimePercentage, float decayCurve)
		{
			int length = buffer.Length;
			// Percentages are of the buffer length: with 1000 samples, a 10% attack gives 100
			// samples.
			int attackSize = Convert.ToInt32( attackTimePercentage * 0.01f * Convert.ToSingle( length));
			int decaySize = Convert.ToInt32( decayTimePercentage * 0.01f * Convert.ToSingle( length));
			int pulseWidth = Convert.ToInt32( pulseWidthPercentage * 0.01f * Convert.ToSingle( length));
			
			int i = 0;
			
			double accumulator = 0.0;
			double curveCoeff = 1.0;
			
			float value = 0.0f;
			
			// A curve of 0 gives a curve value of exactly 1, which selects the linear ramps below.
			// Larger curves give smaller values and a more bent exponential; curve 1 gives 0.001.
			double attackCurveValue = Math.Pow( 0.001, Convert.ToDouble( attackCurve ) );
			double decayCurveValue = Math.Pow( 0.001, Convert.ToDouble( decayCurve ) );
			
			float attackCurveNorming = Convert.ToSingle( 1.0 / ( 1.0 - attackCurveValue ));
			float decayCurveNorming = Convert.ToSingle( 1.0 / ( 1.0 - decayCurveValue ));

			if( pulseWidth == 0 )
				pulseWidth = 1;
			
			if( attackSize > 0 )
			{
				// Per-sample factor chosen so that curveCoeff, starting at 1, reaches the curve
				// value after attackSize steps.
				accumulator = Math.Pow( attackCurveValue, 1.0 / Convert.ToDouble( attackSize ));
			}
			
			for( int j=0; j<attackSize; j++ )
			{
				// The exponential case maps curveCoeff, running from 1 down to the curve value,
				// onto 0 up to 1 using the norming factor. The linear case is j / attackSize.
				value = attackCurveValue == 1.0 ? Convert.ToSingle( j ) / Convert.ToSingle( attackSize ) : 1.0f - ( attackCurveNorming * Convert.ToSingle( curveCoeff - attackCurveValue));
				buffer[ i ] = value;
				curveCoeff *= accumulator;
				i++;
			}
			
			// The hold stage writes 1 up to the pulse width. When the attack is as long as the
			// pulse or longer, no hold is written and the decay starts from the last attack value
			// instead of 1.
			if( attackSize < pulseWidth )
			{
				for( int j=0; j< pulseWidth - attackSize; j++ )
				{
					buffer[ i ] = 1.0f;
					i++;
				}
				curveCoeff = 1.0;
			}
			else
			{
				curveCoeff = value;
			}

			accumulator = 0.0;
			
			if( decaySize > 0 )
			{
				accumulator = Math.Pow( decayCurveValue, 1.0 / Convert.ToDouble( decaySize ));
			}
			
			for( int j=0; j<decaySize; j++ )
			{
				if( i >= length )
					break;
				// Linear decay scales the start level by 1 - j / decaySize, while exponential
				// decay maps curveCoeff onto the normed curve. The length check stops the decay at
				// the buffer end, and any remaining samples are zeroed.
				buffer[ i ] = decayCurveValue == 1.0 ? Convert.ToSingle( curveCoeff ) * ( 1.0f - Convert.ToSingle( j ) / Convert.ToSingle( decaySize )) : decayCurveNorming * Convert.ToSingle(curveCoeff - decayCurveValue);

				curveCoeff *= accumulator;
				i++;
			}
			while( i < length )
			{
				buffer[ i ] = 0.0f;
				i++;
			}



		}

		public static void CreateWaveformSquare(float[] buffer, float attackTimePercentage, float attackCurve, float decayTimePercentage, float decayCurve)
		{
			// A 50% pulse mapped from 0..1 to -1..1.
			CreateWaveformPulse( buffer, 50.0f, attackTimePercentage, attackCurve, decayTimePercentage, decayCurve );
			for( int i = 0; i<buffer.Length; i++)
			{
				buffer[i] = 2.0f * ( buffer[i] - 0.5f);
			}
		}

		public static void CreateWaveformTriangle(float[] buffer, float attackTimePercentage, float attackCurve, float decayTimePercentage, float decayCurve)
		{
			// A running sum of the bipolar square turns it into a ramp up and a ramp down; each
			// sample holds the sum of the samples before it. The mean is then removed and the peak
			// scaled to 1.
			CreateWaveformPulse( buffer, 50.0f, attackTimePercentage, attackCurve, decayTimePercentage, decayCurve );
			float tmp=0.0f;
			int i;
			for( i = 0; i<buffer.Length; i++)
			{
				float y1 = 2.0f * ( buffer[i] - 0.5f);
				buffer[i] = tmp;
				tmp += y1;
			}

			float DCOffset = WaveformDC( buffer );
			for( i=0; i<buffer.Length; i++)
			{
				buffer[i] -= DCOffset;
			}

			NormalizeWaveform(buffer);
		}
		public static void CreateWaveformSawtooth(float[] buffer, float attackTimePercentage, float attackCurve, float decayTimePercentage, float decayCurve)
		{
			// The pulse width equals the attack time, so the rising ramp makes up the whole pulse
			// before the decay.
			CreateWaveformPulse( buffer, attackTimePercentage, attackTimePercentage, attackCurve, decayTimePercentage, decayCurve );
			for( int i = 0; i<buffer.Length; i++)
			{
				buffer[i] = 2.0f * ( buffer[i] - 0.5f);
			}
		}

		public static void CreaveWaveformSquare( float[] buffer )
		{
			int length  = buffer.Length;

			// With an odd length, the extra sample goes to the negative half.
			int n = buffer.Length >> 1;

			int i;
			for( i=0; i<n; i++)
			{
				buffer[i] = 1.0f;
			}
			for( i=n; i<length; i++)
			{
				buffer[i] = -1.0f;
			}
		}
		
		public static void CreateWaveformSawtooth( float[] buffer )
		{
			// Rises from -1 by 2 / length per sample: a length of 8 gives -1, -0.75 … 0.75.
			float step = 1.0f / Convert.ToSingle(buffer.Length >> 1);
			int length = buffer.Length;
			for( int i = 0; i<length; i++)
			{
				buffer[i] =  Convert.ToSingle(i) * step - 1.0f;
			}			
		}

		public static void CreateWaveformTriangle( float[] buffer )
		{
			int length = buffer.Length;

			// Builds four quarter-length ramps: a length of 8 gives 0, 0.5, 1, 0.5, 0, -0.5, -1,
			// -0.5. Samples beyond four times the quarter length are not written.
			int n45 = length >> 2;
			int n90 = length >> 1;
			int n135 = n45 * 3;
			float oneOver45 = 1.0f / Convert.ToSingle(n45);
			
			int i=0, j=n45;
			for( i=0; i<n45; i++)
			{
				buffer[i] = Convert.ToSingle(i) * oneOver45;
			}

			i = 0;
			while( i < n45)
			{
				buffer[j] = 1.0f - Convert.ToSingle(i) * oneOver45;
				i++;
				j++;
			}

			for( i=0, j=n90; i<n45; i++, j++)
			{
				buffer[j] = Convert.ToSingle(-i) * oneOver45;
			}
			
			for( i=0, j=n135; i<n45; i++, j++)
			{
				buffer[j] = Convert.ToSingle(i) * oneOver45 - 1.0f;
			}


			
		}

		public static float WaveformMaximum(float[] data)
		{
			// Returns the peak absolute value, or 0 for an empty buffer.
			float max = 0.0f;
			for(int i=0; i<data.Length; i++)
			{
				float tmp = Math.Abs( data[i]);
				if( tmp > max)
				{
					max = tmp;
				}
			}
			return max;
		}

		public static float WaveformDC(float[] data)
		{
			float accu = 0.0f;
			for( int i=0; i<data.Length; i++)
			{
				accu += data[i];
			}
			return accu / Convert.ToSingle( data.Length);
		}


		public static void ScaleWaveform(float[] data, float gain)
		{
			for(int i=0; i<data.Length; i++)
			{
				data[i] *= gain;
			}
		}

		public static void NormalizeWaveform(float[] data)
		{
			// Scales the buffer so its peak absolute value becomes 1.
			float max = WaveformMaximum( data);
			ScaleWaveform( data, 1.0f / max);

		}

		public static void PhaseShiftWaveform( float[] input, float[] output, int phase)
		{
			int length = input.Length;
			// Rotates left by phase: with length 8 and phase 3, output[0] is input[3] and
			// output[5] is input[0]. The mask also maps a phase of -1 to 7.
			int mask = length-1;
			int pos = phase & mask;
			for( int i=0; i<length; i++)
			{
				output[ i] = input[ pos];
				pos = ( pos + 1) & mask;
			}
		}

		public static void ApplySymmetry( float[] input, float[] output, int symmetryPoint, float symmetryAmount)
		{
			int n = input.Length;
			int mask = n - 1;

			// The output's first s1 samples are stretched from input[0..symmetryPoint] and the
			// remaining s2 from the rest. An amount of 0 keeps the split point, and larger amounts
			// move it right. For n 1024, point 512 and amount 0.5, s1 is 768 and s2 is 256.
			int s1 = Convert.ToInt32( Convert.ToSingle(symmetryPoint) * (symmetryAmount + 1.0f));
			int s2 = n - s1;
			// The clamps keep each segment at least 2 samples long.
			if( s1 > ( n - 2) )
			{
				s1 = n-2;
				s2 = 2;
			}
			else if( s2 > ( n-2) )
			{
				s2 = n-2;
				s1 = 2;
			}

			// Read step per output sample in each segment. For the example above, it is 512/768 ≈
			// 0.667 in the first segment and 511/256 ≈ 1.996 in the second.
			double ratio1 = Convert.ToDouble( symmetryPoint) / Convert.ToDouble( s1);
			double ratio2 = Convert.ToDouble( n - symmetryPoint - 1) / Convert.ToDouble( s2 );
			
			int i;
			for( i=0; i<s1; i++)
			{
				double tmp = Convert.ToDouble( i) * ratio1;
				double y0 = Math.Truncate( tmp);
				float frac = Convert.ToSingle( tmp - y0);				
				int ti = Convert.ToInt32( y0);
				// Interpolates linearly between the truncated position and the next sample,
				// wrapping at the end.
				output[ i] = input[ ti] + frac * ( input[ ( ti + 1) & mask] - input[ ti]);
			}

			for( i=0; i<s2; i++)
			{
				double tmp= Convert.ToDouble( i) * ratio2;
				double y0 = Math.Truncate( tmp );
				float frac = Convert.ToSingle( tmp - y0);
				int ti = ( symmetryPoint + Convert.ToInt32( y0)) & mask;
				output[ i+s1] = input[ ti] + frac * ( input[ ( ti + 1) & mask] - input[ ti]);
			}
		}

		public static void InterpolateWaveform( float[] input, float[] output, float speed)
		{
			// Reads input at a position that advances by speed per output sample and wraps into
			// [0, length). Speed 2 steps through every other sample and passes through the cycle
			// twice. Output receives as many samples as input holds.
			float val = 0.0f;
			float valMax = Convert.ToSingle(input.Length);
			int length = input.Length;
			int mask = length - 1;
			for( int i=0; i<length; i++)
			{
				float index = Convert.ToSingle( Math.Truncate( val) );
				float phase = val - index;
				int ii = Convert.ToInt32( index );
				output[i] = input[ii] + phase * ( input[ ( ii + 1) & mask] - input[ii] );
				val += speed;
				if( val >= valMax)
				{
					val -= valMax;
				}
				else if( val < 0.0f)
				{
					val += valMax;
				}
			}
		}

		/// <summary>
		/// Samples are stored as integers at 8192 per unit, so 0.5 is saved as 4096 and the
		/// resolution is 1/8192.
		/// </summary>
		static readonly float int2FloatConverter = 4.0f / 32768.0f; // 1/8192.0f

		static readonly float float2IntConverter = 32768/4.0f; // 8192.0f

		public static string ConvertSamplesToString(float[] samples)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			int numSamples = samples.Length;
			for(int i=0; i<numSamples; i++)
			{
				if(i>0)
				{
					sb.Append(",");
				}
				// Convert.ToInt32 rounds to the nearest integer rather than truncating.
				int samValue = Convert.ToInt32( float2IntConverter * samples[i]);
				sb.Append(samValue);
			}
			return sb.ToString();
		}


		public static void ConvertStringToSamples( string strSamples, float[] samples )
		{
			string[] samplesAsString = strSamples.Split(',');
			for(int i=0; i<samplesAsString.Length; i++)
			{
				// Fills only as many samples as the string holds; later entries of samples keep
				// their values.
				int samValue = Convert.ToInt32(samplesAsString[i]);
				samples[i] = Convert.ToSingle(samValue) * int2FloatConverter;
			}
		}

		public string Name;
		/// <summary>
		/// Length sizes Data in both constructors. SamplingRate and SamplingInterval are only
		/// stored and saved here.
		/// </summary>
		public int Length;
		public int SamplingRate;
		public int SamplingInterval;
		public float[] Data;

		public static void InterpolateWaveform( float[] input, float[] output)
		{
			// A ratio above 1 down-samples by taking the nearest input sample, so 1024 to 256
			// reads input[4 i]. Otherwise the method interpolates linearly: 256 to 1024 puts
			// output[5] a quarter of the way from input[1] to input[2].
			double ratio = Convert.ToDouble(input.Length) / Convert.ToDouble(output.Length);

			int mask = input.Length-1;
			if( ratio > 1.0f)
			{
				// down sample
				for( int i=0; i<output.Length; i++)
				{
					output[i] = input[ Convert.ToInt32(ratio * Convert.ToDouble(i)) ];
				}
				return;
			}

			// interpolate			
			for( int i=0; i<output.Length; i++)
			{
				double tmp= Convert.ToDouble( i) * ratio;
				double y0 = Math.Truncate( tmp);
				float frac = Convert.ToSingle( tmp - y0);				
				int ti = Convert.ToInt32( y0);
				output[ i] = input[ ti] + frac * ( input[ ( ti + 1) & mask] - input[ ti]);
			}


		}
	}
}
