/*
 * Returns the Obiegowka row linked to the workflow in context, looked up through the WgWFWorkflow
 * index.
 */
using Soneta.Business;
using Soneta.Workflow;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowObiegowkaExtender
    {
        [ContextAttribute] public Context Context { get; set; }
        [ContextAttribute] public WFWorkflow Workflow { get; set; }

        public Obiegowka Obiegowka
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).Obiegowki.WgWFWorkflow[Workflow];
            }
        }
    }
}
