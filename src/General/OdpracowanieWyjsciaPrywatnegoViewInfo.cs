/*
 * Lists OdpWejPrywatne rows in a chosen period, optionally limited to one employee. The
 * constructor hooks InitContext, which adds a WParams when missing, and CreateView, which reads
 * WParams back. The toolbar shows the Okres and Pracownik properties of WParams. The view is built
 * from a Dzien range condition plus an employee-dependent key.
 */
using System;
using Soneta.Business;
using Soneta.Kadry;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.General
{
    public class OdpracowanieWyjsciaPrywatnegoViewInfo : ViewInfo
    {
        public OdpracowanieWyjsciaPrywatnegoViewInfo()
            : base()
        {
            ResourceName = "OdpracowanieWyjsciaPrywatnego";
            InitContext += OdpracowanieWyjsciaPrywatnegoViewInfo_InitContext;
            // Toolbar entries are formed from nameof values as collection+WParams.property.
            ToolbarContext = new string[] { $"{nameof(TimeTrackingModule.OdpWejPrywatne)}+{nameof(WParams)}.{nameof(WParams.Okres)}", $"{nameof(TimeTrackingModule.OdpWejPrywatne)}+{nameof(WParams)}.{nameof(WParams.Pracownik)}" };
            CreateView += OdpracowanieWyjsciaPrywatnegoViewInfo_CreateView;
        }

        void OdpracowanieWyjsciaPrywatnegoViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        void OdpracowanieWyjsciaPrywatnegoViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            // If the context holds no WParams, args.View stays unset.
            if (!args.Context.Get(out WParams pars))
                return;

            args.View = this.ViewCreate(pars);
        }

        protected View ViewCreate(WParams pars)
        {
            var tt = TimeTrackingModule.GetInstance(pars.Session);

            RowCondition w = RowCondition.Empty;
            // An Empty period is turned into FromTo.All, so the Contain condition does not limit
            // dates.
            if (pars.Okres == FromTo.Empty)
            {
                w &= new FieldCondition.Contain("Dzien", FromTo.All);
            }
            else
            {
                w &= new FieldCondition.Contain("Dzien", pars.Okres);
            }

            // Without an employee, rows are taken through WgWFWorkflow. With one, they are taken
            // from WgPracownik for that employee, and both paths use the same Dzien condition.
            if (pars.Pracownik == null)
                return tt.OdpWejPrywatne.WgWFWorkflow[w].CreateView();
            else
                return tt.OdpWejPrywatne.WgPracownik[pars.Pracownik][w].CreateView();
        }

        public class WParams : WnioskiParams
        {
            public WParams(Context context)
                : base(context)
            {
                // The current month and an empty employee are assigned as defaults before Load
                // runs.
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Context[typeof(Pracownik)] = null;

                Load();
            }
        }
    }
}
