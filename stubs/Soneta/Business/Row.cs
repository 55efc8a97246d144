// Stand-in for the host's business row: identity, state and session of a record in the in-memory database.
using System;
using System.Collections.Generic;

namespace Soneta.Business {

    public interface IRow {
        int ID { get; }
    }

    public interface ISessionable {
        Session Session { get; }
    }

    public enum RowState {
        Detached,
        New,
        Unchanged,
        Modified,
        Deleted
    }

    public abstract class Row : IRow, ISessionable {

        internal Table table;

        public int ID { get; internal set; }
        public Guid Guid { get; internal set; }
        public Session Session { get; internal set; }

        public RowState State { get; internal set; } = RowState.Detached;

        public FeatureValues Features { get; } = new FeatureValues();

        /// <summary>The row leaves its table and keys; an open transaction can take the deletion back.</summary>
        public virtual void Delete() {
            if (table == null || State == RowState.Deleted || State == RowState.Detached)
                return;
            table.Database.Remove(this);
        }

        /// <summary>Notes how to take back a change of the row's value; an open transaction taken back does it.</summary>
        internal void Changed(Action undo) => table?.Database.Changed(undo);

        public virtual bool GetCanDelete() => State == RowState.New || State == RowState.Unchanged || State == RowState.Modified;

        public virtual bool IsReadOnly() => State == RowState.Deleted;

        /// <summary>Values of user-defined features, by feature name.</summary>
        public sealed class FeatureValues {
            private readonly Dictionary<string, object> values = new Dictionary<string, object>();

            public object this[string name] {
                get => values.TryGetValue(name, out var v) ? v : null;
                set => values[name] = value;
            }
        }
    }
}
