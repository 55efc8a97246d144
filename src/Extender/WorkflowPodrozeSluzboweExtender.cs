/*
 * Resolves the PodrozeSluzbowe row bound to the context workflow by indexing the module's
 * PodrSluzbowe rows through WgWFWorkflow with the injected Workflow.
 */
using dorbenor.timetracking.Model;
using static dorbenor.timetracking.Model.TimeTrackingModule;
using Soneta.Business;
using Soneta.Workflow;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowPodrozeSluzboweExtender
    {
        [Context]
        public Context Context { get; set; }
        [Context]
        public WFWorkflow Workflow { get; set; }

        #region Anulowanie Podroz Sluzbowa

        public PodrozeSluzbowe PodrozeSluzbowe
        {
            get
            {
                // The module comes from the injected Context and gives a single row for the
                // workflow.
                return TimeTrackingModule.GetInstance(Context).PodrSluzbowe.WgWFWorkflow[Workflow];
            }
        }

        #endregion
    }
}
