/*
 * Lists StrukturyWniosek rows, optionally narrowed to one Pracownik chosen on the toolbar through
 * WParams.Pracownik. Unlike the period-based lists, no date condition is built. InitContext adds a
 * WParams only when the context has none, so an earlier selection survives. CreateView passes it
 * to ViewCreate. A null Pracownik shows the whole StrukturyWniosek table, and a chosen one shows
 * its WgPracownik index entry.
 */
using dorbenor.timetracking.Enums;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using System;
using System.Linq;

namespace dorbenor.timetracking.General
{
    public class StrukturaWniosekViewInfo : ViewInfo
    {
        public StrukturaWniosekViewInfo()
        {
            ResourceName = "StrukturaWniosek";
            InitContext += StrukturaWniosekViewInfo_InitContext;
            ToolbarContext = new string[]{
                "StrukturyWniosek+WParams.Pracownik"};
            CreateView += StrukturaWniosekViewInfo_CreateView;
        }

        private void StrukturaWniosekViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        private void StrukturaWniosekViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            if (!args.Context.Get(out WParams pars))
                return;

            args.View = ViewCreate(pars);
        }

        protected View ViewCreate(WParams pars)
        {
            var module = Model.TimeTrackingModule.GetInstance(pars.Session);

            if (pars.Pracownik == null)
            {
                return module.StrukturyWniosek.CreateView();
            }
            else
            {
                return module.StrukturyWniosek.WgPracownik[pars.Pracownik].CreateView();
            }
        }

        public class WParams : StrukturaParams
        {
            public WParams(Context context) : base(context)
            {
                // Pracownik starts as null, so the first list covers the whole table. TypStruktury
                // starts at Urlop, and both defaults are set before Load().
                Context[typeof(Pracownik)] = null;
                Context[typeof(TypStruktury)] = TypStruktury.Urlop;
                Load();
            }
        }
    }
}
