// Stand-in for the host's Session: a view of one login's in-memory database, with its modules, transactions and verifiers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business.App;

namespace Soneta.Business {

    public class Session : ISessionable {

        private readonly Dictionary<Type, Module> modules = new Dictionary<Type, Module>();

        internal Session(Login login) { Login = login; }

        public Login Login { get; }

        Session ISessionable.Session => this;

        public Verifiers Verifiers { get; } = new Verifiers();

        /// <summary>The web user's host object (for a portal user, the employee).</summary>
        public object WebOperator => Login.WebUserInstance?.Host;

        /// <summary>The same row read in this session; rows are shared by the login's sessions.</summary>
        public Row this[Row row] => row == null || row.State == RowState.Deleted || row.State == RowState.Detached ? null : row;

        /// <summary>Opens an edit transaction: Commit keeps its rows, disposing it uncommitted takes them back.</summary>
        public ITransaction Logout(bool editMode) => Login.Database.Begin();

        /// <summary>The module of this session, created on first use.</summary>
        public T GetModule<T>() where T : Module, new() {
            if (!modules.TryGetValue(typeof(T), out var module))
                modules[typeof(T)] = module = new T { Session = this };
            return (T)module;
        }
    }

    /// <summary>A check that must hold before the session's changes are saved.</summary>
    public class Verifier {

        private readonly Func<bool> isValid;

        public Verifier(string description, Func<bool> isValid) {
            Description = description;
            this.isValid = isValid;
        }

        public string Description { get; }

        public virtual bool IsValid() => isValid();
    }

    public sealed class Verifiers : IEnumerable<Verifier> {

        private readonly List<Verifier> items = new List<Verifier>();

        public void Add(Verifier verifier) => items.Add(verifier);

        public void Remove(Verifier verifier) => items.Remove(verifier);

        public void VerifyAllErrors() {
            var failed = items.FirstOrDefault(v => !v.IsValid());
            if (failed != null)
                throw new InvalidOperationException(failed.Description);
        }

        public IEnumerator<Verifier> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
