// Stand-in for the host's Soneta.Types.Date: a calendar day; default is Date.Empty.
using System;
using System.Globalization;

namespace Soneta.Types {

    public struct Date : IComparable<Date>, IComparable, IEquatable<Date> {

        // Days since 0001-01-01 plus one; zero is Empty.
        private readonly int value;

        private Date(int value) { this.value = value; }

        public Date(int year, int month, int day) : this(new DateTime(year, month, day)) { }

        public Date(DateTime dateTime) { value = (int)(dateTime.Date.Ticks / TimeSpan.TicksPerDay) + 1; }

        public static readonly Date Empty = default;
        public static readonly Date MinValue = new Date(1900, 1, 1);
        public static readonly Date MaxValue = new Date(9999, 12, 31);

        public static Date Today => new Date(DateTime.Today);

        public bool IsNull => value == 0;
        public bool IsValid => value >= MinValue.value && value <= MaxValue.value;

        private DateTime DateTime => new DateTime((long)(value - 1) * TimeSpan.TicksPerDay);

        public int Year => DateTime.Year;
        public int Month => DateTime.Month;
        public int Day => DateTime.Day;
        public DayOfWeek DayOfWeek => DateTime.DayOfWeek;

        public Date AddDays(int days) => new Date(value + days);
        public Date AddMonths(int months) => new Date(DateTime.AddMonths(months));
        public Date FirstDayMonth() => new Date(Year, Month, 1);
        public YearMonth ToYearMonth() => new YearMonth(Year, Month);

        public static Date operator +(Date d, int days) => d.AddDays(days);
        public static Date operator -(Date d, int days) => d.AddDays(-days);
        public static int operator -(Date a, Date b) => a.value - b.value;
        public static bool operator ==(Date a, Date b) => a.value == b.value;
        public static bool operator !=(Date a, Date b) => a.value != b.value;
        public static bool operator <(Date a, Date b) => a.value < b.value;
        public static bool operator >(Date a, Date b) => a.value > b.value;
        public static bool operator <=(Date a, Date b) => a.value <= b.value;
        public static bool operator >=(Date a, Date b) => a.value >= b.value;
        public static explicit operator DateTime(Date d) => d.DateTime;

        public int CompareTo(Date other) => value.CompareTo(other.value);
        public int CompareTo(object obj) => obj is Date d ? CompareTo(d) : 1;
        public bool Equals(Date other) => value == other.value;
        public override bool Equals(object obj) => obj is Date d && Equals(d);
        public override int GetHashCode() => value;
        public override string ToString() => IsNull ? "" : DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
}
