// Stand-in for the host's Soneta.Types.YearMonth: a calendar month.
using System;

namespace Soneta.Types {

    public struct YearMonth : IEquatable<YearMonth> {

        public YearMonth(int year, int month) { Year = year; Month = month; }

        public int Year { get; }
        public int Month { get; }

        public static readonly YearMonth Empty = default;

        public static bool operator ==(YearMonth a, YearMonth b) => a.Equals(b);
        public static bool operator !=(YearMonth a, YearMonth b) => !a.Equals(b);

        public bool Equals(YearMonth other) => Year == other.Year && Month == other.Month;
        public override bool Equals(object obj) => obj is YearMonth ym && Equals(ym);
        public override int GetHashCode() => Year * 12 + Month;
        public override string ToString() => Year + "-" + Month.ToString("00");
    }
}
