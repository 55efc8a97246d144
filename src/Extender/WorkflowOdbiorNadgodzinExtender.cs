/*
 * Ties workflow forms to overtime-collection requests: the request started by the workflow, and a
 * second request the workflow cancels. Reading AnulowanieOdbiorNadgodzin finds the request through
 * its AnulowanieWFWorkflow link. Setting it releases any previously linked request and marks the
 * new one. GetListAnulowanieOdbiorNadgodzin supplies the requests the logged-in employee may pick,
 * and the two flags derive read-only state and visibility from the picked request's status.
 */
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Workflow;
using dorbenor.timetracking.Model;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Helper;
using Soneta.Types;
namespace dorbenor.timetracking.Extender
{
    public class WorkflowOdbiorNadgodzinExtender
    {
        [ContextAttribute] public Context Context { get; set; }
        [ContextAttribute] public WFWorkflow Workflow { get; set; }

        public OdbiorNadgodzin OdbiorNadgodzin
        {
            get
            {
                TimeTrackingModule timeTrackingModule = TimeTrackingModule.GetInstance(Context);
                return timeTrackingModule.OdbNadgodzin.WgWFWorkflow[Workflow];
            }
        }

        /// <summary>
        /// Each read queries the index anew. The flags below read it twice per evaluation, and both
        /// reads see the state left by the setter.
        /// </summary>
        public OdbiorNadgodzin AnulowanieOdbiorNadgodzin
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).OdbNadgodzin.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();
            }

            set
            {
                // The request currently linked to this workflow is released first. Its link and
                // manager are cleared and its status becomes Zakończony, so at most one request
                // points to this workflow.
                var odbiorNadgodzinOld = TimeTrackingModule.GetInstance(Context).OdbNadgodzin.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();

                if (odbiorNadgodzinOld != null)
                {
                    odbiorNadgodzinOld.AnulowanieWFWorkflow = null;
                    odbiorNadgodzinOld.AnulowanieKierownik = null;
                    odbiorNadgodzinOld.StatusWniosku = StatusWniosku.Zakończony;

                    // Every verifier pending in that request's session is removed. ToArray copies
                    // them first, so the collection isn't changed while it is iterated.
                    foreach (var item in odbiorNadgodzinOld.Session.Verifiers.ToArray())
                        odbiorNadgodzinOld.Session.Verifiers.Remove(item);
                }

                // Setting null only releases the old request. A non-null value gets status
                // Anulowanie, this workflow as its cancellation link, and the manager returned by
                // KierownikHelper.GetKierownik for its employee.
                if (value != null)
                {
                    value.StatusWniosku = StatusWniosku.Anulowanie;
                    value.AnulowanieWFWorkflow = Workflow;
                    value.AnulowanieKierownik = KierownikHelper.GetKierownik(value.Pracownik, false);
                }
            }
        }

        /// <summary>
        /// Builds the lookup for choosing the request to cancel, limited to the logged-in employee,
        /// recent days and selected statuses.
        /// </summary>
        public object GetListAnulowanieOdbiorNadgodzin()
        {
            var pracownik = KierownikHelper.PracownikZalogowany(Workflow.Session);

            // The window starts on the first day of the previous month. For example, on 15 March
            // it keeps days from 1 February onward.
            var date = Date.Today;
            date = date.AddMonths(-1);
            var firstDayMonth = date.FirstDayMonth();

            RowCondition rc = new Soneta.Business.FieldCondition.GreaterEqual("Dzien", firstDayMonth);
            // Nine statuses are excluded, so a request already in Anulowanie or Anulowany cannot
            // be picked again.
            rc = rc & new Soneta.Business.FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Odebrany);
            rc = rc & new Soneta.Business.FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Zatwierdzony);
            rc = rc & new Soneta.Business.FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Odrzucony);
            rc = rc & new Soneta.Business.FieldCondition.NotEqual("StatusWniosku", StatusWniosku.NiezatwierdzonyAnulowanie);
            rc = rc & new Soneta.Business.FieldCondition.NotEqual("StatusWniosku", StatusWniosku.NiezatwierdzonyOdbiorNadgodzin);
            rc = rc & new Soneta.Business.FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Nowy);
            rc = rc & new Soneta.Business.FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Anulowanie);
            rc = rc & new Soneta.Business.FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Anulowany);

            // Requests whose workflow definition has symbol RW, PW or IW are also left out.
            rc = rc & new Soneta.Business.FieldCondition.NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "RW");
            rc = rc & new Soneta.Business.FieldCondition.NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "PW");
            rc = rc & new Soneta.Business.FieldCondition.NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "IW");
            // When no employee matches the login, an empty lookup with ComboBox off is returned
            // and no query runs.
            if (pracownik is null)
            {
                var emptyList = new List<OdbiorNadgodzin>();
                return new Soneta.Business.LookupInfo(emptyList) { ComboBox = false };
            }

            var query = TimeTrackingModule.GetInstance(Context).OdbNadgodzin.WgPracownik[pracownik][rc];
            // The index already selects this employee; the Where repeats that filter on the loaded
            // rows.
            var list = query.Where(x => x.Pracownik == pracownik).ToList();
            // Items are shown by Numer.NumerPelny, with ComboBox off.
            var item = new Soneta.Business.LookupInfo.EnumerableItem("OdbiorNadgodzin", list, "Numer.NumerPelny")
            {
                ComboBox = false
            };

            return new Soneta.Business.LookupInfo(item);
        }

        /// <summary>
        /// True when a request is linked and its status is anything other than Anulowanie. With no
        /// linked request, the field stays editable.
        /// </summary>
        public bool IsReadOnlyAnulowanieWniosek
        {
            get
            {
                if (AnulowanieOdbiorNadgodzin == null)
                    return false;

                var res = AnulowanieOdbiorNadgodzin.StatusWniosku == StatusWniosku.Anulowanie;
                return !res;
            }
        }

        /// <summary>
        /// False when nothing is linked, or when the status is NiezatwierdzonyAnulowanie or
        /// NiezatwierdzonyOdbiorNadgodzin. True for every other status.
        /// </summary>
        public bool IsVisibilityPracownik
        {
            get
            {
                if (AnulowanieOdbiorNadgodzin == null)
                    return false;

                var statusWniosku = AnulowanieOdbiorNadgodzin.StatusWniosku;
                var res = statusWniosku == StatusWniosku.NiezatwierdzonyAnulowanie || statusWniosku == StatusWniosku.NiezatwierdzonyOdbiorNadgodzin;
                return !res;
            }
        }
    }
}
