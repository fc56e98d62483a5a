using System;
using System.Text;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// Random sample values for generated test data. Strings are drawn from the character sets
    /// switched on in the constructor.
    /// </summary>
    public class RandomGen
    {
        private readonly Random _rnd = new Random();
        private readonly bool _useUpperCase;
        private readonly bool _useLowerCase;
        private readonly bool _useNumbers;
        private readonly bool _useSpecial;

        public char[] UpperCaseCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        public char[] LowerCaseCharacters = "abcdefghijklmnopqrstuvwxyz".ToCharArray();
        public char[] NumericCharacters = "0123456789".ToCharArray();
        public char[] SpecialCharacters = "!@#$%^&*()-_=+[]{};:,.?".ToCharArray();

        /// <summary>
        /// Longest string Generate returns; 0 or less means no cap.
        /// </summary>
        public int MaxStringLen;

        public RandomGen(bool useUpperCase, bool useLowerCase, bool useNumbers, bool useSpecial)
        {
            _useUpperCase = useUpperCase;
            _useLowerCase = useLowerCase;
            _useNumbers = useNumbers;
            _useSpecial = useSpecial;
        }

        /// <summary>
        /// A string of the given length (capped at MaxStringLen). With no set switched on, the
        /// lower case set is used.
        /// </summary>
        public string Generate(int length)
        {
            if (MaxStringLen > 0 && length > MaxStringLen)
                length = MaxStringLen;
            if (length < 0)
                length = 0;

            var chars = new StringBuilder();
            if (_useUpperCase) chars.Append(UpperCaseCharacters);
            if (_useLowerCase) chars.Append(LowerCaseCharacters);
            if (_useNumbers) chars.Append(NumericCharacters);
            if (_useSpecial) chars.Append(SpecialCharacters);
            if (chars.Length == 0) chars.Append(LowerCaseCharacters);

            var sb = new StringBuilder(length);
            for (int i = 0; i < length; i++)
                sb.Append(chars[_rnd.Next(chars.Length)]);
            return sb.ToString();
        }

        /// <summary>
        /// min inclusive, max exclusive (as Random.Next).
        /// </summary>
        public short RandomInt16(int min, int max)
        {
            return (short)_rnd.Next(min, max);
        }

        public int RandomInt32(int min, int max)
        {
            return _rnd.Next(min, max);
        }

        public long RandomInt64(long min, long max)
        {
            ulong range = unchecked((ulong)(max - min));
            return unchecked(min + (long)(ulong)(_rnd.NextDouble() * range));
        }

        public decimal RandomDecimal(decimal min, decimal max)
        {
            return Math.Round(min + (decimal)_rnd.NextDouble() * (max - min), 6);
        }

        public DateTime RandomDate(DateTime from, DateTime to)
        {
            return from.AddTicks((long)(_rnd.NextDouble() * (to - from).Ticks));
        }

        public byte[] RandomBytes(int length)
        {
            var bytes = new byte[Math.Max(length, 0)];
            _rnd.NextBytes(bytes);
            return bytes;
        }

        /// <summary>
        /// A sample value of the .NET type (a column's): text of the given length (see Generate),
        /// whole numbers below 10^precision (at most 10^9), other numbers rounded to scale digits,
        /// dates of the last 10000 days, else a GUID, a bool or bytes; DBNull now and then with
        /// allowNull.
        /// </summary>
        public object RandomByDataType(Type type, int length, bool allowNull, int precision, int scale)
        {
            if (allowNull && _rnd.Next(10) == 0)
                return DBNull.Value;
            int max = (int)Math.Pow(10, Math.Min(Math.Max(precision, 1), 9));
            if (type == typeof(bool)) return _rnd.Next(2) == 1;
            if (type == typeof(DateTime)) return RandomDate(DateTime.Now.AddDays(-10000), DateTime.Now);
            if (type == typeof(Guid)) return Guid.NewGuid();
            if (type == typeof(byte[])) return RandomBytes(length);
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                return Convert.ChangeType(Math.Round(RandomDecimal(0, max), Math.Max(scale, 0)), type);
            if (type == typeof(byte) || type == typeof(sbyte))
                return Convert.ChangeType(_rnd.Next(100), type);
            if (type == typeof(short) || type == typeof(ushort) || type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong))
                return Convert.ChangeType(_rnd.Next(Math.Min(max, type == typeof(short) || type == typeof(ushort) ? short.MaxValue : int.MaxValue)), type);
            return Generate(length);
        }
    }
}
