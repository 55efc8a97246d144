/*
 * Exposes the ZmianaWakatu record tied to the injected workflow, looked up through the
 * time-tracking module's WgWFWorkflow index.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Workflow;
using Soneta.Workflow.WorkflowModule;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowZmianaWakatuExtender
    {
        [Context]
        public Context Context { get; set; }

        [Context]
        public WFWorkflow Workflow { get; set; }

        public ZmianaWakatu ZmianaWakatu
        {
            get
            {
                var timeTrackingModule = TimeTrackingModule.GetInstance(Context);
                // The indexer's result is returned directly, with no web-login check and no write
                // into Context.
                return timeTrackingModule.ZmianaWakatow.WgWFWorkflow[this.Workflow];
            }
        }

    }
}
