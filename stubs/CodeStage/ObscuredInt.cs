// Stand-in for the Anti-Cheat Toolkit's ObscuredInt (the toolkit is not on this machine): an int kept
// as it is, converting to and from int; nothing is obscured.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		readonly int m_Value;

		ObscuredInt(int value) { m_Value = value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.m_Value; }

		public bool Equals(ObscuredInt other) { return m_Value == other.m_Value; }
		public override bool Equals(object obj) { return obj is ObscuredInt o && Equals(o); }
		public override int GetHashCode() { return m_Value.GetHashCode(); }
		public override string ToString() { return m_Value.ToString(); }
	}
}
