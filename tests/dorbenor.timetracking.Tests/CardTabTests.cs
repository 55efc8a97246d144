/*
 * Checks the tabs, lists and helper fields the add-on puts on the employee card, work days, work
 * zones and plan days. Each test builds a fresh Org, adds rows with org.Add, hosts an extender or
 * worker on it and compares what it lists or computes with the rows it should pick. Host fills
 * [Context] properties from a bag by type. The theories create extenders by class name from the
 * assembly of StartHourExtender and call their views by reflection, so one test body serves many
 * tabs. ZoneLinks builds one data set shared by the three zone tests.
 */
using System;
using System.Collections;
using System.Linq;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Extender;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using Xunit;

namespace dorbenor.timetracking.Tests
{
    /// <summary>Employee-card tabs, helper fields and the lists on a work day, zone and plan day.</summary>
    public class CardTabTests
    {
        // As the host does: each [Context] property gets the value of its type.
        static T Host<T>(T ext, params object[] bag)
        {
            // The first bag item whose runtime type fits the property type is taken, so bag order
            // decides between items of one type; a property with no match is set to null.
            foreach (var p in ext.GetType().GetProperties().Where(p => p.IsDefined(typeof(ContextAttribute), true)))
                p.SetValue(ext, bag.FirstOrDefault(p.PropertyType.IsInstanceOfType));
            // Returning the same object lets a caller create, host and read an extender in one
            // expression.
            return ext;
        }

        /// <summary>
        /// Reads a public property by name; for a wrong name GetProperty gives null and the call
        /// throws NullReferenceException.
        /// </summary>
        static object Get(object o, string name) => o.GetType().GetProperty(name).GetValue(o);
        /// <summary>
        /// Whole hours only, e.g. H(2) is 120 minutes.
        /// </summary>
        static Time H(int h) => new Time(h, 0);
        /// <summary>
        /// Copies any enumerable view into an array, so Assert.Equal compares the items in order; a
        /// value that is not IEnumerable throws InvalidCastException.
        /// </summary>
        static object[] L(object list) => ((IEnumerable)list).Cast<object>().ToArray();

        /// <summary>
        /// Each case names an extender class and the org.TT table property its card tab lists;
        /// count is how many of A's rows the tab should show, 2 unless given.
        /// </summary>
        [Theory]
        [InlineData("StartHourExtender", "StartHours")]
        [InlineData("StartHourTakeOverExtender", "StartHouTakeOver")]
        [InlineData("RejestracjaNadgodzinExtender", "RejNadgodzin")]
        [InlineData("RejestracjaNieobecnosciExtender", "RejNieob")]
        [InlineData("OdbiorNadgodzinExtender", "OdbNadgodzin")]
        [InlineData("OdbiorNadgodzinKierownikExtender", "OdbNadgodzinKier")]
        [InlineData("OdpracowanieWyjsciaPrywatnegoExtender", "OdpWejPrywatne")]
        [InlineData("PracaZdalnaExtender", "PraZdalna")]
        [InlineData("PodrozeSluzboweExtender", "PodrSluzbowe")]
        [InlineData("WolnePodrozSluzbExtender", "WolnePodrSluzb")]
        [InlineData("PrzeniesienieNadgExtender", "PrzeniesNadg")]
        [InlineData("WorkTimeInternExtender", "WorkTimeInterns")]
        [InlineData("WyjsciePrywatneExtender", "WyjPrywatne")]
        [InlineData("DeklaracjaKarmienieExtender", "DeklKarmienia")]
        [InlineData("KarmienieManualExtender", "KarmieniaManual")]
        [InlineData("DzienWolnySwKierownikExtender", "DzienWolnySwKier")]
        [InlineData("DzienWolnySwSobotaExtender", "DzienWolnySwSob")]
        [InlineData("StrukturaExtender", "StrukturyWniosek", 3)] // plus A's row from Org
        [InlineData("PublikacjaGrafikuExtender", "PubGrafiku")]  // A as manager
        [InlineData("ZmodfikowanyGrafikExtender", "ZmodGrafiku")]
        public void CardTabListsEveryRowOfTheCardsEmployee(string extender, string table, int count = 2)
        {
            var org = new Org();
            // The table is found by property name on org.TT, so a wrong name fails here.
            var t = (Table)Get(org.TT, table);
            // The row type is the generic argument of the table's CreateView return type, so rows
            // are made without naming their class.
            var rowType = t.GetType().GetMethod("CreateView").ReturnType.GetGenericArguments()[0];
            // Rows with a writable Pracownik belong to that employee; for the others, such as
            // schedule publication, the owner is written to Kierownik.
            var who = rowType.GetProperty("Pracownik")?.CanWrite == true ? "Pracownik" : "Kierownik";
            // A, B, A gives two of A's rows and one of B's, so a tab that ignored the employee
            // would show one row too many.
            foreach (var p in new[] { org.A, org.B, org.A })
            {
                var row = (Row)Activator.CreateInstance(rowType);
                rowType.GetProperty(who).SetValue(row, p);
                t.AddRow(row);
            }
            // The extender is hosted with the session, the logged-in operator and A's latest
            // history, the only values its [Context] properties can take here.
            var ext = Host(Activator.CreateInstance(typeof(StartHourExtender).Assembly.GetType("dorbenor.timetracking.Extender." + extender)), org.Session, org.Login, org.A.Last);
            // View() gives a ViewInfo, which is opened against the Org's context to get the rows.
            var view = ((ViewInfo)ext.GetType().GetMethod("View").Invoke(ext, null)).Open(org.Context());
            // With the owner column passed twice each row must read "A A"; B's row must be absent,
            // giving exactly count entries.
            Assert.Equal(Enumerable.Repeat("A A", count), Org.Rows(view, who, who));
        }

