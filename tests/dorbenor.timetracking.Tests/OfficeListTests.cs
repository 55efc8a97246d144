/*
 * Tests the office list views, which open rows filtered by the period and employee kept in the
 * context's params, and also the notification log, auto-task log and zone-swap lists. Put creates
 * a row of any type by finding, through reflection, the TimeTrackingModule table that holds that
 * type, then sets the employee and date properties the test data names. Ids turns each opened list
 * into a string of row indices, so a single expected string describes one open. Steps runs a fixed
 * sequence of param changes, and a last open on a fresh context from the same Org checks that the
 * changed params are still read there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.General;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using Xunit;

namespace dorbenor.timetracking.Tests
{
    public class OfficeListTests
    {
        // Rows 0 = A last month, 1 = A this month, 2 = B this month; each step gives the indices listed:
        // default params (this month, no employee), then Pracownik = A, then Okres = FromTo.Empty.
        [Theory]
        [InlineData(typeof(StartHourViewInfo), typeof(StartHour), "OkresDzien")]
        [InlineData(typeof(StartHourTakeOverViewInfo), typeof(StartHourTakeOver), "StartHour.OkresDzien")]
        [InlineData(typeof(RejestracjaNadgodzinViewInfo), typeof(RejestracjaNadgodzin))]
        [InlineData(typeof(RejestracjaNieobecnosciViewInfo), typeof(RejestracjaNieobecnosci), "Data")]
        [InlineData(typeof(OdbiorNadgodzinViewInfo), typeof(OdbiorNadgodzin))]
        [InlineData(typeof(OdbiorNadgodzinKierownikViewInfo), typeof(OdbiorNadgodzinKierownik))]
        [InlineData(typeof(OdpracowanieWyjsciaPrywatnegoViewInfo), typeof(OdpracowanieWyjsciaPrywatnego))]
        [InlineData(typeof(PracaZdalnaViewInfo), typeof(PracaZdalna))]
        [InlineData(typeof(WorkTimeInternViewInfo), typeof(WorkTimeIntern))]
        [InlineData(typeof(WyjsciePrywatneViewInfo), typeof(WyjsciePrywatne))]
        [InlineData(typeof(DzienWolnySwSobotaViewInfo), typeof(DzienWolnySwSobota))]
        [InlineData(typeof(KarmienieManualViewInfo), typeof(KarmienieManual), "Data")]
        [InlineData(typeof(PublikacjaGrafikuViewInfo), typeof(PublikacjaGrafiku), "Data", "Kierownik")]
        [InlineData(typeof(ZmodfikowanyGrafikViewInfo), typeof(ZmodfikowanyGrafik), "Data", "Kierownik")]
        public void OfficeListShowsTheMonthAndEmployeeChosen(Type view, Type row, string date = "Dzien", string who = "Pracownik") =>
            Assert.Equal(new[] { "12", "1", "01", "01" }, Steps(view, row, date, who));

        /// <summary>
        /// Wakat expects "12 12 012", so choosing A does not narrow its list. DeklaracjaKarmienie
        /// and WakatBudzet have no date set and expect every row at every step.
        /// </summary>
        [Theory]
        [InlineData(typeof(StartHour), "OkresDzien")]
        [InlineData(typeof(StartHourTakeOver), "StartHour.OkresDzien")]
        [InlineData(typeof(DzienWolnySwKierownik))]
        [InlineData(typeof(DzienWolnySwSobota))]
        [InlineData(typeof(OdbiorNadgodzin))]
        [InlineData(typeof(OdbiorNadgodzinKierownik))]
        [InlineData(typeof(OdpracowanieWyjsciaPrywatnego))]
        [InlineData(typeof(PracaZdalna))]
        [InlineData(typeof(PodrozeSluzbowe))]
        [InlineData(typeof(PrzeniesienieNadg))]
        [InlineData(typeof(RejestracjaNadgodzin))]
        [InlineData(typeof(WorkTimeIntern))]
        [InlineData(typeof(WyjsciePrywatne))]
        [InlineData(typeof(KarmienieManual), "Data")]
        [InlineData(typeof(RejestracjaNieobecnosci), "Data")]
        [InlineData(typeof(WolnePodrozSluzb), "Data")]
        [InlineData(typeof(NowyEtat), "Data")]
        [InlineData(typeof(NowyWakat), "Data")]
        [InlineData(typeof(ZmianaWakatu), "Data")]
        [InlineData(typeof(Obiegowka), "Data")]
        [InlineData(typeof(ZmianaEtatUmowa), "Data")]
        [InlineData(typeof(ZatrudnienieZewn), "Data")]
        [InlineData(typeof(ZatrudnienieWewn), "Data")]
        [InlineData(typeof(ZmianaZatrudnien), "Data")]
        [InlineData(typeof(PublikacjaGrafiku), "Data", "Kierownik")]
        [InlineData(typeof(ZmodfikowanyGrafik), "Data", "Kierownik")]
        [InlineData(typeof(Wakat), "OkresZatrudnieniaOd", "Wnioskujacy", "12 12 012")]
        [InlineData(typeof(DeklaracjaKarmienie), null, "Pracownik", "012 012 012")]
        [InlineData(typeof(WakatBudzet), null, "Przelozony", "012 012 012")]
        public void StandardListFiltersEachTypeOfItsMap(Type row, string date = "Dzien", string who = "Pracownik", string expected = "12 1 01") =>
            Assert.Equal(expected.Split(' ').Append(expected.Split(' ')[2]), Steps(typeof(StandardViewInfo<>).MakeGenericType(row), row, date, who));

        [Fact]
        public void StandardListOfATypeOutsideItsMapThrows() =>
            Assert.Throws<KeyNotFoundException>(() => new StandardViewInfo<AutoTask>().Open(new Org().Context()));

        /// <summary>
        /// all holds the codes of the whole opened table. With Pracownik = A, only as many A codes
        /// remain as all contains.
        /// </summary>
        [Theory]
        [InlineData(typeof(DeklaracjaKarmienieViewInfo), typeof(DeklaracjaKarmienie), "AAB")]
        [InlineData(typeof(StrukturaWniosekViewInfo), typeof(StrukturaWniosek), "ABCAAB")]
        public void EmployeeOnlyListShowsTheChosenEmployeeOrTheWholeTable(Type view, Type row, string all)
        {
            var org = new Org();
            foreach (var p in new[] { org.A, org.A, org.B })
                Put(org, row, null, "Pracownik", p, Org.Day(6));
            var list = (ViewInfo)Activator.CreateInstance(view);
            var ctx = org.Context();
            Assert.Equal(all, Names(list.Open(ctx)));
            ((dynamic)ctx[view.GetNestedType("WParams")]).Pracownik = org.A;
            Assert.Equal(new string('A', all.Count(c => c == 'A')), Names(list.Open(ctx)));
            Assert.Equal(new string('A', all.Count(c => c == 'A')), Names(list.Open(org.Context())));
        }

        // Logs 0 = SHC last month, 1 = SHC this month, 2 = SHG this month.
        [Theory]
        [InlineData(typeof(AutoTaskLogCloseViewInfo), "1", "01")]
        [InlineData(typeof(AutoTaskLogGenViewInfo), "2", "2")]
        public void AutoTaskLogListsItsTasksEntriesOfTheMonth(Type view, string month, string all)
        {
            var org = new Org();
            var sh = new[] { "SHC", "SHG" }.Select(s => org.Add(org.TT.AutoTasks, new AutoTask { Symbol = s })).ToArray();
            var d = Org.Day(6);
            var rows = new[] { (0, d.AddMonths(-1)), (0, d), (1, d) }
                .Select(x => (Row)org.Add(org.TT.AutoTasksLog, new AutoTaskLog { AutoTask = sh[x.Item1], Data = x.Item2 })).ToArray();
            var list = (ViewInfo)Activator.CreateInstance(view);
            var ctx = org.Context();
            // For this month, the close view shows only row 1 and the gen view shows row 2. With
            // the period emptied, the close view adds row 0 from last month.
            Assert.Equal(month, Ids(list.Open(ctx), rows));
            ((dynamic)ctx[view.GetNestedType("WParams")]).Okres = FromTo.Empty;
            Assert.Equal(all, Ids(list.Open(ctx), rows));
            Assert.Equal(all, Ids(list.Open(org.Context()), rows));
        }

        [Fact]
        public void NotificationLogFiltersByPeriodProblemPersonAndRequest()
        {
            var org = new Org();
            var t = (DateTime)Date.Today;
            // tak maps to CzyPowiadomienie.Tak or Nie, and the other values go into the log row as
            // given.
            LogPowiadomien Log(DateTime czas, Pracownik p, Pracownik adresat = null, string nr = null, bool tak = false, bool utworzone = false) =>
                org.Add(org.TT.LogiPowiadomien, new LogPowiadomien { Czas = czas, Pracownik = p, Adresat = adresat, Wniosek = nr, Utworzone = utworzone, CzyPowiadomienie = tak ? CzyPowiadomienie.Tak : CzyPowiadomienie.Nie });
            // Row 0 is later today for A, a created notification. Row 1 is seven days old, for A.
            // Row 2 is yesterday for B, addressed to A, with a number. Row 3 is two days old for
            // B.
            var rows = new Row[] {
                Log(t.AddHours(23.8), org.A, null, null, true, true),
                Log(t.AddDays(-7), org.A),
                Log(t.AddDays(-1), org.B, org.A, "ON/WN/12/2026", true),
                Log(t.AddDays(-2), org.B, null, "WN/13") };
            var list = new LogPowiadomienViewInfo();
            var ctx = org.Context();
            var view = (View)list.Open(ctx);
            Assert.False(view.AllowNew);
            // The default period leaves out the seven-day-old row 1, and rows come in ascending
            // time order, giving 3, 2, 0.
            Assert.Equal("320", Ids(view, rows));
            ctx.Get(out LogPowiadomienViewInfo.WParams pars);
            pars.Pokaz = LogPowiadomienPokaz.TylkoZProblemem;
            // Only row 2 is left, the one with CzyPowiadomienie Tak and Utworzone false.
            Assert.Equal("2", Ids(list.Open(ctx), rows));
            pars.Pokaz = LogPowiadomienPokaz.Wszystkie;
            pars.Pracownik = org.A;
            // Pracownik A keeps row 2 as its addressee and row 0 as its employee. Row 1 is still
            // outside the period.
            Assert.Equal("20", Ids(list.Open(ctx), rows));
            pars.Wniosek = " WN/12 ";
            // The padded number still matches inside "ON/WN/12/2026", keeping row 2. Row 0 has no
            // number, so it drops out.
            Assert.Equal("2", Ids(list.Open(ctx), rows));
            pars.Pracownik = null;
            pars.Wniosek = " ";
            pars.Okres = FromTo.Empty;
            // A blank Wniosek filters nothing, and the empty period brings row 1 back in first,
            // since it is the oldest.
            Assert.Equal("1320", Ids(list.Open(ctx), rows));
            pars.Okres = new FromTo(Date.MinValue, Date.Today.AddDays(-2));
            // A period ending two days ago keeps only rows 1 and 3.
            Assert.Equal("13", Ids(list.Open(ctx), rows));
            pars.Okres = FromTo.Empty;
            pars.Pokaz = LogPowiadomienPokaz.TylkoZProblemem;
            // The fresh context still reads TylkoZProblemem with the empty period, giving row 2
            // alone.
            Assert.Equal("2", Ids(list.Open(org.Context()), rows));
        }

        [Fact]
        public void ZoneSwapListShowsEveryRow()
        {
            var org = new Org();
            org.Add(org.TT.ZamianyStref, new ZamianaStref());
            org.Add(org.TT.ZamianyStref, new ZamianaStref { TypZamiany = (TypZamiany)1 });
            // The rows differ only in TypZamiany, and both are listed.
            Assert.Equal(2, ((View)new ZamianaStrefViewInfo().Open(org.Context())).Count);
        }

        // Opens the list on rows A/last month, A/this month, B/this month, as in the comment above.
        private static string[] Steps(Type view, Type row, string date, string who)
        {
            var org = new Org();
            var d = Org.Day(6);
            var rows = new[] { Put(org, row, date, who, org.A, d.AddMonths(-1)), Put(org, row, date, who, org.A, d), Put(org, row, date, who, org.B, d) };
            var list = (ViewInfo)Activator.CreateInstance(view);
            var ctx = org.Context();
            var steps = new List<string> { Ids(list.Open(ctx), rows) };
            // The same WnioskiParams instance is read from the context for every view in the
            // theory.
            ctx.Get(out WnioskiParams pars);
            pars.Pracownik = org.A;
            steps.Add(Ids(list.Open(ctx), rows));
            pars.Okres = FromTo.Empty;
            steps.Add(Ids(list.Open(ctx), rows));
            steps.Add(Ids(list.Open(org.Context()), rows));
            return steps.ToArray();
        }

        private static Row Put(Org org, Type type, string date, string who, Pracownik p, Date d)
        {
            // Adds the row to the first TimeTrackingModule property whose value is an IEnumerable
            // of the row's type, then sets the employee property named by who.
            var row = (Row)Activator.CreateInstance(type);
            ((Table)typeof(TimeTrackingModule).GetProperties().Select(x => x.GetValue(org.TT))
                .First(x => typeof(IEnumerable<>).MakeGenericType(type).IsInstanceOfType(x))).AddRow(row);
            type.GetProperty(who).SetValue(row, p);
            // Request rows also get a workflow from org.
            if (row is WniosekRow w)
                w.WFWorkflow = org.Workflow();
            // StartHourTakeOver has no date of its own, so it links to a new StartHour that has
            // the same employee and date.
            if (date == "StartHour.OkresDzien")
                ((StartHourTakeOver)row).StartHour = org.Add(org.TT.StartHours, new StartHour { Pracownik = p, OkresDzien = d });
            else if (date != null)
                type.GetProperty(date).SetValue(row, d);
            return row;
        }

        /// <summary>
        /// Each listed row becomes its index in rows, in list order, so the order of rows matters.
        /// A row that is not in rows gives -1.
        /// </summary>
        private static string Ids(object list, Row[] rows) => string.Concat(((IEnumerable)list).Cast<Row>().Select(r => Array.IndexOf(rows, r)));

        /// <summary>
        /// Concatenates each row's Pracownik.Kod, read through dynamic because the row types
        /// differ.
        /// </summary>
        private static string Names(object list) => string.Concat(((IEnumerable)list).Cast<dynamic>().Select(r => (string)r.Pracownik.Kod));
    }
}
