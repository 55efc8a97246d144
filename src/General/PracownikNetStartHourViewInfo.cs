/*
 * Shows a web list of StartHours rows from the WgPracownik index for the base class's
 * PracownikPodstawowy, without date filtering. InitContext calls the base setup and then registers
 * a WnioskiNetParams. CreateView uses it to reach the session and module. Rows cannot be added or
 * removed from this list, and IsVisible allows the page only for web users whose host type is
 * Pracownik or a subtype.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Types;

namespace dorbenor.timetracking.General
{
    public class PracownikNetStartHourViewInfo : KadryNetViewInfo
    {
        public PracownikNetStartHourViewInfo() : base()
        {
            InitContext += PracownikNetStartHourViewInfo_InitContext;
            CreateView += PracownikNetStartHourViewInfo_CreateView;
        }

        public static bool IsVisible(Context context)
        {
            return typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);
        }

        private void PracownikNetStartHourViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            base.KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd(() => new WnioskiNetParams(args.Context));
        }

        private void PracownikNetStartHourViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            base.KadryNetViewInfo_CreateView(sender, args);

            // Missing parameters end the handler early, leaving the view from the base handler.
            if (!args.Context.Get(out WnioskiNetParams pars))
                return;

            args.View = ViewCreate(pars);
            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }

        protected View ViewCreate(WnioskiNetParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);

            return module.StartHours.WgPracownik[PracownikPodstawowy].CreateView();
        }
    }
}
