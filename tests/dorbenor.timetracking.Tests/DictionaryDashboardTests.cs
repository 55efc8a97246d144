/*
 * Checks the dictionary lists, settings row and portal dashboard tiles of the time-tracking
 * add-on. New and W create rows of any table generically, so theories can name tables and fill
 * them without naming row classes. Each test makes a fresh Org, adds rows, then reads an
 * extender's view count, flag, total or started workflow. The tile tests log an employee in, add
 * requests of several statuses and owners, and check that only the logged-in employee's rows of
 * the right statuses are summed.
 */
using System;
using dorbenor.timetracking.Core;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Extender;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using Soneta.Workflow;
using Soneta.Workflow.Config;
using Soneta.Workflow.WorkflowModule;
using Xunit;
using S = dorbenor.timetracking.Enums.StatusWniosku;

namespace dorbenor.timetracking.Tests
{
    public class DictionaryDashboardTests
    {
        static Row New(Table t)
        {
            // Walks up from the table's class to the first generic base, such as Table<T>, whose
            // argument is the row type; a table with no generic base runs out of base types and
            // throws NullReferenceException.
            var ty = t.GetType();
            while (!ty.IsGenericType) ty = ty.BaseType;
            // The row type needs a public parameterless constructor.
            var r = (Row)Activator.CreateInstance(ty.GetGenericArguments()[0]);
            t.AddRow(r);
            return r;
        }

        static void W(Table t, Pracownik p, int day, int min, S s)
        {
            // Bound at run time: a row lacking Pracownik, Dzien, Czas or StatusWniosku throws
            // RuntimeBinderException. Czas is in minutes, so 1200 is 20:00.
            dynamic r = New(t);
            r.Pracownik = p; r.Dzien = Org.Day(day); r.Czas = new Time(min); r.StatusWniosku = s;
        }

        /// <summary>
        /// Each name picks a dictionary extender and the table its view must list in full.
        /// </summary>
        [Theory]
        [InlineData("AutoTasks"), InlineData("DefWnioski"), InlineData("Dzialy"), InlineData("DzialPracownicy"), InlineData("KonfiguracjeUI"),
         InlineData("LimityKafla"), InlineData("OperatorsRCP"), InlineData("GrafikiKal"), InlineData("PoziomStruktury")]
        public void DictionaryListsTheWholeTable(string name)
        {
            // The last switch arm catches PoziomStruktury and any other name.
            var o = new Org(); var s = o.Session; var tt = o.TT;
            (ViewInfo, Table) x = name switch
            {
                "AutoTasks" => (new AutoTaksExtender { Session = s }.AutoTasksView(), tt.AutoTasks),
                "DefWnioski" => (new DefWnioskuExtender { Session = s }.DefinicjeView(), tt.DefWnioski),
                "Dzialy" => (new DzialExtender { Session = s }.DzialView(), tt.Dzialy),
                "DzialPracownicy" => (new DzialPracownikExtender { Session = s }.DzialPracownikView, tt.DzialPracownicy),
                "KonfiguracjeUI" => (new KonfiguracjaUIExtender { Session = s }.View(), tt.KonfiguracjeUI),
                "LimityKafla" => (new LimitKafelExtender { Session = s }.LimitKafelView(), tt.LimityKafla),
                "OperatorsRCP" => (new OperatorRCPExtender { Session = s }.OperatorRCPView(), tt.OperatorsRCP),
                "GrafikiKal" => (new place.TimeTrackingGrafikExtender { Session = s }.KalendarzFiltr, tt.GrafikiKal),
                _ => (new TimeTrackingStrukturaExtender { Session = s }.Poziomy, tt.PoziomStruktury),
            };
            // Two rows added straight to the table must both be counted, with no filter.
            New(x.Item2); New(x.Item2);
            Assert.Equal(2, ((View)x.Item1.Open(o.Context())).Count);
        }

