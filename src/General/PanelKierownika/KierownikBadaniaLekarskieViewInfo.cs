/*
 * Builds the manager's read-only list of employee medical examinations, filtered by examination
 * definition, date range and employee. WParams keeps the three filters in the shared Context,
 * keyed by their type. It saves them under one storage key whenever a filter changes. The
 * InitContext handler registers WParams, and the CreateView handler turns it into the view. When
 * no employee is chosen, the list is limited to the logged-in employee's subordinates, the same
 * set the employee picker offers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Kadry;
using Soneta.Types;
using Soneta.Tools;

namespace dorbenor.timetracking.General.PanelKierownika
{
    
    public class KierownikBadaniaLekarskieViewInfo : KadryNetViewInfo
    {
        public KierownikBadaniaLekarskieViewInfo()
        {
            ResourceName = "KierownikBadaniaLekarskie";
        }

        /// <summary>
        /// Each filter is AND-ed onto the condition of the per-employee examination view, so an
        /// unset definition or an open period adds nothing.
        /// </summary>
        protected View createView(WParams pars)
        {
            View view = KadryModule.GetInstance(pars.Context.Session).BadaniaLekarskie.WgPracownik.CreateView();


            if (pars.Definicja != null)
            {
                view.Condition &= new FieldCondition.Equal("Definicja", pars.Definicja);
            }

            // Both FromTo.All and FromTo.Empty mean no date limit; any other range keeps only
            // examinations whose Termin falls inside it.
            if (pars.Okres != FromTo.All && pars.Okres != FromTo.Empty)
            {
                view.Condition &= new FieldCondition.Contain("Termin", pars.Okres);
            }

            if (pars.Pracownik == null)
            {
                // The web user's host is cast to Pracownik and then looked up again by ID in this
                // session's employee table, so the helper receives the row from the current
                // session.
                var pracownik = (Pracownik)pars.Session.Login.WebUserInstance.Host; 
                var podwładni = dorbenor.timetracking.Helper.KierownikHelper.GetPodwładniLista(KadryModule.GetInstance(pars.Session).Pracownicy[pracownik.ID]);
                view.Condition &= new FieldCondition.In("Pracownik.Kod", podwładni.Select(x => x.Kod).ToArray());
            }
            else
            {
                // A chosen employee is used instead of the subordinate filter; the two conditions
                // are never combined.
                view.Condition &= new FieldCondition.Equal("Pracownik.Kod", pars.Pracownik.Kod);
            }

            return view;


        }

        protected override void KadryNetViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            // The base handler runs first; the view is replaced only when the context holds a
            // WParams, which InitContext puts there.
            base.KadryNetViewInfo_CreateView(sender, args);
            WParams pars;

            if (args.Context.Get(out pars))
            {
                args.View = createView(pars);
                args.View.AllowNew = false;
            }
        }
        protected override void KadryNetViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            base.KadryNetViewInfo_InitContext(sender, args);
            // Adds the filter holder after the base initialisation, so CreateView can find it with
            // Context.Get.
            args.Context.TryAdd(() => new WParams(args.Context));
        }

        private class Rekord
        {
            public DefinicjaBadaniaLekarskiego Definicja;
            public Pracownik Pracownik;

            public Rekord(DefinicjaBadaniaLekarskiego definicja, Pracownik pracownik)
            {
                this.Definicja = definicja;
                this.Pracownik = pracownik;
            }
        }

        public class WParams : ContextBase
        {
            /// <summary>
            /// Load runs in the constructor, so restored filters are in the context before the
            /// first view is built.
            /// </summary>
            public WParams(Context context)
							: base(context)
            {
                Load();
            }

            [Caption("Okres")]
            public FromTo Okres
            {
                get
                {
                    // The filters live in the Context under their type as key rather than in
                    // fields; a missing entry reads as FromTo.Empty here and as null for the
                    // employee and definition.
                    return Context.Contains(typeof(FromTo)) ? (FromTo)Context[typeof(FromTo)] : FromTo.Empty;
                }
                set
                {
                    Context[typeof(FromTo)] = value;
                    // Every setter saves all three filters, not just the one that changed.
                    Save();
                }
            }

            [Caption("Pracownik")]
            public Pracownik Pracownik
            {
                get
                {
                    return Context.Contains(typeof(Pracownik)) ? (Pracownik)Context[typeof(Pracownik)] : null;
                }
                set
                {
                    Context[typeof(Pracownik)] = value;
                    Save();
                }
            }

            /// <summary>
            /// Lookup source for the employee filter: the logged-in user's subordinates, shown by
            /// Kod, with ComboBox turned off.
            /// </summary>
            public object GetListPracownik()
            {

                var listaP = new List<Pracownik>();
                var pracownik = (Pracownik)Session.Login.WebUserInstance.Host;
                
                var kierownik = KadryModule.GetInstance(Session).Pracownicy[pracownik.ID];
                listaP.AddRange(dorbenor.timetracking.Helper.KierownikHelper.GetPodwładniLista(kierownik));       
                
                LookupInfo.EnumerableItem pl = new LookupInfo.EnumerableItem("T", listaP, "Kod");
                pl.ComboBox = false;
                return pl;

            }

            /// <summary>
            /// The definition picker offers only definitions whose Blokada is false.
            /// </summary>
            public object GetListDefinicja()
            {
                var pd = KadryModule.GetInstance(Context).DefBadanLek.CreateView();
                pd.Condition &= new FieldCondition.Equal("Blokada", false);
                return pd;
            }

            [Caption("Definicja")]
            public DefinicjaBadaniaLekarskiego Definicja
            {
                get
                {
                    return Context.Contains(typeof(DefinicjaBadaniaLekarskiego)) ? (DefinicjaBadaniaLekarskiego)Context[typeof(DefinicjaBadaniaLekarskiego)] : null;
                }
                set
                {
                    // The assigned definition is re-read by Guid from this session's table, so the
                    // context holds a row of the current session; null clears the filter.
                    Context[typeof(DefinicjaBadaniaLekarskiego)] = value != null ? KadryModule.GetInstance(Session).DefBadanLek[value.Guid] : null;
                    Save();
                }
            }

            /// <summary>
            /// Storage key shared by LoadProperty and SaveProperty for all three filters.
            /// </summary>
            private static readonly string key = CoreTools.TranslateIgnore("KadryNet.BadaniaLekarskieSDC");

            protected void Load()
            {
                // The definition is set through SetContext without saving. A period that was never
                // saved defaults to the whole current calendar year.
                SetContext(typeof(DefinicjaBadaniaLekarskiego), LoadProperty("Definicja", key));               
                object obj = LoadProperty("Okres", key);
                Context[typeof(FromTo)] = obj == null ? FromTo.Year(Date.Today.Year) : (FromTo)obj;
                obj = LoadProperty("Pracownik", key);
                // Assigning through the property runs its setter, which calls Save, so Load ends
                // by writing all three values back.
                Pracownik = (Pracownik)obj;
            }
            protected void Save()
            {
                SaveProperty("Definicja", key);
                SaveProperty("Okres", key);
                SaveProperty("Pracownik", key);
            }
        }


    }


  
}
