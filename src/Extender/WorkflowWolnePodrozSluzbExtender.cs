/*
 * Binds the context workflow to WolnePodrozSluzb records in three ways: the record of the workflow
 * itself, the record whose AnulowanieWFWorkflow is this workflow, and the record whose
 * ZmianaWFWorkflow is this workflow. Each property looks its record up in the matching module
 * index on every read, so the extender keeps no state of its own. Assigning the Anulowanie or
 * Zmiana property first releases any record already linked to this workflow, then links and
 * re-statuses the new one. The GetList methods supply candidate records, and the IsReadOnly and
 * IsVisibility properties are derived from the StatusWniosku of the linked records.
 */
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Helper;
using dorbenor.timetracking.Model;
using Soneta.Business;
using static Soneta.Business.FieldCondition;
using Soneta.Kadry;
using Soneta.Types;
using Soneta.Workflow;
using System.Collections.Generic;
using System.Linq;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowWolnePodrozSluzbExtender
    {
        [Context]
        public Context Context { get; set; }

        [Context]
        public WFWorkflow Workflow { get; set; }

        /// <summary>
        /// Looked up through the WgWFWorkflow index keyed by the context workflow on each read.
        /// </summary>
        public WolnePodrozSluzb WolnePodrozSluzb
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).WolnePodrSluzb.WgWFWorkflow[Workflow];
            }
        }

        /// <summary>
        /// Returns the first record linked through AnulowanieWFWorkflow, or null when none is
        /// linked.
        /// </summary>
        public WolnePodrozSluzb AnulowanieWolnePodrozSluzb
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).WolnePodrSluzb.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();
            }
            // Release comes before linking. If the same record is assigned again, it is first
            // reset to Zaakceptowany and then set straight back to AnulowanieWniosekPracownik, so
            // it stays linked. Assigning null only releases the current record.
            set
            {
                WolnePodrozSluzb anulowanieWolnePodrozSluzb = TimeTrackingModule.GetInstance(Context).WolnePodrSluzb.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();
                if (anulowanieWolnePodrozSluzb != null)
                {
                    anulowanieWolnePodrozSluzb.AnulowanieWFWorkflow = null;
                    anulowanieWolnePodrozSluzb.AnulowanieKierownik = null;
                    anulowanieWolnePodrozSluzb.StatusWniosku = StatusWniosku.Zaakceptowany;
                    // Removes every verifier registered in the record's session. It iterates over
                    // a ToArray snapshot so that Remove does not change the sequence being
                    // enumerated.
                    foreach (Verifier verifier in anulowanieWolnePodrozSluzb.Session.Verifiers.ToArray()) anulowanieWolnePodrozSluzb.Session.Verifiers.Remove(verifier);
                }
                if (value == null) return;
                value.StatusWniosku = StatusWniosku.AnulowanieWniosekPracownik;
                value.AnulowanieWFWorkflow = Workflow;
                // The manager is resolved with NaDzien set to false, and the result is stored on
                // the record together with the workflow link.
                value.AnulowanieKierownik = KierownikHelper.GetKierownik(value.Pracownik, NaDzien: false);
            }
        }

        /// <summary>
        /// Returns the records the logged-in employee may pick for AnulowanieWolnePodrozSluzb.
        /// </summary>
        public View GetListAnulowanieWolnePodrozSluzb()
        {
            // The lower bound is the first day of the month before today. For any day in a given
            // month, records from the start of the previous month onward pass the filter.
            Date pierwszyDzienPoprzedniegoMiesiaca = Date.Today.AddMonths(-1).FirstDayMonth();
            var pracownikZalogowany = KierownikHelper.PracownikZalogowany(Workflow.Session);
            TimeTrackingModule module = TimeTrackingModule.GetInstance(Context);

            // Keeps records from the bound onward and drops eleven statuses, including every
            // Anulowanie and Zmiana state. Zaakceptowany passes, so a record already linked to a
            // cancellation or change is not offered again. Records whose workflow definition
            // symbol is "RW" or "IW" are also dropped.
            var condition = new GreaterEqual("Dzien", pierwszyDzienPoprzedniegoMiesiaca)
                    & new NotEqual("StatusWniosku", StatusWniosku.Usunięty)
                    & new NotEqual("StatusWniosku", StatusWniosku.Nowy)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekKierownik)
                    & new NotEqual("StatusWniosku", StatusWniosku.Anulowany)
                    & new NotEqual("StatusWniosku", StatusWniosku.Oczekujacy)
                    & new NotEqual("StatusWniosku", StatusWniosku.ZmianaWniosekPracownik)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekPracownik)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekAdministrator)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekKadry)
                    & new NotEqual("StatusWniosku", StatusWniosku.RejestracjaWniosekAdministrator)
                    & new NotEqual("StatusWniosku", StatusWniosku.Rozpatrzenie)
                    & new NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "RW")
                    & new NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "IW");

            // With no logged-in employee, an empty view over the WgWFWorkflow table is returned,
            // so the list shows no records at all.
            if (pracownikZalogowany != null)
            {
                return TimeTrackingModule.GetInstance(Workflow.Session).WolnePodrSluzb.WgPracownik[pracownikZalogowany][condition].CreateView();
            }
            else
            {
                var emptyList = new List<WolnePodrozSluzb>();
                return new View(module.WolnePodrSluzb.WgWFWorkflow, emptyList);
            }
        }

        /// <summary>
        /// False when no record is linked. True once the linked record's status has moved away from
        /// AnulowanieWniosekPracownik. Each reference to AnulowanieWolnePodrozSluzb repeats the
        /// index lookup.
        /// </summary>
        public bool IsReadOnlyAnulowanieWniosek
        {
            get
            {
                if (AnulowanieWolnePodrozSluzb == null)
                    return false;

                if (AnulowanieWolnePodrozSluzb.StatusWniosku != StatusWniosku.AnulowanieWniosekPracownik)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Same rule as IsReadOnlyAnulowanieWniosek, applied to the Zmiana link and the
        /// ZmianaWniosekPracownik status.
        /// </summary>
        public bool IsReadOnlyZmianaWniosek
        {
            get
            {
                if (ZmianaWolnePodrozSluzb == null)
                    return false;

                if (ZmianaWolnePodrozSluzb.StatusWniosku != StatusWniosku.ZmianaWniosekPracownik)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Works like AnulowanieWolnePodrozSluzb, but also keeps the record's values in the
        /// OriZmiana fields while it is linked, and clears them when it is released.
        /// </summary>
        public WolnePodrozSluzb ZmianaWolnePodrozSluzb
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).WolnePodrSluzb.WgZmianaWFWorkflow[Workflow].FirstOrDefault();
            }
            set
            {
                var zmianaWolnePodrozSluzb = TimeTrackingModule.GetInstance(Context).WolnePodrSluzb.WgZmianaWFWorkflow[Workflow].FirstOrDefault();
                if (zmianaWolnePodrozSluzb != null)
                {
                    zmianaWolnePodrozSluzb.ZmianaWFWorkflow = null;
                    zmianaWolnePodrozSluzb.ZmianaKierownik = null;
                    zmianaWolnePodrozSluzb.StatusWniosku = StatusWniosku.Zaakceptowany;
                    // Clears the OriZmiana copy before the verifiers are dropped, so a released
                    // record carries no stale copy.
                    DaleteDanePrzedZmiany(zmianaWolnePodrozSluzb);
                    foreach (Verifier verifier in zmianaWolnePodrozSluzb.Session.Verifiers.ToArray()) zmianaWolnePodrozSluzb.Session.Verifiers.Remove(verifier);
                }
                if (value == null) return;
                value.StatusWniosku = StatusWniosku.ZmianaWniosekPracownik;
                value.ZmianaWFWorkflow = Workflow;
                value.ZmianaKierownik = KierownikHelper.GetKierownik(value.Pracownik, NaDzien: false);
                // Runs after the status and link are set. It copies the record's values at the
                // moment of linking; a re-assignment of the same record first clears the copy and
                // then takes a fresh one.
                SaveDanePrzedZmiany(value);
            }
        }

        /// <summary>
        /// Resets all nine OriZmiana fields to their empty values, with TypPodrozySluzbowej.Brak
        /// for the type. The field set must stay in step with SaveDanePrzedZmiany.
        /// </summary>
        public void DaleteDanePrzedZmiany(WolnePodrozSluzb podrozSluzbowaDni)
        {
            podrozSluzbowaDni.DzienRozpoczeciaPodrozyOriZmiana = Date.Empty;
            podrozSluzbowaDni.DzienZakonczeniaPodrozyOriZmiana = Date.Empty;
            podrozSluzbowaDni.DzienOriZmiana = Date.Empty;
            podrozSluzbowaDni.OdGodzOriZmiana = Time.Empty;
            podrozSluzbowaDni.CzasOriZmiana = Time.Empty;
            podrozSluzbowaDni.OdGodzDayOriZmiana = Time.Empty;
            podrozSluzbowaDni.DzienDrugiOdbioruOriZmiana = Date.Empty;
            podrozSluzbowaDni.TypPodrozySluzbowejOriZmiana = TypPodrozySluzbowej.Brak;
            podrozSluzbowaDni.OkresRoliczeniowyOriZmiana = FromTo.Empty;
        }

        /// <summary>
        /// Copies the same nine fields that DaleteDanePrzedZmiany clears, each from its current
        /// counterpart on the record.
        /// </summary>
        public void SaveDanePrzedZmiany(WolnePodrozSluzb podrozSluzbowaDni)
        {
            podrozSluzbowaDni.DzienRozpoczeciaPodrozyOriZmiana = podrozSluzbowaDni.DzienRozpoczeciaPodrozy;
            podrozSluzbowaDni.DzienZakonczeniaPodrozyOriZmiana = podrozSluzbowaDni.DzienZakonczeniaPodrozy;
            podrozSluzbowaDni.DzienOriZmiana = podrozSluzbowaDni.Dzien;
            podrozSluzbowaDni.OdGodzOriZmiana = podrozSluzbowaDni.OdGodz;
            podrozSluzbowaDni.CzasOriZmiana = podrozSluzbowaDni.Czas;
            podrozSluzbowaDni.OdGodzDayOriZmiana = podrozSluzbowaDni.OdGodzDay;
            podrozSluzbowaDni.DzienDrugiOdbioruOriZmiana = podrozSluzbowaDni.DzienDrugiOdbioru;
            podrozSluzbowaDni.TypPodrozySluzbowejOriZmiana = podrozSluzbowaDni.TypPodrozySluzbowej;
            podrozSluzbowaDni.OkresRoliczeniowyOriZmiana = podrozSluzbowaDni.OkresRoliczeniowy;
        }

        /// <summary>
        /// Supplies candidates for ZmianaWolnePodrozSluzb, using the same date bound, status
        /// filter, symbol filter and empty-view fallback as GetListAnulowanieWolnePodrozSluzb.
        /// </summary>
        public View GetListZmianaWolnePodrozSluzb()
        {
            Date pierwszyDzienPoprzedniegoMiesiaca = Date.Today.AddMonths(-1).FirstDayMonth();
            var pracownikZalogowany = KierownikHelper.PracownikZalogowany(Workflow.Session);
            TimeTrackingModule module = TimeTrackingModule.GetInstance(Context);

            var condition = new GreaterEqual("Dzien", pierwszyDzienPoprzedniegoMiesiaca)
                    & new NotEqual("StatusWniosku", StatusWniosku.Usunięty)
                    & new NotEqual("StatusWniosku", StatusWniosku.Nowy)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekKierownik)
                    & new NotEqual("StatusWniosku", StatusWniosku.Anulowany)
                    & new NotEqual("StatusWniosku", StatusWniosku.Oczekujacy)
                    & new NotEqual("StatusWniosku", StatusWniosku.ZmianaWniosekPracownik)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekPracownik)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekAdministrator)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekKadry)
                    & new NotEqual("StatusWniosku", StatusWniosku.RejestracjaWniosekAdministrator)
                    & new NotEqual("StatusWniosku", StatusWniosku.Rozpatrzenie)
                    & new NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "RW")
                    & new NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "IW");

            if (pracownikZalogowany != null)
            {
                return TimeTrackingModule.GetInstance(Workflow.Session).WolnePodrSluzb.WgPracownik[pracownikZalogowany][condition].CreateView();
            }
            else
            {
                var emptyList = new List<WolnePodrozSluzb>();
                return new View(module.WolnePodrSluzb.WgWFWorkflow, emptyList);
            }
        }

        /// <summary>
        /// True only when a record is linked through AnulowanieWFWorkflow and its status is
        /// AnulowanieWniosekAdministrator or AnulowanieWniosekKadry; false when nothing is linked.
        /// </summary>
        public bool IsVisibilityPracownik
        {
            get
            {
                if (AnulowanieWolnePodrozSluzb == null)
                    return false;

                return AnulowanieWolnePodrozSluzb.StatusWniosku == StatusWniosku.AnulowanieWniosekAdministrator
                    || AnulowanieWolnePodrozSluzb.StatusWniosku == StatusWniosku.AnulowanieWniosekKadry;
            }
        }

        /// <summary>
        /// True whenever any record is linked through AnulowanieWFWorkflow, whatever its status.
        /// </summary>
        public bool IsVisibilityAnulowanyWniosek
        {
            get
            {
                return AnulowanieWolnePodrozSluzb != null;
            }
        }

        /// <summary>
        /// True whenever any record is linked through ZmianaWFWorkflow, whatever its status.
        /// </summary>
        public bool IsVisibilityZmianaWniosek
        {
            get
            {
                return ZmianaWolnePodrozSluzb != null;
            }
        }
    }
}
