/*
 * Builds the view of rows of type T from the time-tracking module, filtered by the period and
 * employee in WnioskiParams. It first builds one filter for each date field the row types use.
 * Each filter pairs a containment test on the period with an optional equality test on the
 * employee. A dictionary then maps each supported row type to a lambda that applies the matching
 * filter to a keyed index and creates the view. Only the entry for typeof(T) is run.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using dorbenor.timetracking.Model;
using System;
using System.Collections.Generic;
using dorbenor.timetracking.Core;

namespace dorbenor.timetracking.General
{
    public class StandardViewInfo<T> : StandardBaseViewInfo<T> where T : IRow
    {
        protected override View ViewCreate(WnioskiParams pars)
        {
            var module = TimeTrackingModule.GetInstance(pars.Session);

            // Filters on the Data field. An empty period is replaced by FromTo.All, so any date
            // matches. A null employee leaves out the Pracownik test, so rows of all employees
            // pass.
            var condData = RowCondition.Empty;
            if (pars.Okres == FromTo.Empty)
            {
                condData &= new FieldCondition.Contain("Data", FromTo.All);
            }
            else
            {
                condData &= new FieldCondition.Contain("Data", pars.Okres);
            }
            if (pars.Pracownik != null)
            {
                condData &= new FieldCondition.Equal("Pracownik", pars.Pracownik);
            }

            // Uses the same period test as condData, but the employee is matched against the
            // Kierownik field. It serves the schedule publication and modification rows, which are
            // read through their WgKierownik index.
            var condDataKierownik = RowCondition.Empty;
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

            // Uses the same rules, but the period is tested on the Dzien field. Most request types
            // such as overtime, remote work and business trips use this filter.
            var condDzien = RowCondition.Empty;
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

            // Tests the period on the row's own OkresDzien field and is used only for StartHour
            // rows.
            var condOkresDzien = RowCondition.Empty;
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

            // The period is tested on the OkresDzien of the referenced StartHour, while the
            // employee test stays on the row's own Pracownik field. StartHourTakeOver rows use
            // this filter.
            var condSHOkresDzien = RowCondition.Empty;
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

            // Has no employee test at all. Wakat rows are filtered only by whether
            // OkresZatrudnieniaOd falls in the period.
            var condOkresZatrudnienia = RowCondition.Empty;
            if (pars.Okres == FromTo.Empty)
            {
                condOkresZatrudnienia &= new FieldCondition.Contain("OkresZatrudnieniaOd", FromTo.All);
            }
            else
            {
                condOkresZatrudnienia &= new FieldCondition.Contain("OkresZatrudnieniaOd", pars.Okres);
            }

            // Lambdas keep view creation lazy, so only the requested type's table is queried.
            // DeklaracjaKarmienie and WakatBudzet use no filter and return their whole index. The
            // workflow types and the WgKierownik employment types still apply condData, so their
            // employee test is on Pracownik.
            var viewBuilderMap = new Dictionary<Type, Func<View>>
            {
                [typeof(DeklaracjaKarmienie)] = () => module.DeklKarmienia.WgPracownik.CreateView(),
                [typeof(DzienWolnySwKierownik)] = () => module.DzienWolnySwKier.WgPracownik[condDzien].CreateView(),
                [typeof(DzienWolnySwSobota)] = () => module.DzienWolnySwSob.WgPracownik[condDzien].CreateView(),
                [typeof(KarmienieManual)] = () => module.KarmieniaManual.WgPracownik[condData].CreateView(),
                [typeof(RejestracjaNieobecnosci)] = () => module.RejNieob.WgPracownik[condData].CreateView(),
                [typeof(OdbiorNadgodzin)] = () => module.OdbNadgodzin.WgPracownik[condDzien].CreateView(),
                [typeof(OdbiorNadgodzinKierownik)] = () => module.OdbNadgodzinKier.WgPracownik[condDzien].CreateView(),
                [typeof(OdpracowanieWyjsciaPrywatnego)] = () => module.OdpWejPrywatne.WgPracownik[condDzien].CreateView(),
                [typeof(PracaZdalna)] = () => module.PraZdalna.WgPracownik[condDzien].CreateView(),
                [typeof(PodrozeSluzbowe)] = () => module.PodrSluzbowe.WgPracownik[condDzien].CreateView(),
                [typeof(WolnePodrozSluzb)] = () => module.WolnePodrSluzb.WgPracownik[condData].CreateView(),
                [typeof(PrzeniesienieNadg)] = () => module.PrzeniesNadg.WgPracownik[condDzien].CreateView(),
                [typeof(PublikacjaGrafiku)] = () => module.PubGrafiku.WgKierownik[condDataKierownik].CreateView(),
                [typeof(ZmodfikowanyGrafik)] = () => module.ZmodGrafiku.WgKierownik[condDataKierownik].CreateView(),
                [typeof(RejestracjaNadgodzin)] = () => module.RejNadgodzin.WgPracownik[condDzien].CreateView(),
                [typeof(StartHour)] = () => module.StartHours.WgPracownik[condOkresDzien].CreateView(),
                [typeof(StartHourTakeOver)] = () => module.StartHouTakeOver.WgPracownik[condSHOkresDzien].CreateView(),
                [typeof(WorkTimeIntern)] = () => module.WorkTimeInterns.WgPracownik[condDzien].CreateView(),
                [typeof(WyjsciePrywatne)] = () => module.WyjPrywatne.WgPracownik[condDzien].CreateView(),
                [typeof(NowyEtat)] = () => module.NoweEtaty.WgWFWorkflow[condData].CreateView(),
                [typeof(NowyWakat)] = () => module.NoweWakaty.WgWFWorkflow[condData].CreateView(),
                [typeof(ZmianaWakatu)] = () => module.ZmianaWakatow.WgWFWorkflow[condData].CreateView(),
                [typeof(Obiegowka)] = () => module.Obiegowki.WgWFWorkflow[condData].CreateView(),
                [typeof(Wakat)] = () => module.Wakaty.WgKodu[condOkresZatrudnienia].CreateView(),
                [typeof(WakatBudzet)] = () => module.WakatyBudzet.WgKodu.CreateView(),
                [typeof(ZmianaEtatUmowa)] = () => module.ZmianyEtatUmowa.WgWFWorkflow[condData].CreateView(),
                [typeof(ZatrudnienieZewn)] = () => module.ZatrudnieniaZewn.WgKierownik[condData].CreateView(),
                [typeof(ZatrudnienieWewn)] = () => module.ZatrudnieniaWewn.WgKierownik[condData].CreateView(),
                [typeof(ZmianaZatrudnien)] = () => module.ZmianyZatrudnien.WgKierownik[condData].CreateView()
            };

            // A T with no entry in the map makes the dictionary indexer throw
            // KeyNotFoundException.
            return viewBuilderMap[typeof(T)]();
        }
    }
}
