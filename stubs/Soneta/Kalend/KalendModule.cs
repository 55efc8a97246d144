// Stand-in for the host's calendar module (KalendModule): calendars, work days and zones, absences, their definitions and limits, and its settings.
using System.Linq;
using Soneta.Business;
using Soneta.Kalend.Config;
using Soneta.Kalend.UI;
using Soneta.Types;

namespace Soneta.Kalend {

    public class KalendModule : Module {

        public static KalendModule GetInstance(ISessionable source) => source.Session.GetModule<KalendModule>();

        public Table<Kalendarz> Kalendarze => GetTable("Kalendarze", () => new Table<Kalendarz>(this, "Kalendarze"));
        public DzienPracyTable DniPracy => GetTable("DniPracy", () => new DzienPracyTable(this));
        public StrefaPracyTable StrefyPracy => GetTable("StrefyPracy", () => new StrefaPracyTable(this));
        public NieobecnoscTable Nieobecnosci => GetTable("Nieobecnosci", () => new NieobecnoscTable(this));
        public DefNieobecnosci DefNieobecnosci => GetTable("DefNieobecnosci", () => new DefNieobecnosci(this));
        public LimitNieobecnosciTable LimNieobecnosci => GetTable("LimNieobecnosci", () => new LimitNieobecnosciTable(this));
        public Table<DefinicjaLimitu> DefinicjeLimitow => GetTable("DefinicjeLimitow", () => new Table<DefinicjaLimitu>(this, "DefinicjeLimitow"));

        /// <summary>The module's settings; their values are kept in one settings row of the login's database.</summary>
        public KalendConfig Config => new KalendConfig(Ustawienia);

        internal KalendUstawienia Ustawienia {
            get {
                var table = GetTable("Ustawienia", () => new Table<KalendUstawienia>(this, "Ustawienia"));
                var row = table.FirstOrDefault();
                if (row == null)
                    table.AddRow(row = new KalendUstawienia());
                return row;
            }
        }

        public class DzienPracyTable : Table<DzienPracy> {
            public DzienPracyTable(Module module) : base(module, "DniPracy") { }
            public Key<DzienPracy> WgPracownik => new Key<DzienPracy>(this, "Pracownik", "Data");
        }

        public class StrefaPracyTable : Table<StrefaPracy> {
            public StrefaPracyTable(Module module) : base(module, "StrefyPracy") { }
            public Key<StrefaPracy> WgDzienPracy => new Key<StrefaPracy>(this, "DzienPracy", "OdGodziny");
        }

        public class NieobecnoscTable : Table<Nieobecnosc> {
            public NieobecnoscTable(Module module) : base(module, "Nieobecnosci") { }
            public Key<Nieobecnosc> WgPracownik => new Key<Nieobecnosc>(this, "Pracownik", "Okres");
            public Key<Nieobecnosc> WgDefinicja => new Key<Nieobecnosc>(this, "Definicja", "Okres");
        }

        public class LimitNieobecnosciTable : Table<LimitNieobecnosci> {
            public LimitNieobecnosciTable(Module module) : base(module, "LimNieobecnosci") { }
            public Key<LimitNieobecnosci> WgPracownik => new Key<LimitNieobecnosci>(this, "Pracownik", "Okres");
        }
    }

    public static class StaticsKalendModule {

        /// <summary>The calendar module of the session.</summary>
        public static KalendModule GetKalend(this Session session) => KalendModule.GetInstance(session);
    }

    /// <summary>The stored values of the calendar settings, one row per database.</summary>
    internal sealed class KalendUstawienia : Row {
        public CzasModes CzasMode { get; set; }
        public YearMonth MagazynNadgodzin { get; set; }
    }
}
