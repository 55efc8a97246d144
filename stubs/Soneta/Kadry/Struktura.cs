// Stand-in for the host's org structures: structures, their elements (employee and manager over a period) and the subordinates calculator.
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Types;

namespace Soneta.Kadry {

    public class StrukturaOrganizacyjna : Row {
        public string Nazwa { get; set; }
        public override string ToString() => Nazwa;
    }

    /// <summary>In a structure, over Okres, Pracownik reports to Kierownik.</summary>
    public class ElementStruktury : Row {
        public StrukturaOrganizacyjna Struktura { get; set; }
        public Pracownik Pracownik { get; set; }
        public Pracownik Kierownik { get; set; }
        public FromTo Okres { get; set; } = FromTo.All;
    }

    /// <summary>An employee's manager and subordinates in one structure, today.</summary>
    public class PodwladniKalkulator {

        /// <summary>Uses the portal's structure (KadryNET.Ogólne.StrukturaPodległości).</summary>
        public PodwladniKalkulator(Session session, Pracownik pracownik)
            : this(session, KadryModule.GetInstance(session).Config.KadryNET.Ogólne.StrukturaPodległości, pracownik) { }

        protected PodwladniKalkulator(Session session, StrukturaOrganizacyjna struktura, Pracownik pracownik) {
            Session = session;
            Struktura = struktura;
            Pracownik = pracownik;
        }

        public Session Session { get; }
        public StrukturaOrganizacyjna Struktura { get; }
        public Pracownik Pracownik { get; }

        /// <summary>The manager of Pracownik today, or null.</summary>
        public Pracownik Kierownik {
            get {
                if (Struktura == null || Pracownik == null)
                    return null;
                var kierownik = Dzis(KadryModule.GetInstance(Session).ElementyStruktury.WgPracownik[Pracownik])
                    .Select(e => e.Kierownik).FirstOrDefault(k => k != null);
                return Session[kierownik] as Pracownik;
            }
        }

        /// <summary>The employees whose manager Pracownik is today.</summary>
        public IEnumerable<Pracownik> Podwladni {
            get {
                if (Struktura == null || Pracownik == null)
                    return Enumerable.Empty<Pracownik>();
                return Dzis(KadryModule.GetInstance(Session).ElementyStruktury.WgKierownik[Pracownik])
                    .Select(e => Session[e.Pracownik] as Pracownik)
                    .Where(p => p != null && p != Pracownik)
                    .Distinct().ToList();
            }
        }

        private IEnumerable<ElementStruktury> Dzis(IEnumerable<ElementStruktury> elementy) =>
            elementy.Where(e => e.Struktura == Struktura && e.Okres.Contains(Date.Today));
    }
}
