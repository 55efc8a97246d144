using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;

namespace dorbenor.timetracking.Helper
{
    /// <summary>
    /// Who is logged in and who manages whom, read from the portal's org structure.
    /// </summary>
    public static class KierownikHelper
    {
        /// <summary>
        /// The employee the web login is bound to, read in the given session; null for a desktop
        /// login or a web user bound to something other than an employee.
        /// </summary>
        public static Pracownik PracownikZalogowany(Session session)
        {
            var host = session.Login.WebUserInstance?.Host as Pracownik;
            return host == null ? null : KadryModule.GetInstance(session).Pracownicy[host.ID];
        }

        /// <summary>
        /// The employee's manager in the portal's structure (KadryNET: StrukturaPodległości). With
        /// NaDzien the host's calculator gives the manager today; without it the assignment that
        /// starts last counts, whatever its period.
        /// </summary>
        public static Pracownik GetKierownik(this Pracownik pracownik, bool NaDzien = true)
        {
            if (NaDzien)
                return new PodwladniKalkulator(pracownik.Session, pracownik).Kierownik;
            var kadry = KadryModule.GetInstance(pracownik);
            var struktura = kadry.Config.KadryNET.Ogólne.StrukturaPodległości;
            return kadry.ElementyStruktury.WgPracownik[pracownik]
                .Where(e => e.Struktura == struktura)
                .OrderBy(e => e.Okres.From)
                .LastOrDefault()?.Kierownik;
        }

        /// <summary>
        /// The employees whose manager today is the given one, from the same calculator as
        /// GetKierownik.
        /// </summary>
        public static IEnumerable<Pracownik> GetPodwładniLista(Pracownik kierownik)
        {
            return new PodwladniKalkulator(kierownik.Session, kierownik).Podwladni;
        }
    }
}
