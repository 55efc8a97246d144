/*
 * Lists WorkTimeInterns rows filtered on Dzien by a period, and optionally by a Pracownik, with
 * both set from the toolbar through WParams. InitContext creates a WParams only if the context
 * lacks one, keeping any values chosen earlier. CreateView forwards it to ViewCreate. When
 * Pracownik is null, the WgWFWorkflow index is used. Otherwise the WgPracownik index for that
 * person is used, with the period condition applied either way.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using System;

namespace dorbenor.timetracking.General
{

    public class WorkTimeInternViewInfo : ViewInfo
    {
        public WorkTimeInternViewInfo()
        {
            ResourceName = "WorkTimeIntern";
            InitContext += WorkTimeInternViewInfo_InitContext;
            ToolbarContext = new string[]{
                "WorkTimeInterns+WParams.Okres",
                "WorkTimeInterns+WParams.Pracownik"};
            CreateView += WorkTimeInternViewInfo_CreateView;
        }

        private void WorkTimeInternViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        private void WorkTimeInternViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            if (!args.Context.Get(out WParams pars))
                return;

            args.View = ViewCreate(pars);
        }

        protected View ViewCreate(WParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);
            RowCondition cond = RowCondition.Empty;

            // Example: an empty Okres is turned into FromTo.All and no day is excluded. With the
            // current month set, only rows whose Dzien falls in it remain.
            if (pars.Okres == FromTo.Empty)
                cond &= new FieldCondition.Contain("Dzien", FromTo.All);
            else
                cond &= new FieldCondition.Contain("Dzien", pars.Okres);

            if (pars.Pracownik == null)
            {
                return module.WorkTimeInterns.WgWFWorkflow[cond].CreateView();
            }
            else
            {
                return module.WorkTimeInterns.WgPracownik[pars.Pracownik][cond].CreateView();
            }
        }

        public class WParams : WnioskiParams
        {
            public WParams(Context context) : base(context)
            {
                // The current month and a null Pracownik are set as defaults before Load().
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Context[typeof(Pracownik)] = null;
                Load();
            }
        }
    }
}
