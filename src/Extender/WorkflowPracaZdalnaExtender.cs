/*
 * Resolves the PracaZdalna row bound to the context workflow through the PraZdalna WgWFWorkflow
 * key.
 */
using dorbenor.timetracking.Model;
using static dorbenor.timetracking.Model.TimeTrackingModule;
using Soneta.Business;
using Soneta.Workflow;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowPracaZdalnaExtender
    {
        [Context]
        public Context Context { get; set; }
        [Context]
        public WFWorkflow Workflow { get; set; }

        #region Anulowanie Praca Zdalna

        public PracaZdalna PracaZdalna
        {
            get
            {
                // The module here comes from StaticsTimeTrackingModule.GetTimeTracking on the
                // context's session, not from TimeTrackingModule.GetInstance.
                return StaticsTimeTrackingModule.GetTimeTracking(Context.Session).PraZdalna.WgWFWorkflow[Workflow];
            }
        }

        #endregion
    }
}
