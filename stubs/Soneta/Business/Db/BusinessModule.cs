// Stand-in for the host's core business module: feature definitions and workflow tasks.
using Soneta.Workflow;

namespace Soneta.Business.Db {

    public class BusinessModule : Module {

        public static BusinessModule GetInstance(ISessionable source) => source.Session.GetModule<BusinessModule>();

        public FeatureDefTable FeatureDefs => GetTable("FeatureDefs", () => new FeatureDefTable(this));

        public class FeatureDefTable : Table<FeatureDefinition> {
            public FeatureDefTable(Module module) : base(module, "FeatureDefs") { }
            public Key<FeatureDefinition> ByName => new Key<FeatureDefinition>(this, "TableName", "Name");
        }

        /// <summary>A task of a workflow, shown to a user.</summary>
        public class TaskRow : Row {
            public WFWorkflow WFWorkflow { get; set; }
        }
    }

    /// <summary>The definition of a user-defined feature of a table's rows.</summary>
    public class FeatureDefinition : Row {
        public string TableName { get; set; }
        public string Name { get; set; }
    }
}
