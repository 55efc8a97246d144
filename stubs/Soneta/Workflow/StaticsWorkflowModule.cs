// Stand-in for the host's access to the workflow module of a session.
using Soneta.Business;
using Soneta.Workflow.WorkflowModule;

namespace Soneta.Workflow {

    public static class StaticsWorkflowModule {

        public static WFModule GetWorkflow(this Session session) => session.GetModule<WFModule>();
    }
}
