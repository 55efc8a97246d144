/*
 * Links a workflow to OdpracowanieWyjsciaPrywatnego requests: the one it belongs to and the one it
 * cancels. Setting AnulowanieOdpracowanieWyjsciaPrywatnego first releases the request this
 * workflow currently marks for cancellation and restores it to Aktywny. It then marks the new
 * value with Anulowanie, this workflow, and the result of KierownikHelper.GetKierownik.
 * GetListAnulowanieOdpracowanieWyjsciaPrywatnego lists the logged-in employee's candidates since
 * the start of last month. The two flags read the status of the linked request.
 */
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Helper;
using dorbenor.timetracking.Model;
using static dorbenor.timetracking.Model.TimeTrackingModule;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using Soneta.Workflow;
using System.Collections.Generic;
using System.Linq;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowOdpracowanieWyjsciaPrywatnegoExtender
    {
        [Context]
        public Context Context { get; set; }
        [Context]
        public WFWorkflow Workflow { get; set; }

        #region Anulowanie Odpracowanie Wyjscie Prywatne

        public OdpracowanieWyjsciaPrywatnego OdpracowanieWyjsciaPrywatnego
        {
            get
            {
                // WgWFWorkflow indexed by the workflow returns a single row.
                return TimeTrackingModule.GetInstance(Context).OdpWejPrywatne.WgWFWorkflow[Workflow];
            }
        }

        public OdpracowanieWyjsciaPrywatnego AnulowanieOdpracowanieWyjsciaPrywatnego
        {
            get
            {
                // Several rows could carry this workflow as AnulowanieWFWorkflow; the first is
                // taken, or null if there is none.
                return TimeTrackingModule.GetInstance(Context).OdpWejPrywatne.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();
            }
            set
            {
                // Only the first row linked to this workflow is released before the new value is
                // marked.
                OdpracowanieWyjsciaPrywatnego item = TimeTrackingModule.GetInstance(Context).OdpWejPrywatne.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();
                if (item != null)
                {
                    item.AnulowanieWFWorkflow = null;
                    item.AnulowanieKierownik = null;
                    item.StatusWniosku = StatusWniosku.Aktywny;
                    // ToArray copies the session's verifiers first, so removing them does not
                    // disturb the enumeration; every verifier in the session is removed, not only
                    // ones tied to this item.
                    foreach (Verifier verifier in item.Session.Verifiers.ToArray())
                    {
                        item.Session.Verifiers.Remove(verifier);
                    }
                }

                // Assigning null only releases the previous link.
                if (value == null)
                {
                    return;
                }

                value.StatusWniosku = StatusWniosku.Anulowanie;
                value.AnulowanieWFWorkflow = Workflow;
                value.AnulowanieKierownik = KierownikHelper.GetKierownik(value.Pracownik, false);
            }
        }

        public View GetListAnulowanieOdpracowanieWyjsciaPrywatnego()
        {
            // Earliest Dzien accepted is the first day of the previous month: on any day in April
            // this gives 1 March.
            Date minDate = Date.Today.AddMonths(-1).FirstDayMonth();

            Pracownik pracownik = KierownikHelper.PracownikZalogowany(Workflow.Session);
            TimeTrackingModule module = TimeTrackingModule.GetInstance(Context);
            // Statuses not excluded below, such as Aktywny, stay eligible; requests whose workflow
            // definition symbol is RW or IW are left out.
            RowCondition c = new FieldCondition.GreaterEqual("Dzien", minDate);
            c &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Anulowanie);
            c &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Zatwierdzony);
            c &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Niezatwierdzony);
            c &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Odpracowany);
            c &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.AnulowanePrzezPracownika);
            c &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Nieobecny);
            c &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Przepracowany);
            c &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Zaplanowany);
            c &= new FieldCondition.NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "RW");
            c &= new FieldCondition.NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "IW");

            // When no employee matches the logged-in user, an empty view over the WgWFWorkflow key
            // is returned instead of null.
            if (pracownik == null)
            {
                List<OdpracowanieWyjsciaPrywatnego> emptyList = new List<OdpracowanieWyjsciaPrywatnego>();
                return new View(module.OdpWejPrywatne.WgWFWorkflow, emptyList);
            }

            // Rows are taken by employee through WgPracownik, then filtered by the conditions
            // above.
            return TimeTrackingModule.GetInstance(Workflow.Session).OdpWejPrywatne.WgPracownik[pracownik][c].CreateView();
        }

        public bool IsReadOnlyAnulowanieWniosek
        {
            get
            {
                // With no linked request the field is editable; otherwise it turns read-only once
                // the status is no longer Anulowanie.
                if (this.AnulowanieOdpracowanieWyjsciaPrywatnego == null)
                {
                    return false;
                }

                return this.AnulowanieOdpracowanieWyjsciaPrywatnego.StatusWniosku != StatusWniosku.Anulowanie;
            }
        }

        public bool IsVisibilityPracownik
        {
            get
            {
                // With no linked request nothing is shown.
                if (this.AnulowanieOdpracowanieWyjsciaPrywatnego == null)
                {
                    return false;
                }

                // The employee is shown only when the linked request is Zatwierdzony or
                // Odpracowany.
                return this.AnulowanieOdpracowanieWyjsciaPrywatnego.StatusWniosku == StatusWniosku.Zatwierdzony || this.AnulowanieOdpracowanieWyjsciaPrywatnego.StatusWniosku == StatusWniosku.Odpracowany;
            }
        }

        #endregion
    }
}
