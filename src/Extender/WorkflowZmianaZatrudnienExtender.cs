/*
 * Exposes the ZmianaZatrudnien record linked to the injected workflow, found through the
 * time-tracking module's WgWFWorkflow index. On web-user logins a found record is also put into
 * Context if no ZmianaZatrudnien is already there.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Workflow;
using Soneta.Workflow.WorkflowModule;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowZmianaZatrudnienExtender
    {
        [Context]
        public Context Context { get; set; }

        [Context]
        public WFWorkflow Workflow { get; set; }

        public ZmianaZatrudnien ZmianaZatrudnien
        {
            get
            {
                var timeTrackingModule = TimeTrackingModule.GetInstance(Context);
                var zmianaZatrudnien = timeTrackingModule.ZmianyZatrudnien.WgWFWorkflow[this.Workflow];
                
                // Non-web logins and workflows with no record return the lookup result without
                // touching Context.
                if (!this.Context.Session.Login.IsWebUser || zmianaZatrudnien == null)
                {
                    return zmianaZatrudnien;
                }

                ZmianaZatrudnien wKontekscie;

                if (this.Context == null)
                {
                    this.Context = Soneta.Business.Context.Empty.Clone(zmianaZatrudnien.Session);
                }

                this.Context.Get<ZmianaZatrudnien>(out wKontekscie);

                // An existing context value of this type wins; the lookup result is still what the
                // property returns.
                if (wKontekscie == null)
                {
                    this.Context.Set(zmianaZatrudnien);
                }

                return zmianaZatrudnien;
            }
        }
    }
}
