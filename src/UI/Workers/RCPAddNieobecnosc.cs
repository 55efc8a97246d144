/*
 * Adds an absence for the current person's employee in one transaction, using the period,
 * definition and hours from the nested parameters object. An hourly absence needs an existing work
 * day and cuts its time out of that day's work zones by splitting, shortening or deleting them; a
 * whole-day absence instead removes the day's work day with its deletable zones. Occasional leave
 * is checked against a per-reason day limit, all verifiers run, and only then is the transaction
 * committed. The parameters object keeps an hourly absence to one day and decides which fields are
 * shown.
 */
using dorbenor.timetracking.Core;
using dorbenor.timetracking.UI;
using dorbenor.timetracking.General.PanelKierownikaCzasPracy;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Langs;
using Soneta.Tools;
using Soneta.Types;
using System;
using System.Linq;

namespace dorbenor.timetracking.UI.Workers;

public class RCPAddNieobecnosc
{
    [Context]
    public Context Context { get; set; }

    [Context]
    public RcpAddNieobecnoscParams Params { get; set; }

    [Context]
    public Person Person { get; set; }

    [Action("Dodaj nieobecność",
    Mode = ActionMode.Progress,
    Target = ActionTarget.ToolbarWithText)]
    public void CreateNieobecność()
    {
        // Commit is reached only after verification, so any exception before it leaves the
        // transaction uncommitted.
        using (ITransaction transaction = Context.Session.Logout(true))
        {
            try
            {
                var module = KalendModule.GetInstance(Context.Session);
                var pracownik = Person.Pracownik;
                // The work day is looked up at the first day of the period only; an hourly absence
                // without one is refused before any row is added.
                var dzienPracy = module.DniPracy.WgPracownik[pracownik][Params.Okres.From];
                if (dzienPracy == null && Params.NieobecnoscGodzinowa)
                {
                    throw new Exception(CoreTools.Translate("Najpier stworz dzien pracy aby dodac nieobecnosc godzinowa"));
                }
                var nieobecnosc = new NieobecnośćPracownika(Person.Pracownik);

                KalendModule.GetInstance(Context.Session).Nieobecnosci.AddRow(nieobecnosc);
                nieobecnosc.Okres = Params.Okres;
                nieobecnosc.Definicja = Params.DefNieobecnosci;

                if (Params.NieobecnoscGodzinowa)
                {
                    if (Time.IsEmptyOrZero(Params.Czas)) throw new Exception(CoreTools.Translate("Czas nieobecności godzinowej nie może byc zerowy"));
                    nieobecnosc.OdGodziny = Params.OdGodziny;
                    // The end hour is start plus duration, e.g. from 10:00 for 2:00 gives 12:00.
                    nieobecnosc.DoGodziny = Params.OdGodziny + Params.Czas;
                    AddCzasPracy(Params);
                }
                else if (dzienPracy != null)
                {
                    // For a whole-day absence, zones that allow deletion are removed and then the
                    // work day itself.
                    foreach (var sp in dzienPracy.Strefy)
                    {
                        if (sp.GetCanDelete())
                        {
                            sp.Delete();
                        }
                    }
                    dzienPracy.Delete();
                }
                // UWYP is compared exactly, uok in lower case; for uok the chosen reason is also
                // checked against its day limit.
                if (Params.DefNieobecnosci?.Kod == "UWYP")
                {
                    nieobecnosc.Urlop.Przyczyna = Params.PrzyczynaUrlopu;
                }
                if (Params.DefNieobecnosci?.Kod.ToLower() == "uok")
                {
                    nieobecnosc.Okolicznosciowy.Przyczyna = Params.PrzyczynaUrlopuOkolicznościowego;
                    UrlopOkolicznosciowyVerifier(Params.PrzyczynaUrlopuOkolicznościowego, Params.Okres);
                }
                Person.Pracownik.Session.Verifiers.VerifyAllErrors();
                transaction.Commit();
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception carrying only the original message.
                throw new Exception(e.Message ?? "");
            }
        }
    }

