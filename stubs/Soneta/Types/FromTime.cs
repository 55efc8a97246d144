// Stand-in for the host's Soneta.Types.FromTime and FromTimes: intervals of a day's clock time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soneta.Types {

    public struct FromTime : IEquatable<FromTime> {

        /// <summary>The second argument is the length: 10:00 with 2:00 gives 10:00-12:00.</summary>
        public FromTime(Time from, Time length) { From = from; To = from + length; }

        public Time From { get; }
        public Time To { get; }
        public Time Time => To - From;

        public bool IsIntersection(FromTime other) => From < other.To && other.From < To;

        public FromTime Intersection(FromTime other) {
            var from = From > other.From ? From : other.From;
            var to = To < other.To ? To : other.To;
            return to > from ? new FromTime(from, to - from) : default;
        }

        public bool Contain(Time time) => time >= From && time < To;

        public static bool operator ==(FromTime a, FromTime b) => a.Equals(b);
        public static bool operator !=(FromTime a, FromTime b) => !a.Equals(b);

        public bool Equals(FromTime other) => From == other.From && To == other.To;
        public override bool Equals(object obj) => obj is FromTime f && Equals(f);
        public override int GetHashCode() => HashCode.Combine(From, To);
        public override string ToString() => From + "-" + To;
    }

    public sealed class FromTimes {

        private readonly FromTime[] items;

        private FromTimes(FromTime[] items) { this.items = items; }

        public static readonly FromTimes Empty = new FromTimes(new FromTime[0]);

        public FromTimes Add(FromTime item) => new FromTimes(items.Append(item).ToArray());

        /// <summary>Intervals that overlap or touch are merged into one.</summary>
        public IEnumerable<FromTime> ToFlat() {
            var result = new List<FromTime>();
            foreach (var item in items.OrderBy(i => i.From)) {
                var last = result.Count - 1;
                if (last >= 0 && item.From <= result[last].To) {
                    var to = item.To > result[last].To ? item.To : result[last].To;
                    result[last] = new FromTime(result[last].From, to - result[last].From);
                }
                else {
                    result.Add(item);
                }
            }
            return result;
        }
    }
}
