// Stand-in for Xamarin.Mac's native-size numbers (System.nfloat, System.nint): 64-bit values as on a 64-bit Mac.
using System;
using System.Globalization;

namespace System
{
	[Serializable]
	public struct nfloat : IComparable, IComparable<nfloat>, IEquatable<nfloat>, IFormattable
	{
		// Mono's JIT treats System.nfloat/nint/nuint as native numbers and needs the one field named v.
		private readonly double v;
		public double Value { get { return v; } }
		public nfloat(double value) { v = value; }
		public nfloat(float value) { v = value; }

		public static readonly nfloat MaxValue = new nfloat(double.MaxValue);
		public static readonly nfloat MinValue = new nfloat(double.MinValue);
		public static readonly nfloat NaN = new nfloat(double.NaN);

		public static implicit operator nfloat(float v) { return new nfloat(v); }
		public static implicit operator nfloat(double v) { return new nfloat(v); }
		public static implicit operator nfloat(int v) { return new nfloat(v); }
		public static implicit operator nfloat(byte v) { return new nfloat(v); }
		public static implicit operator nfloat(long v) { return new nfloat(v); }
		public static implicit operator nfloat(uint v) { return new nfloat(v); }
		public static implicit operator nfloat(nint v) { return new nfloat(v.Value); }
		public static implicit operator double(nfloat v) { return v.Value; }
		public static explicit operator float(nfloat v) { return (float)v.Value; }
		public static explicit operator int(nfloat v) { return (int)v.Value; }
		public static explicit operator long(nfloat v) { return (long)v.Value; }
		public static explicit operator nint(nfloat v) { return new nint((long)v.Value); }

		public static nfloat operator +(nfloat a, nfloat b) { return new nfloat(a.Value + b.Value); }
		public static nfloat operator -(nfloat a, nfloat b) { return new nfloat(a.Value - b.Value); }
		public static nfloat operator *(nfloat a, nfloat b) { return new nfloat(a.Value * b.Value); }
		public static nfloat operator /(nfloat a, nfloat b) { return new nfloat(a.Value / b.Value); }
		public static nfloat operator %(nfloat a, nfloat b) { return new nfloat(a.Value % b.Value); }
		public static nfloat operator -(nfloat a) { return new nfloat(-a.Value); }
		public static nfloat operator ++(nfloat a) { return new nfloat(a.Value + 1); }
		public static nfloat operator --(nfloat a) { return new nfloat(a.Value - 1); }
		public static bool operator ==(nfloat a, nfloat b) { return a.Value == b.Value; }
		public static bool operator !=(nfloat a, nfloat b) { return a.Value != b.Value; }
		public static bool operator <(nfloat a, nfloat b) { return a.Value < b.Value; }
		public static bool operator >(nfloat a, nfloat b) { return a.Value > b.Value; }
		public static bool operator <=(nfloat a, nfloat b) { return a.Value <= b.Value; }
		public static bool operator >=(nfloat a, nfloat b) { return a.Value >= b.Value; }

		public int CompareTo(object obj) { return obj is nfloat ? CompareTo((nfloat)obj) : 1; }
		public int CompareTo(nfloat other) { return Value.CompareTo(other.Value); }
		public bool Equals(nfloat other) { return Value.Equals(other.Value); }
		public override bool Equals(object obj) { return obj is nfloat && Equals((nfloat)obj); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(CultureInfo.CurrentCulture); }
		public string ToString(string format) { return Value.ToString(format, CultureInfo.CurrentCulture); }
		public string ToString(string format, IFormatProvider provider) { return Value.ToString(format, provider); }
	}

	[Serializable]
	public struct nint : IComparable, IComparable<nint>, IEquatable<nint>, IFormattable
	{
		private readonly long v;
		public long Value { get { return v; } }
		public nint(long value) { v = value; }
		public nint(int value) { v = value; }

		public static implicit operator nint(int v) { return new nint(v); }
		public static implicit operator nint(long v) { return new nint(v); }
		public static implicit operator long(nint v) { return v.Value; }
		public static explicit operator int(nint v) { return (int)v.Value; }
		public static explicit operator uint(nint v) { return (uint)v.Value; }
		// A native handle: views made from unmanaged code pass their (nint) handle to the IntPtr base constructor.
		public static implicit operator IntPtr(nint v) { return new IntPtr(v.Value); }

		public static nint operator +(nint a, nint b) { return new nint(a.Value + b.Value); }
		public static nint operator -(nint a, nint b) { return new nint(a.Value - b.Value); }
		public static nint operator *(nint a, nint b) { return new nint(a.Value * b.Value); }
		public static nint operator /(nint a, nint b) { return new nint(a.Value / b.Value); }
		public static nint operator %(nint a, nint b) { return new nint(a.Value % b.Value); }
		public static nint operator -(nint a) { return new nint(-a.Value); }
		public static nint operator ++(nint a) { return new nint(a.Value + 1); }
		public static nint operator --(nint a) { return new nint(a.Value - 1); }
		public static bool operator ==(nint a, nint b) { return a.Value == b.Value; }
		public static bool operator !=(nint a, nint b) { return a.Value != b.Value; }
		public static bool operator <(nint a, nint b) { return a.Value < b.Value; }
		public static bool operator >(nint a, nint b) { return a.Value > b.Value; }
		public static bool operator <=(nint a, nint b) { return a.Value <= b.Value; }
		public static bool operator >=(nint a, nint b) { return a.Value >= b.Value; }

		public int CompareTo(object obj) { return obj is nint ? CompareTo((nint)obj) : 1; }
		public int CompareTo(nint other) { return Value.CompareTo(other.Value); }
		public bool Equals(nint other) { return Value == other.Value; }
		public override bool Equals(object obj) { return obj is nint && Equals((nint)obj); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(CultureInfo.CurrentCulture); }
		public string ToString(string format, IFormatProvider provider) { return Value.ToString(format, provider); }
	}
}
