// Stand-in for the host's workflow module: workflow definitions (by symbol) and running workflows.
using Soneta.Business;
using Soneta.Workflow.Config;

namespace Soneta.Workflow.WorkflowModule {

    public class WFModule : Module {

        public static WFModule GetInstance(ISessionable source) => source.Session.GetModule<WFModule>();

        public WFDefTable WFDefs => GetTable("WFDefs", () => new WFDefTable(this));

        public Table<WFWorkflow> Workflows => GetTable("Workflows", () => new Table<WFWorkflow>(this, "Workflows"));

        public class WFDefTable : Table<WFDefinition> {
            public WFDefTable(Module module) : base(module, "WFDefs") { }
            public UniqueKey<WFDefinition> WgSymbolu => new UniqueKey<WFDefinition>(this, "Symbol");
        }
    }
}
