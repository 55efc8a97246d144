/*
 * Shows the logged-in employee's own private exits, in a list where rows can be neither added nor
 * removed. The constructor hooks two handlers to the InitContext and CreateView events. Each
 * handler first runs the base KadryNet step, then adds WnioskiNetParams or builds the view from
 * it.
 */
using System.Collections.Generic;
using Soneta.Business;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Kadry;
using Soneta.Types;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.General
{
    public class PracownikNetWyjsciePrywatneViewInfo : KadryNetViewInfo
    {
        public PracownikNetWyjsciePrywatneViewInfo()
        {
            InitContext += PracownikNetWyjsciePrywatneViewInfo_InitContext;
            CreateView += PracownikNetWyjsciePrywatneViewInfo_CreateView;
        }

        /// <summary>
        /// True only when the web user's host type is Pracownik or a type derived from it.
        /// </summary>
        public static bool IsVisible(Context context)
        {
            return typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);


        }


        private void PracownikNetWyjsciePrywatneViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd(() => new WnioskiNetParams(args.Context));
        }

        private void PracownikNetWyjsciePrywatneViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            KadryNetViewInfo_CreateView(sender, args);
            WnioskiNetParams pars;

            // Without WnioskiNetParams in the context, the view produced by the base step is kept
            // unchanged.
            if (!args.Context.Get(out pars)) return;
            args.View = ViewCreate(pars);

            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }

        protected View ViewCreate(WnioskiNetParams pars)
        {
            // Only the session is taken from pars; the rows come from the WgPracownik index for
            // PracownikPodstawowy.
            return TimeTrackingModule.GetInstance(pars.Session).WyjPrywatne.WgPracownik[PracownikPodstawowy].CreateView();
            
        }
    }
}
