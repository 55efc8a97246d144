/*
 * Lists the automatic task log entries for the task whose symbol is "SHG", filtered by a period
 * held in a WParams object. The InitContext handler creates WParams once per context, and the
 * CreateView handler passes it to ViewCreate. ViewCreate finds the task, turns the period into a
 * row condition and opens a view of the matching log rows. Setting the period through the Okres
 * property writes it to the context and saves it for the current login.
 */
using System;
using System.Linq;
using Soneta.Business;
using Soneta.Types;
using dorbenor.timetracking.Model;
using Soneta.Kadry;
using Soneta.Tools;
using Soneta.Business.UI;

namespace dorbenor.timetracking.General {
    public class AutoTaskLogGenViewInfo : ViewInfo {

        public AutoTaskLogGenViewInfo() {
            ResourceName = "AutoTaskLogGen";
            this.InitContext += AutoTaskSHGenViewInfo_InitContext;
            this.CreateView += AutoTaskSHGenViewInfo_CreateView;
        }

        private void AutoTaskSHGenViewInfo_InitContext(Object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
            {
                args.Context.Set(new WParams(args.Context));
            }
        }

        private void AutoTaskSHGenViewInfo_CreateView(Object sender, CreateViewEventArgs args)
        {
            WParams pars;
            // Without a WParams in the context, no view is created.
            if (!args.Context.Get(out pars)) return;

            args.View = ViewCreate(pars);
        }
        
        protected View ViewCreate(WParams pars)
        {
            TimeTrackingModule module = TimeTrackingModule.GetInstance(pars.Session);

            AutoTask at = module.AutoTasks.WgSymbol["SHG"];

            RowCondition rc = RowCondition.Empty;
            // FromTo.Empty is widened to FromTo.All, so a cleared period lifts the date limit.
            if (pars.Okres == FromTo.Empty)
                rc &= new FieldCondition.Contain("Data", FromTo.All);
            else
                rc &= new FieldCondition.Contain("Data", pars.Okres);

            return module.AutoTasksLog.WgAutoTask[at][rc].CreateView();
        }

        public class WParams : ContextBase
        {

            /// <summary>
            /// This is the same key string that WnioskiParams in Params.cs uses, with the same
            /// setting name "Okres".
            /// </summary>
            private const String Key = "WnioskiParams";

            [Caption("Okres")]
            public FromTo Okres
            {
                get
                {
                    return Context.Contains(typeof(FromTo)) ? (FromTo)Context[typeof(FromTo)] : FromTo.Empty;
                }
                set
                {
                    Context[typeof(FromTo)] = value;
                    Save();
                }
            }

            public WParams(Context context) : base(context)
            {
                // The current month is written straight into the context, not through Okres, so no
                // Save runs before Load reads the stored period.
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Load();
            }

            protected void Load()
            {
                SetContext(typeof(FromTo), Session.Login.Load(this, Key, "Okres"));
            }

            protected void Save()
            {
                Session.Login.Save(this, Key, "Okres");
            }
        }

    }
}
