using Soneta.Business;

namespace dorbenor.timetracking.General
{
    /// <summary>
    /// Office list of requests of type T, filtered by the period and employee of WnioskiParams, as
    /// the one-type office lists do it.
    /// </summary>
    public abstract class StandardBaseViewInfo<T> : ViewInfo where T : IRow
    {
        protected StandardBaseViewInfo()
        {
            ResourceName = typeof(T).Name;
            InitContext += StandardBaseViewInfo_InitContext;
            CreateView += StandardBaseViewInfo_CreateView;
        }

        protected abstract View ViewCreate(WnioskiParams pars);

        private void StandardBaseViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            // Parameters are created once per context, so chosen filters are kept.
            if (!args.Context.Contains(typeof(WnioskiParams)))
                args.Context.Set(new WnioskiParams(args.Context));
        }

        private void StandardBaseViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            if (args.Context.Get(out WnioskiParams pars))
                args.View = ViewCreate(pars);
        }
    }
}
