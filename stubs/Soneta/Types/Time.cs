// Stand-in for the host's Soneta.Types.Time: a clock time or a duration, in minutes.
using System;

namespace Soneta.Types {

    public struct Time : IComparable<Time>, IComparable, IEquatable<Time> {

        private readonly int minutes;

        public Time(int totalMinutes) { minutes = totalMinutes; }

        public Time(int hours, int minutes) : this(hours * 60 + minutes) { }

        public static readonly Time Zero = default;
        public static readonly Time Empty = default;

        public static bool IsEmptyOrZero(Time time) => time.minutes == 0;

        public int TotalMinutes => minutes;

        public static Time operator +(Time a, Time b) => new Time(a.minutes + b.minutes);
        public static Time operator -(Time a, Time b) => new Time(a.minutes - b.minutes);
        public static double operator /(Time a, Time b) => (double)a.minutes / b.minutes;
        public static bool operator ==(Time a, Time b) => a.minutes == b.minutes;
        public static bool operator !=(Time a, Time b) => a.minutes != b.minutes;
        public static bool operator <(Time a, Time b) => a.minutes < b.minutes;
        public static bool operator >(Time a, Time b) => a.minutes > b.minutes;
        public static bool operator <=(Time a, Time b) => a.minutes <= b.minutes;
        public static bool operator >=(Time a, Time b) => a.minutes >= b.minutes;

        public int CompareTo(Time other) => minutes.CompareTo(other.minutes);
        public int CompareTo(object obj) => obj is Time t ? CompareTo(t) : 1;
        public bool Equals(Time other) => minutes == other.minutes;
        public override bool Equals(object obj) => obj is Time t && Equals(t);
        public override int GetHashCode() => minutes;

        public override string ToString() {
            var abs = Math.Abs(minutes);
            return (minutes < 0 ? "-" : "") + (abs / 60) + ":" + (abs % 60).ToString("00");
        }
    }
}
