// Stand-in for the host's workflow instance (a running process) started from a workflow definition.
using Soneta.Business;
using Soneta.Workflow.Config;

namespace Soneta.Workflow {

    public class WFWorkflow : Row {

        /// <summary>The definition the process was started from.</summary>
        public WFDefinition WorkflowDefinition { get; set; }

        public override string ToString() => WorkflowDefinition?.Symbol + " #" + ID;
    }
}
