// Stand-in for the host's Soneta.Types.FromTo: an inclusive range of days.
using System;
using System.Collections;
using System.Collections.Generic;
using Soneta.Types.Iterator;

namespace Soneta.Types {

    public struct FromTo : IEnumerable<Date>, IEquatable<FromTo> {

        public FromTo(Date from, Date to) { From = from; To = to; }

        public Date From { get; }
        public Date To { get; }

        public static readonly FromTo All = new FromTo(Date.MinValue, Date.MaxValue);
        public static readonly FromTo Empty = default;

        public bool IsEmpty => From.IsNull && To.IsNull || From > To;

        public static FromTo Year(int year) => new FromTo(new Date(year, 1, 1), new Date(year, 12, 31));
        public static FromTo Year(Date date) => Year(date.Year);
        public static FromTo Month(int year, int month) => new FromTo(new Date(year, month, 1), new Date(year, month, 1).AddMonths(1) - 1);
        public static FromTo Month(Date date) => Month(date.Year, date.Month);
        public static FromTo Day(Date date) => new FromTo(date, date);

        public int Days => IsEmpty ? 0 : To - From + 1;

        public bool Contains(Date date) => !IsEmpty && date >= From && date <= To;

        public YearMonth ToYearMonth() => From.ToYearMonth();

        public static FromTo operator *(FromTo a, FromTo b) {
            var from = a.From > b.From ? a.From : b.From;
            var to = a.To < b.To ? a.To : b.To;
            return a.IsEmpty || b.IsEmpty || from > to ? Empty : new FromTo(from, to);
        }

        public static bool operator ==(FromTo a, FromTo b) => a.Equals(b);
        public static bool operator !=(FromTo a, FromTo b) => !a.Equals(b);
        public static implicit operator FromTo(YearMonth ym) => ym == YearMonth.Empty ? Empty : Month(ym.Year, ym.Month);

        public DayIterator GetEnumerator() => new DayIterator(this);

        IEnumerator<Date> IEnumerable<Date>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public bool Equals(FromTo other) => From == other.From && To == other.To;
        public override bool Equals(object obj) => obj is FromTo f && Equals(f);
        public override int GetHashCode() => HashCode.Combine(From, To);
        public override string ToString() => IsEmpty ? "" : From + "..." + To;
    }
}
