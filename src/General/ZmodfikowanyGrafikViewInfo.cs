/*
 * Lists ZmodGrafiku rows filtered on their Data field by a period, and optionally by a Pracownik,
 * both edited on the toolbar via WParams. InitContext adds a WParams only when none is in the
 * context, so an existing selection is not reset. CreateView hands it to ViewCreate. That method
 * uses the WgWFWorkflow index when Pracownik is null, and the WgKierownik index for the chosen
 * Pracownik otherwise.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using System;

namespace dorbenor.timetracking.General
{

    public class ZmodfikowanyGrafikViewInfo : ViewInfo
    {
        public ZmodfikowanyGrafikViewInfo()
        {
            ResourceName = "ZmodfikowanyGrafik";
            InitContext += ZmodfikowanyGrafikViewInfo_InitContext;
            ToolbarContext = new string[]{
                "ZmodGrafiku+WParams.Okres",
                "ZmodGrafiku+WParams.Pracownik"};
            CreateView += ZmodfikowanyGrafikViewInfo_CreateView;
        }

        private void ZmodfikowanyGrafikViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        private void ZmodfikowanyGrafikViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            if (!args.Context.Get(out WParams pars))
                return;

            args.View = ViewCreate(pars);
        }

        protected View ViewCreate(WParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);
            RowCondition cond = RowCondition.Empty;

            // An empty period widens to FromTo.All, so every Data value is shown. Any other period
            // keeps only rows dated within Okres.
            if (pars.Okres == FromTo.Empty)
                cond &= new FieldCondition.Contain("Data", FromTo.All);
            else
                cond &= new FieldCondition.Contain("Data", pars.Okres);

            if (pars.Pracownik == null)
            {
                return module.ZmodGrafiku.WgWFWorkflow[cond].CreateView();
            }
            else
            {
                return module.ZmodGrafiku.WgKierownik[pars.Pracownik][cond].CreateView();
            }
        }

        public class WParams : WnioskiParams
        {
            public WParams(Context context) : base(context)
            {
                // Period defaults to the current month and Pracownik to null, both before Load().
                // If they stay unchanged, the first view is this month's WgWFWorkflow list.
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Context[typeof(Pracownik)] = null;
                Load();
            }
        }
    }
}
