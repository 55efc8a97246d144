using System.Collections;
using System.Linq;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using Soneta.Workflow;
using Soneta.Workflow.Config;
using Soneta.Workflow.WorkflowModule;

namespace dorbenor.timetracking.Tests
{
    /// <summary>
    /// A fresh stand-in login with a small organisation: manager M with subordinates A and B, and
    /// C under another manager N, all full-time on an 8-hour Monday-to-Friday calendar, in the
    /// portal's org structure and in the request structure of type Role.
    /// </summary>
    public sealed class Org
    {
        public readonly Login Login = new Login();
        public readonly Session Session;
        public readonly KadryModule Kadry;
        public readonly KalendModule Kalend;
        public readonly TimeTrackingModule TT;
        public readonly Kalendarz Kalendarz = new Kalendarz { Nazwa = "Standard", SystemCzasuPracy = Kalendarz.SystemyCzasuPracy.Standardowy };
        public readonly StrukturaOrganizacyjna Struktura = new StrukturaOrganizacyjna { Nazwa = "Podległość" };
        public readonly Pracownik M, A, B, N, C;

        public Org()
        {
            Session = Login.CreateSession(false, false);
            Kadry = KadryModule.GetInstance(Session);
            Kalend = KalendModule.GetInstance(Session);
            TT = TimeTrackingModule.GetInstance(Session);
            Kalend.Kalendarze.AddRow(Kalendarz);
            Kadry.StrukturyOrganizacyjne.AddRow(Struktura);
            Kadry.Config.KadryNET.Ogólne.StrukturaPodległości = Struktura;
            M = Employee("M");
            N = Employee("N");
            A = Employee("A", M);
            B = Employee("B", M);
            C = Employee("C", N);
        }

        /// <summary>An employee on the calendar, under the manager in both structures.</summary>
        public Pracownik Employee(string kod, Pracownik kierownik = null)
        {
            var p = new Pracownik { Kod = kod, Nazwisko = kod };
            Kadry.Pracownicy.AddRow(p);
            var historia = new PracHistoria(p);
            Kadry.Historie.AddRow(historia);
            historia.Etat.Kalendarz = Kalendarz;
            if (kierownik != null)
            {
                Kadry.ElementyStruktury.AddRow(new ElementStruktury { Struktura = Struktura, Pracownik = p, Kierownik = kierownik });
                TT.StrukturyWniosek.AddRow(new StrukturaWniosek { Pracownik = p, Kierownik = kierownik, TypStruktury = TypStruktury.Role });
            }
            return p;
        }

        /// <summary>Binds the login to the employee as its web user.</summary>
        public Org LogIn(Pracownik p)
        {
            Login.WebUserInstance = new WebUserInstance(p);
            return this;
        }

        public Context Context() => new Context(Session);

        public T Add<T>(Table table, T row) where T : Row
        {
            table.AddRow(row);
            return row;
        }

        /// <summary>A running workflow of the definition with that symbol (defined on first use).</summary>
        public WFWorkflow Workflow(string symbol = "WF")
        {
            var wf = WFModule.GetInstance(Session);
            var definicja = wf.WFDefs.WgSymbolu[symbol] ?? Add(wf.WFDefs, new WFDefinition { Symbol = symbol });
            return Add(wf.Workflows, new WFWorkflow { WorkflowDefinition = definicja });
        }

        /// <summary>The day-th day counted from the first of this month (past the month's end it runs into the next).</summary>
        public static Date Day(int day) => Date.Today.FirstDayMonth().AddDays(day - 1);

        /// <summary>What the list shows, as "employee date" lines in list order.</summary>
        public static string[] Rows(object list, string date = "Dzien", string who = "Pracownik") =>
            ((IEnumerable)list).Cast<object>().Select(r => Read(r, who) + " " + Read(r, date)).ToArray();

        private static object Read(object row, string path) =>
            path.Split('.').Aggregate(row, (o, p) => o?.GetType().GetProperty(p)?.GetValue(o));
    }
}
