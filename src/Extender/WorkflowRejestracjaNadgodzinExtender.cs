/*
 * Links overtime registrations to a workflow: the registration the workflow created, its overtime
 * receipt, and the registration this workflow cancels. Setting the cancellation target releases
 * the previously linked row and marks the new one as Wycofany. The read-only and visibility flags
 * follow that row's status. GetListAnulowanieRejestracjaNadgodzin lists the candidates for that
 * selection.
 */
#region

using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using Soneta.Workflow;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Helper;
using dorbenor.timetracking.Model;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace dorbenor.timetracking.Extender;

public class WorkflowRejestracjaNadgodzinExtender
{
    [Context]
    public Context Context { get; set; }

    [Context]
    public WFWorkflow Workflow { get; set; }

    public RejestracjaNadgodzin RejestracjaNadgodzin =>
        TimeTrackingModule.GetInstance(Context).RejNadgodzin.WgWFWorkflow[Workflow];

    public OdbiorNadgodzin OdbiorNadgodzin => TimeTrackingModule.GetInstance(Context).RejNadgodzin
        .WgWFWorkflow[Workflow]
        .OdbiorNadgodzin;

    /// <summary>
    /// This is the registration whose AnulowanieWFWorkflow points at this workflow; it is null when
    /// none does.
    /// </summary>
    public RejestracjaNadgodzin AnulowanieRejestracjaNadgodzin
    {
        get =>
            TimeTrackingModule.GetInstance(Context).RejNadgodzin.WgAnulowanieWFWorkflow[Workflow]
                .FirstOrDefault();
        set
        {
            // The previous target gets Zaakceptowany again and loses its link and manager, so only
            // one row stays linked.
            var RejestracjaNadgodzinRow = TimeTrackingModule.GetInstance(Context).RejNadgodzin
                .WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();
            if (RejestracjaNadgodzinRow != null)
            {
                RejestracjaNadgodzinRow.AnulowanieWFWorkflow = null;
                RejestracjaNadgodzinRow.AnulowanieKierownik = null;
                RejestracjaNadgodzinRow.StatusWniosku = StatusWniosku.Zaakceptowany;
                // Every verifier in that row's session is removed, including ones unrelated to
                // this row.
                foreach (var verifier in RejestracjaNadgodzinRow.Session.Verifiers.ToArray())
                    RejestracjaNadgodzinRow.Session.Verifiers.Remove(verifier);
            }

            // Assigning null only releases the previous target.
            if (value == null)
                return;
            value.StatusWniosku = StatusWniosku.Wycofany;
            value.AnulowanieWFWorkflow = Workflow;
            value.AnulowanieKierownik = KierownikHelper.GetKierownik(value.Pracownik, false);
        }
    }

    public View GetListAnulowanieRejestracjaNadgodzin()
    {
        // Example: on any day of a month, dateFrom is the first day of the previous month.
        var monthAgo = Date.Today.AddMonths(-1);
        var dateFrom = monthAgo.FirstDayMonth();
        var pracownik = KierownikHelper.PracownikZalogowany(Workflow.Session);
        var module = TimeTrackingModule.GetInstance(Context);
        // Rows with unlisted statuses such as Zaakceptowany remain. Registrations from workflows
        // with the symbol RW or IW are skipped.
        RowCondition condition = new FieldCondition.GreaterEqual("Dzien", dateFrom);
        condition &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Anulowany);
        condition &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.WycofanyPrzezDecydenta);
        condition &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Zrealizowany);
        condition &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Wniosek);
        condition &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.NowyWniosek);
        condition &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Odrzucony);
        condition &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.Wycofany);
        condition &= new FieldCondition.NotEqual("StatusWniosku", StatusWniosku.WycofanyAutomatem);
        condition &= new FieldCondition.NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "RW");
        condition &= new FieldCondition.NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "IW");

        if (pracownik != null)
        {
            var rows = TimeTrackingModule.GetInstance(Workflow.Session).RejNadgodzin.WgPracownik[pracownik][condition];
            return rows.CreateView();
        }

        // Without a logged employee, an empty view keyed on WgWFWorkflow is returned.
        var emptyList = new List<RejestracjaNadgodzin>();
        return new View(module.RejNadgodzin.WgWFWorkflow, emptyList);
    }

    public bool IsReadOnlyAnulowanieWniosek
    {
        get
        {
            // The flag stays editable while the linked row is Wycofany, the status the setter
            // assigns.
            if (AnulowanieRejestracjaNadgodzin == null)
                return false;

            return AnulowanieRejestracjaNadgodzin.StatusWniosku != StatusWniosku.Wycofany;
        }
    }

    public bool IsVisibilityPracownik
    {
        get
        {
            if (AnulowanieRejestracjaNadgodzin == null)
                return false;

            // Only Wniosek or NowyWniosek makes this true.
            return AnulowanieRejestracjaNadgodzin.StatusWniosku == StatusWniosku.Wniosek
                   || AnulowanieRejestracjaNadgodzin.StatusWniosku == StatusWniosku.NowyWniosek;
        }
    }
}
