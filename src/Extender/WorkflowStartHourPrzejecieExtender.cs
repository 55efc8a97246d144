/*
 * Gives a workflow its StartHourTakeOver row, found again on every read through the WgWFWorkflow
 * index of the session's TimeTrackingModule.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Workflow;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowStartHourPrzejecieExtender
    {
        [Context]
        public Context Context { get; set; }
        [Context]
        public WFWorkflow Workflow { get; set; }
        public StartHourTakeOver StartHourTakeOver
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).StartHouTakeOver.WgWFWorkflow[Workflow];
            }
        }
    }
}
