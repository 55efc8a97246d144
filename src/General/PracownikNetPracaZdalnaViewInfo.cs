/*
 * Employee portal view listing PraZdalna rows keyed to the logged-in employee's
 * PracownikPodstawowy. It is shown only to web users hosted by a Pracownik. Each event handler
 * runs the base KadryNet handler first. InitContext then adds WnioskiNetParams, and CreateView
 * returns a view with no adding or removing.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.General
{
    public class PracownikNetPracaZdalnaViewInfo : KadryNetViewInfo
    {
        public PracownikNetPracaZdalnaViewInfo() : base()
        {
            InitContext += PracownikNetPracaZdalnaViewInfo_InitContext;
            CreateView += PracownikNetPracaZdalnaViewInfo_CreateView;
        }

        public static bool IsVisible(Context context)
        {
            return typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);
        }

        private void PracownikNetPracaZdalnaViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            base.KadryNetViewInfo_InitContext(sender, args);
            // The parameters are added through a factory once the base context setup has run.
            args.Context.TryAdd(() => new WnioskiNetParams(args.Context));
        }

        private void PracownikNetPracaZdalnaViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            base.KadryNetViewInfo_CreateView(sender, args);

            // If no WnioskiNetParams exists, the handler stops and keeps the base handler's view.
            if (!args.Context.Get(out WnioskiNetParams pars))
                return;

            args.View = ViewCreate(pars);
            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }

        protected View ViewCreate(WnioskiNetParams pars)
        {
            var tt = TimeTrackingModule.GetInstance(pars.Session);
            // The rows are picked by PracownikPodstawowy through WgPracownik, with no date
            // condition.
            return tt.PraZdalna.WgPracownik[this.PracownikPodstawowy].CreateView();
        }
    }
}
