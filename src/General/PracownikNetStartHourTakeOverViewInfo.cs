/*
 * Shows a web list of StartHouTakeOver rows from the WgPracownik index for the base class's
 * PracownikPodstawowy, with no period filter. The base InitContext runs first, then a
 * WnioskiNetParams is registered. CreateView reads it back to get the session. The resulting list
 * cannot add or remove rows, and IsVisible limits the page to web users whose host type is
 * Pracownik or derived from it.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Types;

namespace dorbenor.timetracking.General
{
    public class PracownikNetStartHourTakeOverViewInfo : KadryNetViewInfo
    {
        public PracownikNetStartHourTakeOverViewInfo() : base()
        {
            InitContext += PracownikNetStartHourTakeOverViewInfo_InitContext;
            CreateView += PracownikNetStartHourTakeOverViewInfo_CreateView;
        }

        public static bool IsVisible(Context context)
        {
            return typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);
        }

        private void PracownikNetStartHourTakeOverViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            base.KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd(() => new WnioskiNetParams(args.Context));
        }

        private void PracownikNetStartHourTakeOverViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            base.KadryNetViewInfo_CreateView(sender, args);

            // With no parameters in the context nothing more is done, so the base handler's view
            // stays.
            if (!args.Context.Get(out WnioskiNetParams pars))
                return;

            args.View = ViewCreate(pars);
            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }

        protected View ViewCreate(WnioskiNetParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);

            return module.StartHouTakeOver.WgPracownik[PracownikPodstawowy].CreateView();
        }
    }
}
