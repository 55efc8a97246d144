// Stand-in for the host's database: the rows of one login, held in memory, with transactions that can take changes back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soneta.Business {

    internal sealed class Database {

        private readonly Dictionary<string, List<Row>> tables = new Dictionary<string, List<Row>>();
        private readonly List<Transaction> open = new List<Transaction>();
        private int lastId;

        internal List<Row> Rows(string table) {
            if (!tables.TryGetValue(table, out var rows))
                tables[table] = rows = new List<Row>();
            return rows;
        }

        internal void Add(Table table, Row row, Session session) {
            if (row.State != RowState.Detached)
                throw new InvalidOperationException("The row is already in a table.");
            row.ID = ++lastId;
            row.Guid = Guid.NewGuid();
            row.Session = session;
            row.table = table;
            row.State = RowState.New;
            Rows(table.Name).Add(row);
            open.LastOrDefault()?.Added.Add(row);
        }

        internal void Remove(Row row) {
            var before = row.State;
            Rows(row.table.Name).Remove(row);
            row.State = RowState.Deleted;
            open.LastOrDefault()?.Deleted.Add((row, before));
        }

        /// <summary>Notes how to take back a change of a row's value, should the open transaction be taken back.</summary>
        internal void Changed(Action undo) => open.LastOrDefault()?.Undone.Add(undo);

        internal Transaction Begin() {
            var t = new Transaction(this);
            open.Add(t);
            return t;
        }

        internal void End(Transaction t, bool commit) {
            if (!open.Contains(t))
                return;
            open.Remove(t);
            var outer = open.LastOrDefault();
            if (commit && outer != null) {
                outer.Added.AddRange(t.Added);
                outer.Deleted.AddRange(t.Deleted);
                outer.Undone.AddRange(t.Undone);
            }
            else if (commit) {
                foreach (var row in t.Added.Where(r => r.State == RowState.New))
                    row.State = RowState.Unchanged;
            }
            else {
                for (var i = t.Undone.Count - 1; i >= 0; i--)
                    t.Undone[i]();
                for (var i = t.Deleted.Count - 1; i >= 0; i--) {
                    var (row, before) = t.Deleted[i];
                    Rows(row.table.Name).Add(row);
                    row.State = before;
                }
                foreach (var row in t.Added) {
                    Rows(row.table.Name).Remove(row);
                    row.State = RowState.Detached;
                }
            }
        }
    }

    public interface ITransaction : IDisposable {
        void Commit();
        void CommitUI();
    }

    internal sealed class Transaction : ITransaction {

        private readonly Database database;
        internal readonly List<Row> Added = new List<Row>();
        internal readonly List<(Row row, RowState before)> Deleted = new List<(Row, RowState)>();
        internal readonly List<Action> Undone = new List<Action>();

        internal Transaction(Database database) { this.database = database; }

        public void Commit() => database.End(this, true);
        public void CommitUI() => Commit();
        public void Dispose() => database.End(this, false);
    }
}
