/*
 * Computes an employee's absence-limit figures for a dashboard and starts absence workflows. The
 * employee is the explicit Pracownik or, failing that, the logged web operator; with neither,
 * every figure is zero. Limity selects the employee's limits for the year whose definitions are in
 * the module's LimityKafla, sorted by start. ObliczSkladoweLimitow sums those limits,
 * CzasNieobecnosciWRoku sums the absence time counted against them, and Pozostalo turns the
 * difference into days. NaDzien is the reference date for all of them.
 */
#region

using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Kalend.Config;
using Soneta.Tools;
using Soneta.Types;
using Soneta.Workflow;
using Soneta.Workflow.Config;
using dorbenor.timetracking.Model;
using System;
using System.Linq;

#endregion

namespace dorbenor.timetracking.Extender;

public class NieobecnosciDashboardExtender
{
    [Context]
    public Session Session { get; set; }

    public Pracownik Pracownik { get; set; }

    public Date NaDzien { get; set; } = Date.Today;

    private Pracownik PobierzPracownika()
    {
        return Pracownik ?? Session.WebOperator as Pracownik;
    }

    /// <summary>
    /// Example: carry-over 8 h, limit 160 h, change 0 h and 48 h used leave 120 h. With an 8 h norm
    /// and wymiar 1 that is 15 days; with wymiar 0.5 it is 30.
    /// </summary>
    public double Pozostalo
    {
        get
        {
            var (przeniesienie, limit, zmiana, norma, wymiar) = ObliczSkladoweLimitow();
            var wykorzystane = CzasNieobecnosciWRoku();
            var bilans = przeniesienie + limit + zmiana - wykorzystane;
            return Math.Round(Dni(norma, wymiar, bilans), 2);
        }
    }

    /// <summary>
    /// Counts only limits already started on NaDzien, matching the accumulation in
    /// ObliczSkladoweLimitow.
    /// </summary>
    public decimal Podstawa => Limity().Where(l => l.Okres.From <= NaDzien).Sum(l => l.PodstawaGodz);

    private (Time Przeniesienie, Time Limit, Time Zmiana, Time Norma, double Wymiar) ObliczSkladoweLimitow()
    {
        var pracownik = PobierzPracownika();
        if (pracownik == null)
            return default;

        var zmiana = Time.Zero;
        var przeniesienie = Time.Zero;
        var limit = Time.Zero;
        var poprzedni = Date.Empty;
        Time norma = Time.Zero;
        double wymiar = 0;

        foreach (var limitDl in Limity())
        {
            // Norm and wymiar come from the history at the earlier of employment end and limit
            // end, so after the loop they reflect the last listed limit.
            var koniecHistorii = pracownik[NaDzien].Etat.OkresZatrudnienia.To;
            var koniec = koniecHistorii <= limitDl.Okres.To ? koniecHistorii : limitDl.Okres.To;
            var historia = pracownik[koniec];
            norma = historia.Etat.Kalendarz.NormaDobowa;
            wymiar = (double)historia.Etat.Zaszeregowanie.Wymiar;
            if (limitDl.Okres.From <= NaDzien)
            {
                // A gap of more than one day after the previous limit discards the sums. Example:
                // if the previous limit ends on day d, a limit starting on d+1 continues and one
                // starting on d+5 restarts.
                if (poprzedni != Date.Empty && poprzedni + 1 < limitDl.Okres.From)
                {
                    zmiana = Time.Zero;
                    przeniesienie = Time.Zero;
                    limit = Time.Zero;
                }
                else if (limitDl.Okres.From.Month == 1)
                {
                    // Carry-over is added only for a limit starting on the first of January that
                    // did not trigger a gap reset.
                    if (limitDl.Okres.From.Day == 1)
                        przeniesienie += limitDl.PrzeniesienieGodz;
                }

                limit += limitDl.LimitGodz;
                zmiana += limitDl.ZmianaGodz;
            }

            // This is set for every limit, including future ones, so the gap check always compares
            // neighbours in the sorted list.
            poprzedni = limitDl.Okres.To;
        }

        return (przeniesienie, limit, zmiana, norma, wymiar);
    }

    public object OtworzSzczegolyLimitow()
    {
        return new NavigationResult(CoreTools.TranslateIgnore("Pulpit pracownika/Czas pracy i nieobecności/Limity nieobecności"))
        {
            Target = NavigationTarget.Panel,
        };
    }


    public object NewNieobecnosc()
    {
        return StartWf("WN");
    }

    public object NewAnulowanieNieobecnosc()
    {
        return StartWf("AWN");
    }

    /// <summary>
    /// The definition is found in this session and then re-read in a fresh session, where the
    /// process UI starts with an empty context bound to that session.
    /// </summary>
    private object StartWf(string symbol)
    {
        var defworkflow = Session.GetWorkflow().WFDefs.WgSymbolu[symbol];
        var session = Session.Login.CreateSession(false, false);
        var context = Context.Empty.Clone(session);
        return ((WFDefinition)session[defworkflow]).GetStartPoint().StartProcessUI(null, context);
    }

    public bool IsVisible()
    {
        return true;
    }

    private double Dni(Time norma, double wymiar, Time czas)
    {
        // A zero norm or wymiar yields 0 instead of dividing by zero.
        if (norma == Time.Zero || wymiar == 0)
            return 0;
        return czas / norma / wymiar;
    }

    private LimitNieobecnosci[] Limity()
    {
        var pracownik = PobierzPracownika();
        if (pracownik == null)
            return [];
        var ph = pracownik[NaDzien];

        var definicje = TimeTrackingModule.GetInstance(Session).LimityKafla.WgDefLimituNieob.Select(lk => lk.DefLimituNieob).ToArray();

        // The employment period is combined with the calendar year of NaDzien by FromTo's *
        // operator.
        var roczek = ph.Etat.OkresZatrudnienia * FromTo.Year(NaDzien);

        RowCondition warunek = new FieldCondition.GreaterEqual("Okres.From", roczek.From)
                               & new FieldCondition.LessEqual("Okres.To", roczek.To)
                               & new FieldCondition.In("Definicja", definicje);

        var limity = Session.GetKalend().LimNieobecnosci.WgPracownik[pracownik][warunek];
        // The gap check in ObliczSkladoweLimitow relies on this start-date order.
        return limity.OrderBy(l => l.Okres.From).ToArray();
    }

    private Time CzasNieobecnosciWRoku()
    {
        var pracownik = PobierzPracownika();
        if (pracownik == null)
            return Time.Zero;
        var kalk = new KalkulatorPracy(pracownik);
        var ph = pracownik[NaDzien];
        var roczek = ph.Etat.OkresZatrudnienia * FromTo.Year(NaDzien);
        var wykorzystano = Time.Zero;
        var definicje = TimeTrackingModule.GetInstance(Session).LimityKafla.WgDefLimituNieob
            .Select(lk => lk.DefLimituNieob).ToArray();
        foreach (var n in kalk.Nieobecnosci(roczek, true))
        {
            // An absence counts only when the employee has a limit this year and the absence
            // definition's Limit is one of the tile definitions.
            if (Limity().FirstOrDefault() != null)
                if (definicje.Contains(n.Definicja.Limit))
                {
                    // A one-day absence with a positive norm uses that norm; any other absence
                    // uses the planned norm over its part inside roczek.
                    if (n.Okres.Days == 1 && n.Norma > Time.Zero)
                        wykorzystano += n.Norma;
                    else
                        wykorzystano += kalk.Plan.Norma(n.Okres * roczek).Czas;
                }
        }

        return wykorzystano;
    }
}
