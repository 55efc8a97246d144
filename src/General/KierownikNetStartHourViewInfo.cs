/*
 * Builds a read-only web list of start-hour rows from the StartHours WgKierownik index for the
 * base class's PracownikPodstawowy, narrowed by a period on OkresDzien. InitContext runs the base
 * setup and then registers a WParams, whose period starts at the current month. CreateView reads
 * that WParams back to build the list. IsVisible offers the page only to web users whose host type
 * is Pracownik or derives from it.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Types;

namespace dorbenor.timetracking.General
{
    public class KierownikNetStartHourViewInfo : KadryNetViewInfo
    {
        public KierownikNetStartHourViewInfo() : base()
        {
            ResourceName = "KierownikNetStartHour";
            InitContext += KierownikNetStartHourViewInfo_InitContext;
            CreateView += KierownikNetStartHourViewInfo_CreateView;
        }

        public static bool IsVisible(Context context)
        {
            return typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);
        }

        private void KierownikNetStartHourViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            base.KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd(() => new WParams(args.Context));
        }

        private void KierownikNetStartHourViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            base.KadryNetViewInfo_CreateView(sender, args);

            // Without parameters in the context the handler stops here, and the view set by the
            // base handler stays in place.
            if (!args.Context.Get(out WParams pars))
                return;

            args.View = ViewCreate(pars);
            // The list may not add or remove rows in this view.
            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }

        protected View ViewCreate(WnioskiNetParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);
            RowCondition cond = RowCondition.Empty;

            // An empty period is widened to FromTo.All, so clearing the period shows rows for
            // every day instead of none.
            if (pars.Okres == FromTo.Empty)
                cond &= new FieldCondition.Contain("OkresDzien", FromTo.All);
            else
                cond &= new FieldCondition.Contain("OkresDzien", pars.Okres);

            return module.StartHours.WgKierownik[PracownikPodstawowy][cond].CreateView();
        }

        public class WParams : WnioskiNetParams
        {
            public WParams(Context context) : base(context)
            {
                // The current month is placed in the context before Load() is called.
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Load();
            }
        }
    }
}
