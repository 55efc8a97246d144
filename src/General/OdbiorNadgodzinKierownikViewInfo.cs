/*
 * Lists OdbNadgodzinKier rows whose Dzien falls within a chosen period, optionally narrowed to one
 * employee. InitContext places a WParams in the context, and the toolbar exposes its Okres and
 * Pracownik. CreateView reads WParams back and builds the view from both values.
 */
using System;
using Soneta.Business;
using Soneta.Kadry;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.General
{
    public class OdbiorNadgodzinKierownikViewInfo : ViewInfo
    {
        public OdbiorNadgodzinKierownikViewInfo()
            : base()
        {
            ResourceName = "OdbiorNadgodzinKierownik";
            InitContext += OdbiorNadgodzinKierownikViewInfo_InitContext;
            // Each entry has the form collection+WParams.property and is built with nameof, so it
            // follows renames of those members.
            ToolbarContext = new string[] { $"{nameof(TimeTrackingModule.OdbNadgodzinKier)}+{nameof(WParams)}.{nameof(WParams.Okres)}", $"{nameof(TimeTrackingModule.OdbNadgodzinKier)}+{nameof(WParams)}.{nameof(WParams.Pracownik)}" };
            CreateView += OdbiorNadgodzinKierownikViewInfo_CreateView;
        }

        void OdbiorNadgodzinKierownikViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        void OdbiorNadgodzinKierownikViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            // With no WParams in the context, no view is assigned.
            if (!args.Context.Get(out WParams pars))
                return;

            args.View = this.ViewCreate(pars);
        }

        protected View ViewCreate(WParams pars)
        {
            var tt = TimeTrackingModule.GetInstance(pars.Session);

            RowCondition w = RowCondition.Empty;
            // An Empty period is replaced by FromTo.All, so no date limit applies.
            if (pars.Okres == FromTo.Empty)
            {
                w &= new FieldCondition.Contain("Dzien", FromTo.All);
            }
            else
            {
                w &= new FieldCondition.Contain("Dzien", pars.Okres);
            }

            // With no employee, the WgWFWorkflow key is used. Otherwise the WgPracownik sub-table
            // for that employee is used, and both are filtered by the same Dzien condition.
            if (pars.Pracownik == null)
                return tt.OdbNadgodzinKier.WgWFWorkflow[w].CreateView();
            else
                return tt.OdbNadgodzinKier.WgPracownik[pars.Pracownik][w].CreateView();
        }

        public class WParams : WnioskiParams
        {
            public WParams(Context context)
                : base(context)
            {
                // The defaults are the current month and no employee. They are written before Load
                // runs.
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Context[typeof(Pracownik)] = null;

                Load();
            }
        }
    }
}
