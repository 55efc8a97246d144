/*
 * Binds a start-hour workflow to the StartHour it created and to an approved StartHour that it may
 * be cancelling. GetListAnulowanieStartHour offers the logged-in employee's approved requests from
 * a recent period. The AnulowanieStartHour setter moves the cancellation link and statuses between
 * rows, and IsReadOnlyAnulowanieWniosek reports whether the chosen row can still be changed.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using Soneta.Workflow;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Helper;
using dorbenor.timetracking.Model;
using System.Collections.Generic;
using System.Linq;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowStartHourExtender
    {
        [Context]
        public Context Context { get; set; }
        [Context]
        public WFWorkflow Workflow { get; set; }
        public StartHour StartHour
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).StartHours.WgWFWorkflow[Workflow];
            }
        }
        /// <summary>
        /// The request this workflow cancels: the first StartHour whose AnulowanieWFWorkflow points
        /// here, or null.
        /// </summary>
        public StartHour AnulowanieStartHour
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).StartHours.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();
            }
            set
            {
                // The previous target returns to Zatwierdzony with its links cleared, and a new
                // target becomes DoAnulowania with the employee's manager set; no transaction is
                // opened here.
                StartHour anulowanieStartHour = TimeTrackingModule.GetInstance(Context).StartHours.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();

                if (anulowanieStartHour != null)
                {
                    anulowanieStartHour.AnulowanieWFWorkflow = null;
                    anulowanieStartHour.AnulowanieKierownik = null;
                    anulowanieStartHour.StatusWniosku = StatusWniosku.Zatwierdzony;
                }

                if (value != null)
                {
                    value.StatusWniosku = StatusWniosku.DoAnulowania;
                    value.AnulowanieWFWorkflow = Workflow;
                    value.AnulowanieKierownik = KierownikHelper.GetKierownik(value.Pracownik, false);
                }
            }
        }
        public View GetListAnulowanieStartHour()
        {
            Pracownik prac = KierownikHelper.PracownikZalogowany(Workflow.Session);

            TimeTrackingModule module = TimeTrackingModule.GetInstance(Context);

            // Without a logged-in employee an empty view over the StartHours table is returned.
            if(prac == null)
            {
                List<StartHour> lista = new List<StartHour>();
                return new View(module.StartHours.WgWFWorkflow, lista);
            }
            RowCondition rc = new FieldCondition.Equal(nameof(StartHour.StatusWniosku), StatusWniosku.Zatwierdzony);
            Date d = Date.Today;
            // During the first three days of a month, requests from the previous month also remain
            // selectable; on the 2nd of a month the list starts on the 1st of the previous month,
            // and from the 4th only the current month is listed.
            if (d.Day < 4)
            {
                d = Date.Today;
                d = d.AddMonths(-1);
                Date prevMonthDate = d.FirstDayMonth();
                rc &= new FieldCondition.GreaterEqual("OkresDzien", prevMonthDate);
            }
            else
            {
                rc &= new FieldCondition.GreaterEqual("OkresDzien", Date.Today.FirstDayMonth());
            }
            
            return TimeTrackingModule.GetInstance(Workflow.Session).StartHours.WgPracownik[prac][rc].CreateView();
        }
        /// <summary>
        /// Editable while nothing is linked or while the linked request is still DoAnulowania.
        /// </summary>
        public bool IsReadOnlyAnulowanieWniosek()
        {
            if(AnulowanieStartHour == null)
            {
                return false;
            }
            return !(AnulowanieStartHour.StatusWniosku == StatusWniosku.DoAnulowania);
        }
    }
}
