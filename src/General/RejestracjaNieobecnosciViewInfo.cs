/*
 * Lists RejNieob rows whose Data falls in a chosen period, optionally for one employee.
 * InitContext ensures the context holds a WParams, and the toolbar binds its Okres and Pracownik.
 * CreateView turns them into a Data range condition and selects the key. Unlike the similar views,
 * this one filters on Data rather than Dzien.
 */
using System;
using Soneta.Business;
using Soneta.Kadry;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.General
{
    public class RejestracjaNieobecnosciViewInfo : ViewInfo
    {
        public RejestracjaNieobecnosciViewInfo()
            : base()
        {
            ResourceName = "RejestracjaNieobecnosci";
            InitContext += RejestracjaNieobecnosciViewInfo_InitContext;
            // The toolbar strings are built with nameof as RejNieob+WParams.property.
            ToolbarContext = new string[] { $"{nameof(TimeTrackingModule.RejNieob)}+{nameof(WParams)}.{nameof(WParams.Okres)}", $"{nameof(TimeTrackingModule.RejNieob)}+{nameof(WParams)}.{nameof(WParams.Pracownik)}" };
            CreateView += RejestracjaNieobecnosciViewInfo_CreateView;
        }

        void RejestracjaNieobecnosciViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        void RejestracjaNieobecnosciViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            // Without a WParams in the context, no view is assigned.
            if (!args.Context.Get(out WParams pars))
                return;
            args.View = this.ViewCreate(pars);
        }

        protected View ViewCreate(WParams pars)
        {
            var tt = TimeTrackingModule.GetInstance(pars.Session);

            RowCondition w = RowCondition.Empty;
            // An Empty period becomes FromTo.All, so no date limit applies to Data.
            if (pars.Okres == FromTo.Empty)
            {
                w &= new FieldCondition.Contain("Data", FromTo.All);
            }
            else
            {
                w &= new FieldCondition.Contain("Data", pars.Okres);
            }

            // Without an employee, the rows go through WgWFWorkflow. With one, they come from that
            // employee's WgPracownik entries, and the Data condition filters both.
            if (pars.Pracownik == null)
                return tt.RejNieob.WgWFWorkflow[w].CreateView();
            else
                return tt.RejNieob.WgPracownik[pars.Pracownik][w].CreateView();
        }

        public class WParams : WnioskiParams
        {
            public WParams(Context context)
                : base(context)
            {
                // The current month and an empty employee are set as defaults before Load is
                // called.
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Context[typeof(Pracownik)] = null;

                Load();
            }
        }
    }
}