        /// <summary>
        /// Each case: extender, its list property, the rows expected for the month as employee
        /// letter plus day, the hours total with NaDzien on day 15, and the row count once the
        /// period is cleared.
        /// </summary>
        [Theory]
        [InlineData("PrzeniesStrefExtender", "PrzeniesStrefy", "A6 A7 B8", 3, 4)]
        [InlineData("PrzeniesStrefNadgodzinExtender", "PrzeniesStrefyNadgodzin", "A6", 2, 2)]
        [InlineData("PrzeniesStrefWyjscPrywatnychExtender", "PrzeniesStrefyWyjscPrywatnych", "A7", 1, 1)]
        public void TransferTabListsTheMonthAndTotalsTheSettlementPeriod(string extender, string list, string rows, int total, int all)
        {
            var org = new Org();
            // Zone adds a zone request owned by p; Move adds a transfer position on zone z with
            // its own swap of the given kind, for employee p, day d and h hours.
            WniosekStrefa Zone(Pracownik p) => org.Add(org.TT.WnioskiStrefy, new WniosekStrefa { Pracownik = p });
            void Move(WniosekStrefa z, TypZamiany typ, Pracownik p, Date d, int h) => org.Add(org.TT.PozPrzeniesStref, new PozycjaPrzeniesStref
            { Strefa = z, ZamianaStref = org.Add(org.TT.ZamianyStref, new ZamianaStref { TypZamiany = typ }), Pracownik = p, DataOkres = d, PrzeniesionyCzas = H(h) });
            // a is A's zone and b is B's.
            var (a, b) = (Zone(org.A), Zone(org.B));
            Move(a, TypZamiany.PrzeniosNadgodzinyNaDlugie, org.A, Org.Day(6), 2);
            Move(a, TypZamiany.StrefaPracyOpoznienie, org.A, Org.Day(7), 1);
            // The same kind of move one month earlier, which only shows once the period is
            // cleared.
            Move(a, TypZamiany.PrzeniosNadgodzinyNaDlugie, org.A, Org.Day(6).AddMonths(-1), 3);
            Move(a, TypZamiany.StrefaPracyOpoznienie, org.B, Org.Day(8), 4); // B's, on A's zone
            Move(b, TypZamiany.PrzeniosNadgodzinyNaDlugie, org.B, Org.Day(6), 5);
            // Hosted without the login, so only the session and A's history reach [Context]
            // properties.
            var ext = Host(Activator.CreateInstance(typeof(StartHourExtender).Assembly.GetType("dorbenor.timetracking.Extender." + extender)), org.Session, org.A.Last);
            var ctx = org.Context();
            // The context carries A, the employee whose transfers are shown.
            ctx.Set(org.A);
            var vi = (ViewInfo)Get(ext, list);

            // "A6" stands for A's row on day 6: the letter, a space and that Org day. With the
            // period untouched only this month's moves on A's zone of the extender's kind show;
            // B's day-8 move on A's zone shows in the all-transfers list but not in the
            // private-exit list.
            Assert.Equal(rows.Split(' ').Select(s => s[0] + " " + Org.Day(s[1] - '0')), Org.Rows(vi.Open(ctx), "DataOkres"));
            // With NaDzien unset the total is zero.
            Assert.Equal(Time.Zero, Get(ext, "PrzeniesioneGodzinyNaDzien"));
            ext.GetType().GetProperty("NaDzien").SetValue(ext, Org.Day(15));
            // On day 15 only A's own hours of this month add up: 2 + 1 = 3 for all transfers, 2
            // for overtime, 1 for private exits; the 3 h a month earlier, B's 4 h on A's zone and
            // B's 5 h on B's zone stay out.
            Assert.Equal(H(total), Get(ext, "PrzeniesioneGodzinyNaDzien"));
            // The view's period sits in the extender's nested Params object in the context,
            // fetched here by that type.
            var pars = ctx[ext.GetType().GetNestedType("Params")];
            pars.GetType().GetProperty("Okres").SetValue(pars, FromTo.Empty);
            // An empty period drops the date filter: 4 rows (A6, A7, B8 and last month's A6) for
            // all transfers, 2 for overtime, 1 for private exits.
            Assert.Equal(all, ((View)vi.Open(ctx)).Count);
        }

