// Stand-in for the host's absences (Nieobecnosc, NieobecnośćPracownika), absence definitions (DefinicjaNieobecnosci, table DefNieobecnosci) and their enums.
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;

namespace Soneta.Kalend {

    public enum TypOkresuNieobecności {
        Dni,
        Godziny
    }

    public enum PrzyczynaUrlopu {
        Wypoczynkowy,
        NaOpiekeNadDzieckiem
    }

    public enum PrzyczynaUrlopuOkolicznościowego {
        UrodzeniePowiatowizny,
        ŚmierćMałżonkaLubDziecka,
        Przeprowadzka,
        ŚlubZstępny,
        ŚmierćRodzicaLubPrzybranegoRodzica
    }

    /// <summary>An absence over Okres: whole days, or the hours OdGodziny..DoGodziny of a one-day absence.</summary>
    public abstract class Nieobecnosc : Row {

        protected Nieobecnosc(Pracownik pracownik) { Pracownik = pracownik; }

        public Pracownik Pracownik { get; }

        /// <summary>The row the absence belongs to: the employee.</summary>
        public IRow Zrodlo => Pracownik;

        public FromTo Okres { get; set; }
        public DefinicjaNieobecnosci Definicja { get; set; }
        public Time OdGodziny { get; set; }
        public Time DoGodziny { get; set; }

        /// <summary>Settled in payroll; a settled absence must not be deleted.</summary>
        public bool IsRozliczona { get; set; }

        /// <summary>Whole days, when no hours are set.</summary>
        public bool Całodzienna() => DoGodziny <= OdGodziny;

        /// <summary>The working time the absence takes: its hours, or for whole days the planned time of its period.</summary>
        public Time Norma => Całodzienna() ? new KalkulatorPlanu(Pracownik).Norma(Okres).Czas : DoGodziny - OdGodziny;

        public override string ToString() => Definicja + " " + Okres;
    }

    public class NieobecnośćPracownika : Nieobecnosc {

        public NieobecnośćPracownika(Pracownik pracownik) : base(pracownik) { }

        /// <summary>The reason of a holiday leave.</summary>
        public UrlopInfo Urlop { get; } = new UrlopInfo();

        /// <summary>The reason of a special-occasion leave.</summary>
        public OkolicznosciowyInfo Okolicznosciowy { get; } = new OkolicznosciowyInfo();

        public sealed class UrlopInfo {
            public PrzyczynaUrlopu Przyczyna { get; set; }
        }

        public sealed class OkolicznosciowyInfo {
            public PrzyczynaUrlopuOkolicznościowego Przyczyna { get; set; }
        }
    }

    public class DefinicjaNieobecnosci : Row {
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        /// <summary>Can be asked for by a leave request.</summary>
        public bool WniosekUrlopowy { get; set; }
        public TypOkresuNieobecności TypOkresu { get; set; }
        /// <summary>The limit this absence uses up, or null.</summary>
        public DefinicjaLimitu Limit { get; set; }
        /// <summary>A blocked definition is no longer offered.</summary>
        public bool Blokada { get; set; }
        public override string ToString() => Nazwa;
    }

    /// <summary>The table of absence definitions.</summary>
    public class DefNieobecnosci : Table<DefinicjaNieobecnosci> {

        public DefNieobecnosci(Module module) : base(module, "DefNieobecnosci") { }

        public UniqueKey<DefinicjaNieobecnosci> WgKodu => new UniqueKey<DefinicjaNieobecnosci>(this, "Kod");

        /// <summary>The definitions that are not blocked, for a picker.</summary>
        public static View<DefinicjaNieobecnosci> AktywneDefinicje(Context context) {
            var view = KalendModule.GetInstance(context).DefNieobecnosci.WgKodu.CreateView();
            view.Condition &= new FieldCondition.Equal(nameof(DefinicjaNieobecnosci.Blokada), false);
            return view;
        }
    }
}