        /// <summary>
        /// Each case gives the parent table, the child table and the child's property pointing at
        /// its parent.
        /// </summary>
        [Theory]
        [InlineData("DefPrzyczyn"), InlineData("DzialPracownicy"), InlineData("DefWnioskiKal"), InlineData("ExtraDays")]
        public void ChildListShowsOnlyTheRowsOfTheContextRow(string name)
        {
            var o = new Org(); var s = o.Session; var tt = o.TT;
            (Table, Table, string) x = name switch
            {
                "DefPrzyczyn" => (tt.DefWnioski, tt.DefPrzyczyn, "Definicja"),
                "DzialPracownicy" => (tt.Dzialy, tt.DzialPracownicy, "Dzial"),
                "DefWnioskiKal" => (tt.DefWnioski, tt.DefWnioskiKal, "DefWniosku"),
                _ => (tt.GrafikiKal, tt.ExtraDays, "GrafikKalendarz"),
            };
            Row p1 = New(x.Item1), p2 = New(x.Item1);
            // Two children on p1 and one on p2, so an unfiltered list would count three.
            foreach (var p in new[] { p1, p1, p2 })
            {
                var c = New(x.Item2);
                c.GetType().GetProperty(x.Item3).SetValue(c, p);
            }
            var v = name switch
            {
                "DefPrzyczyn" => new DefPrzyczynExtender { Session = s, DefWniosku = (Model.DefWniosku)p1 }.PrzyczynyView(),
                "DzialPracownicy" => new DzialPracownicyExExtender { Session = s, Dzial = (Dzial)p1 }.DzialPracownikView(),
                "DefWnioskiKal" => new KalendarzFiltrExtender { Session = s, Definicja = (Model.DefWniosku)p1 }.KalendarzFiltr,
                _ => new ExtraDayExtender { Session = s, GrafikKalendarz = (GrafikKalendarz)p1 }.View,
            };
            // The extender bound to p1 must list only its 2 children.
            Assert.Equal(2, ((View)v.Open(o.Context())).Count);
        }

        [Fact]
        public void ReasonsShownOnlyForRnAndExtraDaysOnlyWhenSwitchedOn()
        {
            var o = new Org();
            var rn = o.Add(o.TT.DefWnioski, new Model.DefWniosku { Symbol = "RN" });
            var wn = o.Add(o.TT.DefWnioski, new Model.DefWniosku { Symbol = "WN" });
            // Reasons are visible for the RN definition only; WN hides them.
            Assert.True(new DefPrzyczynExtender { Session = o.Session, DefWniosku = rn }.PrzyczynaIsVisibility);
            Assert.False(new DefPrzyczynExtender { Session = o.Session, DefWniosku = wn }.PrzyczynaIsVisibility);
            // Extra days follow ExtraDaysOff on the schedule calendar; no session is set.
            Assert.True(new ExtraDayExtender { GrafikKalendarz = new GrafikKalendarz { ExtraDaysOff = true } }.IsVisibleExtraDays);
            Assert.False(new ExtraDayExtender { GrafikKalendarz = new GrafikKalendarz() }.IsVisibleExtraDays);
        }

        [Theory, InlineData(false), InlineData(true)]
        public void SettingsRowIsCreatedAndCommittedOnceThenReused(bool struktura)
        {
            var o = new Org();
            // Each read uses a new extender, so a shared result can only come from the session's
            // table.
            Func<TimeTrackingConfig> read = () => struktura
                ? new TimeTrackingStrukturaExtender { Session = o.Session }.TimeTrackingConfig
                : new TimeTrackingConfigExtender { Session = o.Session }.TimeTrackingConfig;
            var cfg = read();
            // The second read returns the same row.
            Assert.Same(cfg, read());
            // The table holds exactly one row, that one.
            Assert.Same(cfg, Assert.Single(o.TT.TimeTracConfig));
        }