        [Fact]
        public void ZoneSwapTabListsTheMonthsSwapsAndTotalsTheSettlementPeriod()
        {
            var org = new Org();
            // Swap adds a swap position on a new zone request of p, tied to a new work day of p on
            // d, with settled hours, settled days and hours swapped to paid.
            void Swap(Pracownik p, Date d, int h, int dni, int platne) => org.Add(org.TT.PozZamianyStref, new PozycjaZamianaStref
            {
                Strefa = org.Add(org.TT.WnioskiStrefy, new WniosekStrefa { Pracownik = p, DzienPracy = org.Add(org.Kalend.DniPracy, new DzienPracy(p, d)) }),
                RozliczonyCzas = H(h), RozliczoneDni = dni, ZamienionePlatne = H(platne)
            });
            Swap(org.A, Org.Day(6), 2, 0, 1);
            // A's swap on day 20 of the month before, outside this month's list.
            Swap(org.A, Org.Day(20).AddMonths(-1), 1, 1, 0);
            Swap(org.B, Org.Day(7), 4, 1, 4);
            // Context properties are set directly here, without Host.
            var ext = new ZamianaStrefExtender { Session = org.Session, PracHistoria = org.A.Last };
            var ctx = org.Context();
            ctx.Set(org.A);

            // Only A's day-6 swap is listed: last month's lies outside the period and B's belongs
            // to another employee.
            Assert.Equal(new[] { "A " + Org.Day(6) }, Org.Rows(ext.ZamianaStref.Open(ctx), "Strefa.DzienPracy.Data", "Strefa.Pracownik"));
            // All three totals are zero while NaDzien is unset.
            Assert.Equal((Time.Zero, 0, Time.Zero), (ext.RozliczonyCzasNaDzien, ext.RozliczoneDniNaDzien, ext.ZamienionyNaPlatneNaDzien));
            ext.NaDzien = Org.Day(15);
            // On day 15 the totals are A's day-6 values alone, 2 h, 0 days and 1 h paid; last
            // month's day-20 swap adds nothing.
            Assert.Equal((H(2), 0, H(1)), (ext.RozliczonyCzasNaDzien, ext.RozliczoneDniNaDzien, ext.ZamienionyNaPlatneNaDzien));
            // The Params object the view reads is fetched from the context by type.
            ctx.Get(out ZamianaStrefExtender.Params pars);
            pars.Okres = FromTo.Empty;
            // An empty period lists both of A's swaps, still not B's.
            Assert.Equal(2, ((View)ext.ZamianaStref.Open(ctx)).Count);
        }

