// Stand-in for the host's RowCondition and FieldCondition: filters evaluated on rows in memory by field path.
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using Soneta.Types;

namespace Soneta.Business {

    public abstract class RowCondition {

        public static readonly RowCondition Empty = new Predicate(_ => true);

        internal abstract bool IsTrue(object row);

        public static RowCondition operator &(RowCondition a, RowCondition b) =>
            a == Empty ? b : b == Empty ? a : new Predicate(r => a.IsTrue(r) && b.IsTrue(r));

        public static RowCondition operator |(RowCondition a, RowCondition b) => new Predicate(r => a.IsTrue(r) || b.IsTrue(r));

        /// <summary>The field's period holds the date.</summary>
        public static RowCondition Contains(string field, Date date) =>
            new Predicate(r => FieldPath.Read(r, field) is FromTo f && f.Contains(date));

        /// <summary>The field's date, or its whole period, lies in the range.</summary>
        public static RowCondition ContainsIn(string field, FromTo range) =>
            new Predicate(r => FieldPath.Read(r, field) switch {
                Date d => range.Contains(d),
                FromTo f => !f.IsEmpty && range.Contains(f.From) && range.Contains(f.To),
                _ => false
            });

        /// <summary>The field's period overlaps the range.</summary>
        public static RowCondition IsIntersected(string field, FromTo range) =>
            new Predicate(r => FieldPath.Read(r, field) is FromTo f && !(f * range).IsEmpty);

        internal sealed class Predicate : RowCondition {
            private readonly Func<object, bool> test;
            internal Predicate(Func<object, bool> test) { this.test = test; }
            internal override bool IsTrue(object row) => test(row);
        }
    }

    public static class FieldCondition {

        /// <summary>A test of one field; joining it with & keeps its own type, so a variable of that type can be narrowed with &=.</summary>
        public abstract class FieldCompare<TSelf> : RowCondition where TSelf : FieldCompare<TSelf> {
            private readonly string field;
            protected readonly object value;
            private RowCondition also = Empty;

            protected FieldCompare(string field, object value) {
                this.field = field;
                this.value = value;
            }

            internal override bool IsTrue(object row) => Test(FieldPath.Read(row, field)) && also.IsTrue(row);

            protected abstract bool Test(object fieldValue);
            protected int CompareTo(object fieldValue) => FieldPath.Compare(fieldValue, value);

            public static TSelf operator &(FieldCompare<TSelf> a, RowCondition b) {
                var joined = (TSelf)a.MemberwiseClone();
                joined.also = a.also & b;
                return joined;
            }
        }

        public sealed class Equal : FieldCompare<Equal> {
            public Equal(string field, object value) : base(field, value) { }
            protected override bool Test(object f) => FieldPath.Equals(f, value);
        }

        public sealed class NotEqual : FieldCompare<NotEqual> {
            public NotEqual(string field, object value) : base(field, value) { }
            protected override bool Test(object f) => !FieldPath.Equals(f, value);
        }

        public sealed class GreaterEqual : FieldCompare<GreaterEqual> {
            public GreaterEqual(string field, object value) : base(field, value) { }
            protected override bool Test(object f) => f != null && CompareTo(f) >= 0;
        }

        public sealed class Less : FieldCompare<Less> {
            public Less(string field, object value) : base(field, value) { }
            protected override bool Test(object f) => f != null && CompareTo(f) < 0;
        }

        public sealed class LessEqual : FieldCompare<LessEqual> {
            public LessEqual(string field, object value) : base(field, value) { }
            protected override bool Test(object f) => f != null && CompareTo(f) <= 0;
        }

        /// <summary>The field's date lies in the range; FromTo.All holds every value.</summary>
        public sealed class Contain : FieldCompare<Contain> {
            public Contain(string field, FromTo range) : base(field, range) { }
            protected override bool Test(object f) {
                var range = (FromTo)value;
                return range == FromTo.All || f is Date d && range.Contains(d) || f is DateTime t && range.Contains(new Date(t));
            }
        }

        /// <summary>The field's value is one of the values; a single collection is taken as the set.</summary>
        public sealed class In : FieldCompare<In> {
            public In(string field, params object[] values)
                : base(field, values.Length == 1 && values[0] is IEnumerable e && !(values[0] is string) ? e.Cast<object>().ToArray() : values) { }
            protected override bool Test(object f) => ((object[])value).Any(v => FieldPath.Equals(f, v));
        }

        /// <summary>A text pattern where * stands for any run of characters.</summary>
        public sealed class Like : FieldCompare<Like> {
            public Like(string field, string pattern)
                : base(field, new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline)) { }
            protected override bool Test(object f) => f != null && ((Regex)value).IsMatch(f.ToString());
        }
    }
}
