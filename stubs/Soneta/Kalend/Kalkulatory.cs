// Stand-in for the host's plan and work calculators: KalkulatorPlanu (planned days, Monday to Friday at the calendar's daily norm), DzienPlanu, KalkulatorPracy.
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Kadry;
using Soneta.Kalendarze;
using Soneta.Types;

namespace Soneta.Kalend {

    /// <summary>A planned day: work from the calendar's start hour for its daily norm, or a day off.</summary>
    public class DzienPlanu {

        internal DzienPlanu(Pracownik pracownik, Date data, IEnumerable<StrefaPlanu> strefy) {
            Pracownik = pracownik;
            Data = data;
            Strefy = strefy.ToList();
        }

        public Pracownik Pracownik { get; }
        public Date Data { get; }

        /// <summary>The planned work zones.</summary>
        public IReadOnlyList<StrefaPlanu> Strefy { get; }

        /// <summary>The planned working time.</summary>
        public Time Czas => Strefy.Aggregate(Time.Zero, (sum, s) => sum + s.Czas);

        public bool Pracujacy => Czas > Time.Zero;

        public override string ToString() => Data + " " + Czas;
    }

    /// <summary>A planned work zone: a start hour and a length.</summary>
    public sealed class StrefaPlanu {

        internal StrefaPlanu(Time odGodziny, Time czas) {
            OdGodziny = odGodziny;
            Czas = czas;
        }

        public Time OdGodziny { get; }
        public Time Czas { get; }
        public Time DoGodziny => OdGodziny + Czas;

        public override string ToString() => OdGodziny + "-" + DoGodziny;
    }

    /// <summary>The work plan of one employee: Monday to Friday, within the employment period, at the daily norm of the calendar of the contract in force.</summary>
    public class KalkulatorPlanu {

        private readonly Dictionary<Date, DzienPlanu> dni = new Dictionary<Date, DzienPlanu>();

        public KalkulatorPlanu(Pracownik pracownik) { Pracownik = pracownik; }

        public Pracownik Pracownik { get; }

        /// <summary>Works out the plan of every day of the period ahead.</summary>
        public void LoadOkres(FromTo okres) {
            foreach (var data in okres)
                _ = this[data];
        }

        public DzienPlanu this[Date data] {
            get {
                if (!dni.TryGetValue(data, out var dzien))
                    dni[data] = dzien = Wylicz(data);
                return dzien;
            }
        }

        /// <summary>The planned working days and time of the period; the options are not used by this plan.</summary>
        public NormaOkresu Norma(FromTo okres, params Bool.Item[] opcje) {
            var pracujace = okres.Select(d => this[d]).Where(d => d.Pracujacy).ToList();
            return new NormaOkresu(pracujace.Count, pracujace.Aggregate(Time.Zero, (sum, d) => sum + d.Czas));
        }

        private DzienPlanu Wylicz(Date data) {
            var etat = Pracownik[data]?.Etat;
            var kalendarz = etat?.Kalendarz;
            var pracujacy = kalendarz != null
                && etat.OkresZatrudnienia.Contains(data)
                && data.DayOfWeek != DayOfWeek.Saturday
                && data.DayOfWeek != DayOfWeek.Sunday
                && kalendarz.NormaDobowa > Time.Zero;
            var strefy = pracujacy ? new[] { new StrefaPlanu(kalendarz.OdGodziny, kalendarz.NormaDobowa) } : new StrefaPlanu[0];
            return new DzienPlanu(Pracownik, data, strefy);
        }
    }

    /// <summary>An employee's absences and plan.</summary>
    public class KalkulatorPracy {

        public KalkulatorPracy(Pracownik pracownik) {
            Pracownik = pracownik;
            Plan = new KalkulatorPlanu(pracownik);
        }

        public Pracownik Pracownik { get; }

        public KalkulatorPlanu Plan { get; }

        /// <summary>The absences in the period: with przecinajace, every absence that overlaps it; otherwise only those wholly inside.</summary>
        public IEnumerable<Nieobecnosc> Nieobecnosci(FromTo okres, bool przecinajace) =>
            Pracownik.Nieobecnosci
                .Where(n => przecinajace
                    ? !(n.Okres * okres).IsEmpty
                    : okres.Contains(n.Okres.From) && okres.Contains(n.Okres.To))
                .ToList();
    }
}