        [Fact]
        public void DirectSupervisorFieldsGiveTheManagerAndCalendarType()
        {
            var org = new Org();
            // The Org calendar is switched so the type text can be checked against that system's
            // name.
            org.Kalendarz.SystemCzasuPracy = Kalendarz.SystemyCzasuPracy.Równoważny;
            var a = new BezposredniPrzelozonyExtender { Pracownik = org.A };
            // For A the manager's code M and the calendar system's name come back.
            Assert.Equal(("M", "Równoważny"), (a.Kierownik, a.TypKalendara));
            // M and an extender with no employee both give empty strings, not null.
            Assert.Equal(("", ""), (new BezposredniPrzelozonyExtender { Pracownik = org.M }.Kierownik, new BezposredniPrzelozonyExtender().Kierownik));
        }

        [Fact]
        public void HistoryFieldsFollowTheContextDay()
        {
            var org = new Org();
            var (first, d) = (org.A.Last, Org.Day(1));
            // A's first history covers the 12 months up to the day before d.
            first.Aktualnosc = new FromTo(d.AddMonths(-12), d - 1);
            // A second history starts on d and has no end.
            var second = org.Add(org.Kadry.Historie, new PracHistoria(org.A) { Aktualnosc = new FromTo(d, Date.MaxValue) });
            // Only the second history's calendar is Ruchomy, so the type text tells which history
            // was picked.
            var ruchomy = second.Etat.Kalendarz = new Kalendarz { SystemCzasuPracy = Kalendarz.SystemyCzasuPracy.Ruchomy };
            PracHistorieExtender On(Date day) => new PracHistorieExtender { Pracownik = org.A, Dzien = day };

            // The day before d picks the first history, whose calendar reads Standardowy.
            Assert.Equal((first, "Standardowy"), (On(d - 1).Historia, On(d - 1).TypKalendara));
            Assert.Equal((second, "Ruchomy"), (On(d).Historia, On(d).TypKalendara));
            // A value with no enum member name gives empty text.
            ruchomy.SystemCzasuPracy = (Kalendarz.SystemyCzasuPracy)9;
            Assert.Equal("", On(d).TypKalendara);
            // A TypKalendarza feature definition is added on the Kalendarze table, then the
            // calendar's feature value is set.
            org.Add(BusinessModule.GetInstance(org.Session).FeatureDefs, new FeatureDefinition { TableName = "Kalendarze", Name = "TypKalendarza" });
            ruchomy.Features["TypKalendarza"] = "Zadaniowy";
            // Where the enum value has no name, the feature's text is given.
            Assert.Equal("Zadaniowy", On(d).TypKalendara);
        }

        [Fact]
        public void WorkDayFieldsReadAndWriteItsExtension()
        {
            var org = new Org();
            var dzien = org.Add(org.Kalend.DniPracy, new DzienPracy(org.A, Org.Day(6)));
            // The extension row in DniPracyExt carries remote work and the hours counted toward
            // the yearly overtime limit.
            var ext = org.Add(org.TT.DniPracyExt, new DzienPracyExt { DzienPracy = dzien, PracaZdalna = true, NadgodzinyDoLimituRocznego = H(2) });
            var x = new DzienPracyExExtender(dzien) { Session = org.Session };
            Assert.Equal((true, H(2)), (x.PracaZdalna, x.NadgodzinyDoLimituRocznego));
            // Writing through the extender changes the extension row itself, checked on the row
            // below.
            x.NadgodzinyDoLimituRocznego = H(3);
            Assert.Equal(H(3), ext.NadgodzinyDoLimituRocznego);

            // A day with no extension row and no session: the write of 1 h is not kept.
            var bare = new DzienPracyExExtender(org.Add(org.Kalend.DniPracy, new DzienPracy(org.A, Org.Day(7)))) { NadgodzinyDoLimituRocznego = H(1) };
            // Reads fall back to false and zero.
            Assert.Equal((false, Time.Zero), (bare.PracaZdalna, bare.NadgodzinyDoLimituRocznego));
        }

        [Fact]
        public void ReportStructureFieldGivesTheContextEmployee()
        {
            var org = new Org();
            // Kierownik must be the very Pracownik object handed in, A, though the login comes
            // first in the bag.
            Assert.Same(org.A, Host(new RaportyStrukturaExtende(), org.Session, org.Login, org.A).Kierownik);
        }

