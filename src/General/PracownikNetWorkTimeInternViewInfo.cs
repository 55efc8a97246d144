/*
 * Shows a web list of WorkTimeInterns rows from the WgPracownik index for the base class's
 * PracownikPodstawowy, with no date filter applied. InitContext chains to the base setup and then
 * registers a WnioskiNetParams. CreateView reads it back to reach the session. Adding and removing
 * rows are disabled, and IsVisible shows the page only to web users whose host type is Pracownik
 * or derives from it.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Types;

namespace dorbenor.timetracking.General
{
    public class PracownikNetWorkTimeInternViewInfo : KadryNetViewInfo
    {
        public PracownikNetWorkTimeInternViewInfo() : base()
        {
            InitContext += PracownikNetWorkTimeInternViewInfo_InitContext;
            CreateView += PracownikNetWorkTimeInternViewInfo_CreateView;
        }

        public static bool IsVisible(Context context)
        {
            return typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);
        }

        private void PracownikNetWorkTimeInternViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            base.KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd(() => new WnioskiNetParams(args.Context));
        }

        private void PracownikNetWorkTimeInternViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            base.KadryNetViewInfo_CreateView(sender, args);

            // If the context lacks parameters the handler returns and the base handler's view is
            // kept.
            if (!args.Context.Get(out WnioskiNetParams pars))
                return;

            args.View = ViewCreate(pars);
            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }

        protected View ViewCreate(WnioskiNetParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);

            return module.WorkTimeInterns.WgPracownik[PracownikPodstawowy].CreateView();
        }
    }
}
