/*
 * Binds the context workflow to WyjsciePrywatne records: the record of the workflow itself and the
 * record whose AnulowanieWFWorkflow is this workflow. Records are looked up in module indexes on
 * each read, and assigning AnulowanieWyjsciePrywatne releases the old link before setting the new
 * one. The list method and flag properties follow the same rules as the WolnePodrozSluzb extender,
 * with no Zmiana link.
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
    public class WorkflowWyjsciePrywatneExtender
    {
        [Context]
        public Context Context { get; set; }

        [Context]
        public WFWorkflow Workflow { get; set; }

        public WyjsciePrywatne WyjsciePrywatne
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).WyjPrywatne.WgWFWorkflow[Workflow];
            }
        }

        /// <summary>
        /// The getter returns the first linked record or null. The setter resets any linked record
        /// to Zaakceptowany and clears its link and manager. A null value stops there; otherwise
        /// the value is marked AnulowanieWniosekPracownik, linked to this workflow and given the
        /// manager found with NaDzien false.
        /// </summary>
        public WyjsciePrywatne AnulowanieWyjsciePrywatne
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).WyjPrywatne.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();
            }
            set
            {
                WyjsciePrywatne anulowanieWyjsciePrywatne = TimeTrackingModule.GetInstance(Context).WyjPrywatne.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();
                if (anulowanieWyjsciePrywatne != null)
                {
                    anulowanieWyjsciePrywatne.AnulowanieWFWorkflow = null;
                    anulowanieWyjsciePrywatne.AnulowanieKierownik = null;
                    anulowanieWyjsciePrywatne.StatusWniosku = StatusWniosku.Zaakceptowany;
                    // Drops every verifier of the record's session. The ToArray snapshot keeps
                    // Remove from changing the sequence being enumerated.
                    foreach (Verifier verifier in anulowanieWyjsciePrywatne.Session.Verifiers.ToArray()) anulowanieWyjsciePrywatne.Session.Verifiers.Remove(verifier);
                }
                if (value == null) return;
                value.StatusWniosku = StatusWniosku.AnulowanieWniosekPracownik;
                value.AnulowanieWFWorkflow = Workflow;
                value.AnulowanieKierownik = KierownikHelper.GetKierownik(value.Pracownik, NaDzien: false);
            }
        }

        public View GetListAnulowanieWyjsciePrywatne()
        {
            // The bound is the first day of the previous month, so any day in a month admits
            // records from the start of the month before.
            Date pierwszyDzienPoprzedniegoMiesiaca = Date.Today.AddMonths(-1).FirstDayMonth();
            var pracownikZalogowany = KierownikHelper.PracownikZalogowany(Workflow.Session);
            TimeTrackingModule module = TimeTrackingModule.GetInstance(Context);

            // Excludes eight statuses. Unlike the WolnePodrozSluzb filter, ZmianaWniosekPracownik,
            // RejestracjaWniosekAdministrator and Rozpatrzenie are not excluded, so records in
            // those statuses can be offered. Symbols "RW" and "IW" are dropped as well.
            var condition = new GreaterEqual("Dzien", pierwszyDzienPoprzedniegoMiesiaca)
                    & new NotEqual("StatusWniosku", StatusWniosku.Usunięty)
                    & new NotEqual("StatusWniosku", StatusWniosku.Nowy)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekKierownik)
                    & new NotEqual("StatusWniosku", StatusWniosku.Anulowany)
                    & new NotEqual("StatusWniosku", StatusWniosku.Oczekujacy)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekPracownik)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekAdministrator)
                    & new NotEqual("StatusWniosku", StatusWniosku.AnulowanieWniosekKadry)
                    & new NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "RW")
                    & new NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "IW");
            // Without a logged-in employee, an empty view over WgWFWorkflow is returned instead of
            // an unfiltered list.
            if (pracownikZalogowany != null)
            {
                return TimeTrackingModule.GetInstance(Workflow.Session).WyjPrywatne.WgPracownik[pracownikZalogowany][condition].CreateView();
            }
            else
            {
                var emptyList = new List<WyjsciePrywatne>();
                return new View(module.WyjPrywatne.WgWFWorkflow, emptyList);
            }
        }

        /// <summary>
        /// Editable when nothing is linked or the linked record is still
        /// AnulowanieWniosekPracownik; read-only for any other status.
        /// </summary>
        public bool IsReadOnlyAnulowanieWniosek
        {
            get
            {
                if (AnulowanieWyjsciePrywatne == null)
                    return false;

                if (AnulowanieWyjsciePrywatne.StatusWniosku != StatusWniosku.AnulowanieWniosekPracownik)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// True only for a linked record in AnulowanieWniosekAdministrator or
        /// AnulowanieWniosekKadry.
        /// </summary>
        public bool IsVisibilityPracownik
        {
            get
            {
                if (AnulowanieWyjsciePrywatne == null)
                    return false;

                return AnulowanieWyjsciePrywatne.StatusWniosku == StatusWniosku.AnulowanieWniosekAdministrator
                    || AnulowanieWyjsciePrywatne.StatusWniosku == StatusWniosku.AnulowanieWniosekKadry;
            }
        }
    }
}
