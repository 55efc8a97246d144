// Stand-in for the host's View: the rows of a source that pass the view's condition.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Soneta.Business {

    public class View : IEnumerable {

        private readonly Func<IEnumerable> source;

        internal View(Func<IEnumerable> source) { this.source = source; }

        /// <summary>A view over a ready list; the first argument names the key the list stands for.</summary>
        public View(object key, IList list) : this(() => list) { }

        public RowCondition Condition { get; set; } = RowCondition.Empty;

        public bool AllowNew { get; set; } = true;
        public bool AllowRemove { get; set; } = true;
        public bool AllowUpdate { get; set; } = true;

        public int Count => Rows().Count;

        private List<object> Rows() => source().Cast<object>().Where(Condition.IsTrue).ToList();

        public IEnumerator GetEnumerator() => Rows().GetEnumerator();
    }

    public class View<T> : View, IEnumerable<T> {

        internal View(Func<IEnumerable<T>> source) : base(source) { }

        public new IEnumerator<T> GetEnumerator() {
            var rows = base.GetEnumerator();
            while (rows.MoveNext())
                yield return (T)rows.Current;
        }

        IEnumerator IEnumerable.GetEnumerator() => base.GetEnumerator();
    }
}
