// The start: plays the host's part on the stand-ins — puts in a small organisation, then opens the
// add-on's lists and runs its worker as the host would, printing what each shows.
using System;
using System.Collections;
using dorbenor.timetracking;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Extender;
using dorbenor.timetracking.General;
using dorbenor.timetracking.General.PanelKierownikaCzasPracy;
using dorbenor.timetracking.Model;
using dorbenor.timetracking.UI.Workers;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using Soneta.Workflow;
using Soneta.Workflow.Config;
using Soneta.Workflow.WorkflowModule;

// Builds one session with manager Mazur over Adamska and Bielecki on a shared calendar, two
// absence definitions, Adamska's work day and start-hour and absence requests, each on its own
// workflow. It then opens the add-on's office and portal lists and the start-hour cancel pick list
// and prints each row. The web login moves between Mazur and Adamska, and the portal lists and
// helpers read the logged-in employee from it, so each switch has to come before the contexts it
// affects are created. It ends by adding an hourly leave through the manager panel and printing
// the work zones before and after.
var login = new Login();
var session = login.CreateSession(false, false);
var kadry = KadryModule.GetInstance(session);
var kalend = KalendModule.GetInstance(session);
var tt = TimeTrackingModule.GetInstance(session);
var wf = WFModule.GetInstance(session);

// The organisation: manager M over A and B, all full-time on an 8-hour calendar.
var kalendarz = new Kalendarz { Nazwa = "Standard" };
kalend.Kalendarze.AddRow(kalendarz);
var struktura = new StrukturaOrganizacyjna { Nazwa = "Podległość" };
kadry.StrukturyOrganizacyjne.AddRow(struktura);
// Registers this structure as KadryNET's subordination structure, which
// KierownikHelper.GetKierownik filters on; without it the ElementStruktury rows added below would
// not be found.
kadry.Config.KadryNET.Ogólne.StrukturaPodległości = struktura;
Pracownik Employee(string nazwisko, Pracownik kierownik)
{
    // Kod is the first three letters upper-cased, e.g. "Mazur" gives "MAZ"; a name shorter than
    // three characters makes Substring throw.
    var p = new Pracownik { Kod = nazwisko.Substring(0, 3).ToUpper(), Nazwisko = nazwisko };
    kadry.Pracownicy.AddRow(p);
    var h = new PracHistoria(p);
    kadry.Historie.AddRow(h);
    h.Etat.Kalendarz = kalendarz;
    // Employment starts on the first day of the month 36 months back and has no end, so it covers
    // every request date used below, the earliest being 12 months back.
    h.Etat.Okres = new FromTo(Date.Today.AddMonths(-36).FirstDayMonth(), Date.MaxValue);
    // Only subordinates get structure rows; the manager is passed null and has no manager of his
    // own.
    if (kierownik != null)
    {
        kadry.ElementyStruktury.AddRow(new ElementStruktury { Struktura = struktura, Pracownik = p, Kierownik = kierownik });
        tt.StrukturyWniosek.AddRow(new StrukturaWniosek { Pracownik = p, Kierownik = kierownik, TypStruktury = TypStruktury.Role });
    }
    return p;
}
var m = Employee("Mazur", null);
var a = Employee("Adamska", m);
var b = Employee("Bielecki", m);
// Mazur is the logged-in web user while the office list is opened.
login.WebUserInstance = new WebUserInstance(m);

// An absence definition a leave request may use, and one it may not.
var uw = new DefinicjaNieobecnosci { Kod = "UWYP", Nazwa = "Urlop wypoczynkowy", WniosekUrlopowy = true, TypOkresu = TypOkresuNieobecności.Godziny };
kalend.DefNieobecnosci.AddRow(uw);
kalend.DefNieobecnosci.AddRow(new DefinicjaNieobecnosci { Kod = "ZL", Nazwa = "Zwolnienie lekarskie" });

// A's work day today, 8:00-16:00.
var dzien = new DzienPracy(a, Date.Today);
kalend.DniPracy.AddRow(dzien);
var strefa = new StrefaPracy(dzien);
kalend.StrefyPracy.AddRow(strefa);
strefa.Praca.OdGodziny = new Time(8, 0);
strefa.Praca.Czas = new Time(8, 0);

