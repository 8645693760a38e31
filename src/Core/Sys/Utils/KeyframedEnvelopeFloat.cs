/*
 * Binds the generic envelope to plain floats. EnvelopePointFloat pairs a time with a value, and
 * KeyframedEnvelopeFloat reads, makes and blends those points for the base class.
 */
namespace Core.Sys.Utils
{
	public struct EnvelopePointFloat
	{
		public float m_time;
		public float m_value;

		public EnvelopePointFloat(float time, float value)
		{
			m_time = time;
			m_value = value;
		}
	}

	public class KeyframedEnvelopeFloat : KeyframedEnvelope<EnvelopePointFloat, float>
	{
		public KeyframedEnvelopeFloat(float startValue, float endValue)
			: base(startValue, endValue)
		{
		}

		public KeyframedEnvelopeFloat(KeyframedEnvelopeFloat envelope)
			: base(envelope)
		{
		}

		protected override float TimeOf(EnvelopePointFloat point)
		{
			return point.m_time;
		}

		protected override float ValueOf(EnvelopePointFloat point)
		{
			return point.m_value;
		}

		protected override EnvelopePointFloat MakePoint(float time, float value)
		{
			return new EnvelopePointFloat(time, value);
		}

		protected override float Interpolate(float from, float to, float amount)
		{
			// Linear blend: from 0.2 to 0.8 at amount 0.25 gives 0.2 + 0.6 × 0.25 = 0.35.
			return from + (to - from) * amount;
		}
	}
}
