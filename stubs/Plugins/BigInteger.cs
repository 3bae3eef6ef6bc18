// Stand-in for the ScottGarland.BigInteger plug-in (an arbitrary-size integer kept as a decimal
// string by the game): only the members the game calls, each handing on to System.Numerics.BigInteger.
namespace ScottGarland
{
	public struct BigInteger
	{
		private readonly System.Numerics.BigInteger value;

		private BigInteger(System.Numerics.BigInteger value)
		{
			this.value = value;
		}

		public static BigInteger Parse(string text)
		{
			return new BigInteger(System.Numerics.BigInteger.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
		}

		public static implicit operator BigInteger(int v) { return new BigInteger(v); }
		public static implicit operator BigInteger(long v) { return new BigInteger(v); }

		public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
		public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
		public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
		public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }

		public static bool operator ==(BigInteger a, BigInteger b) { return a.value == b.value; }
		public static bool operator !=(BigInteger a, BigInteger b) { return a.value != b.value; }
		public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
		public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
		public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
		public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }

		public override bool Equals(object obj) { return obj is BigInteger other && value == other.value; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
	}
}
