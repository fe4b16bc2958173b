// Stands in for the CodeStage Anti-Cheat plug-in: obscured types hold their value plainly and
// convert both ways; the detectors never fire.

using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
	{
		private int value;

		private ObscuredInt(int value) { this.value = value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.value; }
		public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt((int)(input.value + 1)); }
		public static ObscuredInt operator --(ObscuredInt input) { return new ObscuredInt((int)(input.value - 1)); }
		public int GetDecrypted() { return value; }
		public bool Equals(ObscuredInt other) { return value.Equals(other.value); }
		public int CompareTo(ObscuredInt other) { return value.CompareTo(other.value); }
		public override bool Equals(object obj) { return obj is ObscuredInt o ? Equals(o) : obj is int v && value.Equals(v); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format) { return value.ToString(format); }
	}

	[Serializable]
	public struct ObscuredLong : IEquatable<ObscuredLong>, IComparable<ObscuredLong>
	{
		private long value;

		private ObscuredLong(long value) { this.value = value; }

		public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
		public static implicit operator long(ObscuredLong value) { return value.value; }
		public static ObscuredLong operator ++(ObscuredLong input) { return new ObscuredLong((long)(input.value + 1)); }
		public static ObscuredLong operator --(ObscuredLong input) { return new ObscuredLong((long)(input.value - 1)); }
		public long GetDecrypted() { return value; }
		public bool Equals(ObscuredLong other) { return value.Equals(other.value); }
		public int CompareTo(ObscuredLong other) { return value.CompareTo(other.value); }
		public override bool Equals(object obj) { return obj is ObscuredLong o ? Equals(o) : obj is long v && value.Equals(v); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format) { return value.ToString(format); }
	}

	[Serializable]
	public struct ObscuredShort : IEquatable<ObscuredShort>, IComparable<ObscuredShort>
	{
		private short value;

		private ObscuredShort(short value) { this.value = value; }

		public static implicit operator ObscuredShort(short value) { return new ObscuredShort(value); }
		public static implicit operator short(ObscuredShort value) { return value.value; }
		public static ObscuredShort operator ++(ObscuredShort input) { return new ObscuredShort((short)(input.value + 1)); }
		public static ObscuredShort operator --(ObscuredShort input) { return new ObscuredShort((short)(input.value - 1)); }
		public short GetDecrypted() { return value; }
		public bool Equals(ObscuredShort other) { return value.Equals(other.value); }
		public int CompareTo(ObscuredShort other) { return value.CompareTo(other.value); }
		public override bool Equals(object obj) { return obj is ObscuredShort o ? Equals(o) : obj is short v && value.Equals(v); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format) { return value.ToString(format); }
	}

	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
	{
		private float value;

		private ObscuredFloat(float value) { this.value = value; }

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.value; }
		public static ObscuredFloat operator ++(ObscuredFloat input) { return new ObscuredFloat((float)(input.value + 1)); }
		public static ObscuredFloat operator --(ObscuredFloat input) { return new ObscuredFloat((float)(input.value - 1)); }
		public float GetDecrypted() { return value; }
		public bool Equals(ObscuredFloat other) { return value.Equals(other.value); }
		public int CompareTo(ObscuredFloat other) { return value.CompareTo(other.value); }
		public override bool Equals(object obj) { return obj is ObscuredFloat o ? Equals(o) : obj is float v && value.Equals(v); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format) { return value.ToString(format); }
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>, IComparable<ObscuredBool>
	{
		private bool value;

		private ObscuredBool(bool value) { this.value = value; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.value; }
		public bool GetDecrypted() { return value; }
		public bool Equals(ObscuredBool other) { return value.Equals(other.value); }
		public int CompareTo(ObscuredBool other) { return value.CompareTo(other.value); }
		public override bool Equals(object obj) { return obj is ObscuredBool o ? Equals(o) : obj is bool v && value.Equals(v); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		private readonly string value;

		private ObscuredString(string value) { this.value = value; }

		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return (object)value == null ? null : value.value; }
		public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
		public static bool operator !=(ObscuredString a, ObscuredString b) { return (string)a != (string)b; }
		public int Length { get { return value.Length; } }
		public bool Equals(ObscuredString other) { return (string)other == value; }
		public override bool Equals(object obj) { return obj is ObscuredString o ? Equals(o) : obj is string s && s == value; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value; }
	}
}

namespace CodeStage.AntiCheat.Detectors
{
	public static class ObscuredCheatingDetector
	{
		public static void StartDetection(Action callback) { }
	}

	public static class SpeedHackDetector
	{
		public static void StartDetection(Action callback) { }
	}
}
