/*
 * Builds the list view for one document type T on a manager's settlement screen. It finds the
 * logged-in employee and that employee's subordinates in the configured structure. It then builds
 * row conditions that limit rows to those subordinates, to the selected period and, when given, to
 * a single chosen employee. Finally it picks a view factory by typeof(T) and runs only that one.
 * Recruitment-type documents skip these conditions and are filtered by the inherited
 * PracownikPodstawowy instead.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.KadryPlace;
using dorbenor.timetracking.Core;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Model;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Kadry.UI.KadryNet.Tables;

namespace dorbenor.timetracking.General
{
    /// <summary>
    /// Wyświetla dokumenty na rozliczeniu kierownika
    /// </summary>
    public class KierownikNetViewInfo<T> : KierownikNetBaseViewInfo<T> where T : IRow
    {
        protected override View ViewCreate(WnioskiNetParams pars)
        {
            var module = TimeTrackingModule.GetInstance(pars.Session);
            // The web user's host is cast straight to Pracownik, so a login whose host is another
            // kind of object throws InvalidCastException here.
            var zalogowanyPracownik = (Pracownik)pars.Session.Login.WebUserInstance.Host;
            // Looks the employee up again by ID in the Kadry module of pars.Session, so the object
            // passed to the structure query comes from that session's employee table.
            var zalogowanyPracownikObiekt = KadryModule.GetInstance(pars.Session).Pracownicy[zalogowanyPracownik.ID];
            var typStruktury = pars.Session.TimeTrackingCoreConfig().TypStruktury.ToTypStruktury();
            // The subordinate list is the base of every condition below; each one starts with an
            // In test against it.
            var podwladni = StrukturaWniosek.GetPodwładniKierWidoki(zalogowanyPracownikObiekt, typStruktury);
            RowCondition condData = new FieldCondition.In("Pracownik", podwladni.ToArray());
            // An empty period is replaced by FromTo.All, so no period selected means no date limit
            // rather than no rows.
            if (pars.Okres == FromTo.Empty)
            {
                condData &= new FieldCondition.Contain("Data", FromTo.All);
            }
            else
            {
                condData &= new FieldCondition.Contain("Data", pars.Okres);
            }
            // This Equal is ANDed with the In test above, so picking an employee who is not in
            // podwladni gives an empty view, not that employee's rows.
            if (pars.Pracownik != null)
            {
                condData &= new FieldCondition.Equal("Pracownik", pars.Pracownik);
            }
            // Same period and employee filtering as condData, but applied to the Kierownik field;
            // it serves the schedule documents, whose index is keyed by manager.
            RowCondition condDataKierownik = new FieldCondition.In("Kierownik", podwladni.ToArray());
            if (pars.Okres == FromTo.Empty)
            {
                condDataKierownik &= new FieldCondition.Contain("Data", FromTo.All);
            }
            else
            {
                condDataKierownik &= new FieldCondition.Contain("Data", pars.Okres);
            }
            if (pars.Pracownik != null)
            {
                condDataKierownik &= new FieldCondition.Equal("Kierownik", pars.Pracownik);
            }
            // Same pattern with the date held in the Dzien field; most absence and overtime
            // documents use this condition.
            RowCondition condDzien = new FieldCondition.In("Pracownik", podwladni.ToArray());
            if (pars.Okres == FromTo.Empty)
            {
                condDzien &= new FieldCondition.Contain("Dzien", FromTo.All);
            }
            else
            {
                condDzien &= new FieldCondition.Contain("Dzien", pars.Okres);
            }

            if (pars.Pracownik != null)
            {
                condDzien &= new FieldCondition.Equal("Pracownik", pars.Pracownik);
            }
            // Filters on the OkresDzien field of the row itself, used for StartHour documents.
            RowCondition condOkresDzien = new FieldCondition.In("Pracownik", podwladni.ToArray());
            if (pars.Okres == FromTo.Empty)
            {
                condOkresDzien &= new FieldCondition.Contain("OkresDzien", FromTo.All);
            }
            else
            {
                condOkresDzien &= new FieldCondition.Contain("OkresDzien", pars.Okres);
            }
            if (pars.Pracownik != null)
            {
                condOkresDzien &= new FieldCondition.Equal("Pracownik", pars.Pracownik);
            }
            // The period test follows the StartHour reference to its OkresDzien, so takeover rows
            // are dated by their linked StartHour row.
            RowCondition condSHOkresDzien = new FieldCondition.In("Pracownik", podwladni.ToArray());
            if (pars.Okres == FromTo.Empty)
            {
                condSHOkresDzien &= new FieldCondition.Contain("StartHour.OkresDzien", FromTo.All);
            }
            else
            {
                condSHOkresDzien &= new FieldCondition.Contain("StartHour.OkresDzien", pars.Okres);
            }
            if (pars.Pracownik != null)
            {
                condSHOkresDzien &= new FieldCondition.Equal("Pracownik", pars.Pracownik);
            }
            // Has no period filter, so every subordinate's rows show whatever Okres is selected;
            // used for DeklaracjaKarmienie and WolnePodrozSluzb.
            RowCondition condPracownik = new FieldCondition.In("Pracownik", podwladni.ToArray());
            if (pars.Pracownik != null)
            {
                condPracownik &= new FieldCondition.Equal("Pracownik", pars.Pracownik);
            }
            // The dictionary maps each supported document type to a lambda, so only the chosen
            // table view is created, although every condition above is built on each call. A T
            // missing from the keys makes the indexer throw KeyNotFoundException. Entries from
            // Wakat onward use other indexes (WgWnioskujacy, WgPrzelozony, WgKierownik,
            // WgKierownikWybrany) with PracownikPodstawowy and ignore both the period and the
            // subordinate list.
            return new Dictionary<Type, Func<View>>
            {
                {typeof (DeklaracjaKarmienie), ()=>module.DeklKarmienia
                    .WgPracownik[condPracownik].CreateView()},
                {typeof (DzienWolnySwKierownik), ()=>module.DzienWolnySwKier
                    .WgPracownik[condDzien].CreateView()},
                {typeof (DzienWolnySwSobota), ()=>module.DzienWolnySwSob
                    .WgPracownik[condDzien].CreateView()},
                {typeof (KarmienieManual), ()=>module.KarmieniaManual
                    .WgPracownik[condData].CreateView()},
                {typeof (RejestracjaNieobecnosci), ()=>module.RejNieob
                 .WgPracownik[condData].CreateView()},
                {typeof (OdbiorNadgodzin), ()=>module.OdbNadgodzin
                   .WgPracownik[condDzien].CreateView()},
                {typeof (OdbiorNadgodzinKierownik), ()=>module.OdbNadgodzinKier
                   .WgPracownik[condDzien].CreateView()},
                { typeof (OdpracowanieWyjsciaPrywatnego), ()=>module.OdpWejPrywatne
                   .WgPracownik[condDzien].CreateView()},
                {typeof (PracaZdalna), ()=>module.PraZdalna
                   .WgPracownik[condDzien].CreateView()},
                {typeof (PodrozeSluzbowe), ()=>module.PodrSluzbowe
                   .WgPracownik[condDzien].CreateView()},
                {typeof (WolnePodrozSluzb), ()=>module.WolnePodrSluzb
                    .WgPracownik[condPracownik].CreateView()},
                {typeof (PrzeniesienieNadg), ()=>module.PrzeniesNadg
                    .WgPracownik[condDzien].CreateView()},
                {typeof (PublikacjaGrafiku), ()=>module.PubGrafiku
                  .WgKierownik[condDataKierownik].CreateView()},
                {typeof (ZmodfikowanyGrafik), ()=>module.ZmodGrafiku
                  .WgKierownik[condDataKierownik].CreateView()},
                {typeof (RejestracjaNadgodzin), ()=>module.RejNadgodzin
                 .WgPracownik[condDzien].CreateView()},
                 {typeof (StartHour), ()=>module.StartHours
                 .WgPracownik[condOkresDzien].CreateView()},
                {typeof (StartHourTakeOver), ()=>module.StartHouTakeOver
                 .WgPracownik[condSHOkresDzien].CreateView()},
                {typeof (WorkTimeIntern), ()=>module.WorkTimeInterns
                 .WgPracownik[condDzien].CreateView()},
                {typeof (WyjsciePrywatne), ()=>module.WyjPrywatne
                 .WgPracownik[condDzien].CreateView()},
                {typeof (Wakat), ()=>module.Wakaty
                 .WgWnioskujacy[PracownikPodstawowy].CreateView()},
                {typeof (NowyWakat), ()=>module.NoweWakaty
                 .WgWnioskujacy[PracownikPodstawowy].CreateView()},
                {typeof (NowyEtat), ()=>module.NoweEtaty
                 .WgWnioskujacy[PracownikPodstawowy].CreateView()},
                 {typeof (ZmianaEtatUmowa), ()=>module.ZmianyEtatUmowa
                 .WgWnioskujacy[PracownikPodstawowy].CreateView()},
                {typeof (Obiegowka), ()=>module.Obiegowki
                 .WgPracownik[PracownikPodstawowy].CreateView()},
                {typeof (ZmianaWakatu), ()=>module.ZmianaWakatow
                 .WgWnioskujacy[PracownikPodstawowy].CreateView()},
                {typeof (WakatBudzet), ()=>module.WakatyBudzet
                 .WgPrzelozony[PracownikPodstawowy].CreateView()},
                {typeof (ZatrudnienieZewn), ()=>module.ZatrudnieniaZewn
                 .WgKierownik[PracownikPodstawowy].CreateView()},
                {typeof (ZatrudnienieWewn), ()=>module.ZatrudnieniaWewn
                 .WgKierownik[PracownikPodstawowy].CreateView()},
                {typeof (ZmianaZatrudnien), ()=>module.ZmianyZatrudnien
                   .WgKierownikWybrany[PracownikPodstawowy].CreateView()},
            }[typeof(T)]();
        }
    }
}
