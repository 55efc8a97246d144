/*
 * Builds the overtime list from RejNadgodzin, filtered on the Dzien field by a period and
 * optionally by a Pracownik, both exposed on the toolbar through WParams. InitContext creates a
 * WParams only if the context has none, keeping any earlier selection. CreateView passes it to
 * ViewCreate. A null Pracownik selects the WgWFWorkflow index. A chosen Pracownik selects the
 * WgPracownik index for that person, and the period condition applies in both cases.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using System;

namespace dorbenor.timetracking.General
{

    public class RejestracjaNadgodzinViewInfo : ViewInfo
    {
        public RejestracjaNadgodzinViewInfo()
        {
            ResourceName = "RejestracjaNadgodzin";
            InitContext += RejestracjaNadgodzinViewInfo_InitContext;
            ToolbarContext = new string[]{
                "RejNadgodzin+WParams.Okres",
                "RejNadgodzin+WParams.Pracownik"};
            CreateView += RejestracjaNadgodzinViewInfo_CreateView;
        }

        private void RejestracjaNadgodzinViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        private void RejestracjaNadgodzinViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            if (!args.Context.Get(out WParams pars))
                return;

            args.View = ViewCreate(pars);
        }

        protected View ViewCreate(WParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);
            RowCondition cond = RowCondition.Empty;

            // Example: with an empty Okres the condition uses FromTo.All and no row is dropped by
            // date. With the current month, only rows whose Dzien is in that month remain.
            if (pars.Okres == FromTo.Empty)
                cond &= new FieldCondition.Contain("Dzien", FromTo.All);
            else
                cond &= new FieldCondition.Contain("Dzien", pars.Okres);

            if (pars.Pracownik == null)
            {
                return module.RejNadgodzin.WgWFWorkflow[cond].CreateView();
            }
            else
            {
                return module.RejNadgodzin.WgPracownik[pars.Pracownik][cond].CreateView();
            }
        }

        public class WParams : WnioskiParams
        {
            public WParams(Context context) : base(context)
            {
                // Defaults of the current month and no Pracownik are written before Load() runs.
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Context[typeof(Pracownik)] = null;
                Load();
            }
        }
    }
}
