// Stand-in for the host's LookupInfo: the list a field's picker offers.
using System.Collections;

namespace Soneta.Business {

    public class LookupInfo {

        public LookupInfo(IEnumerable items) { Items = items; }

        public LookupInfo(EnumerableItem item) : this(item.Items) { }

        public IEnumerable Items { get; }
        public bool ComboBox { get; set; }

        public abstract class Item {
        }

        /// <summary>A named list of items shown in the given columns (field paths).</summary>
        public class EnumerableItem : Item {

            public EnumerableItem(string name, IEnumerable items, params string[] columns) {
                Name = name;
                Items = items;
                Columns = columns;
            }

            public string Name { get; }
            public IEnumerable Items { get; }
            public string[] Columns { get; }
            public bool ComboBox { get; set; }
        }
    }
}
