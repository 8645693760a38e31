using System.Linq;
using Microsoft.DirectX;

namespace Core.Sys.Utils
{
	public struct EnvelopePointVector4
	{
		public float m_time;
		public Vector4 m_value;

		public EnvelopePointVector4(float time, Vector4 value)
		{
			m_time = time;
			m_value = value;
		}
	}

	/// <summary>
	/// A colour envelope: X, Y, Z and W hold red, green, blue and alpha. The public parameterless
	/// constructor lets the XML serializer of Util build one.
	/// </summary>
	public class KeyframedEnvelopeVector4 : KeyframedEnvelope<EnvelopePointVector4, Vector4>
	{
		public KeyframedEnvelopeVector4()
		{
		}

		public KeyframedEnvelopeVector4(Vector4 startValue, Vector4 endValue)
			: base(startValue, endValue)
		{
		}

		public KeyframedEnvelopeVector4(KeyframedEnvelopeVector4 envelope)
			: base(envelope)
		{
		}

		/// <summary>
		/// Gives the keyframe at index the new time and moves it to its place in time order, which
		/// index then holds.
		/// </summary>
		public void MovePoint(ref int index, float time)
		{
			EnvelopePointVector4 point = Points[index];
			Points.RemoveAt(index);
			point.m_time = time;
			index = FindIndex(time);
			Points.Insert(index, point);
		}

		public override bool Equals(object obj)
		{
			KeyframedEnvelopeVector4 envelope = obj as KeyframedEnvelopeVector4;
			return envelope != null && Points.SequenceEqual(envelope.Points);
		}

		public override int GetHashCode()
		{
			return Points.Count;
		}

		protected override float TimeOf(EnvelopePointVector4 point)
		{
			return point.m_time;
		}

		protected override Vector4 ValueOf(EnvelopePointVector4 point)
		{
			return point.m_value;
		}

		protected override EnvelopePointVector4 MakePoint(float time, Vector4 value)
		{
			return new EnvelopePointVector4(time, value);
		}

		protected override Vector4 Interpolate(Vector4 from, Vector4 to, float amount)
		{
			return new Vector4(
				from.X + (to.X - from.X) * amount,
				from.Y + (to.Y - from.Y) * amount,
				from.Z + (to.Z - from.Z) * amount,
				from.W + (to.W - from.W) * amount);
		}
	}
}