        [Fact]
        public void LeaveRequestOffersTheSupervisorsOfTheStructureKind()
        {
            var org = new Org();
            // A leave request of A.
            var w = org.Add(org.Kadry.WnioskiUrlopowe, new WniosekUrlopowy { Pracownik = org.A });
            var worker = new PrzelozeniBackupWorker { Context = org.Context(), Wniosek = w };
            // With only the default structure the choice is A's manager M.
            Assert.Equal(new[] { org.M }, worker.GetListPrzelozony());

            var config = TimeTrackingConfig.GetTimeTrackingConfig(org.Session);
            // A backup structure in the settings where N manages A adds N after M.
            config.StrukturaBackup = org.Add(org.Kadry.StrukturyOrganizacyjne, new StrukturaOrganizacyjna());
            org.Add(org.Kadry.ElementyStruktury, new ElementStruktury { Struktura = config.StrukturaBackup, Pracownik = org.A, Kierownik = org.N });
            Assert.Equal(new[] { org.M, org.N }, worker.GetListPrzelozony());
            // The portal variant gives the same people as lookup items.
            var combo = (LookupInfo.EnumerableItem)worker.GetListPrzelozonyNet();
            Assert.Equal(new[] { org.M, org.N }, combo.Items.Cast<Pracownik>());
            // One column, Kod, shown as a combo box.
            Assert.Equal(("Kod", true), (combo.Columns.Single(), combo.ComboBox));

            // Under the new structure kind the backup comes from StrukturyWniosek rows of type
            // Urlop, so B takes N's place.
            config.RodzajStruktury = RodzajStruktury.Nowa;
            org.Add(org.TT.StrukturyWniosek, new StrukturaWniosek { Pracownik = org.A, Kierownik = org.B, TypStruktury = TypStruktury.Urlop });
            Assert.Equal(new[] { org.M, org.B }, worker.GetListPrzelozony());
            // A structure kind with no member name gives an empty list.
            config.RodzajStruktury = (RodzajStruktury)2;
            Assert.Empty(worker.GetListPrzelozony());

            // Without an employee on the request both lists are null rather than empty.
            w.Pracownik = null;
            Assert.Null(worker.GetListPrzelozony());
            Assert.Null(worker.GetListPrzelozonyNet());
        }

        [Fact]
        public void NewPortalLeaveRequestGetsTheManager()
        {
            var org = new Org();
            // A is the logged-in employee.
            org.LogIn(org.A);
            var w = org.Add(org.Kadry.WnioskiUrlopowe, new WniosekUrlopowy { Pracownik = org.A });
            var worker = new PrzelozeniBackupWorker { Context = org.Context(), Wniosek = w };
            // Adding A's request already filled Kierownik with M; the worker shows the same M and
            // lets it be edited.
            Assert.Equal((org.M, org.M, false), (w.Kierownik, worker.PrzelozonyNet, worker.IsReadOnlyPrzelozonyNet()));
            // Setting PrzelozonyNet writes the request's Kierownik.
            worker.PrzelozonyNet = org.N;
            Assert.Same(org.N, w.Kierownik);
            // A worker with no context and no request is read-only.
            Assert.True(new PrzelozeniBackupWorker().IsReadOnlyPrzelozonyNet());
        }

