/*
 * Builds the list of PubGrafiku rows filtered by their Data field and an optional Pracownik, both
 * set from the toolbar through WParams.Okres and WParams.Pracownik. InitContext adds a WParams
 * only when the context has none, so an existing one is not replaced. CreateView hands the WParams
 * to ViewCreate. With no Pracownik chosen, the WgWFWorkflow index is used. Otherwise the list
 * comes from the WgKierownik index for that Pracownik.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using System;

namespace dorbenor.timetracking.General
{

    public class PublikacjaGrafikuViewInfo : ViewInfo
    {
        public PublikacjaGrafikuViewInfo()
        {
            ResourceName = "PublikacjaGrafiku";
            InitContext += PublikacjaGrafikuViewInfo_InitContext;
            ToolbarContext = new string[]{
                "PubGrafiku+WParams.Okres",
                "PubGrafiku+WParams.Pracownik"};
            CreateView += PublikacjaGrafikuViewInfo_CreateView;
        }

        private void PublikacjaGrafikuViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        private void PublikacjaGrafikuViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            if (!args.Context.Get(out WParams pars))
                return;

            args.View = ViewCreate(pars);
        }

        protected View ViewCreate(WParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);
            RowCondition cond = RowCondition.Empty;

            // An empty period becomes FromTo.All, so every Data value passes. Otherwise only rows
            // whose Data lies in Okres are kept.
            if (pars.Okres == FromTo.Empty)
                cond &= new FieldCondition.Contain("Data", FromTo.All);
            else
                cond &= new FieldCondition.Contain("Data", pars.Okres);

            if (pars.Pracownik == null)
            {
                return module.PubGrafiku.WgWFWorkflow[cond].CreateView();
            }
            else
            {
                return module.PubGrafiku.WgKierownik[pars.Pracownik][cond].CreateView();
            }
        }

        public class WParams : WnioskiParams
        {
            public WParams(Context context) : base(context)
            {
                // Period starts at the current month and Pracownik at null, both before Load(). If
                // neither is changed, the first view is this month's WgWFWorkflow list.
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Context[typeof(Pracownik)] = null;
                Load();
            }
        }
    }
}
