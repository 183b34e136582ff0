/*
 * Holds a duration as an unsigned count of nanoseconds, with unit breakdown, ordering, equality,
 * arithmetic and conversion to Time and ulong. The unit factors turn components into nanoseconds
 * in the constructor and back into components in the getters, which ToString then formats. Every
 * comparison and equality check works on the raw count, and the multiply and divide operators
 * reach it through the explicit ulong conversion.
 */
using System;
using System.Text;

namespace Calsavex.Compilers.PLCopen.ValueTypes
{
    /// <summary>
    /// To be used in program only to gain maximum precision
    /// </summary>
    public readonly struct LongTime : IComparable<LongTime>, IEquatable<LongTime>, IComparable
    {
        /// <summary>
        /// Each factor is the nanosecond count of one unit, built from the previous one; static
        /// field initialisers run in textual order, so each is set before the next uses it.
        /// </summary>
        internal static readonly ulong MicroSecFactor = 1_000ul;
        internal static readonly ulong MilliSecFactor = 1_000ul * MicroSecFactor;
        internal static readonly ulong SecondFactor = 1_000ul * MilliSecFactor;
        internal static readonly ulong MinuteFactor = 60ul * SecondFactor;
        internal static readonly ulong HourFactor = 60ul * MinuteFactor;
        internal static readonly ulong DayFactor = 24ul * HourFactor;

        /// <summary>
        /// Nanoseconds since zero; zero is MinValue and ulong.MaxValue, about 213,503 days, is
        /// MaxValue.
        /// </summary>
        private readonly ulong _ticks;

        public static LongTime MinValue => new(0);
        public static LongTime MaxValue => new(ulong.MaxValue);

        /// <summary>
        /// Takes a raw nanosecond count with no range check; used by MinValue, MaxValue and the
        /// arithmetic operators.
        /// </summary>
        internal LongTime(ulong nanoseconds)
        {
            _ticks = nanoseconds;
        }

        /// <exception cref="OverflowException">thrown if no ulong could represent this literal</exception>
        public LongTime(int days, int hours, int minutes = 0, int seconds = 0, int milliseconds = 0, int microseconds = 0, int nanoseconds = 0)
        {
            // The whole sum is checked, so a negative component fails its ulong cast and a total
            // above ulong.MaxValue throws OverflowException. Example: (1, 2, 3) gives
            // 86,400,000,000,000 + 7,200,000,000,000 + 180,000,000,000 = 93,780,000,000,000 ns.
            _ticks = checked(((ulong)nanoseconds) +
                            (((ulong)microseconds) * MicroSecFactor) + 
                            (((ulong)milliseconds) * MilliSecFactor) +
                            (((ulong)seconds) * SecondFactor) +
                            (((ulong)minutes) * MinuteFactor) +
                            (((ulong)hours) * HourFactor) +
                            (((ulong)days) * DayFactor));

        }

        /// <summary>
        /// Each getter drops whole multiples of the next larger unit, then divides by its own
        /// factor, so Hours runs 0 to 23 and so on; Days has no larger unit and is the count
        /// divided by DayFactor. For 93,780,000,000,000 ns: Days 1, Hours 2, Minutes 3, the rest 0.
        /// </summary>
        public int Days => (int)(_ticks / DayFactor);
        public int Hours => (int)((_ticks - ((_ticks / DayFactor) * DayFactor)) / HourFactor);
        public int Minutes => (int)((_ticks - ((_ticks / HourFactor) * HourFactor)) / MinuteFactor);
        public int Seconds => (int)((_ticks - ((_ticks / MinuteFactor) * MinuteFactor)) / SecondFactor);
        public int Milliseconds => (int)((_ticks - ((_ticks / SecondFactor) * SecondFactor)) / MilliSecFactor);
        public int Microseconds => (int)((_ticks - ((_ticks / MilliSecFactor) * MilliSecFactor)) / MicroSecFactor);
        public int Nanoseconds => (int)(_ticks - ((_ticks / MicroSecFactor) * MicroSecFactor));

        public override int GetHashCode()
        {
            // Combines the low and high 32 bits so both halves of the count affect the hash.
            return HashCode.Combine((int)_ticks, (int)(_ticks >> 32));
        }

        public override bool Equals(object? obj)
        {
            return obj is LongTime other && other._ticks == _ticks;
        }

        public bool Equals(LongTime other)
        {
            return _ticks == other._ticks;
        }

        public override string ToString()
        {
            // Zero is handled first because every unit would be skipped and the builder would
            // return an empty string.
            if(_ticks == 0)
            {
                return "0ns";
            }

            StringBuilder sb = new();

            // Only non-zero units are written, largest first, so 93,780,000,000,000 ns prints as
            // 1d2h3m.
            if(Days > 0)
            {
                sb.Append(Days).Append('d');
            }

            if(Hours > 0)
            {
                sb.Append(Hours).Append('h');
            }

            if(Minutes > 0)
            {
                sb.Append(Minutes).Append('m');
            }

            if(Seconds > 0)
            {
                sb.Append(Seconds).Append('s');
            }

            if(Milliseconds > 0)
            {
                sb.Append(Milliseconds).Append("ms");
            }

            if(Microseconds > 0)
            {
                sb.Append(Microseconds).Append("us");
            }

            if(Nanoseconds > 0)
            {
                sb.Append(Nanoseconds).Append("ns");
            }

            return sb.ToString();
        }

        public int CompareTo(LongTime other)
        {
            return _ticks.CompareTo(other._ticks);
        }

        public int CompareTo(object? obj)
        {
            // Anything that is not a LongTime, null included, throws ArgumentMustBeOfTypeException
            // instead of being ordered.
            return CompareTo(obj is LongTime time ? time : throw new Exceptions.ArgumentMustBeOfTypeException(nameof(obj), GetType().Name));
        }

        public static bool operator <(LongTime left, LongTime right)
        {
            return left.CompareTo(right) < 0;
        }

        public static bool operator <=(LongTime left, LongTime right)
        {
            return left.CompareTo(right) <= 0;
        }

        public static bool operator >(LongTime left, LongTime right)
        {
            return left.CompareTo(right) > 0;
        }

        public static bool operator >=(LongTime left, LongTime right)
        {
            return left.CompareTo(right) >= 0;
        }

        public static bool operator ==(LongTime left, LongTime right)
        {
            return left._ticks == right._ticks;
        }

        public static bool operator !=(LongTime left, LongTime right)
        {
            return !(left._ticks == right._ticks);
        }

        /// <exception cref="OverflowException">if first 24 days could not be represented in ulong</exception>
        public static explicit operator Time(LongTime time)
        {
            // Passes days through milliseconds only, so the microsecond and nanosecond parts are
            // not carried over.
            return new(time.Days, time.Hours, time.Minutes, time.Seconds, time.Milliseconds);
        }

        public static explicit operator ulong(LongTime time)
        {
            // Exposes the raw nanosecond count, which the multiply and divide operators work on.
            return time._ticks;
        }

        public static LongTime operator +(LongTime left, LongTime right)
        {
            // Adds the raw counts and builds the result through the internal nanosecond
            // constructor.
            return new(left._ticks + right._ticks);
        }

        public static LongTime operator -(LongTime left, LongTime right)
        {
            return new(left._ticks - right._ticks);
        }

        public static LongTime operator *(LongTime left, long right)
        {
            return new((ulong)left * (ulong)right);
        }

        public static LongTime operator *(LongTime left, ulong right)
        {
            return new((ulong)left * right);
        }

        public static LongTime operator *(long left, LongTime right)
        {
            // Multiplication is commutative, so the scalar-first forms reuse the LongTime-first
            // ones.
            return right * left;
        }

        public static LongTime operator *(ulong left, LongTime right)
        {
            return right * left;
        }

        public static LongTime operator /(LongTime left, long right)
        {
            return new(unchecked((ulong)((long)(ulong)left / right)));
        }

        public static LongTime operator /(LongTime left, ulong right)
        {
            // Integer division truncates, so 10 ns divided by 3 gives 3 ns.
            return new((ulong)left / right);
        }
    }
}
