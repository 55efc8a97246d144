// Stand-in for the host's modules, tables, keys and sub-tables: in-memory rows read through field paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Soneta.Business {

    /// <summary>Base of a business module; one instance per session, reached by GetInstance.</summary>
    public abstract class Module {

        private readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();

        public Session Session { get; internal set; }

        /// <summary>The module's table of that name, created on first use.</summary>
        protected T GetTable<T>(string name, Func<T> create) where T : Table {
            if (!tables.TryGetValue(name, out var table))
                tables[name] = table = create();
            return (T)table;
        }
    }

    public abstract class Table : IEnumerable {

        protected Table(Module module, string name) {
            Module = module;
            Name = module.GetType().Name + "." + name;
        }

        public Module Module { get; }
        public Session Session => Module.Session;
        internal string Name { get; }
        internal Database Database => Session.Login.Database;
        internal IEnumerable<Row> LiveRows => Database.Rows(Name).ToList();

        public Row this[int id] => LiveRows.FirstOrDefault(r => r.ID == id);
        public Row this[Guid guid] => LiveRows.FirstOrDefault(r => r.Guid == guid);

        public void AddRow(Row row) => Database.Add(this, row, Session);

        public View CreateView() => new View(() => LiveRows);

        IEnumerator IEnumerable.GetEnumerator() => LiveRows.GetEnumerator();
    }

    public class Table<T> : Table, IEnumerable<T> where T : Row {

        public Table(Module module, string name) : base(module, name) { }

        public new T this[int id] => (T)base[id];
        public new T this[Guid guid] => (T)base[guid];

        public new View<T> CreateView() => new View<T>(() => LiveRows.Cast<T>());

        public IEnumerator<T> GetEnumerator() => LiveRows.Cast<T>().GetEnumerator();
    }

    /// <summary>An index of a table over one or more fields, in that order.</summary>
    public class Key<T> : IEnumerable<T> where T : Row {

        public Key(Table<T> table, params string[] fields) {
            Table = table;
            Fields = fields;
        }

        public Table<T> Table { get; }
        internal string[] Fields { get; }

        public SubTable<T> this[object value] => new SubTable<T>(this, new[] { value }, RowCondition.Empty);
        public SubTable<T> this[object value1, object value2] => new SubTable<T>(this, new[] { value1, value2 }, RowCondition.Empty);
        public SubTable<T> this[RowCondition condition] => new SubTable<T>(this, new object[0], condition);

        public View<T> CreateView() => new View<T>(() => this);

        internal IEnumerable<T> Sorted(IEnumerable<T> rows) {
            IOrderedEnumerable<T> sorted = null;
            foreach (var field in Fields) {
                Func<T, object> read = r => FieldPath.Read(r, field);
                sorted = sorted == null ? rows.OrderBy(read, FieldPath.Comparer) : sorted.ThenBy(read, FieldPath.Comparer);
            }
            return sorted == null ? rows.OrderBy(r => r.ID) : sorted.ThenBy(r => r.ID);
        }

        public IEnumerator<T> GetEnumerator() => Sorted(Table).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A key on which one value of its fields gives at most one row.</summary>
    public class UniqueKey<T> : Key<T> where T : Row {

        public UniqueKey(Table<T> table, params string[] fields) : base(table, fields) { }

        public new T this[object value] => base[value].FirstOrDefault();
        public new T this[object value1, object value2] => base[value1, value2].FirstOrDefault();
        public new SubTable<T> this[RowCondition condition] => base[condition];
    }

    /// <summary>The rows of a key whose leading fields equal the given values, optionally filtered.</summary>
    public class SubTable<T> : IEnumerable<T> where T : Row {

        private readonly Key<T> key;
        private readonly object[] values;
        private readonly RowCondition condition;

        internal SubTable(Key<T> key, object[] values, RowCondition condition) {
            this.key = key;
            this.values = values;
            this.condition = condition;
        }

        /// <summary>Narrows by the key's next field and gives the first row found, or null.</summary>
        public T this[object value] => new SubTable<T>(key, values.Append(value).ToArray(), condition).FirstOrDefault();

        public SubTable<T> this[RowCondition condition] => new SubTable<T>(key, values, this.condition & condition);

        public int Count => this.Count();

        public View<T> CreateView() => new View<T>(() => this);

        public IEnumerator<T> GetEnumerator() {
            var rows = key.Table.Where(r => {
                for (var i = 0; i < values.Length && i < key.Fields.Length; i++)
                    if (!FieldPath.KeyMatch(FieldPath.Read(r, key.Fields[i]), values[i]))
                        return false;
                return condition.IsTrue(r);
            });
            return key.Sorted(rows).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