        // A's work day with zones s1, s2 and another day; R on s1 and s2, W and K on s2, an empty link on s2.
        static (Org, DzienPracy, StrefaPracy, IWniosek, IWniosek, IWniosek, WniosekStrefa[]) ZoneLinks()
        {
            var org = new Org();
            // Zone adds a work zone on a new work day of A on the given day.
            StrefaPracy Zone(int day) => org.Add(org.Kalend.StrefyPracy, new StrefaPracy(org.Add(org.Kalend.DniPracy, new DzienPracy(org.A, Org.Day(day)))));
            var (s1, other) = (Zone(6), Zone(7));
            // s2 is a second zone on s1's work day, so that day has two zones.
            var s2 = org.Add(org.Kalend.StrefyPracy, new StrefaPracy(s1.DzienPracy));
            var r = org.Add(org.TT.RejNadgodzin, new RejestracjaNadgodzin { Pracownik = org.A });
            var w = org.Add(org.TT.WyjPrywatne, new WyjsciePrywatne { Pracownik = org.A });
            var k = org.Add(org.TT.OdbNadgodzinKier, new OdbiorNadgodzinKierownik { Pracownik = org.A });
            // Link ties one zone and its work day to at most one request of each kind.
            WniosekStrefa Link(StrefaPracy s, RejestracjaNadgodzin rn = null, WyjsciePrywatne wp = null, OdbiorNadgodzinKierownik ok = null) =>
                org.Add(org.TT.WnioskiStrefy, new WniosekStrefa { StrefaPracy = s, DzienPracy = s.DzienPracy, RejestracjeNadgodzin = rn, WyjsciePrywatne = wp, OdbiorNadgodzinKierownik = ok });
            // r is linked twice, through s1 and s2; the last link is on the day-7 zone with a
            // registration that has no employee.
            var links = new[] { Link(s1, r), Link(s2, r, w), Link(s2, ok: k), Link(s2), Link(other, org.Add(org.TT.RejNadgodzin, new RejestracjaNadgodzin())) };
            // Returns s1's work day, s2 and the three requests for the tests to compare with.
            return (org, s1.DzienPracy, s2, r, w, k, links);
        }

        [Fact]
        public void WorkDayListsEachRequestOfItsZonesOnce()
        {
            var (org, dzien, _, r, w, k, _) = ZoneLinks();
            // The day's zones link r twice and w and k once; r is listed once, in the exact order
            // r, k, w, and the day-7 request and the empty link add nothing.
            Assert.Equal(new object[] { r, k, w }, L(Host(new WnioskiPracowniczeDzienPracyExtender(), org.Session, org.Login, dzien).View()));
        }

        [Fact]
        public void ZoneListsEachRequestOnceWithoutManagerOrderedPickUps()
        {
            var (org, _, strefa, r, w, _, _) = ZoneLinks();
            // s2 links r, w and k, but the manager-ordered pick-up k is left out.
            Assert.Equal(new object[] { r, w }, L(Host(new WnioskiPracowniczeStrefaPracyExtender(), org.Session, org.Login, strefa).View()));
        }

        [Fact]
        public void ZoneListsTheSwapPositionsOfItsRequests()
        {
            var (org, _, strefa, _, _, _, links) = ZoneLinks();
            // Positions on links 1, 2, 2, 0 and 4: three on s2's links, two of them on the same
            // link, one on s1's and one on the day-7 zone's.
            var poz = new[] { 1, 2, 2, 0, 4 }.Select(i => org.Add(org.TT.PozZamianyStref, new PozycjaZamianaStref { Strefa = links[i] })).ToArray();
            // The three on s2's links come back in order, and both positions on the same link are
            // kept.
            Assert.Equal(L(poz.Take(3)), L(Host(new ZamianaNadgodzinStrefaPracyExtender(), org.Session, strefa).View()));
        }

        [Fact]
        public void PlanDayListsTheDaysOffTakenOnItOrGivenForIt()
        {
            var org = new Org();
            // The first Saturday among the Org days 1 to 7.
            var sob = Enumerable.Range(1, 7).Select(Org.Day).First(d => d.DayOfWeek == DayOfWeek.Saturday);
            // A's day off on the Tuesday after, sob + 3, given for that Saturday.
            var req = org.Add(org.TT.DzienWolnySwSob, new DzienWolnySwSobota { Pracownik = org.A, Dzien = sob.AddDays(3), DzienSob = sob });
            // B's identical request, which A's plan days must never show.
            org.Add(org.TT.DzienWolnySwSob, new DzienWolnySwSobota { Pracownik = org.B, Dzien = sob.AddDays(3), DzienSob = sob });
            // A's plan, indexed by date to give the plan day the extender is hosted on.
            var plan = new KalkulatorPlanu(org.A);
            object[] On(Date d) => L(Host(new WnioskiPracowniczeDzienPlanuExtender(), org.Session, org.Login, org.A, plan[d]).View());

            // On the day the time off is taken the request shows.
            Assert.Equal(new object[] { req }, On(sob.AddDays(3)));
            // On the Saturday it was given for it shows too.
            Assert.Equal(new object[] { req }, On(sob));
            // A day it does not name lists nothing.
            Assert.Empty(On(sob.AddDays(1)));
        }
    }
}