    /// <summary>
    /// Trims the zones of the work day at the period start so they no longer cover the absence
    /// span, throwing when there is no work day or the absence does not lie inside one span of the
    /// flattened zone times.
    /// </summary>
    public void AddCzasPracy(RcpAddNieobecnoscParams pars)
    {
        var module = KalendModule.GetInstance(Context.Session);
        var pracownik = Person.Pracownik;
        var dzienPracy = module.DniPracy.WgPracownik[pracownik][pars.Okres.From];
        if (dzienPracy == null)
        {
            throw new Exception(CoreTools.Translate("Aby dodać nieobecność godzinową w pierwszej kolejnosci stworz dzien pracy."));
        }
        var czasNieobecnosci = new FromTime(pars.OdGodziny, pars.Czas);

        FromTimes fromTimes = FromTimes.Empty;
        foreach (StrefaPracy sp in dzienPracy.Strefy)
        {
            fromTimes = fromTimes.Add(new FromTime(sp.OdGodziny, sp.Czas));
        }

        var czasyPracy = fromTimes.ToFlat();

        bool pasuje = false;

        // The absence must start and end within the same span, e.g. with a span 08:00 to 16:00 an
        // absence 10:00 to 12:00 fits and one from 15:00 to 17:00 does not.
        foreach (var czasPracy in czasyPracy)
            if (czasNieobecnosci.From >= czasPracy.From &&
                czasNieobecnosci.From < czasPracy.To &&
                czasNieobecnosci.To > czasPracy.From &&
                czasNieobecnosci.To <= czasPracy.To)
            {
                pasuje = true;
            }

        if (!pasuje)
        {
            throw new Exception(CoreTools.Translate("Czas nieobcności nie zawiera sie w czasie pracy"));
        }

        foreach (StrefaPracy sp in dzienPracy.Strefy)
        {
            var czas = new FromTime(sp.OdGodziny, sp.Czas);
            if (czas.IsIntersection(czasNieobecnosci))
            {
                var iloczyn = czas.Intersection(czasNieobecnosci);
                // A zone wholly covered by the absence is deleted.
                if (czas == iloczyn)
                {
                    sp.Delete();
                }
                else if (sp.Praca.OdGodziny < czasNieobecnosci.From && sp.Praca.DoGodziny > czasNieobecnosci.To)
                {
                    // The absence lies strictly inside the zone, so it is split: a zone from 08:00
                    // lasting 8:00 with an absence 10:00 to 12:00 keeps 2:00 from 08:00, and a new
                    // zone of the same definition starts at 12:00 with 8:00 - 2:00 - 2:00 = 4:00.
                    var koncowkaStrefy = sp.Praca.Czas;
                    sp.Praca.Czas = iloczyn.From - sp.Praca.OdGodziny;
                    var nowaStrefa = new StrefaPracy(dzienPracy);
                    module.StrefyPracy.AddRow(nowaStrefa);
                    nowaStrefa.Definicja = sp.Definicja;
                    nowaStrefa.Praca.OdGodziny = iloczyn.To;
                    nowaStrefa.Praca.Czas = koncowkaStrefy - sp.Praca.Czas - iloczyn.Time;
                }
                else
                {
                    // The overlap sits at one end: the zone loses its length, and when it covers
                    // the zone start the start moves to the overlap end, e.g. zone 08:00 to 12:00
                    // with overlap 08:00 to 09:00 becomes 09:00 lasting 3:00.
                    sp.Praca.Czas -= iloczyn.Time;
                    if (iloczyn.Contain(sp.Praca.OdGodziny))
                    {
                        sp.Praca.OdGodziny = iloczyn.To;
                    }
                }
            }
        }
        // A day left with no zones is removed.
        if (dzienPracy.Strefy.Count == 0)
        {
            dzienPracy.Delete();
        }
    }

    /// <summary>
    /// Compares the planned norm's day count over the period with the limit for the reason: two
    /// days for the first two reasons, one day for the next three, zero for any other, e.g. a move
    /// over two norm days throws.
    /// </summary>
    public void UrlopOkolicznosciowyVerifier(PrzyczynaUrlopuOkolicznościowego przyczyna, FromTo okres)
    {
        int limit = 0;
        string limitStr = "";
        switch (przyczyna)
        {
            case PrzyczynaUrlopuOkolicznościowego.UrodzeniePowiatowizny:
            case PrzyczynaUrlopuOkolicznościowego.ŚmierćMałżonkaLubDziecka:
                limit = 2;
                limitStr = CoreTools.Translate("2 dni");
                break;
            case PrzyczynaUrlopuOkolicznościowego.Przeprowadzka:
            case PrzyczynaUrlopuOkolicznościowego.ŚlubZstępny:
            case PrzyczynaUrlopuOkolicznościowego.ŚmierćRodzicaLubPrzybranegoRodzica:
                limit = 1;
                limitStr = CoreTools.Translate("1 dzień");
                break;
        }

        var norma = new KalkulatorPlanu(Person.Pracownik).Norma(okres, Array.Empty<Bool.Item>());

        if (norma.Dni > limit)
        {
            throw new Exception(string.Format(dorbenor.timetracking.UI.Strings.Ver_LimitOkolicznosciowy, limitStr));
        }
    }

