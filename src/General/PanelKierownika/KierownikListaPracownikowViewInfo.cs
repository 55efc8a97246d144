/*
 * Builds the employee list of a manager's panel. InitContext adds one WParams to the context.
 * CreateView then runs the base handler and replaces its view with one filtered by the period's
 * start and by either a single chosen employee or all subordinates of the logged-in user's
 * employee record. WParams keeps period and employee in the context, loads them from stored
 * settings in its constructor and saves them after each set. The resulting view forbids adding,
 * editing and removing.
 */
using dorbenor.timetracking.Helper;
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Kalend;
using Soneta.Langs;
using Soneta.Tools;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dorbenor.timetracking.General.PanelKierownika
{
    public class KierownikListaPracownikowViewInfo : KadryNetViewInfo
    {
        public KierownikListaPracownikowViewInfo()
        {
            ResourceName = "KierownikListaPracownikow";
        }

        protected override void KadryNetViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            base.KadryNetViewInfo_CreateView(sender, args);
            // When the context holds no WParams, the view made by the base handler stays in place.
            if (args.Context.Get<WParams>(out WParams pars))
            {
                args.View = ViewCreate(pars);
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

        protected View ViewCreate(WParams pars)
        {
            var pracownicy = KadryModule.GetInstance(pars.Context).Pracownicy;
            View view = pracownicy.CreateView();
            if (pars.Okres != FromTo.All)
            {
                // Keeps employees whose latest job period ends on or after the period start; for a
                // month starting on the 1st, someone whose last job ended the month before is
                // dropped. FromTo.All skips this test.
                view.Condition &= new FieldCondition.GreaterEqual("Last.Etat.Okres.To", pars.Okres.From);
            }

            if (pars.Pracownik == null)
            {
                // The web user's host object is cast to Pracownik and then fetched again by ID
                // from this session's employee table.
                Pracownik pracownik = (Pracownik)pars.Session.Login.WebUserInstance.Host;
                var podwładni = KierownikHelper.GetPodwładniLista(KadryModule.GetInstance(pars.Session).Pracownicy[pracownik.ID]);
                // Matches the Kod of every subordinate the helper returns for that employee.
                view.Condition &= new FieldCondition.In("Kod", [.. podwładni.Select(x => x.Kod)]);
            }
            else
            {
                view.Condition &= new FieldCondition.Equal("Kod", pars.Pracownik.Kod);
            }


            view.AllowNew = false;
            view.AllowUpdate = false;
            view.AllowRemove = false;
            return view;
        }

        public sealed class WParams : ContextBase
        {
            /// <summary>
            /// Storage key shared by Load and Save, so the period and employee chosen come back
            /// when the panel is opened again.
            /// </summary>
            private const string Key = "KadryNet.ListaPracownikowSDC";
            private Pracownik _pracownik;

            public WParams(Context context)
            : base(context)
            {
                // Seeds the current month and today before Load, which replaces the period with
                // the stored one when present.
                Context[typeof(FromTo)] = FromTo.Month(Date.Today.Year, Date.Today.Month);
                Context[typeof(Date)] = Date.Today;
                Load();
            }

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
                    // Every set saves both period and employee, not only the property changed.
                    Save();
                }
            }

            [Caption("Dzień")]
            public Date Date
            {
                get
                {
                    if (Context.Contains(typeof(Date)))
                    {
                        return (Date)Context[typeof(Date)];
                    }
                    return Date.Empty;
                }
                set
                {
                    Context[typeof(Date)] = value;
                    Save();
                }
            }


            [Caption("Pracownik")]
            public Pracownik Pracownik
            {
                get
                {
                    return _pracownik;
                }
                set
                {
                    // Written to both the context and the field; the getter reads only the field.
                    Context[typeof(Pracownik)] = value;
                    _pracownik = value;
                    Save();
                }
            }

            public object GetListPracownik()
            {
                List<Pracownik> pracownicy = new List<Pracownik>();
                // The picker offers only the subordinates of the logged-in user's employee record,
                // shown by Kod with the combo box style turned off.
                Pracownik kierownik = (Pracownik)Session.Login.WebUserInstance.Host;
                var pracownik = KadryModule.GetInstance(Session).Pracownicy[kierownik.ID];
                pracownicy.AddRange(KierownikHelper.GetPodwładniLista(pracownik));
                LookupInfo.EnumerableItem list = new LookupInfo.EnumerableItem("T", pracownicy, ["Kod"]);
                list.ComboBox = false;
                return list;
            }

            public object GetListDefinicja()
            {
                // Returns the absence definitions marked active for this context.
                return DefNieobecnosci.AktywneDefinicje(Context);
            }
            [TranslateIgnore]
            protected void Load()
            {
                // The period falls back to the current month when nothing is stored under the key.
                SetContext(typeof(FromTo), LoadProperty<FromTo>("Okres", Key, FromTo.Month(Date.Today.Year, Date.Today.Month)));
                object pracownik = LoadProperty("Pracownik", Key);
                // Goes through the setter, so loading also writes the context entry and saves both
                // properties again.
                Pracownik = (Pracownik)pracownik;
            }
            [TranslateIgnore]
            protected void Save()
            {
                SaveProperty("Okres", Key);
                SaveProperty("Pracownik", Key);
            }
        }
    }
}
