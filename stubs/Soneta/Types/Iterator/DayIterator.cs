// Stand-in for the host's day iterator: walks the days of a FromTo, first to last.
using System.Collections;
using System.Collections.Generic;

namespace Soneta.Types.Iterator {

    public struct DayIterator : IEnumerator<Date> {

        private readonly FromTo range;
        private Date current;

        public DayIterator(FromTo range) {
            this.range = range;
            current = Date.Empty;
        }

        public Date Current => current;
        object IEnumerator.Current => current;

        public bool MoveNext() {
            current = current.IsNull ? range.From : current + 1;
            return !range.IsEmpty && current <= range.To;
        }

        public void Reset() => current = Date.Empty;
        public void Dispose() { }
    }
}
