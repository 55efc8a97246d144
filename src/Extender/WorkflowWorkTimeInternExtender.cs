/*
 * Exposes the WorkTimeIntern record tied to the context workflow, looked up through the module's
 * WgWFWorkflow index on every read.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.Db;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowWorkTimeInternExtender
    {
        [Context]
        public Context Context { get; set; }

        [Context]
        public Soneta.Workflow.WFWorkflow Workflow { get; set; }

        public WorkTimeIntern WorkTimeIntern
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).WorkTimeInterns.WgWFWorkflow[Workflow];
            }
        }
    }
}
