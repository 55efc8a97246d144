// Stand-in for the host's employee (Pracownik) and the employee's history records (PracHistoria), each record in force over a period.
using System.Globalization;
using System.Linq;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.KadryPlace;
using Soneta.Kalend;
using Soneta.Types;

namespace Soneta.Kadry {

    public class Pracownik : Row {

        public string Kod { get; set; }
        public string Nazwisko { get; set; }

        /// <summary>The operator (login account) the employee works under.</summary>
        public Operator Operator { get; set; }

        /// <summary>The employee's portal language; null means the default (Polish).</summary>
        internal CultureInfo KulturaPortalu { get; set; }

        /// <summary>The history record in force that day; outside every record, the nearest one (the last begun, else the first).</summary>
        public PracHistoria this[Date date] {
            get {
                var historie = KadryModule.GetInstance(this).Historie.WgPracownik[this].ToList();
                return historie.FirstOrDefault(h => h.Aktualnosc.Contains(date))
                    ?? historie.LastOrDefault(h => h.Aktualnosc.From <= date)
                    ?? historie.FirstOrDefault();
            }
        }

        /// <summary>The latest history record.</summary>
        public PracHistoria Last => KadryModule.GetInstance(this).Historie.WgPracownik[this].LastOrDefault();

        /// <summary>The employee's work days; [date] gives the day or null.</summary>
        public SubTable<DzienPracy> DniPracy => KalendModule.GetInstance(this).DniPracy.WgPracownik[this];

        /// <summary>The employee's absences; [date] gives the absence covering that day or null.</summary>
        public SubTable<Nieobecnosc> Nieobecnosci => KalendModule.GetInstance(this).Nieobecnosci.WgPracownik[this];

        public override string ToString() => Nazwisko ?? Kod ?? "";
    }

    /// <summary>The employee's data in force over Aktualnosc: the contract (Etat).</summary>
    public class PracHistoria : Row {

        public PracHistoria(Pracownik pracownik) { Pracownik = pracownik; }

        public Pracownik Pracownik { get; }

        /// <summary>The days this record is in force.</summary>
        public FromTo Aktualnosc { get; set; } = FromTo.All;

        public Etat Etat { get; } = new Etat();

        public override string ToString() => Pracownik + " " + Aktualnosc;
    }
}