        [Fact]
        public void StructureKindFlagsFollowTheSettingsRow()
        {
            var e = new TimeTrackingStrukturaExtender { Session = new Org().Session };
            // With a fresh settings row the old structure kind is on and the page shown.
            Assert.True(e.CzyStaraStruktura && !e.CzyNowaStruktura && e.PageVisible);
            // The flags read the settings row, so changing its kind flips them.
            e.TimeTrackingConfig.RodzajStruktury = RodzajStruktury.Nowa;
            Assert.True(e.CzyNowaStruktura && !e.CzyStaraStruktura);
        }

        [Fact]
        public void OvertimeTileShowsBalanceAndOpenRequestsOfTheLoggedInEmployee()
        {
            var o = new Org(); o.LogIn(o.A); var t = o.TT;
            W(t.RejNadgodzin, o.A, 1, 1200, S.Zaakceptowany);
            W(t.RejNadgodzin, o.A, 2, 120, S.Nowy);
            W(t.RejNadgodzin, o.A, 3, 60, S.Oczekuje);
            W(t.RejNadgodzin, o.A, 3, 300, S.Odrzucony);
            // B's accepted overtime must not count for A.
            W(t.RejNadgodzin, o.B, 4, 600, S.Zaakceptowany);
            W(t.OdbNadgodzin, o.A, 5, 480, S.Zatwierdzony);
            W(t.OdbNadgodzin, o.A, 6, 480, S.Wniosek);
            W(t.OdbNadgodzinKier, o.A, 6, 240, S.Zakończony);
            W(t.OdbNadgodzinKier, o.A, 6, 240, S.Nowy);
            var e = new NadgodzinyDashboardExtender { Session = o.Session };
            // Open overtime is 2 h new + 1 h waiting = 3:00 on 2 requests; rejected and accepted
            // ones are not open. Open pick-ups are the 8 h request + the 4 h new manager-ordered
            // one = 12:00. The 8:00 balance matches 20 h accepted less the 8 h approved and 4 h
            // finished pick-ups.
            Assert.Equal((1, "8:00", 2, "3:00", 2, "12:00", true),
                (e.OdbiorNadgodzinDni, e.OdbiorNadgodzinGodziny.ToString(), e.NadgodzinyDniOtwarteWnioski, e.NadgodzinyGodzinyOtwarteWnioski.ToString(),
                 e.OdbiorNadgodzinDniOtwarteWnioski, e.OdbiorNadgodzinGodzinyOtwarteWnioski.ToString(), e.IsVisible()));
        }

        [Theory]
        [InlineData("RN"), InlineData("ARN"), InlineData("ON"), InlineData("AON"), InlineData("ONK"), InlineData("WP"), InlineData("AWP"), InlineData("OWP"), InlineData("AOWP")]
        public void TileButtonStartsTheWorkflowInANewSessionOnlyWhenDefined(string symbol)
        {
            var o = new Org(); o.LogIn(o.A); var s = o.Session; var wf = WFModule.GetInstance(s);
            // Symbols ending in WP belong to the private-exit tile, the rest to the overtime tile.
            object tile = symbol.EndsWith("WP") ? new WyjsciaPrywatneDashboardExtender { Session = s } : new NadgodzinyDashboardExtender { Session = s };
            // Each button is the method New followed by the symbol, called by reflection.
            object Start() => tile.GetType().GetMethod("New" + symbol).Invoke(tile, null);
            // With nothing defined the button starts nothing.
            Assert.Null(Start());
            // Symbols starting with A get no request definition; the others get one, which alone
            // still starts nothing.
            var dw = symbol[0] == 'A' ? null : o.Add(TimeTrackingCoreModule.GetInstance(s).DefWnioski, new Core.DefWniosku { Symbol = symbol });
            Assert.Null(Start());
            // The failed attempts leave no workflow in the session.
            Assert.Empty(wf.Workflows);
            // For A-symbols the workflow definition is found by its own symbol; for the others it
            // is named K and can only be found through the request definition's KreatorWfWrokflow
            // link.
            var def = o.Add(wf.WFDefs, new WFDefinition { Symbol = dw == null ? symbol : "K" });
            if (dw != null) dw.KreatorWfWrokflow = def;
            // Now the button returns the started workflow.
            var w = Assert.IsType<WFWorkflow>(Start());
            Assert.Same(def, w.WorkflowDefinition);
            // The workflow lives in a session other than the tile's.
            Assert.NotSame(s, w.Session);
        }

