/*
 * Exercises several form extenders by joining them as a host would. Join sets each public
 * [Context] property to the first supplied value whose type fits. The tests cover where a
 * ZmianaEtatUmowa ends up in the context, which limits the last mode lists, the department filter
 * on department employees, and two overtime pickup forms that must each keep their own workflow
 * and row.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Extender;
using dorbenor.timetracking.General.PanelKierownika;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Kalend;
using Soneta.Types;
using Xunit;

namespace dorbenor.timetracking.Tests
{
    /// <summary>
    /// Every test builds its own Org, so rows and logins never leak between tests.
    /// </summary>
    public class SlipTests
    {
        /// <summary>A new extender with its [Context] properties set by type, as the host joins it.</summary>
        private static T Join<T>(params object[] values) where T : new()
        {
            var x = new T();
            // The order of the values matters, because the first one of a fitting type wins. First
            // throws if no value fits a [Context] property.
            foreach (var p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.IsDefined(typeof(ContextAttribute)))
                    p.SetValue(x, values.First(p.PropertyType.IsInstanceOfType));
            return x;
        }

        [Fact]
        public void ZmianaEtatUmowaIsPlacedInTheContextUnlessOneIsThere()
        {
            // z belongs to wf. One context holds only a NowyEtat and the other already holds a
            // different ZmianaEtatUmowa.
            var org = new Org();
            org.LogIn(org.A);
            var wf = org.Workflow();
            var z = org.Add(org.TT.ZmianyEtatUmowa, new ZmianaEtatUmowa { WFWorkflow = wf });
            var withNowyEtat = org.Context();
            withNowyEtat.Set(new NowyEtat());
            var withOther = org.Context();
            var other = new ZmianaEtatUmowa();
            withOther.Set(other);

            // Both extenders find z through the workflow, whatever the context holds.
            Assert.Same(z, Join<WorkflowZmianaEtatUmowaExtender>(withNowyEtat, wf).ZmianaEtatUmowa);
            Assert.Same(z, Join<WorkflowZmianaEtatUmowaExtender>(withOther, wf).ZmianaEtatUmowa);
            // The context without a ZmianaEtatUmowa now holds z, and the other keeps its own
            // instance.
            withNowyEtat.Get(out ZmianaEtatUmowa placed);
            withOther.Get(out ZmianaEtatUmowa kept);
            Assert.Same(z, placed);
            Assert.Same(other, kept);
        }

        [Fact]
        public void LastModeListsOneLimitPerDefinitionAndEmployee()
        {
            // A has UW over a period from the day before this year to the end of this year, plus
            // UW and OK over this year, and B has UW over this year. The list shows the three
            // limits over exactly this year, in that order.
            var org = new Org();
            org.LogIn(org.M);
            var uw = org.Add(org.Kalend.DefinicjeLimitow, new DefinicjaLimitu { Nazwa = "UW" });
            var ok = org.Add(org.Kalend.DefinicjeLimitow, new DefinicjaLimitu { Nazwa = "OK" });
            var rok = FromTo.Year(Date.Today);
            var wczesniej = new FromTo(rok.From - 1, rok.To);
            foreach (var (p, d, okres) in new[] { (org.A, uw, wczesniej), (org.A, uw, rok), (org.A, ok, rok), (org.B, uw, rok) })
                org.Add(org.Kalend.LimNieobecnosci, new LimitNieobecnosci { Pracownik = p, Definicja = d, Okres = okres });

            var list = new KierownikLimityNieobecnosciViewInfo().Open(org.Context());

            Assert.Equal(new[] { $"A UW {rok}", $"A OK {rok}", $"B UW {rok}" },
                ((IEnumerable)list).Cast<LimitNieobecnosci>().Select(l => $"{l.Pracownik} {l.Definicja} {l.Okres}"));
        }

        [Fact]
        public void DepartmentEmployeesAreFilteredByTheChosenDepartment()
        {
            // No login is needed here. The extender is joined with the session alone.
            var org = new Org();
            var d1 = org.Add(org.TT.Dzialy, new Dzial());
            var d2 = org.Add(org.TT.Dzialy, new Dzial());
            org.Add(org.TT.DzialPracownicy, new DzialPracownik { Dzial = d1, Pracownik = org.A });
            org.Add(org.TT.DzialPracownicy, new DzialPracownik { Dzial = d2, Pracownik = org.B });
            var ctx = org.Context();
            var view = Join<DzialPracownikExtender>(org.Session).DzialPracownikView;

            // Unfiltered, both department rows show.
            Assert.Equal(2, ((IEnumerable)view.Open(ctx)).Cast<object>().Count());
            ctx.Get(out DzialPracownikExtender.Params pars);
            ((dynamic)pars).Dzial = d2; // as the host's filter form binds it
            // Once d2 is chosen, only B's row remains.
            Assert.Equal(new[] { org.B }, ((IEnumerable)view.Open(ctx)).Cast<DzialPracownik>().Select(r => r.Pracownik));
        }

        [Fact]
        public void TwoOpenOvertimePickupFormsEachKeepTheirOwnWorkflow()
        {
            // Two workflows, each with its own overtime pickup for A, and one form per workflow.
            var org = new Org();
            org.LogIn(org.A);
            var (wf1, wf2) = (org.Workflow(), org.Workflow());
            var o1 = org.Add(org.TT.OdbNadgodzin, new OdbiorNadgodzin { WFWorkflow = wf1, Pracownik = org.A });
            var o2 = org.Add(org.TT.OdbNadgodzin, new OdbiorNadgodzin { WFWorkflow = wf2, Pracownik = org.A });
            var f1 = Join<WorkflowOdbiorNadgodzinExtender>(org.Context(), wf1);
            var f2 = Join<WorkflowOdbiorNadgodzinExtender>(org.Context(), wf2);

            Assert.Same(o1, f1.OdbiorNadgodzin);
            Assert.Same(o2, f2.OdbiorNadgodzin);
            // Linking o2 as f1's cancellation ties o2 to wf1 and sets its status to Anulowanie.
            // f2, whose own row is o2, still shows no cancellation link.
            f1.AnulowanieOdbiorNadgodzin = o2;
            Assert.Same(wf1, o2.AnulowanieWFWorkflow);
            Assert.Equal(StatusWniosku.Anulowanie, o2.StatusWniosku);
            Assert.Null(f2.AnulowanieOdbiorNadgodzin);
        }
    }
}
