using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet.ViewInfo;

namespace dorbenor.timetracking.General
{
    /// <summary>
    /// Portal list of the logged-in employee's own requests of type T, read only, as the one-type
    /// PracownikNet lists do it.
    /// </summary>
    public abstract class PracownikNetBaseViewInfo<T> : KadryNetViewInfo where T : IRow
    {
        protected PracownikNetBaseViewInfo()
        {
            ResourceName = typeof(T).Name;
        }

        /// <summary>Visible only when the web user is hosted by an employee.</summary>
        public static bool IsVisible(Context context)
        {
            return typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);
        }

        protected abstract View ViewCreate(WnioskiNetParams pars);

        protected override void KadryNetViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            base.KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd(() => new WnioskiNetParams(args.Context));
        }

        protected override void KadryNetViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            base.KadryNetViewInfo_CreateView(sender, args);
            if (!args.Context.Get(out WnioskiNetParams pars))
                return;
            args.View = ViewCreate(pars);
            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }
    }

    /// <summary>
    /// Portal list of requests of type T of the logged-in manager's subordinates, read only.
    /// </summary>
    public abstract class KierownikNetBaseViewInfo<T> : PracownikNetBaseViewInfo<T> where T : IRow
    {
    }
}
