/*
 * Lists StartHouTakeOver rows, filtered by a period and an optional Pracownik that the toolbar
 * edits through WParams.Okres and WParams.Pracownik. The date test reads OkresDzien through each
 * row's StartHour, not a field of the row itself. InitContext adds a WParams only when none is
 * present, so an earlier choice survives. CreateView then hands it to ViewCreate, which picks the
 * WgWFWorkflow index when no Pracownik is set and the WgPracownik index otherwise.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using System;

namespace dorbenor.timetracking.General
{

    public class StartHourTakeOverViewInfo : ViewInfo
    {
        public StartHourTakeOverViewInfo()
        {
            ResourceName = "StartHourTakeOver";
            InitContext += StartHourTakeOverViewInfo_InitContext;
            ToolbarContext = new string[]{
                "StartHouTakeOver+WParams.Okres",
                "StartHouTakeOver+WParams.Pracownik"};
            CreateView += StartHourTakeOverViewInfo_CreateView;
        }

        private void StartHourTakeOverViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        private void StartHourTakeOverViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            if (!args.Context.Get(out WParams pars))
                return;

            args.View = ViewCreate(pars);
        }

        protected View ViewCreate(WParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);
            RowCondition cond = RowCondition.Empty;

            // An empty period is replaced by FromTo.All so that all rows show. Any other period
            // keeps only rows whose StartHour.OkresDzien falls inside it.
            if (pars.Okres == FromTo.Empty)
                cond &= new FieldCondition.Contain("StartHour.OkresDzien", FromTo.All);
            else
                cond &= new FieldCondition.Contain("StartHour.OkresDzien", pars.Okres);

            if (pars.Pracownik == null)
            {
                return module.StartHouTakeOver.WgWFWorkflow[cond].CreateView();
            }
            else
            {
                return module.StartHouTakeOver.WgPracownik[pars.Pracownik][cond].CreateView();
            }
        }

        public class WParams : WnioskiParams
        {
            public WParams(Context context) : base(context)
            {
                // The current month and a null Pracownik are set as defaults ahead of Load().
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Context[typeof(Pracownik)] = null;
                Load();
            }
        }
    }
}