    public class RcpAddNieobecnoscParams : ContextBase
    {
        FromTo _okres;
        bool _nieobecnoscGodzinowa;
        DefinicjaNieobecnosci _defNieobecnosci;

        public RcpAddNieobecnoscParams(Context context) : base(context)
        {
            // The period starts as the FromTo already in the context, and the occasional leave
            // reason defaults to ŚlubZstępny.
            _okres = (FromTo)base.Context[typeof(FromTo)];
            _nieobecnoscGodzinowa = false;

            PrzyczynaUrlopuOkolicznościowego = PrzyczynaUrlopuOkolicznościowego.ŚlubZstępny;
        }

        [Priority(0)]
        public DefinicjaNieobecnosci DefNieobecnosci
        {
            get { return this._defNieobecnosci; }
            set
            {
                // A different definition clears the hourly flag through the field, so hours are
                // not zeroed; UWYP also presets the leave reason to Wypoczynkowy.
                if (value != this._defNieobecnosci)
                {
                    this._nieobecnoscGodzinowa = false;
                }
                if (value?.Kod == "UWYP")
                {
                    this.PrzyczynaUrlopu = PrzyczynaUrlopu.Wypoczynkowy;
                }
                this._defNieobecnosci = value;
            }
        }
        public DefinicjaNieobecnosci[] GetListDefNieobecnosci()
        {
            var moduleKalend = KalendModule.GetInstance(this.Session);
            return moduleKalend.DefNieobecnosci.WgKodu.Where(x => x.WniosekUrlopowy).ToArray();
        }

        [Priority(2)]
        public bool NieobecnoscGodzinowa
        {
            get { return this._nieobecnoscGodzinowa; }
            set
            {
                if (value)
                {
                    // Switching hourly mode on cuts a multi-day period to its first day, e.g. days
                    // 1 to 3 become day 1 to 1; switching it off zeroes start and duration.
                    if (_okres.Days > 1)
                    {
                        this._okres = new FromTo(this._okres.From, this._okres.From);
                    }
                }
                else
                {
                    this.OdGodziny = Time.Zero;
                    this.Czas = Time.Zero;
                }
                this._nieobecnoscGodzinowa = value;
            }
        }

        [Hidden]
        public bool IsVisibleNieobecnoscGodzinowa()
        {
            if (this.DefNieobecnosci == null)
            {
                return false;
            }
            else
            {
                return (TypOkresuNieobecności.Godziny == this.DefNieobecnosci.TypOkresu);
            }
        }

        [Priority(1)]
        public FromTo Okres
        {
            get { return this._okres; }
            set
            {
                // While hourly mode is on, a multi-day period is stored as its first day only.
                if (this._nieobecnoscGodzinowa && value.Days > 1)
                {
                    this._okres = new FromTo(value.From, value.From);
                }
                else
                {
                    this._okres = value;
                }
            }
        }

        [Priority(2)]
        public Time OdGodziny { get; set; }
        public bool IsVisibleOdGodziny()
        {
            return this._nieobecnoscGodzinowa;
        }

        [Priority(3)]
        public Time Czas { get; set; }
        public bool IsVisibleCzas()
        {
            return this._nieobecnoscGodzinowa;
        }

        public PrzyczynaUrlopu PrzyczynaUrlopu { get; set; }
        public PrzyczynaUrlopu[] GetListPrzyczynaUrlopu()
        {
            return new PrzyczynaUrlopu[] {
                    PrzyczynaUrlopu.Wypoczynkowy,
                    PrzyczynaUrlopu.NaOpiekeNadDzieckiem
                };
        }
        public bool IsVisiblePrzyczynaUrlopu()
        {
            return this._defNieobecnosci?.Kod == "UWYP";
        }
        [Translate]
        public PrzyczynaUrlopuOkolicznościowego PrzyczynaUrlopuOkolicznościowego { get; set; }
        public bool IsVisiblePrzyczynaUrlopuOkolicznościowego()
        {
            if (_defNieobecnosci == null)
                return false;
            else
                return _defNieobecnosci.Kod.ToLower() == "uok";
        }
    }
}
