/*
 * Exercises the workflow form extenders. Ext creates one and injects Context and Workflow by
 * property name, and Row adds a request to its TimeTracking table and then ties it to a workflow.
 * Get reads a member by name, trying a property first and then a parameterless method, so one
 * helper reads both kinds of form members. The tests cover how each form finds its own request,
 * when web forms put that request in the context, the cancel pick lists and the link/unlink cycle,
 * the absence, overtime, trip and start-hour-day forms, and the notification fields.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using dorbenor.kalendext.Model;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Extender;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using Soneta.Web.Business.Workers;
using Soneta.Workflow;
using Xunit;
using S = dorbenor.timetracking.Enums.StatusWniosku;

namespace dorbenor.timetracking.Tests
{
    /// <summary>
    /// Every test builds its own Org, and most create several workflows so that a form has to
    /// choose by workflow.
    /// </summary>
    public class WorkflowFormTests
    {
        // The extender as a form binds it: [Context] Context and Workflow injected.
        private static object Ext(Org org, Type t, WFWorkflow wf, Context ctx = null)
        {
            var e = Activator.CreateInstance(t);
            Set(e, "Context", ctx ?? org.Context());
            Set(e, "Workflow", wf);
            return e;
        }

        private static void Set(object o, string name, object v) => o.GetType().GetProperty(name).SetValue(o, v);

        private static object Get(object o, string name) =>
            o.GetType().GetProperty(name) is { } p ? p.GetValue(o) : o.GetType().GetMethod(name, Type.EmptyTypes).Invoke(o, null);

        private static WniosekRow Row(Org org, Type t, WFWorkflow wf, WniosekRow r = null)
        {
            // An already built row can be passed in. Otherwise a new one of type t is made.
            r ??= (WniosekRow)Activator.CreateInstance(t);
            // The table is the first TimeTracking property assignable to Table<t>. The workflow is
            // set only after the row is in the table.
            org.Add((Table)typeof(TimeTrackingModule).GetProperties()
                .First(p => typeof(Table<>).MakeGenericType(t).IsAssignableFrom(p.PropertyType)).GetValue(org.TT), r);
            r.WFWorkflow = wf;
            return r;
        }

        /// <summary>
        /// Both ends are days of the current month, counted as in Org.Day.
        /// </summary>
        private static FromTo Per(int from, int to) => new FromTo(Org.Day(from), Org.Day(to));

        [Theory]
        [InlineData(typeof(WorkflowDeklaracjaKarmienieExtender), typeof(DeklaracjaKarmienie))]
        [InlineData(typeof(WorkflowDzienWolnySwKierownikExtender), typeof(DzienWolnySwKierownik))]
        [InlineData(typeof(WorkflowNowyWakatExtender), typeof(NowyWakat))]
        [InlineData(typeof(WorkflowObiegowkaExtender), typeof(Obiegowka))]
        [InlineData(typeof(WorkflowOdbiorNadgodzinKierownikExtender), typeof(OdbiorNadgodzinKierownik))]
        [InlineData(typeof(WorkflowPodrozeSluzboweExtender), typeof(PodrozeSluzbowe))]
        [InlineData(typeof(WorkflowPracaZdalnaExtender), typeof(PracaZdalna))]
        [InlineData(typeof(WorkflowPrzeniesienieNadgExtender), typeof(PrzeniesienieNadg))]
        [InlineData(typeof(WorkflowPublikacjaGrafikuExtender), typeof(PublikacjaGrafiku))]
        [InlineData(typeof(WorkflowPublikacjaZmodGrafikuExtender), typeof(ZmodfikowanyGrafik))]
        [InlineData(typeof(WorkflowStartHourPrzejecieExtender), typeof(StartHourTakeOver))]
        [InlineData(typeof(WorkflowWorkTimeInternExtender), typeof(WorkTimeIntern))]
        [InlineData(typeof(WorkflowZmianaWakatuExtender), typeof(ZmianaWakatu))]
        [InlineData(typeof(WorkflowNowyEtatExtender), typeof(NowyEtat))]
        [InlineData(typeof(WorkflowZatrudnienieWewnetrzneExtender), typeof(ZatrudnienieWewn))]
        [InlineData(typeof(WorkflowZatrudnienieZewnetrzneExtender), typeof(ZatrudnienieZewn))]
        [InlineData(typeof(WorkflowZmianaEtatUmowaExtender), typeof(ZmianaEtatUmowa))]
        [InlineData(typeof(WorkflowZmianaZatrudnienExtender), typeof(ZmianaZatrudnien))]
        [InlineData(typeof(WorkflowStartHourExtender), typeof(StartHour))]
        [InlineData(typeof(WorkflowStartHourDayExtender), typeof(StartHour))]
        [InlineData(typeof(WorkflowRejestracjaNieobecnosciExtender), typeof(RejestracjaNieobecnosci))]
        [InlineData(typeof(WorkflowRejestracjaNadgodzinExtender), typeof(RejestracjaNadgodzin))]
        [InlineData(typeof(WorkflowOdbiorNadgodzinExtender), typeof(OdbiorNadgodzin))]
        [InlineData(typeof(WorkflowOdpracowanieWyjsciaPrywatnegoExtender), typeof(OdpracowanieWyjsciaPrywatnego))]
        [InlineData(typeof(WorkflowWyjsciePrywatneExtender), typeof(WyjsciePrywatne))]
        [InlineData(typeof(WorkflowDzienWolnySwSobotaExtender), typeof(DzienWolnySwSobota))]
        [InlineData(typeof(WorkflowWolnePodrozSluzbExtender), typeof(WolnePodrozSluzb))]
        public void FormReachesTheRequestItsWorkflowCreated(Type ext, Type type)
        {
            var org = new Org();
            var wf = org.Workflow();
            // A row of the same type under another workflow is added first, so the form must pick
            // by workflow and not simply take the only or first row.
            Row(org, type, org.Workflow());
            var mine = Row(org, type, wf);
            Assert.Same(mine, Get(Ext(org, ext, wf), type.Name));
            // A workflow with no row of that type gives null.
            Assert.Null(Get(Ext(org, ext, org.Workflow()), type.Name));
        }

        [Fact]
        public void FeedingDeclarationIsFoundThroughItsPeriodsWorkflow()
        {
            var org = new Org();
            var wf = org.Workflow();
            // The declaration belongs to another workflow. Only the feeding period is under wf,
            // and the form must reach the declaration through that period.
            var d = Row(org, typeof(DeklaracjaKarmienie), org.Workflow());
            ((OkresKarmienia)Row(org, typeof(OkresKarmienia), wf)).DeklaracjaKarmienie = (DeklaracjaKarmienie)d;
            Assert.Same(d, new WorkflowDeklaracjaKarmienieExtender { Context = org.Context(), Workflow = wf }.DeklaracjaKarmienie);
        }

        [Theory]
        [InlineData(typeof(WorkflowNowyEtatExtender), typeof(NowyEtat))]
        [InlineData(typeof(WorkflowZatrudnienieWewnetrzneExtender), typeof(ZatrudnienieWewn))]
        [InlineData(typeof(WorkflowZatrudnienieZewnetrzneExtender), typeof(ZatrudnienieZewn))]
        [InlineData(typeof(WorkflowZmianaZatrudnienExtender), typeof(ZmianaZatrudnien))]
        public void WebFormPutsTheRecordInItsContextUnlessOneIsThere(Type ext, Type type)
        {
            var org = new Org();
            var (w1, w2) = (org.Workflow(), org.Workflow());
            // Each workflow gets its own record, and all reads share one context.
            var (r1, r2) = (Row(org, type, w1), Row(org, type, w2));
            var ctx = org.Context();
            object Read(WFWorkflow wf) => Get(Ext(org, ext, wf, ctx), type.Name);

            // Before any login the form finds r1, but the context stays empty.
            Assert.Same(r1, Read(w1));
            Assert.Null(ctx[type]);
            org.LogIn(org.A);
            // After logging in as A, a workflow without a record leaves the context empty as well.
            Assert.Null(Read(org.Workflow()));
            Assert.Null(ctx[type]);
            // Reading w1 now puts r1 in the context. A later read for w2 still returns r2, but the
            // context keeps r1.
            Assert.Same(r1, Read(w1));
            Assert.Same(r2, Read(w2));
            Assert.Same(r1, ctx[type]);
        }

        /// <summary>
        /// null passes through. A leading "!" means every status except those listed, so
        /// "!Anulowany Wycofany" is all the others. Otherwise the names are split on spaces and
        /// parsed.
        /// </summary>
        private static S[] Statuses(string set) => set == null ? null
            : set.StartsWith("!") ? Enum.GetValues<S>().Except(Statuses(set[1..])).ToArray()
            : set.Split(' ').Select(Enum.Parse<S>).ToArray();

        /// <summary>
        /// prop is the link property and date the request's day property. window picks the earliest
        /// day offered: "" is 30 months back, "prev" is the previous month's first day, and "sh" is
        /// this month's first day from the 4th on, else the previous month's. offered lists the
        /// statuses the pick list shows, and symbols are definitions whose requests must not be
        /// offered. cancel is the status a link sets and restore the status an unlink brings back.
        /// visible gives the statuses for which IsVisibilityPracownik holds, or null where it is
        /// not checked.
        /// </summary>
        [Theory] // Pick list, link, re-link, unlink, read-only and visibility
        [InlineData(typeof(WorkflowStartHourExtender), typeof(StartHour), "AnulowanieStartHour", "OkresDzien", "sh",
            "Zatwierdzony", "", S.DoAnulowania, S.Zatwierdzony, null)]
        [InlineData(typeof(WorkflowRejestracjaNieobecnosciExtender), typeof(RejestracjaNieobecnosci), "AnulowanieNieobecnosci", "Data", "",
            "!Anulowany Wycofany NieAnulowany Nieakceptowany Odrzucony Nowy DoAnulowania WOprocowaniu", "RW", S.DoAnulowania, S.Zatwierdzony, null)]
        [InlineData(typeof(WorkflowRejestracjaNadgodzinExtender), typeof(RejestracjaNadgodzin), "AnulowanieRejestracjaNadgodzin", "Dzien", "prev",
            "!Anulowany WycofanyPrzezDecydenta Zrealizowany Wniosek NowyWniosek Odrzucony Wycofany WycofanyAutomatem", "RW IW", S.Wycofany, S.Zaakceptowany,
            "Wniosek NowyWniosek")]
        [InlineData(typeof(WorkflowOdbiorNadgodzinExtender), typeof(OdbiorNadgodzin), "AnulowanieOdbiorNadgodzin", "Dzien", "prev",
            "!Odebrany Zatwierdzony Odrzucony NiezatwierdzonyAnulowanie NiezatwierdzonyOdbiorNadgodzin Nowy Anulowanie Anulowany", "RW PW IW", S.Anulowanie,
            S.Zakończony, "!NiezatwierdzonyAnulowanie NiezatwierdzonyOdbiorNadgodzin")]
        [InlineData(typeof(WorkflowOdpracowanieWyjsciaPrywatnegoExtender), typeof(OdpracowanieWyjsciaPrywatnego), "AnulowanieOdpracowanieWyjsciaPrywatnego",
            "Dzien", "prev", "!Anulowanie Zatwierdzony Niezatwierdzony Odpracowany AnulowanePrzezPracownika Nieobecny Przepracowany Zaplanowany", "RW IW",
            S.Anulowanie, S.Aktywny, "Zatwierdzony Odpracowany")]
        [InlineData(typeof(WorkflowWyjsciePrywatneExtender), typeof(WyjsciePrywatne), "AnulowanieWyjsciePrywatne", "Dzien", "prev",
            "!Usunięty Nowy Anulowany Oczekujacy AnulowanieWniosekKierownik AnulowanieWniosekPracownik AnulowanieWniosekAdministrator AnulowanieWniosekKadry",
            "RW IW", S.AnulowanieWniosekPracownik, S.Zaakceptowany, "AnulowanieWniosekAdministrator AnulowanieWniosekKadry")]
        [InlineData(typeof(WorkflowWolnePodrozSluzbExtender), typeof(WolnePodrozSluzb), "AnulowanieWolnePodrozSluzb", "Dzien", "prev",
            "!Usunięty Nowy Anulowany Oczekujacy AnulowanieWniosekKierownik AnulowanieWniosekPracownik AnulowanieWniosekAdministrator AnulowanieWniosekKadry " +
            "ZmianaWniosekPracownik RejestracjaWniosekAdministrator Rozpatrzenie", "RW IW", S.AnulowanieWniosekPracownik, S.Zaakceptowany,
            "AnulowanieWniosekAdministrator AnulowanieWniosekKadry")]
        [InlineData(typeof(WorkflowWolnePodrozSluzbExtender), typeof(WolnePodrozSluzb), "ZmianaWolnePodrozSluzb", "Dzien", "prev",
            "!Usunięty Nowy Anulowany Oczekujacy AnulowanieWniosekKierownik AnulowanieWniosekPracownik AnulowanieWniosekAdministrator AnulowanieWniosekKadry " +
            "ZmianaWniosekPracownik RejestracjaWniosekAdministrator Rozpatrzenie", "RW IW", S.ZmianaWniosekPracownik, S.Zaakceptowany, null)]
        [InlineData(typeof(WorkflowDzienWolnySwSobotaExtender), typeof(DzienWolnySwSobota), "AnulowanieDzienWolnySwSobota", "Dzien", "prev",
            "!Anulowana Odrzucony PowrotOczekujeNaAkceptacje Oczekuje Oczekujacy AnulowanieZatwierdzony AnulowanieAnulowana AnulowanieOczekujeNaAkceptacje " +
            "PowrotZatwierdzony", "RW", S.AnulowanieOczekujeNaAkceptacje, S.Zatwierdzony, "Oczekuje AnulowanieZatwierdzony")]
        public void CancelFormOffersOwnRequestsAndLinksOneAtATime(Type ext, Type type, string prop, string date, string window,
            string offered, string symbols, S cancel, S restore, string visible)
        {
            // The form's own workflow uses symbol AN. Every seeded request gets a separate new
            // workflow.
            var org = new Org();
            var wf = org.Workflow("AN");
            var e = Ext(org, ext, wf);
            // The WolnePodrozSluzb change link uses Zmiana members, and every other case uses
            // Anulowanie.
            var prefix = prop.StartsWith("Zmiana") ? "Zmiana" : "Anulowanie";
            var today = Date.Today;
            // For example, on the 2nd a "sh" window starts on the first of the previous month, and
            // on the 10th on the first of this month.
            var start = window == "" ? today.AddMonths(-30) : window == "sh" && today.Day > 3 ? today.FirstDayMonth() : today.AddMonths(-1).FirstDayMonth();
            WniosekAnulowany Add(Pracownik p, Date d, S s, string symbol = "WF")
            {
                var r = (WniosekAnulowany)Row(org, type, org.Workflow(symbol));
                (r.Pracownik, r.StatusWniosku) = (p, s);
                type.GetProperty(date).SetValue(r, d);
                return r;
            }
            // One request the day before the window, kept in expected only for the "" window,
            // where it is still inside the 30 months.
            var before = Add(org.A, start - 1, restore);
            // One request of A's per status on the window's first day, of which only the offered
            // statuses are expected.
            var rows = Enum.GetValues<S>().Select(s => Add(org.A, start, s)).ToList();
            // Requests under the listed definition symbols, with restore status, are never
            // expected.
            foreach (var symbol in symbols.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                Add(org.A, start, restore, symbol);
            // B's request is never offered to A.
            Add(org.B, start, restore);
            // Today's request closes the expected list, so the order checked is the earlier
            // request, then the per-status rows in enum order, then today's.
            var last = Add(org.A, today, restore);
            var expected = rows.Where(r => Statuses(offered).Contains(r.StatusWniosku)).Prepend(before).Skip(window == "" ? 0 : 1).Append(last).ToList();
            // Some forms return a LookupInfo and others a bare sequence.
            IEnumerable List() => Get(e, "GetList" + prop) is LookupInfo l ? l.Items : (IEnumerable)Get(e, "GetList" + prop);
            object[] Link(WniosekAnulowany r) => new object[] { r.StatusWniosku, Get(r, prefix + "WFWorkflow"), Get(r, prefix + "Kierownik") };
            bool ReadOnly() => (bool)Get(e, "IsReadOnly" + prefix + "Wniosek");

            // With no web user logged in, nothing is offered.
            Assert.Empty(List());
            org.LogIn(org.A);
            Assert.Equal(expected, List().Cast<WniosekAnulowany>());

            var first = expected[0];
            // Linking sets the cancel status, the form's workflow and A's manager M on the
            // request.
            Set(e, prop, first);
            Assert.Equal(new object[] { cancel, wf, org.M }, Link(first));
            org.Session.Verifiers.Add(new Verifier("", () => true));
            // Re-linking returns the first request to restore with both links cleared and moves
            // the link to the last one.
            Set(e, prop, last);
            Assert.Equal(new object[] { restore, null, null }, Link(first));
            Assert.Equal(new object[] { cancel, wf, org.M }, Link(last));
            Assert.Same(last, Get(e, prop));
            var all = Enum.GetValues<S>();
            // With each status set on the linked request in turn, the form is read-only for all of
            // them except cancel.
            Assert.Equal(all.Select(s => s != cancel), all.Select(s => { last.StatusWniosku = s; return ReadOnly(); }));
            if (visible != null)
                Assert.Equal(all.Select(Statuses(visible).Contains), all.Select(s => { last.StatusWniosku = s; return (bool)Get(e, "IsVisibilityPracownik"); }));
            // Unlinking restores the request and leaves the form editable and, where checked,
            // hidden.
            Set(e, prop, null);
            Assert.Equal(new object[] { restore, null, null }, Link(last));
            Assert.Null(Get(e, prop));
            Assert.False(ReadOnly());
            Assert.False(visible != null && (bool)Get(e, "IsVisibilityPracownik"));
        }

        [Fact]
        public void AbsenceFormOffersLeaveDefinitionsTimeOffInLieuAndItsFields()
        {
            var org = new Org();
            var wf = org.Workflow();
            var kal = KalendModule.GetInstance(org.Session);
            // Only the definition flagged WniosekUrlopowy is offered, so L4 stays out of the list.
            var opieka = org.Add(kal.DefNieobecnosci, new DefinicjaNieobecnosci { Nazwa = "Urlop opiekuńczy niepł. (art 173.1 kp)", WniosekUrlopowy = true });
            var l4 = org.Add(kal.DefNieobecnosci, new DefinicjaNieobecnosci { Nazwa = "L4" });
            var r = org.Add(org.TT.RejNieob, new RejestracjaNieobecnosci { Pracownik = org.A, WFWorkflow = wf });
            // With 17 accepted registered hours and a completed 2-hour pickup, the form reports 1.
            org.Add(org.TT.RejNadgodzin, new RejestracjaNadgodzin { Pracownik = org.A, Czas = new Time(17, 0), StatusWniosku = S.Zaakceptowany });
            org.Add(org.TT.OdbNadgodzin, new OdbiorNadgodzin { Pracownik = org.A, Czas = new Time(2, 0), StatusWniosku = S.Zakończony });
            var e = new WorkflowRejestracjaNieobecnosciExtender { Context = org.Context(), Workflow = wf };

            Assert.Equal(new[] { opieka }, e.GetListDefinicja().Cast<DefinicjaNieobecnosci>());
            Assert.Equal(1, e.OvertimeDaysTimeOffInLieu);
            Assert.False(e.VisibleOpisNieobecnosci);
            // Choosing a definition on the form writes it through to the request row.
            e.Definicja = opieka;
            Assert.Same(opieka, r.DefinicjaNieobecnosci);
            Assert.False(e.VisibleOpisNieobecnosci);
            // The description shows once the chosen definition's extension row enables it. That
            // row is added after the choice, so the form reads it on each access.
            org.Add(KalendExtModule.GetInstance(org.Session).DefNieobecnosciExt, new DefNieobecnoscExt { Host = opieka, WyswietlacOpisNaWniosku = true });
            Assert.True(e.VisibleOpisNieobecnosci);
            Assert.False(e.VisibleWniosek || e.VisibleOsoba);
            // The request section appears once an absence request exists. The person section
            // appears only when that request's definition is the care-leave one, not L4.
            r.WnisekNieobecnosc = new WniosekUrlopowy { Definicja = l4 };
            Assert.True(e.VisibleWniosek);
            Assert.False(e.VisibleOsoba);
            r.WnisekNieobecnosc.Definicja = opieka;
            Assert.True(e.VisibleOsoba);
            Assert.True(e.IsVisibleTimeOffInLieu);
            Assert.False(e.VisibleWniosekAnuluj);
            // Linking a cancellation hides time off in lieu and shows the cancel section.
            e.AnulowanieNieobecnosci = org.Add(org.TT.RejNieob, new RejestracjaNieobecnosci { Pracownik = org.A, WnisekNieobecnosc = new WniosekUrlopowy() });
            Assert.False(e.IsVisibleTimeOffInLieu);
            Assert.True(e.VisibleWniosekAnuluj);
        }

        [Fact]
        public void OvertimeFormShowsTheRegistrationsPickup()
        {
            var org = new Org();
            var wf = org.Workflow();
            // The pickup belongs to no workflow. The form reaches it only through the registration
            // under wf.
            var odbior = org.Add(org.TT.OdbNadgodzin, new OdbiorNadgodzin());
            org.Add(org.TT.RejNadgodzin, new RejestracjaNadgodzin { WFWorkflow = wf, OdbiorNadgodzin = odbior });
            Assert.Same(odbior, new WorkflowRejestracjaNadgodzinExtender { Context = org.Context(), Workflow = wf }.OdbiorNadgodzin);
        }

        [Fact]
        public void TripDayOffChangeKeepsTheOriginalValuesUntilUnlinked()
        {
            var org = new Org();
            var e = new WorkflowWolnePodrozSluzbExtender { Context = org.Context(), Workflow = org.Workflow() };
            // The request has a value for every field that has an OriZmiana copy.
            var t = org.Add(org.TT.WolnePodrSluzb, new WolnePodrozSluzb
            {
                Pracownik = org.A, Dzien = Org.Day(20), OdGodz = new Time(8, 0), Czas = new Time(4, 0), OdGodzDay = new Time(9, 0),
                DzienRozpoczeciaPodrozy = Org.Day(17), DzienZakonczeniaPodrozy = Org.Day(18), DzienDrugiOdbioru = Org.Day(21),
                TypPodrozySluzbowej = TypPodrozySluzbowej.Krajowa, OkresRoliczeniowy = Per(1, 28), StatusWniosku = S.Zaakceptowany
            });
            // Reads every *OriZmiana property, or, when ori is false, the property named without
            // that 9-letter suffix.
            object[] Values(WolnePodrozSluzb w, bool ori) => typeof(WolnePodrozSluzb).GetProperties().Where(p => p.Name.EndsWith("OriZmiana"))
                .Select(p => (ori ? p : typeof(WolnePodrozSluzb).GetProperty(p.Name[..^9])).GetValue(w)).ToArray();
            var original = Values(t, false);

            Assert.False(e.IsVisibilityZmianaWniosek);
            // Linking the change copies the current values into the OriZmiana copies. Edits made
            // afterwards leave those copies unchanged.
            e.ZmianaWolnePodrozSluzb = t;
            (t.Dzien, t.OdGodz) = (Org.Day(22), new Time(10, 0));
            Assert.Equal(original, Values(t, true));
            Assert.True(e.IsVisibilityZmianaWniosek);
            Assert.False(e.IsVisibilityAnulowanyWniosek);
            // Unlinking resets the copies to a new request's defaults, and the status stays
            // Zaakceptowany.
            e.ZmianaWolnePodrozSluzb = null;
            Assert.Equal(Values(new WolnePodrozSluzb(), true), Values(t, true));
            Assert.Equal(S.Zaakceptowany, t.StatusWniosku);
        }

        [Fact]
        public void StartHourDayFormGeneratesTheDayAndOffersItsQuarterHours()
        {
            var org = new Org();
            org.LogIn(org.A);
            (org.Kalendarz.OdGodziny, org.Kalendarz.NormaDobowa) = (new Time(7, 0), new Time(1, 0));
            // pn is the first Monday among days 1 to 7 of this month.
            var pn = Enumerable.Range(1, 7).Select(Org.Day).First(d => d.DayOfWeek == DayOfWeek.Monday);
            var e = new WorkflowStartHourDayExtender { Context = org.Context(), Workflow = org.Workflow() };
            var other = new WorkflowStartHourDayExtender { Context = org.Context(), Workflow = org.Workflow() };

            Assert.Equal("Nie podano dnia wniosku.", Assert.Throws<Exception>(() => e.Dzien = Date.Empty).Message);
            // Setting another day first and then pn still leaves a single start hour and day row,
            // both for pn.
            e.Dzien = pn + 1;
            e.Dzien = pn;
            var sh = Assert.Single(org.TT.StartHours);
            // The manager is M, taken from A's place in the structure.
            Assert.Equal((org.A, org.M, pn, S.Nowy, pn), (sh.Pracownik, sh.Kierownik, sh.OkresDzien, sh.StatusWniosku, Assert.Single(org.TT.DayStartHours).Dzien));
            Assert.Equal(new[] { "7:00", "7:15", "7:30", "7:45", "8:00" }, ((LookupInfo.EnumerableItem)e.GetListOdGodzString()).Items.Cast<string>());
            e.OdGodzString = "7:30";
            Assert.Equal((new Time(7, 30), "7:30"), (e.DayStartHour.OdGodziny, e.OdGodzString));
            // A time outside the quarter-hour list is rejected.
            Assert.Equal("List rozpoczęcia pracy i praca zmianowa powinni posiadać godziny rejestracji czasu pracy określone.",
                Assert.Throws<Exception>(() => e.OdGodzString = "7:10").Message);
            // A second form for the same employee and day is refused. pn + 5 is a Saturday, for
            // which the form offers no list.
            Assert.Equal("Na ten dzień jest już złożony wniosek o godzinę rozpoczęcia pracy.", Assert.Throws<Exception>(() => other.Dzien = pn).Message);
            other.Dzien = pn + 5;
            Assert.Null(other.GetListOdGodzString());
        }

        /// <summary>
        /// Each case makes an unsaved request and gives the expected person's code and period days.
        /// 0 and 0 mean an Empty period, as for the remote-work day and a ZmianaWakatu with no
        /// dates.
        /// </summary>
        public static TheoryData<Func<Org, WniosekRow>, string, int, int> Notices => new()
        {
            { o => new RejestracjaNieobecnosci { Pracownik = o.A, WnisekNieobecnosc = new WniosekUrlopowy { Okres = Per(5, 9) } }, "A", 5, 9 },
            { o => new WyjsciePrywatne { Pracownik = o.A, Dzien = Org.Day(7) }, "A", 7, 7 },
            { o => new NowyWakat { Wnioskujacy = o.M, OkresZatrudnieniaOd = Org.Day(1), OkresZatrudnieniaDo = Org.Day(20) }, "M", 1, 20 },
            { o => new NowyEtat { Wnioskujacy = o.M, Pracownik = o.A, OkresZatrudnieniaOd = Org.Day(2), OkresZatrudnieniaDo = Org.Day(21) }, "M", 2, 21 },
            { o => new ZmianaEtatUmowa { Wnioskujacy = o.N, OkresZatrudnieniaOd = Org.Day(3), OkresZatrudnieniaDo = Org.Day(22) }, "N", 3, 22 },
            { o => new StartHour { Pracownik = o.A, Okres = Per(3, 4) }, "A", 3, 4 },
            { o => new StartHourTakeOver { Pracownik = o.B, StartHour = new StartHour { Okres = Per(3, 4) } }, "B", 3, 4 },
            { o => new DeklaracjaKarmienie { Pracownik = o.A, OkresKarmienia = new OkresKarmienia { Okres = Per(2, 10) } }, "A", 2, 10 },
            { o => new OkresKarmienia { DeklaracjaKarmienie = new DeklaracjaKarmienie { Pracownik = o.B }, Okres = Per(2, 11) }, "B", 2, 11 },
            { o => new Obiegowka { Pracownik = o.A, Data = Org.Day(11) }, "A", 11, 11 },
            { o => new PracaZdalna { Pracownik = o.A, Dzien = Org.Day(7) }, "A", 0, 0 },
            { o => new ZmianaWakatu { Wnioskujacy = o.M }, "M", 0, 0 },
        };

        [Theory, MemberData(nameof(Notices))]
        public void NotificationShowsTheRequestsEmployeeAndPeriod(Func<Org, WniosekRow> make, string who, int from, int to)
        {
            var org = new Org();
            var wf = org.Workflow();
            var r = make(org);
            // The prepared request is added to its table and tied to wf through Row.
            Row(org, r.GetType(), wf, r);
            var n = new PowiadomieniaExtender(new BusinessModule.TaskRow { WFWorkflow = wf });
            // DataOd and DataDo are expected as the ToString forms of the period's ends.
            var okres = from == 0 ? FromTo.Empty : Per(from, to);
            Assert.Equal((who, okres, okres.From, okres.To, okres.From.ToString(), okres.To.ToString()),
                (n.Pracownik, n.Okres, n.DataOdPowiadomienia, n.DataDoPowiadomienia, n.DataOd, n.DataDo));
        }

        [Fact]
        public void NotificationNameFollowsTheWebUsersLanguage()
        {
            var org = new Org();
            org.LogIn(org.A);
            var wf = org.Workflow();
            org.Add(org.TT.WyjPrywatne, new WyjsciePrywatne { Pracownik = org.B, WFWorkflow = wf });
            var task = new BusinessModule.TaskRow { WFWorkflow = wf };
            // A culture set for B, the request's employee, leaves the name in Polish. The name
            // changes only when the culture is set for A, the logged-in web user.
            new PracownikWebUserInfoWorker { Pracownik = org.B }.UICulture = CultureInfo.GetCultureInfo("en-GB");
            Assert.Equal("Wyjście prywatne", new PowiadomieniaExtender(task).Nazwa);
            new PracownikWebUserInfoWorker { Pracownik = org.A }.UICulture = CultureInfo.GetCultureInfo("en-GB");
            Assert.Equal("Private exit", new PowiadomieniaExtender(task).Nazwa);
            // Without a task every field is empty.
            var none = new PowiadomieniaExtender(null);
            Assert.Equal(("", "", FromTo.Empty, ""), (none.Nazwa, none.Pracownik, none.Okres, none.DataOd));
        }
    }
}
