/*
 * Exercises the portal list view infos against a fresh Org per test, in which M manages A and B
 * and N manages C. Rows are seeded through Put, which finds the owning table by reflection over
 * the TimeTracking, Kadry and Kalend modules and fills whichever person and date properties the
 * row type has. Each test opens the view once in a Context, fetches the filter parameters from
 * that context with ctx.Get, changes them and reopens the view. Who flattens each result to
 * space-separated employee codes, so whole scenarios compare as one string with segments joined by
 * ';'.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using dorbenor.timetracking.Core;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.General;
using dorbenor.timetracking.General.PanelKierownika;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using Xunit;

namespace dorbenor.timetracking.Tests
{
    /// <summary>
    /// Every test builds its own Org, so no rows, login or filter settings carry over between
    /// cases.
    /// </summary>
    public class PortalListTests
    {
        // The generic list and, where one exists, the per-type class, over each row type.
        [Theory]
        [InlineData(typeof(DeklaracjaKarmienie), typeof(PracownikNetDeklaracjaKarmienieViewInfo))]
        [InlineData(typeof(DzienWolnySwKierownik), null)]
        [InlineData(typeof(DzienWolnySwSobota), typeof(PracownikNetDzienWolnySwSobotaViewInfo))]
        [InlineData(typeof(KarmienieManual), typeof(PracownikNetKarmienieManualViewInfo))]
        [InlineData(typeof(RejestracjaNieobecnosci), typeof(PracownikNetRejestracjaNieobecnosciViewInfo))]
        [InlineData(typeof(OdbiorNadgodzin), typeof(PracownikNetOdbiorNadgodzinViewInfo))]
        [InlineData(typeof(OdbiorNadgodzinKierownik), typeof(PracownikNetOdbiorNadgodzinKierownikViewInfo))]
        [InlineData(typeof(OdpracowanieWyjsciaPrywatnego), typeof(PracownikNetOdpracowanieWyjsciaPrywatnegoViewInfo))]
        [InlineData(typeof(PracaZdalna), typeof(PracownikNetPracaZdalnaViewInfo))]
        [InlineData(typeof(PodrozeSluzbowe), null)]
        [InlineData(typeof(WolnePodrozSluzb), null)]
        [InlineData(typeof(PrzeniesienieNadg), null)]
        [InlineData(typeof(PublikacjaGrafiku), typeof(PracownikNetPublikacjaGrafikuViewInfo))]
        [InlineData(typeof(ZmodfikowanyGrafik), typeof(PracownikNetZmodfikowanyGrafikViewInfo))]
        [InlineData(typeof(RejestracjaNadgodzin), typeof(PracownikNetRejestracjaNadgodzinViewInfo))]
        [InlineData(typeof(StartHour), typeof(PracownikNetStartHourViewInfo))]
        [InlineData(typeof(StartHourTakeOver), typeof(PracownikNetStartHourTakeOverViewInfo))]
        [InlineData(typeof(WorkTimeIntern), typeof(PracownikNetWorkTimeInternViewInfo))]
        [InlineData(typeof(WyjsciePrywatne), typeof(PracownikNetWyjsciePrywatneViewInfo))]
        public void EmployeeSeesAllOwnRowsReadOnlyWhateverTheFilter(Type t, Type perType)
        {
            // A new Org gives M over A and B and N over C, with no rows yet.
            var o = new Org();
            o.LogIn(o.A);
            // Row types without a Pracownik property are keyed by Kierownik instead, and both Put
            // and Who read that field.
            var who = t.GetProperty("Pracownik") == null ? "Kierownik" : "Pracownik";
            // A gets a row this month and one a year earlier, and B gets one this month, so a
            // correct list reads "A A": both of A's rows and none of B's.
            Put(o, t, o.A, Org.Day(3), who);
            Put(o, t, o.A, Org.Day(3).AddMonths(-12), who);
            Put(o, t, o.B, Org.Day(3), who);
            // The generic employee list is closed over the row type, and the per-type class is
            // checked too where one exists; the null per-type entries are dropped by the Where.
            foreach (var vi in new[] { typeof(PracownikNetViewInfo<>).MakeGenericType(t), perType }.Where(x => x != null))
            {
                var ctx = o.Context();
                var info = (ViewInfo)Activator.CreateInstance(vi);
                Assert.True(IsVisible(vi, ctx));
                info.Open(ctx);
                // The parameters are read back only after the first Open, then narrowed to this
                // month and to employee B.
                ctx.Get(out WnioskiNetParams p);
                p.Okres = FromTo.Month(Org.Day(3));
                p.Pracownik = o.B;
                // The result is still "A A", so the period and employee filters leave the
                // employee's own list unchanged.
                var view = (View)info.Open(ctx);
                Assert.Equal("A A", Who(view, who));
                Assert.False(view.AllowNew || view.AllowRemove);
            }
            // The login is bound to a calendar instead of an employee, and the list must then be
            // hidden; the generic list is checked when the type has no per-type class.
            o.Login.WebUserInstance = new WebUserInstance(o.Kalendarz);
            Assert.False(IsVisible(perType ?? typeof(PracownikNetViewInfo<>).MakeGenericType(t), o.Context()));
        }

        // Results for period = this month; period Empty; employee C chosen; then the
        // request structure switched to Urlop, where M is over C only.
        [Theory]
        [InlineData(typeof(DeklaracjaKarmienie), "Pracownik", "A B;A B;;C")]
        [InlineData(typeof(WolnePodrozSluzb), "Pracownik", "A B;A B;;C")]
        [InlineData(typeof(DzienWolnySwKierownik), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(DzienWolnySwSobota), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(KarmienieManual), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(RejestracjaNieobecnosci), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(OdbiorNadgodzin), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(OdbiorNadgodzinKierownik), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(OdpracowanieWyjsciaPrywatnego), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(PracaZdalna), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(PodrozeSluzbowe), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(PrzeniesienieNadg), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(RejestracjaNadgodzin), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(StartHour), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(StartHourTakeOver), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(WorkTimeIntern), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(WyjsciePrywatne), "Pracownik", "A;A B;;C")]
        [InlineData(typeof(PublikacjaGrafiku), "Kierownik", "A;A B;;C")]
        [InlineData(typeof(ZmodfikowanyGrafik), "Kierownik", "A;A B;;C")]
        [InlineData(typeof(Wakat), "Wnioskujacy", "M;M;M;M")]
        [InlineData(typeof(NowyWakat), "Wnioskujacy", "M;M;M;M")]
        [InlineData(typeof(NowyEtat), "Wnioskujacy", "M;M;M;M")]
        [InlineData(typeof(ZmianaEtatUmowa), "Wnioskujacy", "M;M;M;M")]
        [InlineData(typeof(ZmianaWakatu), "Wnioskujacy", "M;M;M;M")]
        [InlineData(typeof(Obiegowka), "Pracownik", "M;M;M;M")]
        [InlineData(typeof(WakatBudzet), "Przelozony", "M;M;M;M")]
        [InlineData(typeof(ZatrudnienieZewn), "Kierownik", "M;M;M;M")]
        [InlineData(typeof(ZatrudnienieWewn), "Kierownik", "M;M;M;M")]
        [InlineData(typeof(ZmianaZatrudnien), "KierownikWybrany", "M;M;M;M")]
        public void ManagerSeesSubordinatesRowsByPeriodEmployeeAndStructure(Type t, string who, string expected)
        {
            // Traced for most types with "A;A B;;C": this month shows only A, because B's row is a
            // month old, C is under N and M's own row is excluded. Period Empty adds B. Choosing C
            // gives nothing, since C is not under M in the Role structure. After the switch to
            // Urlop, with C still chosen, C appears. The types keyed by Wnioskujacy and similar
            // fields show only M's own row in all four steps.
            var o = new Org();
            o.LogIn(o.M);
            var d = Org.Day(3);
            Put(o, t, o.A, d, who);
            // B's row is a month earlier so that the month filter has something to exclude.
            Put(o, t, o.B, d.AddMonths(-1), who);
            Put(o, t, o.C, Org.Day(4), who);
            Put(o, t, o.M, d, who);
            var ctx = o.Context();
            // The manager-side list is closed over the row type under test.
            var info = (ViewInfo)Activator.CreateInstance(typeof(KierownikNetViewInfo<>).MakeGenericType(t));
            info.Open(ctx);
            ctx.Get(out WnioskiNetParams p);
            var seen = new List<string>();
            p.Okres = FromTo.Month(d);
            seen.Add(Who(info.Open(ctx), who));
            p.Okres = FromTo.Empty;
            seen.Add(Who(info.Open(ctx), who));
            p.Pracownik = o.C;
            seen.Add(Who(info.Open(ctx), who));
            // The Urlop link from C to M is added before the config switches to Urlop, so the
            // fourth open already sees a structure with M over C.
            o.Add(o.TT.StrukturyWniosek, new StrukturaWniosek { Pracownik = o.C, Kierownik = o.M, TypStruktury = TypStruktury.Urlop });
            o.Session.TimeTrackingCoreConfig().TypStruktury = TypStrukturyCore.Urlop;
            seen.Add(Who(info.Open(ctx), who));
            Assert.Equal(expected, string.Join(";", seen));
        }

        [Fact]
        public void ManagerStartHoursAreThoseHeDecidesInTheMonth()
        {
            // A has three start hours: M decides one this month and one last month, and N decides
            // one on day 7.
            var o = new Org();
            o.LogIn(o.M);
            foreach (var (k, d) in new[] { (o.M, Org.Day(6)), (o.M, Org.Day(6).AddMonths(-1)), (o.N, Org.Day(7)) })
                o.Add(o.TT.StartHours, new StartHour { Pracownik = o.A, Kierownik = k, OkresDzien = d });
            var ctx = o.Context();
            var info = new KierownikNetStartHourViewInfo();
            var view = (View)info.Open(ctx);
            // Only the one M decides this month is listed, read through the dotted path
            // Kierownik.Kod by Org.Rows.
            Assert.Equal(new[] { "M " + Org.Day(6) }, Org.Rows(view, "OkresDzien", "Kierownik.Kod"));
            Assert.False(view.AllowNew || view.AllowRemove);
            ctx.Get(out KierownikNetStartHourViewInfo.WParams p);
            // With the period Empty, both of M's start hours show, while N's stays out.
            p.Okres = FromTo.Empty;
            Assert.Equal(2, ((View)info.Open(ctx)).Count);
            // Logging in as A on the same session keeps the list visible.
            o.LogIn(o.A);
            Assert.True(KierownikNetStartHourViewInfo.IsVisible(ctx));
        }

        // Results for the default period; this month; All; Empty; employee C; no employee
        // and another definition; the same reopened in a new context; then the employee and
        // definition pick lists.
        [Theory]
        [InlineData(typeof(KierownikNetInfoPracownicyViewInfo<BadanieLekarskie>), typeof(BadanieLekarskie), "A;A;A B;A B;;;")]
        [InlineData(typeof(KierownikNetInfoPracownicyViewInfo<LimitNieobecnosci>), typeof(LimitNieobecnosci), "A;A;A B;A B;;;")]
        [InlineData(typeof(KierownikNetInfoPracownicyViewInfo<Nieobecnosc>), typeof(Nieobecnosc), "A;A;B A;B A;;;")]
        [InlineData(typeof(KierownikNetInfoPracownicyViewInfo<Pracownik>), typeof(Pracownik), "A;A;A B;A B;;A B;A B")]
        [InlineData(typeof(KierownikNetInfoPracownicyViewInfo<SzkolenieBHP>), typeof(SzkolenieBHP), "A;A;A B;A B;;;")]
        [InlineData(typeof(KierownikBadaniaLekarskieViewInfo), typeof(BadanieLekarskie), "A;A;A B;A B;C;;;A B;D E")]
        [InlineData(typeof(KierownikLimityNieobecnosciViewInfo), typeof(LimitNieobecnosci), "A;A;A;A;C;;;A B;D E")]
        [InlineData(typeof(KierownikListaNieobecnosciViewInfo), typeof(Nieobecnosc), "A;A;A B;A B;C;;;A B;D E")]
        [InlineData(typeof(KierownikListaPracownikowViewInfo), typeof(Pracownik), "A;A;A B;A B;C;A B;A B;A B;D E")]
        [InlineData(typeof(KierownikSzkoleniaBHPViewInfo), typeof(SzkolenieBHP), "A;A;A B;A B;C;;;A B;D E")]
        public void ManagerInfoListsFilterSubordinatesByPeriodEmployeeAndDefinition(Type vi, Type t, string expected)
        {
            // The expected segments follow the steps: default, this month, All, Empty, employee C,
            // no employee with definition E, a fresh context, then the employee and definition
            // pick lists. Traced for KierownikBadaniaLekarskieViewInfo, "A;A;A B;A B;C;;;A B;D E"
            // means B's row from a year back appears only under All or Empty, and choosing C shows
            // C. Filtering by E shows nothing, and a new context still shows nothing. The pick
            // lists offer A and B and the unblocked definitions D and E. The generic lists have no
            // pick lists and show nothing for C.
            var o = new Org();
            o.LogIn(o.M);
            // Employees have no Definicja property, so their definitions default to
            // DefinicjaNieobecnosci, which only serves the definition filter step.
            var defType = t.GetProperty("Definicja")?.PropertyType ?? typeof(DefinicjaNieobecnosci);
            // Three definitions named D, E and X are made with Put. The who name "-" matches no
            // property, so only the name is written.
            var defs = "DEX".Select(n => Put(o, defType, null, Date.Empty, "-", n.ToString())).ToList();
            // X is blocked, which keeps it out of the definition pick list ("D E").
            defs[2].GetType().GetProperty("Blokada").SetValue(defs[2], true);
            var d = Org.Day(10);
            // A and C get rows dated this month and B one a year earlier, all under definition D,
            // so filtering by E empties every list except the employee list.
            Put(o, t, o.A, d, "Pracownik", defs[0]);
            Put(o, t, o.B, d.AddMonths(-12), "Pracownik", defs[0]);
            Put(o, t, o.C, d, "Pracownik", defs[0]);
            var ctx = o.Context();
            var info = (ViewInfo)Activator.CreateInstance(vi);
            var seen = new List<string> { Who(info.Open(ctx)) };
            // The parameters are fetched as ContextBase because each view has its own parameter
            // class. The setter below writes by name and quietly skips properties that the class
            // lacks.
            ctx.Get(out ContextBase p);
            var set = (Action<string, object>)((name, v) => p.GetType().GetProperty(name)?.SetValue(p, v));
            set("Okres", FromTo.Month(d));
            seen.Add(Who(info.Open(ctx)));
            set("Okres", FromTo.All);
            seen.Add(Who(info.Open(ctx)));
            set("Okres", FromTo.Empty);
            seen.Add(Who(info.Open(ctx)));
            set("Pracownik", o.C);
            seen.Add(Who(info.Open(ctx)));
            set("Pracownik", null);
            set(p.GetType().GetProperty("Definicja") != null ? "Definicja" : defType.Name, defs[1]);
            seen.Add(Who(info.Open(ctx)));
            // The view is opened in a new context after the definition filter is set.
            seen.Add(Who(info.Open(o.Context())));
            // Only the per-type classes expose GetListPracownik, so the generic lists stop at
            // seven segments.
            if (p.GetType().GetMethod("GetListPracownik") is MethodInfo lp)
            {
                seen.Add(Who(((LookupInfo.EnumerableItem)lp.Invoke(p, null)).Items));
                seen.Add(string.Join(" ", ((IEnumerable)p.GetType().GetMethod("GetListDefinicja").Invoke(p, null)).Cast<object>()));
            }
            Assert.Equal(expected, string.Join(";", seen));
        }

        // The "last" mode keeps the limits in force on its day, which sets the period's year.
        [Fact]
        public void LimitsInLastModeAreThoseInForceOnTheDay()
        {
            // A gets one limit over this year and one over the previous year. In the default
            // "last" mode only this year's limit is listed.
            var o = new Org();
            o.LogIn(o.M);
            var d = Org.Day(10);
            Put(o, typeof(LimitNieobecnosci), o.A, d);
            Put(o, typeof(LimitNieobecnosci), o.A, d.AddMonths(-12));
            var ctx = o.Context();
            var info = new KierownikLimityNieobecnosciViewInfo();
            string Years() => string.Join(" ", ((IEnumerable)info.Open(ctx)).Cast<LimitNieobecnosci>().Select(l => l.Okres.From.Year));
            Assert.Equal($"{d.Year}", Years());
            ctx.Get(out KierownikLimityNieobecnosciViewInfo.WParams p);
            // In last mode the period is locked and the day is editable. Moving the day a year
            // back moves the period to that whole year and lists only the older limit.
            Assert.True(p.IsReadOnlyOkres() && !p.IsReadOnlyDzien());
            p.Dzien = d.AddMonths(-12);
            Assert.Equal(FromTo.Year(d.Year - 1), p.Okres);
            Assert.Equal($"{d.Year - 1}", Years());
            // Clearing the day resets it to today.
            p.Dzien = Date.Empty;
            Assert.Equal(Date.Today, p.Dzien);
            // Leaving last mode swaps the locks, and with period All both limits list, oldest
            // first.
            p.Ostatni = false;
            Assert.True(p.IsReadOnlyDzien() && !p.IsReadOnlyOkres());
            p.Okres = FromTo.All;
            Assert.Equal($"{d.Year - 1} {d.Year}", Years());
            // Returning to last mode resets the period to today's year.
            p.Ostatni = true;
            Assert.Equal(FromTo.Year(Date.Today), p.Okres);
            Assert.Equal($"{d.Year}", Years());
        }

        [Fact]
        public void UnmappedTypesAndNonEmployeeHostsFail()
        {
            // Row types that the employee list or the info list does not map fail with
            // KeyNotFoundException. A manager list opened with a calendar as web user fails with
            // InvalidCastException.
            var o = new Org();
            o.LogIn(o.M);
            Assert.Throws<KeyNotFoundException>(() => new PracownikNetViewInfo<Wakat>().Open(o.Context()));
            Assert.Throws<KeyNotFoundException>(() => new KierownikNetInfoPracownicyViewInfo<PracaZdalna>().Open(o.Context()));
            o.Login.WebUserInstance = new WebUserInstance(o.Kalendarz);
            Assert.Throws<InvalidCastException>(() => new KierownikNetViewInfo<PracaZdalna>().Open(o.Context()));
        }

        /// <summary>
        /// FlattenHierarchy lets the lookup find a static IsVisible declared on a base class.
        /// </summary>
        private static bool IsVisible(Type vi, Context ctx) =>
            (bool)vi.GetMethod("IsVisible", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).Invoke(null, new object[] { ctx });

        /// <summary>The Kod of each row's person (the row itself for employees), in list order.</summary>
        private static string Who(object list, string field = "Pracownik") =>
            string.Join(" ", ((IEnumerable)list).Cast<object>().Select(r => ((Pracownik)(r as Pracownik ?? r.GetType().GetProperty(field).GetValue(r))).Kod));

        /// <summary>
        /// A row of type t for the person in the given field, dated d in whichever date field it has
        /// (a limit over d's year, an absence from d for two days, an employee's contract ending on
        /// d), added to its table.
        /// </summary>
        private static Row Put(Org o, Type t, Pracownik p, Date d, string who = "Pracownik", object extra = null)
        {
            // Employees get no new row. The last history's contract is set to the 60 months ending
            // on d, so d acts as the employee's end date.
            if (t == typeof(Pracownik))
            {
                p.Last.Etat.Okres = new FromTo(d.AddMonths(-60), d);
                return p;
            }
            // Absences are built with the employee-taking constructor, while every other type uses
            // its parameterless one.
            var r = t == typeof(Nieobecnosc) ? new NieobecnośćPracownika(p) : (Row)Activator.CreateInstance(t);
            // The tables are searched in TimeTracking, Kadry, Kalend order, and the first whose
            // row type accepts t wins. The row is added before any field is written.
            new object[] { o.TT, o.Kadry, o.Kalend }
                .SelectMany(m => m.GetType().GetProperties().Where(x => typeof(Table).IsAssignableFrom(x.PropertyType)).Select(x => (Table)x.GetValue(m)))
                .First(x => RowType(x.GetType()).IsAssignableFrom(t)).AddRow(r);
            // Each name is written only if the row has a writable property of that name. Okres
            // spans d's whole year for limits and otherwise the two days d and d+1.
            foreach (var (name, v) in new (string, object)[] { (who, p), ("Dzien", d), ("Data", d), ("OkresDzien", d), ("Termin", d),
                ("Okres", t == typeof(LimitNieobecnosci) ? FromTo.Year(d) : new FromTo(d, d.AddDays(1))), ("Definicja", extra), ("Nazwa", extra) })
                if (r.GetType().GetProperty(name) is PropertyInfo x && x.CanWrite)
                    x.SetValue(r, v);
            // A takeover gets its own start hour for the same person and day, made by recursion.
            if (r is StartHourTakeOver s)
                s.StartHour = (StartHour)Put(o, typeof(StartHour), p, d);
            return r;
        }

        /// <summary>
        /// Walks up the base types until it reaches the closed Table&lt;T&gt; and returns T.
        /// </summary>
        private static Type RowType(Type table) =>
            table.IsGenericType && table.GetGenericTypeDefinition() == typeof(Table<>) ? table.GetGenericArguments()[0] : RowType(table.BaseType);
    }
}