        [Fact]
        public void OnkButtonStaysHiddenForTheLicenceIsNeverGranted()
        {
            var o = new Org(); o.LogIn(o.M);
            o.Add(TimeTrackingCoreModule.GetInstance(o.Session).DefWnioski, new Core.DefWniosku { Symbol = "ONK" });
            // M is logged in and ONK is defined, but Licencje.PKN answers false for every
            // employee, so the ONK button stays hidden.
            Assert.False(new NadgodzinyDashboardExtender { Session = o.Session }.VisibilityGuzikONK);
        }

        // A second tile limit right after the first adds its hours but not its carry-over; after a gap the totals start over.
        [Theory, InlineData(1, 100, 25.0), InlineData(1, 150, -3.0), InlineData(0, 100, 0.0)]
        public void LeaveTileGivesDaysLeftFromTheTileLimitsCarryOverAndThisYearsAbsences(int wymiar, int start2, double dni)
        {
            var o = new Org(); o.LogIn(o.A); var k = o.Kalend;
            // Wymiar of A's current job; 0 in the third case, which gives 0 days left.
            o.A[Date.Today].Etat.Zaszeregowanie.Wymiar = wymiar;
            var d = o.Add(k.DefinicjeLimitow, new DefinicjaLimitu());
            // Only limits of definition d reach the tile, through this tile-limit row.
            o.Add(o.TT.LimityKafla, new LimitKafla { DefLimituNieob = d });
            var rok = FromTo.Year(Date.Today);
            // First limit: the first 100 days of the year, 208 h, 16 h carried over, base 26.
            o.Add(k.LimNieobecnosci, new LimitNieobecnosci { Pracownik = o.A, Definicja = d, Okres = new FromTo(rok.From, rok.From + 99), LimitGodz = new Time(208, 0), PrzeniesienieGodz = new Time(16, 0), PodstawaGodz = 26 });
            // Second limit starts start2 days into the year, right after the first for 100 and
            // after a 50-day gap for 150; no hours of its own, 40 h carried over, base 1.
            o.Add(k.LimNieobecnosci, new LimitNieobecnosci { Pracownik = o.A, Definicja = d, Okres = new FromTo(rok.From + start2, rok.To), PrzeniesienieGodz = new Time(40, 0), PodstawaGodz = 1 });
            // A limit of another definition, left out: its base 5 is not in the 27.
            o.Add(k.LimNieobecnosci, new LimitNieobecnosci { Pracownik = o.A, Definicja = new DefinicjaLimitu(), Okres = rok, LimitGodz = new Time(99, 0), PodstawaGodz = 5 });
            var mon = Org.Day(1);
            // First Monday on or after day 1: (8 − day of week) mod 7, e.g. Sunday (0) moves 1 day
            // and Monday (1) none, so the leave runs Monday to Wednesday.
            mon = mon.AddDays((8 - (int)mon.DayOfWeek) % 7);
            // The leave's absence definition uses limit d.
            var urlop = o.Add(k.DefNieobecnosci, new DefinicjaNieobecnosci { Limit = d });
            o.Add(k.Nieobecnosci, new NieobecnośćPracownika(o.A) { Definicja = urlop, Okres = new FromTo(mon, mon + 2) });
            // A day of an absence of another definition, which is not deducted.
            o.Add(k.Nieobecnosci, new NieobecnośćPracownika(o.A) { Definicja = new DefinicjaNieobecnosci(), Okres = new FromTo(mon + 3, mon + 3) });
            var e = new NieobecnosciDashboardExtender { Session = o.Session, NaDzien = rok.To };
            // The base is 26 + 1 = 27 in every case. For (1, 100) the 25 fits 208 h + 16 h
            // carry-over − 3 leave days of 8 h = 200 h, i.e. 25 days of 8 h; the second limit's 40
            // h carry-over is not added.
            Assert.Equal((dni, 27m), (e.Pozostalo, e.Podstawa));
        }

