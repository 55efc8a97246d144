// Stand-in for the sibling add-on kalendext: extra settings of absence definitions.
using Soneta.Business;
using Soneta.Kalend;

namespace dorbenor.kalendext.Model {

    public class KalendExtModule : Module {

        public static KalendExtModule GetInstance(ISessionable source) => source.Session.GetModule<KalendExtModule>();

        public DefNieobecnoscExtTable DefNieobecnosciExt => GetTable("DefNieobecnosciExt", () => new DefNieobecnoscExtTable(this));

        public class DefNieobecnoscExtTable : Table<DefNieobecnoscExt> {
            public DefNieobecnoscExtTable(Module module) : base(module, "DefNieobecnosciExt") { }
            public UniqueKey<DefNieobecnoscExt> WgHost => new UniqueKey<DefNieobecnoscExt>(this, "Host");
        }
    }

    public static class StaticsKalendExtModule {

        public static KalendExtModule GetKalendExt(this Session session) => KalendExtModule.GetInstance(session);
    }

    /// <summary>The extra settings of one absence definition.</summary>
    public class DefNieobecnoscExt : Row {
        public DefinicjaNieobecnosci Host { get; set; }
        /// <summary>The absence description is shown on the request form.</summary>
        public bool WyswietlacOpisNaWniosku { get; set; }
    }
}
