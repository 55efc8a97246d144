/*
 * Shows a web list of RejNadgodzin rows from the WgPracownik index for the base class's
 * PracownikPodstawowy, with no date filter. InitContext runs the base setup and registers a
 * WnioskiNetParams. CreateView uses that WnioskiNetParams only to reach the session and module.
 * Adding and removing rows are turned off, and IsVisible admits only web users whose host type is
 * Pracownik or a subtype of it.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Types;

namespace dorbenor.timetracking.General
{
    public class PracownikNetRejestracjaNadgodzinViewInfo : KadryNetViewInfo
    {
        public PracownikNetRejestracjaNadgodzinViewInfo() : base()
        {
            InitContext += PracownikNetRejestracjaNadgodzinViewInfo_InitContext;
            CreateView += PracownikNetRejestracjaNadgodzinViewInfo_CreateView;
        }

        public static bool IsVisible(Context context)
        {
            return typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);
        }

        private void PracownikNetRejestracjaNadgodzinViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            base.KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd(() => new WnioskiNetParams(args.Context));
        }

        private void PracownikNetRejestracjaNadgodzinViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            base.KadryNetViewInfo_CreateView(sender, args);

            // If the context holds no parameters the handler returns, keeping whatever view the
            // base handler set.
            if (!args.Context.Get(out WnioskiNetParams pars))
                return;

            args.View = ViewCreate(pars);
            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }

        protected View ViewCreate(WnioskiNetParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);

            return module.RejNadgodzin.WgPracownik[PracownikPodstawowy].CreateView();
        }
    }
}
