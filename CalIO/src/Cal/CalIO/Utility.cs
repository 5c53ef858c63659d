using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace Cal.CalIO
{
    /// <summary>
    /// Helpers for enums, stimulus levels, level masks and dates.
    /// </summary>
    public static class Utility
    {
        public static bool EnumTryParse<T>(string value, out T result) where T : struct
        {
            // Case and surrounding spaces are ignored. Enum.TryParse also accepts numbers, and
            // IsDefined then rejects those that name no member, e.g. "99". On failure result is
            // default(T).
            if (!string.IsNullOrWhiteSpace(value) && Enum.TryParse(value.Trim(), true, out result) && Enum.IsDefined(typeof(T), result))
                return true;
            result = default(T);
            return false;
        }

        /// <summary>
        /// The code value of a stimulus percent: 0..255 (16..235 video) in 8 bits, 0..1023
        /// (64..940 video) in 10 bits.
        /// </summary>
        public static int GetBitFromPercent(double percent, bool is8Bit, bool isVideoLevels)
        {
            double black, white;
            GetRange(is8Bit, isVideoLevels, out black, out white);
            // Not clamped to 0..100. E.g. 50% in 8-bit video gives 16 + 0.5 × 219 = 125.5, rounded
            // away from zero to 126.
            return (int)Math.Round(black + percent / 100.0 * (white - black), MidpointRounding.AwayFromZero);
        }

        public static double GetPercentRoundedFromBit(int bit, bool is8Bit, bool isVideoLevels)
        {
            // Rounded to one decimal for display; GetPercentActualFromBit keeps the full value.
            return Math.Round(GetPercentActualFromBit(bit, is8Bit, isVideoLevels), 1);
        }

        public static double GetPercentActualFromBit(int bit, bool is8Bit, bool isVideoLevels)
        {
            double black, white;
            GetRange(is8Bit, isVideoLevels, out black, out white);
            // The inverse of GetBitFromPercent, e.g. 8-bit video 235 gives 100 and 16 gives 0.
            // Codes below black give negative percents.
            return (bit - black) / (white - black) * 100.0;
        }

        /// <summary>
        /// The 8-bit screen level that shows a code value: expanded, video levels stretch to the
        /// full range; otherwise the code value itself, in 8 bits.
        /// </summary>
        public static byte PercentToPCLevelByte(int bit, bool is8Bit, bool isVideoLevels, bool expand)
        {
            // Expanded, 10-bit video 940 gives 100%, so 255, and 64 gives 0. Not expanded, 10-bit
            // codes are divided by 4, e.g. 1023 gives 255.
            int level = expand
                ? GetBitFromPercent(GetPercentActualFromBit(bit, is8Bit, isVideoLevels), true, false)
                : (is8Bit ? bit : bit / 4);
            // Clamped to a byte, e.g. 8-bit video 240 expanded gives about 102.3%, so 261, kept at
            // 255.
            return (byte)Math.Max(0, Math.Min(255, level));
        }

        public static bool IsNumericType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Runs the work on a pool thread and returns at once.
        /// </summary>
        public static void BackgroundVoid(Action work)
        {
            // Exceptions from the work are not caught here. An unhandled exception on a pool
            // thread ends the process.
            System.Threading.ThreadPool.QueueUserWorkItem(state => work());
        }

        /// <summary>
        /// Black and white code values: full range 0..255 or 0..1023, video range 16..235 or
        /// 64..940.
        /// </summary>
        private static void GetRange(bool is8Bit, bool isVideoLevels, out double black, out double white)
        {
            if (is8Bit)
            {
                black = isVideoLevels ? 16 : 0;
                white = isVideoLevels ? 235 : 255;
            }
            else
            {
                black = isVideoLevels ? 64 : 0;
                white = isVideoLevels ? 940 : 1023;
            }
        }

        /// <summary>
        /// The 8-bit mask of a level mask: a 10-bit code value i sets bit i / 4.
        /// </summary>
        public static BitArray Get_8Bit_Array(BitArray mask)
        {
            BitArray result = new BitArray(256);
            // Masks longer than 256 share out evenly, e.g. 1024 bits gives step 4, so index 940
            // sets bit 235. Shorter masks map one to one.
            int step = mask.Length > 256 ? mask.Length / 256 : 1;
            for (int i = 0; i < mask.Length; i++)
            {
                if (mask[i])
                    result[Math.Min(255, i / step)] = true;
            }
            return result;
        }

        public static bool CompareBitArrays(BitArray first, BitArray second)
        {
            // Two nulls are equal; one null is never equal to a mask.
            if (first == null || second == null)
                return first == second;
            if (first.Length != second.Length)
                return false;
            for (int i = 0; i < first.Length; i++)
            {
                if (first[i] != second[i])
                    return false;
            }
            return true;
        }

        public static string BitArrayToString(BitArray mask)
        {
            // One character per bit, starting with index 0.
            StringBuilder text = new StringBuilder(mask.Length);
            foreach (bool bit in mask)
                text.Append(bit ? '1' : '0');
            return text.ToString();
        }

        public static int CountActiveBits(this BitArray mask)
        {
            int count = 0;
            foreach (bool bit in mask)
            {
                if (bit)
                    count++;
            }
            return count;
        }

        public static int[] GetActiveBitIndexes(this BitArray mask)
        {
            List<int> indexes = new List<int>();
            for (int i = 0; i < mask.Length; i++)
            {
                if (mask[i])
                    indexes.Add(i);
            }
            return indexes.ToArray();
        }

        public static ushort[] GetActiveBitIndexesAsShorts(this BitArray mask)
        {
            // Each index is cast to ushort, keeping the order of GetActiveBitIndexes.
            return Array.ConvertAll(GetActiveBitIndexes(mask), i => (ushort)i);
        }

        /// <summary>
        /// Runs at once. On a List&lt;T&gt; its own ForEach is called instead of this one.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }

        /// <summary>
        /// The value written so that it reads back exactly; empty when there is none.
        /// </summary>
        public static string ToString(double? value, IFormatProvider provider)
        {
            // "R" writes a value that parses back to the same double.
            return value.HasValue ? value.Value.ToString("R", provider) : string.Empty;
        }

        /// <summary>
        /// The property that a lambda such as p =&gt; p.Y reads.
        /// </summary>
        public static PropertyInfo GetPropertyInfo<TSource, TProperty>(TSource source, Expression<Func<TSource, TProperty>> propertyLambda)
        {
            Expression body = propertyLambda.Body;
            // A value-type property read as object is wrapped in a conversion, which is unwrapped
            // here.
            if (body is UnaryExpression)
                body = ((UnaryExpression)body).Operand;
            MemberExpression member = body as MemberExpression;
            // Throws for a field or a method call. source is only there to infer TSource.
            if (member == null || !(member.Member is PropertyInfo))
                throw new ArgumentException("The expression does not read a property.", "propertyLambda");
            return (PropertyInfo)member.Member;
        }

        /// <summary>
        /// Reads a date written as MMDDYY (or MM/DD/YY, MMDDYYYY).
        /// </summary>
        public static bool TryParseMMDDYY_DateTime(string text, out DateTime date)
        {
            // Exact formats in the invariant culture; the undelimited forms need two-digit month
            // and day.
            string[] formats = { "MMddyy", "MM/dd/yy", "MMddyyyy", "MM/dd/yyyy", "M/d/yy", "M/d/yyyy" };
            // Null or blank text returns false, and surrounding spaces are ignored.
            return DateTime.TryParseExact((text ?? string.Empty).Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }
    }
}
