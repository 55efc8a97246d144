// Stand-in for the host's workflow instance.
using Soneta.Business;

namespace Soneta.Workflow {

    public class WFWorkflow : Row {
    }
}
