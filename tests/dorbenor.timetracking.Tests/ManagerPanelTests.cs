/*
 * Tests the manager's work-time panels on a new Org per test. It covers how the work-time extender
 * picks whose time is shown, how the subordinates page lists and re-reads people, how the employee
 * extender fills plan days, and how the RCP actions add and delete absences. The helpers build
 * work days and absence definitions, and run the add and delete actions through a context that
 * carries the period. Each test then checks its result through two string snapshots, Zones and
 * Absences, so a whole day or the whole absence list is compared in one assertion.
 */
using System;
using System.Linq;
using dorbenor.timetracking.General.PanelKierownika;
using dorbenor.timetracking.General.PanelKierownikaCzasPracy;
using dorbenor.timetracking.Model;
using dorbenor.timetracking.UI.Workers;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Kalend.UI;
using Soneta.Types;
using Xunit;

namespace dorbenor.timetracking.Tests
{
    public class ManagerPanelTests
    {
        // The first Monday of this month; Mon+1, Mon+2 are working days too.
        static readonly Date Mon = Enumerable.Range(0, 7).Select(i => Org.Day(1).AddDays(i)).First(d => d.DayOfWeek == DayOfWeek.Monday);

        /// <summary>
        /// Prints "-" when the indexer yields no DzienPracy, so a missing day is told apart from a
        /// day with zones. For example, cutting a 10–12 absence out of a full day prints
        /// "8:00-10:00,12:00-16:00".
        /// </summary>
        static string Zones(Pracownik p, Date d) => p.DniPracy[d] is DzienPracy dp ? string.Join(",", dp.Strefy) : "-";

        /// <summary>
        /// Prints each absence as code:days:from-to. A one-day hourly UW from 10 to 12 prints
        /// "UW:1:10:00-12:00", and an empty string means A has no absences.
        /// </summary>
        static string Absences(Pracownik p) => string.Join(",", p.Nieobecnosci.Select(n => $"{n.Definicja.Kod}:{n.Okres.Days}:{n.OdGodziny}-{n.DoGodziny}"));

        /// <summary>
        /// Adds a work day on d for A with one zone starting at 8:00 and lasting h hours, so the
        /// default h gives 8:00-16:00. The day row is added first because the zone is built on it.
        /// </summary>
        static void WorkDay(Org o, Date d, int h = 8)
        {
            var zone = o.Add(o.Kalend.StrefyPracy, new StrefaPracy(o.Add(o.Kalend.DniPracy, new DzienPracy(o.A, d))));
            zone.Praca.OdGodziny = new Time(8, 0);
            zone.Praca.Czas = new Time(h, 0);
        }

        /// <summary>
        /// Looks the definition up by code first, so repeated calls in one test share one row.
        /// Because of that, wniosek only takes effect when the code is first created, which is how
        /// L4 ends up marked as not a leave request.
        /// </summary>
        static DefinicjaNieobecnosci Def(Org o, string kod, bool wniosek = true) =>
            o.Kalend.DefNieobecnosci.WgKodu[kod] ?? o.Add(o.Kalend.DefNieobecnosci, new DefinicjaNieobecnosci { Kod = kod, Nazwa = kod, WniosekUrlopowy = wniosek });

        /// <summary>
        /// Puts the period into a fresh context, fills the action's params and calls
        /// CreateNieobecność as the panel would, always for A. The reason is only read for UOK, yet
        /// every test passes one.
        /// </summary>
        static void AddAbsence(Org o, FromTo okres, string kod, bool godz, int od, int czas, PrzyczynaUrlopuOkolicznościowego pr = default)
        {
            var ctx = o.Context();
            ctx.Set(okres);
            var pars = new RCPAddNieobecnosc.RcpAddNieobecnoscParams(ctx) { DefNieobecnosci = Def(o, kod), NieobecnoscGodzinowa = godz, OdGodziny = new Time(od, 0), Czas = new Time(czas, 0), PrzyczynaUrlopuOkolicznościowego = pr };
            new RCPAddNieobecnosc { Context = ctx, Params = pars, Person = new Person(o.A) }.CreateNieobecność();
        }

