/*
 * Shows a web list of ZmodGrafiku rows taken from the WgKierownik index for the base class's
 * PracownikPodstawowy, with no period filter. InitContext runs the base setup and then registers a
 * WnioskiNetParams. CreateView reads that object only to reach the session and module. The list
 * cannot add or remove rows, and IsVisible admits only web users whose host type is Pracownik or a
 * subtype.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Types;

namespace dorbenor.timetracking.General
{
    public class PracownikNetZmodfikowanyGrafikViewInfo : KadryNetViewInfo
    {
        public PracownikNetZmodfikowanyGrafikViewInfo() : base()
        {
            InitContext += PracownikNetZmodfikowanyGrafikViewInfo_InitContext;
            CreateView += PracownikNetZmodfikowanyGrafikViewInfo_CreateView;
        }

        public static bool IsVisible(Context context)
        {
            return typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);
        }

        private void PracownikNetZmodfikowanyGrafikViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            base.KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd(() => new WnioskiNetParams(args.Context));
        }

        private void PracownikNetZmodfikowanyGrafikViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            base.KadryNetViewInfo_CreateView(sender, args);

            // No parameters in the context means the handler stops and the base handler's view
            // remains.
            if (!args.Context.Get(out WnioskiNetParams pars))
                return;

            args.View = ViewCreate(pars);
            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }

        protected View ViewCreate(WnioskiNetParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);

            return module.ZmodGrafiku.WgKierownik[PracownikPodstawowy].CreateView();
        }
    }
}
