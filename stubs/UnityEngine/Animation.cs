// Stand-in for Unity's animation (the engine is not on this machine): an Animator keeps the parameter
// values it is given (nothing is drawn), and AnimationCurve evaluates its keys by Hermite interpolation
// with their tangents, clamped outside the first and last key.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		readonly List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { foreach (Keyframe k in keys) Insert(k); }

		public Keyframe[] keys { get { return m_Keys.ToArray(); } }
		public int length { get { return m_Keys.Count; } }

		public int AddKey(float time, float value) { return Insert(new Keyframe(time, value)); }

		int Insert(Keyframe k)
		{
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < k.time) i++;
			if (i < m_Keys.Count && m_Keys[i].time == k.time) return -1;
			m_Keys.Insert(i, k);
			return i;
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			Keyframe a = m_Keys[i - 1], b = m_Keys[i];
			float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			// An infinite tangent gives an infinite or NaN value here between the keys. Unity
			// evaluates such a tangent as a constant step.
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt
				+ (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * dt;
		}
	}
}