// Requests, each on its own workflow.
WFWorkflow Workflow(string symbol)
{
    // A definition is created once per symbol and reused by later calls, but every call adds a new
    // WFWorkflow.
    var def = wf.WFDefs.WgSymbolu[symbol];
    if (def == null)
        wf.WFDefs.AddRow(def = new WFDefinition { Symbol = symbol });
    var w = new WFWorkflow { WorkflowDefinition = def };
    wf.Workflows.AddRow(w);
    return w;
}
var month = Date.Today.FirstDayMonth();
void Start(Pracownik p, Date d, StatusWniosku s) =>
    tt.StartHours.AddRow(new StartHour { Pracownik = p, OkresDzien = d, Okres = FromTo.Day(d), Kierownik = m, StatusWniosku = s, WFWorkflow = Workflow("SH") });
// Start hours fall on the month's first day, today, two months back and the month's second day, so
// the period filters of the lists decide which appear.
Start(a, month, StatusWniosku.Zatwierdzony);
Start(a, Date.Today, StatusWniosku.Nowy);
Start(a, month.AddMonths(-2), StatusWniosku.Zatwierdzony);
Start(b, month.AddDays(1), StatusWniosku.Zatwierdzony);
void Absence(Pracownik p, Date d, StatusWniosku s) =>
    tt.RejNieob.AddRow(new RejestracjaNieobecnosci { Pracownik = p, Data = d, DefinicjaNieobecnosci = uw, StatusWniosku = s, WFWorkflow = Workflow("RN") });
Absence(a, Date.Today, StatusWniosku.Nowy);
Absence(b, month, StatusWniosku.Zatwierdzony);
Absence(b, Date.Today.AddMonths(-12), StatusWniosku.Zatwierdzony);
Absence(m, Date.Today, StatusWniosku.Nowy);

void Show(string title, object list, Func<WniosekPracownika, Date> date)
{
    Console.WriteLine(title);
    foreach (WniosekPracownika r in (IEnumerable)list)
        Console.WriteLine($"  {r.Pracownik,-9} {date(r)}  {r.StatusWniosku,-12} {r.WFWorkflow}");
}
// The cast only holds for lists of StartHour rows.
Date OkresDzien(WniosekPracownika r) => ((StartHour)r).OkresDzien;

var biuro = new Context(session);
var lista = new StartHourViewInfo().Open(biuro);
Show($"Office list of start hours (StartHourViewInfo; period {biuro[typeof(FromTo)]}, every employee):", lista, OkresDzien);

// Switching to Adamska here makes both contexts created next belong to her.
login.WebUserInstance = new WebUserInstance(a);
Show("Portal, Adamska's own start hours (PracownikNetViewInfo<StartHour>):",
    new PracownikNetViewInfo<StartHour>().Open(new Context(session)), OkresDzien);

var anulowanie = new Context(session);
// The extender gets the same SH-ANUL workflow read back from this context.
anulowanie.Set(Workflow("SH-ANUL"));
Show("Adamska cancels a start hour: pick list (WorkflowStartHourExtender):",
    new WorkflowStartHourExtender { Context = anulowanie, Workflow = (WFWorkflow)anulowanie[typeof(WFWorkflow)] }.GetListAnulowanieStartHour(), OkresDzien);

login.WebUserInstance = new WebUserInstance(m);
var portal = new Context(session);
lista = new KierownikNetViewInfo<RejestracjaNieobecnosci>().Open(portal);
Show($"Portal, Mazur's subordinates' absence registrations (KierownikNetViewInfo<RejestracjaNieobecnosci>; period {portal[typeof(FromTo)]}):",
    lista, r => ((RejestracjaNieobecnosci)r).Data);

// The manager panel: an hourly leave 10:00-12:00 for Adamska today.
var ctx = new Context(session);
// Limits the manager panel parameters to today.
ctx.Set(FromTo.Day(Date.Today));
var pars = new RCPAddNieobecnosc.RcpAddNieobecnoscParams(ctx);
Console.WriteLine("Manager panel, RCPAddNieobecnosc for Adamska " + Date.Today + ", offered: " + string.Join(", ", (object[])pars.GetListDefNieobecnosci()));
Console.WriteLine("  zones before: " + string.Join(", ", dzien.Strefy));
// Takes the first offered definition, so the list must not be empty.
pars.DefNieobecnosci = pars.GetListDefNieobecnosci()[0];
pars.NieobecnoscGodzinowa = true;
pars.OdGodziny = new Time(10, 0);
pars.Czas = new Time(2, 0);
new RCPAddNieobecnosc { Context = ctx, Params = pars, Person = new Person(a) }.CreateNieobecność();
foreach (NieobecnośćPracownika n in a.Nieobecnosci)
    Console.WriteLine($"  absence: {n}, {n.OdGodziny}-{n.DoGodziny}");
Console.WriteLine("  zones after:  " + string.Join(", ", dzien.Strefy));
