// Stand-in for the host's KadryNetViewInfo: base of the portal lists, bound to the employee of the logged-in web user.
using Soneta.Business;

namespace Soneta.Kadry.UI.KadryNet.ViewInfo {

    public class KadryNetViewInfo : Soneta.Business.ViewInfo {

        private Context context;

        /// <summary>Wires the two virtual handlers, so a subclass overriding them runs without subscribing.</summary>
        public KadryNetViewInfo() {
            InitContext += KadryNetViewInfo_InitContext;
            CreateView += KadryNetViewInfo_CreateView;
        }

        /// <summary>Binds the list to the context; PracownikPodstawowy is read in its session.</summary>
        protected virtual void KadryNetViewInfo_InitContext(object sender, ContextEventArgs args) {
            context = args.Context;
        }

        /// <summary>Binds the list to the context; the view itself is left to the subclass.</summary>
        protected virtual void KadryNetViewInfo_CreateView(object sender, CreateViewEventArgs args) {
            context = args.Context;
        }

        /// <summary>The employee the logged-in web user is bound to, read in the context's session; null before the context is set or for a user not bound to an employee.</summary>
        public Pracownik PracownikPodstawowy {
            get {
                if (!(context?.Login?.WebUserInstance?.Host is Pracownik host))
                    return null;
                return KadryModule.GetInstance(context).Pracownicy[host.ID];
            }
        }
    }
}
