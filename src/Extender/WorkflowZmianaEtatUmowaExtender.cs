/*
 * Exposes the ZmianaEtatUmowa record linked to the injected workflow via the time-tracking
 * module's WgWFWorkflow index. For web-user logins a found record is also stored in Context,
 * unless Context already holds an object of that type.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Workflow;
using Soneta.Workflow.WorkflowModule;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowZmianaEtatUmowaExtender
    {
        [Context]
        public Context Context { get; set; }

        [Context]
        public WFWorkflow Workflow { get; set; }

        public ZmianaEtatUmowa ZmianaEtatUmowa
        {
            get
            {
                var timeTrackingModule = TimeTrackingModule.GetInstance(Context);
                var zmianaEtatUmowa = timeTrackingModule.ZmianyEtatUmowa.WgWFWorkflow[this.Workflow];

                // The context write is skipped for non-web logins and when the workflow has no
                // record.
                if (!this.Context.Session.Login.IsWebUser || zmianaEtatUmowa == null)
                {
                    return zmianaEtatUmowa;
                }

                ZmianaEtatUmowa wKontekscie;

                if (this.Context == null)
                {
                    this.Context = Soneta.Business.Context.Empty.Clone(zmianaEtatUmowa.Session);
                }

                this.Context.Get<ZmianaEtatUmowa>(out wKontekscie);

                // Context.Set runs only when Get yielded nothing, so an existing value is never
                // overwritten.
                if (wKontekscie == null)
                {
                    this.Context.Set(zmianaEtatUmowa);
                }

                return zmianaEtatUmowa;
            }
        }

    }
}
