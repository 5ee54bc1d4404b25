/*
 * Wraps two number kinds for game data. EInt holds an int and converts both ways without a cast.
 * BigInteger wraps System.Numerics.BigInteger, imported as Num so it does not clash with this
 * class's own name. It is an immutable reference type, and each of its operators returns a new
 * instance.
 */
using System.Globalization;
using Num = System.Numerics;

namespace Ixberex
{
    /// <summary>
    /// An int kept in a struct (table fields), converting to and from int.
    /// </summary>
    public struct EInt
    {
        /// <summary>
        /// The only state; a default EInt converts to 0.
        /// </summary>
        private int m_Value;

        public EInt(int value)
        {
            m_Value = value;
        }

        public static implicit operator EInt(int value)
        {
            return new EInt(value);
        }

        public static implicit operator int(EInt value)
        {
            return value.m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }

    /// <summary>
    /// Arbitrary size integer. A class, so a field that was never set is null.
    /// </summary>
    public class BigInteger
    {
        /// <summary>
        /// Readonly, so no operation changes an existing instance.
        /// </summary>
        private readonly Num.BigInteger m_Value;

        private BigInteger(Num.BigInteger value)
        {
            m_Value = value;
        }

        public BigInteger(long value)
        {
            m_Value = value;
        }

        /// <summary>
        /// Decimal digits; an empty text is 0.
        /// </summary>
        public BigInteger(string value)
        {
            // Null or whitespace gives zero; other text is trimmed and parsed, so " 42 " gives 42,
            // and text that is not a number makes Parse throw.
            m_Value = string.IsNullOrWhiteSpace(value) ? Num.BigInteger.Zero
                : Num.BigInteger.Parse(value.Trim(), CultureInfo.InvariantCulture);
        }

        public static implicit operator BigInteger(int value)
        {
            return new BigInteger(value);
        }

        public static implicit operator BigInteger(long value)
        {
            return new BigInteger(value);
        }

        public static BigInteger operator +(BigInteger a, BigInteger b)
        {
            // Each operator reads both operands' values, so neither may be null.
            return new BigInteger(a.m_Value + b.m_Value);
        }

        public static BigInteger operator -(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value - b.m_Value);
        }

        public static BigInteger operator *(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value * b.m_Value);
        }

        public static BigInteger operator /(BigInteger a, BigInteger b)
        {
            // Division truncates toward zero: 7 / 2 is 3 and -7 / 2 is -3. A zero divisor throws
            // DivideByZeroException.
            return new BigInteger(a.m_Value / b.m_Value);
        }

        public static bool operator <(BigInteger a, BigInteger b)
        {
            return a.m_Value < b.m_Value;
        }

        public static bool operator >(BigInteger a, BigInteger b)
        {
            return a.m_Value > b.m_Value;
        }

        public static bool operator <=(BigInteger a, BigInteger b)
        {
            return a.m_Value <= b.m_Value;
        }

        public static bool operator >=(BigInteger a, BigInteger b)
        {
            return a.m_Value >= b.m_Value;
        }

        /// <summary>
        /// By value; null equals only null.
        /// </summary>
        public static bool operator ==(BigInteger a, BigInteger b)
        {
            // ReferenceEquals is used because == on the operands here would call this operator
            // again.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }
            return a.m_Value == b.m_Value;
        }

        public static bool operator !=(BigInteger a, BigInteger b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            BigInteger other = obj as BigInteger;
            return !ReferenceEquals(other, null) && other.m_Value == m_Value;
        }

        public override int GetHashCode()
        {
            // The hash comes from the wrapped value, so instances that are Equal also hash alike.
            return m_Value.GetHashCode();
        }

        public override string ToString()
        {
            return m_Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
