/*
 * Exposes the NowyEtat row linked to the workflow in context. For web users it also places that
 * row into the Context, so later lookups of NowyEtat in the same context find it.
 */
using Soneta.Business;
using Soneta.Workflow;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowNowyEtatExtender
    {
        [ContextAttribute] public Context Context { get; set; }
        [ContextAttribute] public WFWorkflow Workflow { get; set; }

        public NowyEtat NowyEtat
        {
            get
            {
                var nowyEtat = TimeTrackingModule.GetInstance(Context).NoweEtaty.WgWFWorkflow[Workflow];
                // Desktop users get the row straight from the WgWFWorkflow index, and the Context
                // is left unchanged.
                if (!Context.Session.Login.IsWebUser)
                    return nowyEtat;

                if (nowyEtat == null)
                    return null;

                if (Context == null)
                    Context = Context.Empty.Clone(nowyEtat.Session);

                // Only the first NowyEtat stored in the context is kept. If one is already there,
                // it stays, even when it differs from the row just found.
                Context.Get<NowyEtat>(out var oldNowyEtat);
                if (oldNowyEtat == null)
                    Context.Set(nowyEtat);

                return nowyEtat;
            }
        }
    }
}
