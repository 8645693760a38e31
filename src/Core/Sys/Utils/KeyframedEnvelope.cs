using System.Collections.Generic;

namespace Core.Sys.Utils
{
	/// <summary>
	/// Keyframes of a value over time, kept in time order. Between two keyframes the value is
	/// interpolated linearly; before the first and after the last it holds their values.
	/// </summary>
	public abstract class KeyframedEnvelope<TPoint, TValue> where TPoint : struct
	{
		private readonly List<TPoint> m_points = new List<TPoint>();

		protected KeyframedEnvelope()
		{
		}

		// Two keyframes, at time 0 and at time 1.
		protected KeyframedEnvelope(TValue startValue, TValue endValue)
		{
			m_points.Add(MakePoint(0f, startValue));
			m_points.Add(MakePoint(1f, endValue));
		}

		protected KeyframedEnvelope(KeyframedEnvelope<TPoint, TValue> envelope)
		{
			m_points.AddRange(envelope.m_points);
		}

		public List<TPoint> Points
		{
			get { return m_points; }
		}

		protected abstract float TimeOf(TPoint point);
		protected abstract TValue ValueOf(TPoint point);
		protected abstract TPoint MakePoint(float time, TValue value);
		protected abstract TValue Interpolate(TValue from, TValue to, float amount);

		public TValue Evaluate(float time)
		{
			if (m_points.Count == 0)
				return default(TValue);

			int next = FindIndex(time);
			if (next == 0)
				return ValueOf(m_points[0]);
			if (next == m_points.Count)
				return ValueOf(m_points[next - 1]);

			TPoint from = m_points[next - 1];
			TPoint to = m_points[next];
			float amount = (time - TimeOf(from)) / (TimeOf(to) - TimeOf(from));
			return Interpolate(ValueOf(from), ValueOf(to), amount);
		}

		/// <summary>
		/// Sets the value of the keyframe at exactly this time, else inserts a new keyframe in time
		/// order. Returns the keyframe's index.
		/// </summary>
		public int AddPoint(float time, TValue value)
		{
			int index = FindIndex(time);
			if (index < m_points.Count && TimeOf(m_points[index]) == time)
				m_points[index] = MakePoint(time, value);
			else
				m_points.Insert(index, MakePoint(time, value));
			return index;
		}

		// The index of the first keyframe at or after time, or Count when there is none.
		protected int FindIndex(float time)
		{
			int index = 0;
			while (index < m_points.Count && TimeOf(m_points[index]) < time)
				index++;
			return index;
		}
	}
}
