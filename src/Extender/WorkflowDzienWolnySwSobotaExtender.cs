/*
 * Gives a "Dzień wolny" workflow access to its DzienWolnySwSobota row, which is looked up by
 * workflow through TimeTrackingModule. It also manages a second link: the request that the
 * workflow asks to cancel. Assigning AnulowanieDzienWolnySwSobota returns any previously linked
 * request to Zatwierdzony and marks the new request as awaiting cancellation approval. The
 * read-only and visibility flags read that same link. GetListAnulowanieDzienWolnySwSobota lists
 * the logged-in employee's recent requests that are candidates for cancellation.
 */
namespace dorbenor.timetracking.Extender
{
  using System.Linq;
  using Soneta.Business;
  using Soneta.Kadry;
  using Soneta.Workflow;
  using dorbenor.timetracking.Enums;
  using dorbenor.timetracking.Helper;
  using dorbenor.timetracking.Model;

  /// <summary>
  /// Klasa - Extender tworzy dostęp do wymaganych obiektów w bazie dla workflow Dzień wolny.
  /// </summary>
  public class WorkflowDzienWolnySwSobotaExtender
  {
    #region Context

    /// <summary>
    /// Proptery context.
    /// </summary>
    [Context]
    public Context Context { get; set; }

    /// <summary>
    /// Context workflow.
    /// </summary>
    [Context]
    public WFWorkflow Workflow { get; set; }
    #endregion

    /// <summary>
    /// Właściwość, wymaganego obiektu przez context workflow Dzień wolny. 
    /// Umożliwia dostęp do obiektu - zarządzenia o rozliczenie i  pozostałych wolnych we wniosku obiegu "Dzień wolny".
    /// </summary>
    public DzienWolnySwSobota DzienWolnySwSobota
    {
      get
      {
        TimeTrackingModule ttModule = TimeTrackingModule.GetInstance(this.Context);
        return ttModule.DzienWolnySwSob.WgWFWorkflow[this.Workflow];
      }
    }

    public DzienWolnySwSobota AnulowanieDzienWolnySwSobota
    {
      get
      {
        // The WgAnulowanieWFWorkflow index can hold several rows for one workflow. Only the first
        // row is returned, or null when there are none.
        return
          TimeTrackingModule.GetInstance(this.Context).DzienWolnySwSob.WgAnulowanieWFWorkflow[this.Workflow].FirstOrDefault();

      }
      set
      {
        // The currently linked request is detached before the new value is handled. Reassigning
        // the same row therefore clears its fields first and then sets them again.
        var stareZarzadzenie = TimeTrackingModule.GetInstance(this.Context)
          .DzienWolnySwSob.WgAnulowanieWFWorkflow[this.Workflow].FirstOrDefault();

        if (stareZarzadzenie != null)
        {
          stareZarzadzenie.AnulowanieWFWorkflow = null;
          stareZarzadzenie.AnulowanieKierownik = null;
          stareZarzadzenie.StatusWniosku = StatusWniosku.Zatwierdzony;
          // The verifiers are copied to an array first, because removing items from the collection
          // while enumerating it would throw. Every verifier of the session is removed, not only
          // those tied to this row.
          foreach (Verifier verifier in stareZarzadzenie.Session.Verifiers.ToArray())
          {
            stareZarzadzenie.Session.Verifiers.Remove(verifier);
          }
        }
        // Assigning null only detaches the old request and links nothing new.
        if (value == null)
        {
          return;
        }
        value.StatusWniosku = StatusWniosku.AnulowanieOczekujeNaAkceptacje;
        value.AnulowanieWFWorkflow = this.Workflow;
        // The cancellation manager is taken from KierownikHelper for the request's own employee.
        value.AnulowanieKierownik = KierownikHelper.GetKierownik(value.Pracownik, false);
      }
    }

    public View GetListAnulowanieDzienWolnySwSobota()
    {
      // Any day in month M gives the first day of month M-1. The filter below keeps requests from
      // that day onward, including future ones.
      var minDate = Soneta.Types.Date.Today.AddMonths(-1).FirstDayMonth();
      Pracownik zalogowany = KierownikHelper.PracownikZalogowany(this.Workflow.Session);

      // Only requests dated from minDate onward. The listed statuses are excluded, so every
      // status not named here stays in the list.
      RowCondition warunek = new FieldCondition.GreaterEqual(nameof(DzienWolnySwSobota.Dzien), minDate);
      warunek &= new FieldCondition.NotEqual(nameof(DzienWolnySwSobota.StatusWniosku), StatusWniosku.Anulowana);
      warunek &= new FieldCondition.NotEqual(nameof(DzienWolnySwSobota.StatusWniosku), StatusWniosku.Odrzucony);
      warunek &= new FieldCondition.NotEqual(nameof(DzienWolnySwSobota.StatusWniosku), StatusWniosku.PowrotOczekujeNaAkceptacje);
      warunek &= new FieldCondition.NotEqual(nameof(DzienWolnySwSobota.StatusWniosku), StatusWniosku.Oczekuje);
      warunek &= new FieldCondition.NotEqual(nameof(DzienWolnySwSobota.StatusWniosku), StatusWniosku.AnulowanieZatwierdzony);
      warunek &= new FieldCondition.NotEqual(nameof(DzienWolnySwSobota.StatusWniosku), StatusWniosku.AnulowanieAnulowana);
      warunek &= new FieldCondition.NotEqual(nameof(DzienWolnySwSobota.StatusWniosku), StatusWniosku.AnulowanieOczekujeNaAkceptacje);
      warunek &= new FieldCondition.NotEqual(nameof(DzienWolnySwSobota.StatusWniosku), StatusWniosku.Oczekujacy);
      warunek &= new FieldCondition.NotEqual(nameof(DzienWolnySwSobota.StatusWniosku), StatusWniosku.PowrotZatwierdzony);
      // Requests whose workflow definition symbol is "RW" are also excluded.
      warunek &= new FieldCondition.NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "RW");
      
      // When the logged-in user maps to no employee, an empty View over WgWFWorkflow is returned,
      // so the caller still receives a View.
      if (zalogowany != null)
      {
        return TimeTrackingModule.GetInstance(this.Workflow.Session).DzienWolnySwSob.WgPracownik[zalogowany][warunek].CreateView();
      }
      return new View(TimeTrackingModule.GetInstance(this.Context).DzienWolnySwSob.WgWFWorkflow, new System.Collections.Generic.List<DzienWolnySwSobota>());


    }

    public bool IsReadOnlyAnulowanieWniosek
    {
      get
      {
        if (this.AnulowanieDzienWolnySwSobota == null)
        {
          return false;
        }
        // The request is editable when nothing is linked. Otherwise it is editable only while the
        // linked request is AnulowanieOczekujeNaAkceptacje.
        return !(this.AnulowanieDzienWolnySwSobota.StatusWniosku == StatusWniosku.AnulowanieOczekujeNaAkceptacje);
      }
    }

    public bool IsVisibilityPracownik
    {
      get
      {
        // With nothing linked, the null-conditional yields null, both comparisons are false, and
        // the result is false.
        return (this.AnulowanieDzienWolnySwSobota?.StatusWniosku == StatusWniosku.Oczekuje || this.AnulowanieDzienWolnySwSobota?.StatusWniosku == StatusWniosku.AnulowanieZatwierdzony);
      }
    }
  }
}
