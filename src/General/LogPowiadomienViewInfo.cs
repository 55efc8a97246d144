/*
 * Builds a filtered list of notification log rows from the time tracking module. The constructor
 * hooks two events: InitContext places one WParams in the context, and CreateView reads it back.
 * CreateView then turns its period, display mode, employee and request number into one row
 * condition applied to LogiPowiadomien through the WgCzas key. WParams keeps the period in the
 * context under the FromTo type and keeps the mode and request number in fields. Only the period
 * and mode are saved under one key and reloaded when WParams is built.
 */
using System;
using System.Linq;
using Soneta.Business;
using Soneta.Types;
using Soneta.Kadry;
using dorbenor.timetracking.Enums;

namespace dorbenor.timetracking.General
{
    public class LogPowiadomienViewInfo : ViewInfo
    {
        public LogPowiadomienViewInfo()
        {
            ResourceName = "LogPowiadomien";
            InitContext += LogPowiadomienViewInfo_InitContext;
            CreateView += LogPowiadomienViewInfo_CreateView;
        }

        /// <summary>
        /// A WParams is created only when the context has none, so values the user already chose
        /// survive repeated initialisation.
        /// </summary>
        void LogPowiadomienViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        void LogPowiadomienViewInfo_CreateView(object sender, CreateViewEventArgs args)
        {
            // Without a WParams in the context the handler leaves args.View unset.
            if (!args.Context.Get(out WParams pars))
                return;

            args.View = Widok(pars);
            args.View.AllowNew = false;
        }

        private static View Widok(WParams pars)
        {
            var tt = dorbenor.timetracking.Model.TimeTrackingModule.GetInstance(pars.Session);
            RowCondition w = RowCondition.Empty;

            var okres = pars.Okres;
            // Both FromTo.Empty and FromTo.All skip date filtering entirely.
            if (okres != FromTo.Empty && okres != FromTo.All)
            {
                // The start is inclusive, while the end becomes an exclusive limit at midnight of
                // the following day. For example, a period ending on the 10th gives Czas < 11th
                // 00:00, so every entry stamped during the 10th is kept.
                if (okres.From != Date.MinValue)
                    w &= new FieldCondition.GreaterEqual("Czas", (DateTime)okres.From);
                if (okres.To != Date.MaxValue)
                    w &= new FieldCondition.Less("Czas", ((DateTime)okres.To).AddDays(1));
            }

            // The problem-only mode keeps rows whose Utworzone is false and whose CzyPowiadomienie
            // is anything but Nie.
            if (pars.Pokaz == LogPowiadomienPokaz.TylkoZProblemem)
                w &= new FieldCondition.Equal("Utworzone", false)
                  & new FieldCondition.NotEqual("CzyPowiadomienie", CzyPowiadomienie.Nie);

            // The compound &= applies the whole OR, so an employee matches as either Pracownik or
            // Adresat, and that match is ANDed with the earlier filters.
            if (pars.Pracownik != null)
                w &= new FieldCondition.Equal("Pracownik", pars.Pracownik)
                  | new FieldCondition.Equal("Adresat", pars.Pracownik);

            // The trimmed number is wrapped in * wildcards, so any Wniosek containing it matches.
            if (!string.IsNullOrWhiteSpace(pars.Wniosek))
                w &= new FieldCondition.Like("Wniosek", "*" + pars.Wniosek.Trim() + "*");

            return tt.LogiPowiadomien.WgCzas[w].CreateView();
        }

        public class WParams : ContextBase
        {
            private const string Klucz = "TimeTracking.LogPowiadomien";

            public WParams(Context context)
                : base(context)
            {
                // The default is the last seven days including today, for example the 4th to the
                // 10th when today is the 10th. It is set before Load so that a saved period
                // replaces it.
                Context[typeof(FromTo)] = new FromTo(Date.Today.AddDays(-6), Date.Today);
                Load();
            }

            [Caption("Okres")]
            public FromTo Okres
            {
                get
                {
                    // The period lives in the shared context rather than a field, and it reads as
                    // Empty when nothing has been stored.
                    if (Context.Contains(typeof(FromTo)))
                        return (FromTo)Context[typeof(FromTo)];
                    return FromTo.Empty;
                }
                set
                {
                    Context[typeof(FromTo)] = value;
                    Save();
                }
            }
            private LogPowiadomienPokaz pokaz;

            [Caption("Pokaż")]
            public LogPowiadomienPokaz Pokaz
            {
                get
                {
                    return pokaz;
                }
                set
                {
                    // Pokaz and Wniosek are field-backed, so their setters call OnChanged after
                    // saving.
                    pokaz = value;
                    Save();
                    OnChanged();
                }
            }

            [Caption("Pracownik")]
            public Pracownik Pracownik
            {
                get
                {
                    if (Context.Contains(typeof(Pracownik)))
                        return (Pracownik)Context[typeof(Pracownik)];
                    return null;
                }
                set
                {
                    Context[typeof(Pracownik)] = value;
                    Save();
                }
            }

            /// <summary>
            /// The setter maps null to "", so Wniosek is never null when the view filters on it.
            /// </summary>
            private string wniosek = "";
            [Caption("Numer wniosku")]
            public string Wniosek
            {
                get
                {
                    return wniosek;
                }
                set
                {
                    wniosek = value ?? "";
                    Save();
                    OnChanged();
                }
            }

            private void Load()
            {
                // Pattern matching ignores a missing or differently typed stored value and keeps
                // the defaults.
                if (LoadProperty("Okres", Klucz) is FromTo okres)
                {
                    SetContext(typeof(FromTo), okres);
                }
                if (LoadProperty("Pokaz", Klucz) is LogPowiadomienPokaz pokaz)
                {
                    this.pokaz = pokaz;
                }
            }

            private void Save()
            {
                // Only Okres and Pokaz are persisted, so Pracownik and Wniosek start empty each
                // time WParams is constructed.
                SaveProperty("Okres", Klucz);
                SaveProperty("Pokaz", Klucz);
            }
        }
    }
}
