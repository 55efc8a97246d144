using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Helper
{
    /// <summary>
    /// Balances of the logged-in employee (or of the given one), summed over that employee's
    /// requests.
    /// </summary>
    public static class Bilans
    {
        /// <summary>Statuses of a request still waiting for a decision.</summary>
        public static readonly StatusWniosku[] Otwarte =
        {
            StatusWniosku.Nowy, StatusWniosku.NowyWniosek, StatusWniosku.Wniosek, StatusWniosku.Oczekujacy,
            StatusWniosku.Oczekuje, StatusWniosku.Rozpatrzenie, StatusWniosku.WOprocowaniu
        };

        /// <summary>Statuses of a request that was accepted and counts in a balance.</summary>
        public static readonly StatusWniosku[] Zaakceptowane =
        {
            StatusWniosku.Zaakceptowany, StatusWniosku.Zatwierdzony, StatusWniosku.Zrealizowany,
            StatusWniosku.Zakończony, StatusWniosku.Odebrany, StatusWniosku.Odpracowany, StatusWniosku.Przepracowany
        };

        /// <summary>
        /// The overtime balance in whole days of the employee's daily norm today; the logged-in
        /// employee's when none is given, 0 without an employee or a norm.
        /// </summary>
        public static int BilansDni(Session session, Pracownik pracownik)
        {
            pracownik ??= KierownikHelper.PracownikZalogowany(session);
            return pracownik == null ? 0 : Dni(pracownik, BilansCzas(session, pracownik));
        }

        /// <summary>
        /// Accepted overtime registered less accepted overtime picked up, by the employee or at the
        /// manager's order.
        /// </summary>
        public static Time BilansCzas(Session session)
        {
            return BilansCzas(session, KierownikHelper.PracownikZalogowany(session));
        }

        /// <summary>
        /// Days in open requests of type T: with wgNormy the hours over the daily norm, otherwise
        /// each day that has such a request.
        /// </summary>
        public static int OtwarteWnioskiDni<T>(Session session, bool wgNormy) where T : Row, IWniosek
        {
            var pracownik = KierownikHelper.PracownikZalogowany(session);
            if (pracownik == null)
                return 0;
            var wnioski = Wnioski<T>(session, pracownik, Otwarte).ToList();
            return wgNormy ? Dni(pracownik, Suma(wnioski)) : wnioski.Select(w => w.Dzien).Distinct().Count();
        }

        /// <summary>Hours in open requests of type T.</summary>
        public static Time OtwarteWnioskiCzas<T>(Session session) where T : Row, IWniosek
        {
            return Suma(Wnioski<T>(session, KierownikHelper.PracownikZalogowany(session), Otwarte));
        }

        /// <summary>Accepted private exits less the accepted time worked off.</summary>
        public static Time BilansWyjsciaPrywatneCzas(Session session)
        {
            var pracownik = KierownikHelper.PracownikZalogowany(session);
            return Suma(Wnioski<WyjsciePrywatne>(session, pracownik, Zaakceptowane))
                - Suma(Wnioski<OdpracowanieWyjsciaPrywatnego>(session, pracownik, Zaakceptowane));
        }

        public static Time WorkTimeInternBilansZaakceptowany(Session session)
        {
            return Suma(Wnioski<WorkTimeIntern>(session, KierownikHelper.PracownikZalogowany(session), Zaakceptowane));
        }

        public static Time WorkTimeInternBilansOtwarty(Session session)
        {
            return Suma(Wnioski<WorkTimeIntern>(session, KierownikHelper.PracownikZalogowany(session), Otwarte));
        }

        private static Time BilansCzas(Session session, Pracownik pracownik)
        {
            return Suma(Wnioski<RejestracjaNadgodzin>(session, pracownik, Zaakceptowane))
                - Suma(Wnioski<OdbiorNadgodzin>(session, pracownik, Zaakceptowane))
                - Suma(Wnioski<OdbiorNadgodzinKierownik>(session, pracownik, Zaakceptowane));
        }

        private static int Dni(Pracownik pracownik, Time czas)
        {
            var norma = pracownik[Date.Today]?.Etat.Kalendarz.NormaDobowa ?? Time.Zero;
            return Time.IsEmptyOrZero(norma) ? 0 : (int)(czas / norma);
        }

        private static Time Suma(IEnumerable<IWniosek> wnioski)
        {
            return wnioski.Aggregate(Time.Zero, (suma, w) => suma + w.Czas);
        }

        private static IEnumerable<T> Wnioski<T>(Session session, Pracownik pracownik, StatusWniosku[] statusy) where T : Row, IWniosek
        {
            if (pracownik == null)
                return Enumerable.Empty<T>();
            var module = TimeTrackingModule.GetInstance(session);
            var tabele = new Dictionary<Type, IEnumerable<IWniosek>>
            {
                [typeof(RejestracjaNadgodzin)] = module.RejNadgodzin.WgPracownik[pracownik],
                [typeof(OdbiorNadgodzin)] = module.OdbNadgodzin.WgPracownik[pracownik],
                [typeof(OdbiorNadgodzinKierownik)] = module.OdbNadgodzinKier.WgPracownik[pracownik],
                [typeof(WyjsciePrywatne)] = module.WyjPrywatne.WgPracownik[pracownik],
                [typeof(OdpracowanieWyjsciaPrywatnego)] = module.OdpWejPrywatne.WgPracownik[pracownik],
                [typeof(WorkTimeIntern)] = module.WorkTimeInterns.WgPracownik[pracownik],
            };
            return tabele[typeof(T)].Cast<T>().Where(w => statusy.Contains(w.StatusWniosku));
        }
    }
}
