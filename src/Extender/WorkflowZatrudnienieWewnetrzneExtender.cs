/*
 * Exposes the internal-employment record linked to the injected workflow, found through the
 * time-tracking module's WgWFWorkflow index. For web logins it also places that record into the
 * shared Context when no object of its type is already there, so that other context consumers can
 * read it.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Workflow;
using Soneta.Workflow.WorkflowModule;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowZatrudnienieWewnetrzneExtender
    {
        [Context]
        public Context Context { get; set; }

        [Context]
        public WFWorkflow Workflow { get; set; }

        public ZatrudnienieWewn ZatrudnienieWewn
        {
            get
            {
                var timeTrackingModule = TimeTrackingModule.GetInstance(Context);
                var zatrudnienieWewn = timeTrackingModule.ZatrudnieniaWewn.WgWFWorkflow[this.Workflow];
            
                // Non-web logins, and workflows with no matching record, get the lookup result as
                // it is, and Context is left unchanged.
                if (!this.Context.Session.Login.IsWebUser || zatrudnienieWewn == null)
                {
                    return zatrudnienieWewn;
                }

                ZatrudnienieWewn wKontekscie;

                if (this.Context == null)
                {
                    this.Context = Soneta.Business.Context.Empty.Clone(zatrudnienieWewn.Session);
                }

                this.Context.Get<ZatrudnienieWewn>(out wKontekscie);

                // An object of this type already in Context is kept. The property still returns
                // the record found for this workflow, not the one held in Context.
                if (wKontekscie == null)
                {
                    this.Context.Set(zatrudnienieWewn);
                }

                return zatrudnienieWewn;
            }
        }

    }
}
