/*
 * Exposes the external-employment record tied to the injected workflow through the time-tracking
 * module's WgWFWorkflow index. When the login is a web user and a record exists, the record is
 * also registered in Context if no ZatrudnienieZewn is present there yet.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Workflow;
using Soneta.Workflow.WorkflowModule;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowZatrudnienieZewnetrzneExtender
    {
        [Context]
        public Context Context { get; set; }

        [Context]
        public WFWorkflow Workflow { get; set; }

        public ZatrudnienieZewn ZatrudnienieZewn
        {
            get
            {
                var timeTrackingModule = TimeTrackingModule.GetInstance(Context);
                var zatrudnienieZewn = timeTrackingModule.ZatrudnieniaZewn.WgWFWorkflow[this.Workflow];

                // Desktop logins and workflows without a record return straight away, without
                // touching Context.
                if (!this.Context.Session.Login.IsWebUser || zatrudnienieZewn == null)
                {
                    return zatrudnienieZewn;
                }

                ZatrudnienieZewn wKontekscie;

                if (this.Context == null)
                {
                    this.Context = Soneta.Business.Context.Empty.Clone(zatrudnienieZewn.Session);
                }

                this.Context.Get<ZatrudnienieZewn>(out wKontekscie);

                // Setting only when nothing is found leaves an existing context value in place.
                if (wKontekscie == null)
                {
                    this.Context.Set(zatrudnienieZewn);
                }

                return zatrudnienieZewn;
            }
        }

    }
}
