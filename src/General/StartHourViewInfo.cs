/*
 * Lists StartHours rows filtered on OkresDzien by a period, and optionally by a Pracownik. Both
 * values are edited from the toolbar through WParams. InitContext registers a WParams only if the
 * context has none, so a selection already made is kept. CreateView passes it to ViewCreate, which
 * uses the WgWFWorkflow index when Pracownik is null and the WgPracownik index for the chosen
 * person otherwise.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using System;

namespace dorbenor.timetracking.General
{

    public class StartHourViewInfo : ViewInfo
    {
        public StartHourViewInfo()
        {
            ResourceName = "StartHour";
            InitContext += StartHourViewInfo_InitContext;
            ToolbarContext = new string[]{
                "StartHours+WParams.Okres",
                "StartHours+WParams.Pracownik"};
            CreateView += StartHourViewInfo_CreateView;
        }

        private void StartHourViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        private void StartHourViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            if (!args.Context.Get(out WParams pars))
                return;

            args.View = ViewCreate(pars);
        }

        protected View ViewCreate(WParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);
            RowCondition cond = RowCondition.Empty;

            // Example: clearing the period gives FromTo.All and shows every day. A period of one
            // month keeps only rows whose OkresDzien is in that month.
            if (pars.Okres == FromTo.Empty)
                cond &= new FieldCondition.Contain("OkresDzien", FromTo.All);
            else
                cond &= new FieldCondition.Contain("OkresDzien", pars.Okres);

            if (pars.Pracownik == null)
            {
                return module.StartHours.WgWFWorkflow[cond].CreateView();
            }
            else
            {
                return module.StartHours.WgPracownik[pars.Pracownik][cond].CreateView();
            }
        }

        public class WParams : WnioskiParams
        {
            public WParams(Context context) : base(context)
            {
                // Defaults of the current month and no Pracownik are set before Load() is called.
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Context[typeof(Pracownik)] = null;
                Load();
            }
        }
    }
}
