// Stand-in for the host's workflow definitions, their start point and starting a process from it.
using System;
using Soneta.Business;
using Soneta.Workflow.WorkflowModule;

namespace Soneta.Workflow.Config {

    public class WFDefinition : Row {

        public string Symbol { get; set; }

        /// <summary>The task a new process of this definition starts with.</summary>
        public TaskDefinition GetStartPoint() => new TaskDefinition(this);

        public override string ToString() => Symbol;
    }

    /// <summary>A task of a workflow definition.</summary>
    public class TaskDefinition {

        internal TaskDefinition(WFDefinition definition) { Definition = definition; }

        public WFDefinition Definition { get; }
    }

    public static class TaskDefinitionExtender {

        /// <summary>Starts a process at the start point in the context's session: a new workflow of that definition, which is returned.</summary>
        public static WFWorkflow StartProcessUI(this TaskDefinition startPoint, object source, Context context) {
            if (startPoint == null)
                throw new ArgumentNullException(nameof(startPoint));
            if (context?.Session == null)
                throw new ArgumentException("The context has no session.", nameof(context));
            var session = context.Session;
            var workflow = new WFWorkflow { WorkflowDefinition = (WFDefinition)session[startPoint.Definition] };
            WFModule.GetInstance(session).Workflows.AddRow(workflow);
            return workflow;
        }
    }
}
