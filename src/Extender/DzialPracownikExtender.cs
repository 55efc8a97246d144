/*
 * Builds a department-member list whose department is picked on the page. InitContext places one
 * Params object in the context, and TryAdd leaves an existing one in place. CreateView reads that
 * Params back and, when a Dzial is chosen, filters the WgDzial view to it. With no department
 * chosen, the view lists all rows of the index.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Types;
using System;

namespace dorbenor.timetracking.Extender
{
    public class DzialPracownikExtender
    {
        [Context]
        public Session Session
        {
            get;
            set;
        }

        /// <summary>
        /// Each read of this property builds a new ViewInfo with new handlers.
        /// </summary>
        public ViewInfo DzialPracownikView
        {
            get
            {
                ViewInfo viewInfo = new ViewInfo();
                viewInfo.InitContext += delegate (object sender, ContextEventArgs args)
                {
                    args.Context.TryAdd<Params>(delegate
                    {
                        return new Params(args.Context);
                    });
                };
                viewInfo.CreateView += delegate (object sender, CreateViewEventArgs args)
                {
                    // The cast depends on InitContext having added Params before CreateView runs.
                    Params pars = (Params)args.Context[typeof(Params)];
                    var tt = TimeTrackingModule.GetInstance(Session);
                    View dzialPracView = tt.DzialPracownicy.WgDzial.CreateView();
                    if (pars.Dzial != null)
                    {
                        // Adds an equality on the Dzial field to the view's condition; for
                        // example, choosing one department keeps only rows whose Dzial is that
                        // row.
                        dzialPracView.Condition &= new FieldCondition.Equal("Dzial", pars.Dzial);
                    }
                    args.View = dzialPracView;
                };
                return viewInfo;
            }
        }

        /// <summary>
        /// The department to filter by; OnChanged lets the view refresh after each set.
        /// </summary>
        public class Params : ContextBase
        {
            [Caption("Dział")]
            public Dzial Dzial
            {
                get
                {
                    return dzial;
                }
                set
                {
                    dzial = value;
                    this.OnChanged(EventArgs.Empty);
                }
            }

            public Params(Context context) : base(context)
            {
            }
            /// <summary>
            /// Null means no department filter is applied.
            /// </summary>
            private Dzial dzial;
        }
    }
}
