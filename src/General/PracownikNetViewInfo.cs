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
        /// The employee's own view of requests of type T. Every list is keyed only on
        /// PracownikPodstawowy, with no period or subordinate filter.
        /// </summary>
        protected override View ViewCreate(WnioskiNetParams pars)
        {
            // Every branch below reads its table from this module instance.
            var module = TimeTrackingModule.GetInstance(pars.Session);

            // Maps request types to lazy views, so only the table for T is queried. Types without
            // an entry, such as vacancy or hiring ones, throw KeyNotFoundException here. Schedule
            // publications are listed by the WgKierownik key, and overtime registration by
            // WgPracownikDefinicja rather than WgPracownik.
            return new Dictionary<Type, Func<View>>
            {
                {typeof (DeklaracjaKarmienie), ()=>((TimeTrackingModule.DeklaracjaKarmienieTable)module.DeklKarmienia)
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (DzienWolnySwKierownik), ()=>((TimeTrackingModule.DzienWolnySwKierownikTable)module.DzienWolnySwKier)
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (DzienWolnySwSobota), ()=>((TimeTrackingModule.DzienWolnySwSobotaTable)module.DzienWolnySwSob)
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (KarmienieManual), ()=>((TimeTrackingModule.KarmienieManualTable)module.KarmieniaManual)
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (RejestracjaNieobecnosci), ()=>((TimeTrackingModule.RejestracjaNieobecnosciTable)module.RejNieob)
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (OdbiorNadgodzin), ()=>((TimeTrackingModule.OdbiorNadgodzinTable)module.OdbNadgodzin)
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (OdbiorNadgodzinKierownik), ()=>((TimeTrackingModule.OdbiorNadgodzinKierownikTable)module.OdbNadgodzinKier)
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                { typeof (OdpracowanieWyjsciaPrywatnego), ()=>((TimeTrackingModule.OdpracowanieWyjsciaPrywatnegoTable)module.OdpWejPrywatne)
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (PracaZdalna), ()=>((TimeTrackingModule.PracaZdalnaTable)module.PraZdalna)
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (PodrozeSluzbowe), ()=>((TimeTrackingModule.PodrozeSluzboweTable)module.PodrSluzbowe)
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (WolnePodrozSluzb), ()=>((TimeTrackingModule.WolnePodrozSluzbTable)module.WolnePodrSluzb)
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (PrzeniesienieNadg), ()=>((TimeTrackingModule.PrzeniesienieNadgTable)module.PrzeniesNadg)
                    .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (PublikacjaGrafiku), ()=>((TimeTrackingModule.PublikacjaGrafikuTable)module.PubGrafiku)
                   .WgKierownik[PracownikPodstawowy].CreateView()},
                {typeof (ZmodfikowanyGrafik), ()=>((TimeTrackingModule.ZmodfikowanyGrafikTable)module.ZmodGrafiku)
                  .WgKierownik[PracownikPodstawowy].CreateView()},
                {typeof (RejestracjaNadgodzin), ()=>((TimeTrackingModule.RejestracjaNadgodzinTable)module.RejNadgodzin)
                   .WgPracownikDefinicja[PracownikPodstawowy].CreateView()},
                {typeof (StartHour), ()=>((TimeTrackingModule.StartHourTable)module.StartHours)
                   .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (StartHourTakeOver), ()=>((TimeTrackingModule.StartHourTakeOverTable)module.StartHouTakeOver)
                 .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (WorkTimeIntern), ()=>((TimeTrackingModule.WorkTimeInternTable)module.WorkTimeInterns)
                 .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (WyjsciePrywatne), ()=>((TimeTrackingModule.WyjsciePrywatneTable)module.WyjPrywatne)
                   .WgPracownik[PracownikPodstawowy].CreateView()}
            }[typeof(T)]();
        }
    }
}
