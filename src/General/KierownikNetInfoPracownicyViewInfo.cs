/*
 * Builds the grid view for a supervisor's web panel, showing medical examinations, absence limits,
 * absences, employees or health and safety trainings, depending on the generic argument T. Each
 * filter starts from the subordinates of the logged-in supervisor, found through the configured
 * structure type. It is then narrowed by the optional employee, definition and period from the
 * parameters. Conditions for all five types are built, but only the view for T is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using dorbenor.timetracking;
using dorbenor.timetracking.Model;
using dorbenor.timetracking.Core;
using dorbenor.timetracking.Enums;

namespace dorbenor.timetracking.General;
public class KierownikNetInfoPracownicyViewInfo<T> : KierownikNetBaseViewInfo<T> where T : IRow
{
    protected override View ViewCreate(WnioskiNetParams pars)
    {
        var module = TimeTrackingModule.GetInstance(pars.Session);
        // The web user's host is cast to an employee and then looked up again by ID in the staff
        // module of the same session.
        var host = (Pracownik)pars.Session.Login.WebUserInstance.Host;
        var supervisor = KadryModule.GetInstance(pars.Session).Pracownicy[host.ID];
        var typStruktury = pars.Session.TimeTrackingCoreConfig().TypStruktury.ToTypStruktury();
        var pracownicy = StrukturaWniosek.GetPodwładniKierWidoki(supervisor, typStruktury);
        var moduleKadry = KadryModule.GetInstance(pars.Context.Session);
        var moduleKalend = KalendModule.GetInstance(pars.Context.Session);
        var iBadaniaLekarskieTable = moduleKadry.BadaniaLekarskie.WgPracownik.CreateView();
        RowCondition condBadaniaLekarskie = new FieldCondition.In(nameof(BadanieLekarskie.Pracownik), pracownicy.ToArray());

        if (pars.Pracownik != null)
            condBadaniaLekarskie &= new FieldCondition.Equal(nameof(BadanieLekarskie.Pracownik), pars.Pracownik);

        if (pars.DefinicjaBadaniaLekarskiego != null)
            condBadaniaLekarskie &= new FieldCondition.Equal(nameof(BadanieLekarskie.Definicja), pars.DefinicjaBadaniaLekarskiego);

        // The period filter is skipped for both the all-time and the empty period; Contain keeps
        // only examinations whose date falls inside the chosen period.
        if (pars.Okres != FromTo.All && pars.Okres != FromTo.Empty)
            condBadaniaLekarskie &= new FieldCondition.Contain(nameof(BadanieLekarskie.Termin), pars.Okres);

        RowCondition condLimNieobecnosci = new FieldCondition.In(nameof(LimitNieobecnosci.Pracownik), pracownicy.ToArray());

        if (pars.Pracownik != null)
            condLimNieobecnosci &= new FieldCondition.Equal(nameof(LimitNieobecnosci.Pracownik), pars.Pracownik);

        if (pars.DefinicjaLimitu != null)
            condLimNieobecnosci &= new FieldCondition.Equal(nameof(LimitNieobecnosci.Definicja), pars.DefinicjaLimitu);

        if (pars.Okres != FromTo.All && pars.Okres != FromTo.Empty)
            condLimNieobecnosci &= RowCondition.IsIntersected(nameof(LimitNieobecnosci.Okres), pars.Okres);

        RowCondition condNieobecnosci = new FieldCondition.In(nameof(Nieobecnosc.Zrodlo), pracownicy.ToArray());

        if (pars.Pracownik != null)
            condNieobecnosci &= new FieldCondition.Equal(nameof(Nieobecnosc.Zrodlo), pars.Pracownik);

        if (pars.Okres != FromTo.All && pars.Okres != FromTo.Empty)
        {
            // Absences are kept when their span overlaps the chosen period: they must end on or
            // after its start and begin on or before its end, so an absence from the 28th of one
            // month to the 3rd of the next still matches a period covering the whole next month.
            condNieobecnosci &= new FieldCondition.GreaterEqual($"{nameof(Nieobecnosc.Okres)}.To", pars.Okres.From);
            condNieobecnosci &= new FieldCondition.LessEqual($"{nameof(Nieobecnosc.Okres)}.From", pars.Okres.To);
        }
            

        if (pars.DefinicjaNieobecnosci != null)
            condNieobecnosci &= new FieldCondition.Equal(nameof(Nieobecnosc.Definicja), pars.DefinicjaNieobecnosci);

        // Employees are matched by their code strings rather than by row.
        RowCondition condListaPracownikow = new FieldCondition.In("Kod", pracownicy.Select(x => x.Kod).ToArray());

        if (pars.Pracownik != null)
            condListaPracownikow &= new FieldCondition.Equal(nameof(Pracownik.Kod), pars.Pracownik.Kod);

        // Here only the all-time period skips the bound, so an empty period still adds it;
        // employees are kept when their latest employment period ends on or after the period
        // start.
        if (pars.Okres != FromTo.All)
            condListaPracownikow &= new FieldCondition.GreaterEqual("Last.Etat.Okres.To", pars.Okres.From);

        RowCondition condSzkoleniaBHP = new FieldCondition.In(nameof(SzkolenieBHP.Pracownik), pracownicy.ToArray());

        if (pars.Pracownik != null)
            condSzkoleniaBHP &= new FieldCondition.Equal(nameof(SzkolenieBHP.Pracownik), pars.Pracownik);

        if (pars.DefinicjaSzkoleniaBHP != null)
            condSzkoleniaBHP &= new FieldCondition.Equal(nameof(SzkolenieBHP.Definicja), pars.DefinicjaSzkoleniaBHP);

        if (pars.Okres != FromTo.All && pars.Okres != FromTo.Empty)
            condSzkoleniaBHP &= new FieldCondition.Contain(nameof(SzkolenieBHP.Termin), pars.Okres);

        // Each supported row type maps to a factory and only the entry for T is invoked, so a T
        // not listed raises KeyNotFoundException from the dictionary indexer.
        return new Dictionary<Type, Func<View>>()
        {
            { typeof(BadanieLekarskie), () => moduleKadry.BadaniaLekarskie.WgPracownik[condBadaniaLekarskie].CreateView() },
            { typeof(LimitNieobecnosci), () => moduleKalend.LimNieobecnosci.WgPracownik[condLimNieobecnosci].CreateView() },
            { typeof(Nieobecnosc), () => moduleKalend.Nieobecnosci.WgDefinicja[condNieobecnosci].CreateView() },
            { typeof(Pracownik), () => moduleKadry.Pracownicy.WgKodu[condListaPracownikow].CreateView() },
            { typeof(SzkolenieBHP), () => moduleKadry.SzkoleniaBHP.WgPracownik[condSzkoleniaBHP].CreateView() }
        }[typeof(T)]();
    }
}
