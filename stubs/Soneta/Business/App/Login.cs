// Stand-in for the host's Login: one in-memory database, its sessions, the web user it is bound to and per-login settings.
using System;
using System.Collections.Generic;
using System.Reflection;
using Soneta.Types.Interfaces;

namespace Soneta.Business.App {

    public class Login {

        private readonly Dictionary<string, object> settings = new Dictionary<string, object>();
        private IWebUserInstance operating;

        internal Database Database { get; } = new Database();

        public Session CreateSession(bool readOnly, bool config) => new Session(this);

        /// <summary>The portal user this login belongs to; null for a desktop login.</summary>
        public IWebUserInstance WebUserInstance { get; set; }

        /// <summary>The portal user actually operating; differs when acting on behalf of another.</summary>
        public IWebUserInstance WebUserOperatingInstance {
            get => operating ?? WebUserInstance;
            set => operating = value;
        }

        public object WebUser => WebUserInstance;
        public object WebUserOperating => WebUserOperatingInstance;
        public bool IsWebUser => WebUserInstance != null;

        /// <summary>This login's stored value of the owner's property under the key, or null.</summary>
        public object Load(object owner, string key, string property) => Load(owner, key, property, null);

        public object Load(object owner, string key, string property, object defaultValue) =>
            settings.TryGetValue(key + "/" + property, out var value) ? value : defaultValue;

        /// <summary>Stores the current value of the owner's property, found by name.</summary>
        public void Save(object owner, string key, string property) => settings[key + "/" + property] = ReadProperty(owner, property);

        private static object ReadProperty(object owner, string property) {
            for (var type = owner.GetType(); type != null; type = type.BaseType) {
                var p = type.GetProperty(property, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null)
                    return p.GetValue(owner);
            }
            throw new ArgumentException("No property '" + property + "' in " + owner.GetType().Name);
        }
    }

    /// <summary>A portal user and the business object it is bound to.</summary>
    public class WebUserInstance : IWebUserInstance {

        public WebUserInstance(IRow host) { Host = host; }

        public IRow Host { get; }
        public Type HostType => Host?.GetType();
    }
}
