using System;
using System.Linq;
using Soneta.Business;
using Soneta.Workflow.Config;

namespace dorbenor.timetracking.Core
{
    /// <summary>
    /// The core module: request definitions (which workflow creates a request of each symbol)
    /// and the core settings row.
    /// </summary>
    public class TimeTrackingCoreModule : Module
    {
        public static TimeTrackingCoreModule GetInstance(ISessionable s) => s.Session.GetModule<TimeTrackingCoreModule>();

        public DefWnioskiTable DefWnioski => GetTable(nameof(DefWnioski), () => new DefWnioskiTable(this, nameof(DefWnioski)));
        public Table<KonfiguracjaCore> Konfiguracje => GetTable(nameof(Konfiguracje), () => new Table<KonfiguracjaCore>(this, nameof(Konfiguracje)));

        public class DefWnioskiTable : Table<DefWniosku>
        {
            public DefWnioskiTable(Module module, string name) : base(module, name) { }
            public UniqueKey<DefWniosku> WgSymbol => new UniqueKey<DefWniosku>(this, "Symbol");
        }

        /// <summary>
        /// The stored fields of a request definition: its symbol, the workflow that creates its
        /// requests, and whether it is blocked.
        /// </summary>
        public abstract class DefWnioskuRow : Row
        {
            public string Symbol { get; set; }
            public WFDefinition KreatorWfWrokflow { get; set; }
            public bool Zablokowana { get; set; }
        }
    }

    public class DefWniosku : TimeTrackingCoreModule.DefWnioskuRow
    {
        public override string ToString() => Symbol;
    }

    /// <summary>How the structure type is stored in the core settings.</summary>
    public enum TypStrukturyCore
    {
        Role,
        Urlop
    }

    /// <summary>The core settings: one row per database.</summary>
    public class KonfiguracjaCore : Row
    {
        public TypStrukturyCore TypStruktury { get; set; }
    }

    public static class StaticsTimeTrackingCoreModule
    {
        public static TimeTrackingCoreModule GetTimeTrackingCore(Session session) => TimeTrackingCoreModule.GetInstance(session);

        /// <summary>
        /// The core settings row; when there is none yet, one is created with the defaults and
        /// committed in its own transaction, so every later read gives that same row.
        /// </summary>
        public static KonfiguracjaCore TimeTrackingCoreConfig(this Session session)
        {
            return SettingsRow(session, TimeTrackingCoreModule.GetInstance(session).Konfiguracje);
        }

        /// <summary>
        /// The table's one settings row; when there is none yet, one is created with the defaults
        /// and committed in its own transaction.
        /// </summary>
        internal static T SettingsRow<T>(Session session, Table<T> table) where T : Row, new()
        {
            using (ITransaction t = session.Logout(true))
            {
                var config = table.FirstOrDefault();
                if (config == null)
                {
                    config = new T();
                    table.AddRow(config);
                }
                t.Commit();
                return config;
            }
        }

        /// <summary>The stored structure type as the add-on's TypStruktury, member by member name.</summary>
        public static Enums.TypStruktury ToTypStruktury(this TypStrukturyCore typ) => Enum.Parse<Enums.TypStruktury>(typ.ToString());
    }
}
