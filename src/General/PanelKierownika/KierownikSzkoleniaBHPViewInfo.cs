/*
 * Builds the health-and-safety training list of a manager's panel. InitContext adds one WParams.
 * CreateView then runs the base handler and swaps in a view of training records filtered by the
 * chosen definition, by period, and by either a chosen employee or all subordinates of the
 * logged-in user's employee record. WParams keeps definition, period and employee in the context.
 * It loads them from stored settings in its constructor and saves all three after any set. Adding
 * records is switched off on the resulting view.
 */
using dorbenor.timetracking.Helper;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Tools;
using Soneta.Types;
using System.Collections.Generic;
using System.Linq;

namespace dorbenor.timetracking.General.PanelKierownika
{
    public class KierownikSzkoleniaBHPViewInfo : KadryNetViewInfo
    {
        public KierownikSzkoleniaBHPViewInfo()
        {
            ResourceName = "KierownikSzkoleniaBHP";
        }
        protected View createView(WParams pars)
        {
            // Starts from the WgPracownik index of the session's training table.
            View view = KadryModule.GetInstance(pars.Context.Session).SzkoleniaBHP.WgPracownik.CreateView();
            // With no definition chosen, trainings of every definition are listed.
            if (pars.Definicja != null)
            {
                view.Condition &= new FieldCondition.Equal("Definicja", pars.Definicja);
            }
            // Adds a Contain condition of Termin against the period; both All and Empty skip it,
            // so no date limit is applied then.
            if (pars.Okres != FromTo.All && pars.Okres != FromTo.Empty)
            {
                view.Condition &= new FieldCondition.Contain("Termin", pars.Okres);
            }
            if (pars.Pracownik == null)
            {
                // The web user's host object is cast to Pracownik and reloaded by ID in this
                // session's employee table.
                Pracownik pracownik = (Pracownik)pars.Session.Login.WebUserInstance.Host;

                var podwładni = KierownikHelper.GetPodwładniLista(KadryModule.GetInstance(pars.Session).Pracownicy[pracownik.ID]);
                // Compares the Kod of each training's employee with those of every subordinate the
                // helper returns.
                view.Condition &= new FieldCondition.In("Pracownik.Kod", [.. podwładni.Select(x => x.Kod)]);
            }
            else
            {
                view.Condition &= new FieldCondition.Equal("Pracownik.Kod", pars.Pracownik.Kod);
            }

            return view;
        }

        protected override void KadryNetViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            base.KadryNetViewInfo_CreateView(sender, args);
            // Without a WParams in the context, the base handler's view is kept.
            if (args.Context.Get<WParams>(out WParams pars))
            {
                args.View = createView(pars);
                args.View.AllowNew = false;
            }
        }

        protected override void KadryNetViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            base.KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd<WParams>(delegate
            {
                return new WParams(args.Context);
            });
        }

        /// <summary>
        /// Pairs a training definition with an employee.
        /// </summary>
        private class Rekord
        {
            public DefinicjaSzkoleniaBHP Definicja;
            public Pracownik Pracownik;
            public Rekord(DefinicjaSzkoleniaBHP definicja, Pracownik pracownik)
            {
                Definicja = definicja;
                Pracownik = pracownik;
            }
        }



        public class WParams : ContextBase
        {
            /// <summary>
            /// Load runs in the constructor, so the stored settings apply from the first view.
            /// </summary>
            public WParams(Context context)
                : base(context) { Load(); }
            [Caption("Okres")]
            public FromTo Okres
            {
                get
                {
                    if (Context.Contains(typeof(FromTo)))
                    {
                        return (FromTo)Context[typeof(FromTo)];
                    }
                    return FromTo.Empty;
                }
                set
                {
                    Context[typeof(FromTo)] = value;
                    Save();
                }
            }
            [Caption("Pracownik")]
            public Pracownik Pracownik
            {
                get
                {
                    // Null when the context has no employee entry, which makes createView fall
                    // back to all subordinates.
                    if (Context.Contains(typeof(Pracownik)))
                    {
                        return (Pracownik)Context[typeof(Pracownik)];
                    }
                    return null;
                }
                set
                {
                    Context[typeof(Pracownik)] = value;
                    Save();
                }
            }
            [Caption("Definicja")]
            public DefinicjaSzkoleniaBHP Definicja
            {
                get
                {
                    if (Context.Contains(typeof(DefinicjaSzkoleniaBHP)))
                    {
                        return (DefinicjaSzkoleniaBHP)Context[typeof(DefinicjaSzkoleniaBHP)];
                    }
                    return null;
                }
                set
                {
                    // Fetches the definition again by Guid from this session's table before
                    // storing it; null clears the entry.
                    Context[typeof(DefinicjaSzkoleniaBHP)] = value != null ? KadryModule.GetInstance(Session).DefSzkolenBHP[value.Guid] : null;
                    Save();
                }
            }
            public object GetListPracownik()
            {
                List<Pracownik> pracownicy = new List<Pracownik>();
                Pracownik kierownik = (Pracownik)Session.Login.WebUserInstance.Host;
                var pracownik = KadryModule.GetInstance(Session).Pracownicy[kierownik.ID];
                pracownicy.AddRange(KierownikHelper.GetPodwładniLista(pracownik));
                LookupInfo.EnumerableItem list = new LookupInfo.EnumerableItem("T", pracownicy, ["Kod"]);
                list.ComboBox = false;
                return list;
            }
            public object GetListDefinicja()
            {
                View result = KadryModule.GetInstance(Context).DefSzkolenBHP.CreateView();
                // Offers only definitions whose Blokada is false.
                result.Condition &= new FieldCondition.Equal("Blokada", false);
                return result;
            }

            protected void Load()
            {
                // The stored definition goes straight into the context, bypassing the setter and
                // its save.
                SetContext(typeof(DefinicjaSzkoleniaBHP), LoadProperty("Definicja", key));

                object value = LoadProperty("Okres", key);
                // With no stored period, defaults to the whole current calendar year of
                // Date.Today.
                Context[typeof(FromTo)] = value == null ? FromTo.Year(Date.Today.Year) : (FromTo)value;

                value = LoadProperty("Pracownik", key);
                // Uses the setter, so loading also saves all three values again.
                Pracownik = (Pracownik)value;
            }
            protected void Save()
            {
                SaveProperty("Definicja", key);
                SaveProperty("Okres", key);
                SaveProperty("Pracownik", key);
            }
            /// <summary>
            /// Marked with TranslateIgnore; Load and Save share this one key for all three
            /// properties.
            /// </summary>
            private static readonly string key = CoreTools.TranslateIgnore("KadryNet.SzkoleniaBHPSDC");
        }
    }
}
