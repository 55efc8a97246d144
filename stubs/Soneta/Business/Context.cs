// Stand-in for the host's Context and ContextBase: state of a form or list keyed by type, bound to a session.
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business.App;

namespace Soneta.Business {

    public class Context : ISessionable {

        private readonly Dictionary<Type, object> entries = new Dictionary<Type, object>();

        public Context(Session session) { Session = session; }

        public static Context Empty => new Context(null);

        public Session Session { get; }
        public Login Login => Session?.Login;

        /// <summary>A copy of the entries, bound to another session.</summary>
        public Context Clone(Session session) {
            var clone = new Context(session);
            foreach (var entry in entries)
                clone.entries[entry.Key] = entry.Value;
            return clone;
        }

        public bool Contains(Type type) => entries.ContainsKey(type);
        public bool Contains<T>() => Contains(typeof(T));

        public object this[Type type] {
            get => entries.TryGetValue(type, out var value) ? value : null;
            set => entries[type] = value;
        }

        /// <summary>Stores the value under its runtime type, replacing what was there.</summary>
        public void Set(object value) => entries[value.GetType()] = value;

        /// <summary>The entry stored under T or, failing that, any entry that is a T.</summary>
        public bool Get<T>(out T value) {
            if (entries.TryGetValue(typeof(T), out var found) && found is T exact) {
                value = exact;
                return true;
            }
            var any = entries.Values.OfType<T>().ToList();
            value = any.Count > 0 ? any[0] : default;
            return any.Count > 0;
        }

        /// <summary>Adds the factory's result only when no T is in the context yet.</summary>
        public void TryAdd<T>(Func<T> create) {
            if (!Get(out T _))
                Set(create());
        }
    }

    public class ContextBase : ISessionable {

        public ContextBase(Context context) { Context = context; }

        public Context Context { get; }
        public Session Session => Context.Session;

        public event EventHandler Changed;

        /// <summary>Writes the entry directly, without the property setter; a null value leaves the entry as it is.</summary>
        public void SetContext(Type type, object value) {
            if (value != null)
                Context[type] = value;
        }

        public object LoadProperty(string property, string key) => Session.Login.Load(this, key, property);

        public T LoadProperty<T>(string property, string key, T defaultValue) => Session.Login.Load(this, key, property) is T value ? value : defaultValue;

        public void SaveProperty(string property, string key) => Session.Login.Save(this, key, property);

        public void OnChanged() => OnChanged(EventArgs.Empty);

        public void OnChanged(EventArgs args) => Changed?.Invoke(this, args);
    }

    /// <summary>Per-login settings of any object's property, by name.</summary>
    public static class ContextPropertyExtender {

        public static object LoadProperty(Context context, object owner, string property, string key) => context.Login.Load(owner, key, property);

        public static void SaveProperty(Context context, object owner, string property, string key) => context.Login.Save(owner, key, property);
    }

    /// <summary>The working date of a session, placed in the context.</summary>
    public class ActualDate {

        public ActualDate(Soneta.Types.Date actual) { Actual = actual; }

        public Soneta.Types.Date Actual { get; }
    }
}
