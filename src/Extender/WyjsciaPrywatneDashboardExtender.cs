/*
 * Backs a dashboard panel for private exits. Each time Session is assigned, it recomputes three
 * time totals from Bilans helpers. It also offers four actions that start a workflow by symbol.
 * StartWf chooses the definition either from the workflow module or from the time-tracking core's
 * request definitions, then opens its start point in a fresh session.
 */
using dorbenor.timetracking.Helper;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Tools;
using Soneta.Types;
using Soneta.Workflow.WorkflowModule;

namespace dorbenor.timetracking.Extender
{
    public class WyjsciaPrywatneDashboardExtender
    {
        private Session _session;

        [Context]
        public Session Session 
        {
            get { return _session; }
            // Assigning Session triggers Execute at once, so the totals always match the most
            // recently assigned session.
            set
            {
                _session = value;
                this.Execute();
            }
        }

        public Time WyjsciaPrywatneGodzinyOtwarteWnioski { get; set; }
        public Time OdpracowanieWyjsciaPrywatneGodzinyOtwarteWnioski { get; set; }
        public Time WyjsciaPrywatneGodziny { get; set; }

        private void Execute()
        {
            WyjsciaPrywatneGodziny = Bilans.BilansWyjsciaPrywatneCzas(this.Session);
            // The generic argument selects which request type's open requests are totalled.
            WyjsciaPrywatneGodzinyOtwarteWnioski = Bilans.OtwarteWnioskiCzas<WyjsciePrywatne>(this.Session);
            OdpracowanieWyjsciaPrywatneGodzinyOtwarteWnioski = Bilans.OtwarteWnioskiCzas < OdpracowanieWyjsciaPrywatnego > (this.Session);
        }

        public bool IsVisible()
        {
            return true;
        }

        private object StartWf(string symbol, bool anulowanie)
        {
            var tt = Core.StaticsTimeTrackingCoreModule.GetTimeTrackingCore(Session);

            // Cancellation actions look the symbol up in the workflow module's definitions. Other
            // actions use the time-tracking request definition's wizard workflow, and the ?.
            // operator yields null when the symbol is unknown.
            Soneta.Workflow.Config.WFDefinition def = anulowanie
                ? Soneta.Workflow.StaticsWorkflowModule.GetWorkflow(Session).WFDefs.WgSymbolu[symbol]
                : tt.DefWnioski.WgSymbol[symbol]?.KreatorWfWrokflow;

            // With no definition, the action returns null and no UI is started.
            if (def == null)
            {
                return null;
            }

            var s = Session.Login.CreateSession(false, false);
            var c = Context.Empty.Clone(s);

            // s[def] rebinds the definition to the new session before its start point is taken, so
            // the process runs in that session and not in the dashboard's.
            return Soneta.Workflow.Config.TaskDefinitionExtender.StartProcessUI(
                ((Soneta.Workflow.Config.WFDefinition)s[def]).GetStartPoint(),
                null,
                c);
        }

        public object NewWP()
        {
            return StartWf("WP", false);
        }

        public object NewAWP()
        {
            // "AWP" takes the cancellation path, so its definition comes from WFDefs by symbol.
            return StartWf("AWP", true);
        }

        public object NewOWP()
        {
            return StartWf("OWP", false);
        }

        public object NewAOWP()
        {
            return StartWf("AOWP", true);
        }


    }
}