        /// <summary>
        /// Runs the delete action for A over the period, through a fresh context in the same way as
        /// AddAbsence.
        /// </summary>
        static void DeleteAbsences(Org o, FromTo okres)
        {
            var ctx = o.Context();
            ctx.Set(okres);
            new RCPDelNieobecnosci { Context = ctx, Person = new Person(o.A) }.DeleteNieobecnosc();
        }

        [Fact]
        public void WorkTimePanelShowsFirstSubordinateThenTheChoiceRememberedPerLogin()
        {
            var org = new Org();
            org.LogIn(org.M);
            // With no earlier choice, the shown person is A, the first of the list, and the period
            // is today.
            var ext = new KierownikCzasPracyExt(org.Context());
            Assert.Equal(org.A, ext.PracownikWyswietlany);
            Assert.Equal(FromTo.Day(Date.Today), ext.Okres);
            Assert.Equal(new[] { org.A, org.B }, ((LookupInfo.EnumerableItem)ext.GetListPracownik()).Items);
            ext.Pracownik = org.B;
            // Setting null keeps the earlier choice. A new extender on a new context still reads
            // B, so the choice is stored outside the extender instance.
            ext.Pracownik = null;
            Assert.Equal(org.B, new KierownikCzasPracyExt(org.Context()).Pracownik);

            // With the manager's data kept in the structure the manager sees himself, unless acting for someone.
            var own = new Org();
            // The DaneKierownika flag is set on the config reached from the value LogIn returns,
            // and it switches M's view to M.
            own.LogIn(own.M).Kadry.Config.KadryNET.Pracownicy.ListaPracowników.DaneKierownika = true;
            Assert.Equal(own.M, new KierownikCzasPracyExt(own.Context()).PracownikWyswietlany);
            // Operating through a WebUserOperatingInstance for M moves the shown person back to A.
            own.Login.WebUserOperatingInstance = new WebUserInstance(own.M);
            Assert.Equal(own.A, new KierownikCzasPracyExt(own.Context()).PracownikWyswietlany);
        }

        [Fact]
        public void SubordinatesPageListsThoseWithAnRcpOperatorAndReReadsTheFocusedOne()
        {
            var org = new Org();
            org.LogIn(org.M);
            var ctx = org.Context();
            // The page stays hidden until WidocznaZakladkaCzasPracyRcp is set in the session's
            // TimeTrackingConfig.
            Assert.False(EmployeesPage.IsVisible(ctx));
            TimeTrackingConfig.GetTimeTrackingConfig(org.Session).WidocznaZakladkaCzasPracyRcp = true;
            Assert.True(EmployeesPage.IsVisible(ctx));
            org.A.Operator = new Operator { Name = "a" };
            org.B.Operator = new Operator { Name = "b" };
            // Only A's operator gets an OperatorRCP row, so B is left out of the list even though
            // B has an operator.
            org.Add(org.TT.OperatorsRCP, new OperatorRCP { Operator = org.A.Operator });
            var page = new EmployeesPage();

            var list = (Person[])page.CustomViewInfo.Open(ctx);
            Assert.Equal(new[] { org.A }, list.Select(p => p.Pracownik));
            // RunAction returns a new Person for the focused row rather than the listed object,
            // and it stores A's ID in FocusetData.
            var focused = (Person)page.CustomViewInfo.RunAction(ctx, list[0]);
            Assert.NotSame(list[0], focused);
            Assert.Equal((org.A, org.A.ID), (focused.Pracownik, page.FocusetData));
            // Committing marks only the re-read copy as edited. The listed object stays unedited
            // until Refresh returns the edited state.
            focused.OnCommitted(ctx);
            Assert.True(focused.Edytowany);
            Assert.False(list[0].Edytowany);
            Assert.True(((Person[])page.CustomViewInfo.Refresh(ctx, list)).Single().Edytowany);

            // With no web user instance on the login, the page opens empty.
            org.Login.WebUserInstance = null;
            Assert.Empty((Person[])new EmployeesPage().CustomViewInfo.Open(org.Context()));
        }

