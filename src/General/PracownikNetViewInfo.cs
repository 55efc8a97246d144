/*
 * Builds the list view for one document type T on an employee's own settlement screen. It picks a
 * view factory by typeof(T) and filters that document table's index by the inherited
 * PracownikPodstawowy. Unlike the manager variant, it applies no period, subordinate or
 * chosen-employee conditions.
 */
using Soneta.Business;
using System;
using System.Collections.Generic;
using Soneta.KadryPlace;
using dorbenor.timetracking.Model;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Kadry.UI.KadryNet.Tables;

namespace dorbenor.timetracking.General
{
    /// <summary>
    /// Wyświetla dokumenty na rozliczeniu pracownika
    /// </summary>
    public class PracownikNetViewInfo<T> : PracownikNetBaseViewInfo<T> where T : IRow
    {
        /// <summary>
        /// Creates only the view for T: the lambdas in the dictionary are not run until the one
        /// picked by typeof(T) is called.
        /// </summary>
        protected override View ViewCreate(WnioskiNetParams pars)
        {
            var module = TimeTrackingModule.GetInstance(pars.Session);

            // Most entries use the WgPracownik index. The schedule documents use WgKierownik, and
            // RejestracjaNadgodzin uses WgPracownikDefinicja, all keyed by PracownikPodstawowy. A
            // T not listed here makes the indexer throw KeyNotFoundException.
            return new Dictionary<Type, Func<View>>
            {
                {typeof (DeklaracjaKarmienie), ()=>module.DeklKarmienia
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (DzienWolnySwKierownik), ()=>module.DzienWolnySwKier
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (DzienWolnySwSobota), ()=>module.DzienWolnySwSob
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (KarmienieManual), ()=>module.KarmieniaManual
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (RejestracjaNieobecnosci), ()=>module.RejNieob
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (OdbiorNadgodzin), ()=>module.OdbNadgodzin
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (OdbiorNadgodzinKierownik), ()=>module.OdbNadgodzinKier
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                { typeof (OdpracowanieWyjsciaPrywatnego), ()=>module.OdpWejPrywatne
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (PracaZdalna), ()=>module.PraZdalna
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (PodrozeSluzbowe), ()=>module.PodrSluzbowe
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (WolnePodrozSluzb), ()=>module.WolnePodrSluzb
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (PrzeniesienieNadg), ()=>module.PrzeniesNadg
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (PublikacjaGrafiku), ()=>module.PubGrafiku
                   .WgKierownik[PracownikPodstawowy].CreateView()},
                {typeof (ZmodfikowanyGrafik), ()=>module.ZmodGrafiku
                  .WgKierownik[PracownikPodstawowy].CreateView()},
                {typeof (RejestracjaNadgodzin), ()=>module.RejNadgodzin
                   .WgPracownikDefinicja[PracownikPodstawowy].CreateView()},
                {typeof (StartHour), ()=>module.StartHours
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (StartHourTakeOver), ()=>module.StartHouTakeOver
                 .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (WorkTimeIntern), ()=>module.WorkTimeInterns
                 .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (WyjsciePrywatne), ()=>module.WyjPrywatne
                   .WgPracownik[PracownikPodstawowy].CreateView()}
            }[typeof(T)]();
        }
    }
}