        [Fact]
        public void LeaveTileOfAnOperatorWhoIsNoEmployeeShowsNothingLeft()
        {
            var e = new NieobecnosciDashboardExtender { Session = new Org().Session };
            // Nobody is logged in, so there is no employee: 0 days and 0 base.
            Assert.Equal((0.0, 0m), (e.Pozostalo, e.Podstawa));
        }

        [Fact]
        public void LeaveTileStartsLeaveOrCancellationAndOpensTheLimitsPage()
        {
            var o = new Org(); o.LogIn(o.A);
            var defs = WFModule.GetInstance(o.Session).WFDefs;
            // Leave and its cancellation are found by the workflow symbols WN and AWN.
            var wn = o.Add(defs, new WFDefinition { Symbol = "WN" });
            var awn = o.Add(defs, new WFDefinition { Symbol = "AWN" });
            var e = new NieobecnosciDashboardExtender { Session = o.Session };
            var w1 = (WFWorkflow)e.NewNieobecnosc();
            var w2 = (WFWorkflow)e.NewAnulowanieNieobecnosc();
            // Each starts from its own definition, and the first in a new session.
            Assert.Equal((wn, awn, true), (w1.WorkflowDefinition, w2.WorkflowDefinition, w1.Session != o.Session));
            var n = (NavigationResult)e.OtworzSzczegolyLimitow();
            // The limits button opens that dashboard path in a panel.
            Assert.Equal(("Pulpit pracownika/Czas pracy i nieobecności/Limity nieobecności", NavigationTarget.Panel), (n.Path, n.Target));
        }

        [Fact]
        public void PrivateExitTileShowsBalanceAndOpenExitsAndMakeUps()
        {
            var o = new Org(); o.LogIn(o.A); var t = o.TT;
            // 3 h accepted private exit, of which 1 h is worked off on day 2.
            W(t.WyjPrywatne, o.A, 1, 180, S.Zaakceptowany);
            W(t.OdpWejPrywatne, o.A, 2, 60, S.Odpracowany);
            W(t.WyjPrywatne, o.A, 3, 60, S.Nowy);
            W(t.WyjPrywatne, o.A, 4, 30, S.Oczekujacy);
            W(t.WyjPrywatne, o.B, 4, 30, S.Nowy);
            W(t.OdpWejPrywatne, o.A, 5, 45, S.Wniosek);
            var e = new WyjsciaPrywatneDashboardExtender { Session = o.Session };
            // Balance 3 h − 1 h worked off = 2:00; open exits 1 h new + 0:30 waiting = 1:30, B's
            // left out; open make-up 0:45 requested.
            Assert.Equal(("2:00", "1:30", "0:45", true), (e.WyjsciaPrywatneGodziny.ToString(), e.WyjsciaPrywatneGodzinyOtwarteWnioski.ToString(),
                e.OdpracowanieWyjsciaPrywatneGodzinyOtwarteWnioski.ToString(), e.IsVisible()));
        }

        [Fact]
        public void InternTileShowsAcceptedAndOpenTime()
        {
            var o = new Org(); o.LogIn(o.A); var t = o.TT.WorkTimeInterns;
            W(t, o.A, 1, 480, S.Zatwierdzony);
            W(t, o.A, 2, 120, S.Rozpatrzenie);
            W(t, o.A, 3, 60, S.Odrzucony);
            W(t, o.B, 3, 60, S.Nowy);
            var e = new WorkTimeInternDashboardExtender { Session = o.Session };
            // Accepted 8:00 comes from the approved row and open 2:00 from the one under review;
            // the rejected row and B's row count in neither.
            Assert.Equal(("8:00", "2:00", true), (e.ZaakceptowanyCzas.ToString(), e.OtwartyCzas.ToString(), e.IsVisible()));
        }
    }
}