        [Fact]
        public void EmployeeTimePanelFillsEveryDayOfThePeriodFromThePlan()
        {
            var org = new Org();
            WorkDay(org, Mon + 1, 1);
            // The type is reached by name from the assembly, and its Person, StworzDzienNorma and
            // IsVisibleRozlicz members are used through reflection in the same way.
            var type = typeof(KierownikCzasPracyExt).Assembly.GetType("dorbenor.timetracking.General.PanelKierownika.RCPEmployeeExtender");
            var ext = (PracownikCzasPracyBaseExtender)Activator.CreateInstance(type);
            type.GetProperty("Person").SetValue(ext, new Person(org.A));
            ext.Session = org.Session;
            Assert.Equal(FromTo.Day(Date.Today), ext.Okres);
            ext.Okres = new FromTo(Mon, Mon + 2);

            // Mon+1 already had a one-hour zone, yet every day shows 8:00-16:00 and only three
            // zones exist. So the existing day was not given a second zone.
            type.GetMethod("StworzDzienNorma").Invoke(ext, null);
            Assert.Equal(new[] { "8:00-16:00", "8:00-16:00", "8:00-16:00" }, ext.Okres.Select(d => Zones(org.A, d)));
            Assert.Equal(3, org.Kalend.StrefyPracy.Count());
            // IsVisibleRozlicz stays false until MagazynNadgodzin is set to Mon's month.
            Assert.False((bool)type.GetProperty("IsVisibleRozlicz").GetValue(ext));
            org.Kalend.Config.Nadgodziny.MagazynNadgodzin = Mon.ToYearMonth();
            Assert.True((bool)type.GetProperty("IsVisibleRozlicz").GetValue(ext));
            Assert.Throws<ArgumentNullException>(() => ext.Pracownik = null);
        }

        /// <summary>
        /// An hourly UW from 10 to 12 splits Mon's single zone around it. A three-day daily UW
        /// leaves no work day on Mon. A two-day UOK with the given reason is accepted.
        /// </summary>
        [Theory]
        [InlineData(true, "UW", 10, 2, 3, "UW:1:10:00-12:00", "8:00-10:00,12:00-16:00")]
        [InlineData(false, "UW", 0, 0, 3, "UW:3:0:00-0:00", "-")]
        [InlineData(false, "UOK", 0, 0, 2, "UOK:2:0:00-0:00", "-")] // ŚmierćMałżonkaLubDziecka: 2 days allowed
        public void AddAbsenceSavesItAndCutsOrRemovesTheWorkDay(bool godz, string kod, int od, int czas, int dni, string absence, string zones)
        {
            var org = new Org();
            WorkDay(org, Mon);
            // The period spans dni days from Mon, so dni 3 gives Mon to Mon+2.
            AddAbsence(org, new FromTo(Mon, Mon + dni - 1), kod, godz, od, czas, PrzyczynaUrlopuOkolicznościowego.ŚmierćMałżonkaLubDziecka);
            Assert.Equal(absence, Absences(org.A));
            Assert.Equal(zones, Zones(org.A, Mon));
        }

        /// <summary>
        /// The rows are, in order: an hourly absence with no work day, an hourly absence of zero
        /// length, 15–17 outside the 8–16 zone, a two-day UOK with reason Przeprowadzka, and an
        /// overlap.
        /// </summary>
        [Theory] // Error paths: each leaves nothing saved
        [InlineData(false, true, "UW", 10, 2, 1, "Najpier stworz dzien pracy aby dodac nieobecnosc godzinowa")]
        [InlineData(true, true, "UW", 10, 0, 1, "Czas nieobecności godzinowej nie może byc zerowy")]
        [InlineData(true, true, "UW", 15, 2, 1, "Czas nieobcności nie zawiera sie w czasie pracy")]
        [InlineData(true, false, "UOK", 0, 0, 2, "Limit zaległy okolicznościowy nie pozwala na rejestracje nowych wniosków na urlop okolicznościowy.")]
        [InlineData(true, true, "UW", 10, 2, 1, "Nieobecność nakłada się")]
        public void AddAbsenceRefusedLeavesNothingSaved(bool dzien, bool godz, string kod, int od, int czas, int dni, string message)
        {
            var org = new Org();
            if (dzien)
                WorkDay(org, Mon);
            // Only the overlap row adds a verifier that always fails, so that row's refusal
            // carries the verifier's message.
            if (message.StartsWith("Nieobecność"))
                org.Session.Verifiers.Add(new Verifier(message, () => false));
            var e = Assert.Throws<Exception>(() => AddAbsence(org, new FromTo(Mon, Mon + dni - 1), kod, godz, od, czas, PrzyczynaUrlopuOkolicznościowego.Przeprowadzka));
            Assert.Equal(message, e.Message);
            // After each refusal A has no absences, and the work day, if one was made, still has
            // its single zone.
            Assert.Equal("", Absences(org.A));
            Assert.Equal(dzien ? "8:00-16:00" : "-", Zones(org.A, Mon));
            Assert.Equal(dzien ? 1 : 0, org.Kalend.StrefyPracy.Count());
        }

