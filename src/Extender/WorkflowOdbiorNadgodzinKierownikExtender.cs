/*
 * Returns the manager overtime-collection request linked to the workflow in context, found through
 * the WgWFWorkflow index of the OdbNadgodzinKier table of the module for that context.
 */
using Soneta.Business;
using Soneta.Workflow;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowOdbiorNadgodzinKierownikExtender
    {
        [ContextAttribute] public Context Context { get; set; }
        [ContextAttribute] public WFWorkflow Workflow { get; set; }

        public OdbiorNadgodzinKierownik OdbiorNadgodzinKierownik
        {
            get
            {
                TimeTrackingModule timeTrackingModule = TimeTrackingModule.GetInstance(Context);
                return timeTrackingModule.OdbNadgodzinKier.WgWFWorkflow[Workflow];
            }
        }
    }
}