        [Fact]
        public void DeleteAbsenceRemovesLeaveRequestAbsencesAndTheWorkDayOfAnHourlyOne()
        {
            var org = new Org();
            // UW is a leave request and L4 is not. Deleting across both days removes only UW, so
            // the L4 entry is all that remains.
            org.Add(org.Kalend.Nieobecnosci, new NieobecnośćPracownika(org.A) { Okres = FromTo.Day(Mon), Definicja = Def(org, "UW") });
            org.Add(org.Kalend.Nieobecnosci, new NieobecnośćPracownika(org.A) { Okres = FromTo.Day(Mon + 1), Definicja = Def(org, "L4", false) });
            DeleteAbsences(org, new FromTo(Mon, Mon + 1));
            Assert.Equal("L4:1:0:00-0:00", Absences(org.A));

            WorkDay(org, Mon + 2);
            org.Add(org.Kalend.Nieobecnosci, new NieobecnośćPracownika(org.A) { Okres = FromTo.Day(Mon + 2), Definicja = Def(org, "UW"), OdGodziny = new Time(10, 0), DoGodziny = new Time(12, 0) });
            // Deleting an hourly absence also removes its day's work day and zone, so StrefyPracy
            // ends up empty.
            DeleteAbsences(org, FromTo.Day(Mon + 2));
            Assert.Equal("L4:1:0:00-0:00", Absences(org.A));
            Assert.Equal("-", Zones(org.A, Mon + 2));
            Assert.Empty(org.Kalend.StrefyPracy);

            // An absence the host will not delete keeps its work day.
            WorkDay(org, Mon + 2);
            org.Add(org.Kalend.Nieobecnosci, new Kept(org.A) { Okres = FromTo.Day(Mon + 2), Definicja = Def(org, "UW"), OdGodziny = new Time(10, 0), DoGodziny = new Time(12, 0) });
            DeleteAbsences(org, FromTo.Day(Mon + 2));
            Assert.Equal("8:00-16:00", Zones(org.A, Mon + 2));
        }

        /// <summary>
        /// An absence whose GetCanDelete is false, so the delete action leaves it in place.
        /// </summary>
        sealed class Kept(Pracownik p) : NieobecnośćPracownika(p)
        {
            public override bool GetCanDelete() => false;
        }

        [Fact]
        public void DeleteAbsenceStoppedBySettledOneLeavesNothingDeleted()
        {
            var org = new Org();
            org.Add(org.Kalend.Nieobecnosci, new NieobecnośćPracownika(org.A) { Okres = FromTo.Day(Mon), Definicja = Def(org, "UW") });
            // The second absence is marked settled. The delete throws and leaves both absences in
            // place, the unsettled one too.
            org.Add(org.Kalend.Nieobecnosci, new NieobecnośćPracownika(org.A) { Okres = FromTo.Day(Mon + 1), Definicja = Def(org, "UW"), IsRozliczona = true });
            var e = Assert.Throws<Exception>(() => DeleteAbsences(org, new FromTo(Mon, Mon + 1)));
            Assert.Equal("Nie można usunąć nieobecności, nieobecność jest rozliczona", e.Message);
            Assert.Equal("UW:1:0:00-0:00,UW:1:0:00-0:00", Absences(org.A));
        }
    }
}
