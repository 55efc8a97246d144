namespace dorbenor.timetracking.Extender
{
  using Soneta.Business;
  using Soneta.Kadry;
  using Soneta.Workflow;
  using dorbenor.timetracking.Model;


  /// <summary>
  /// Klasa - Extender tworzy dostęp do wymaganych obiektów w bazie dla workflow Dzień wolny Kierownik.
  /// </summary>
  public class WorkflowDzienWolnySwKierownikExtender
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
    /// Właściwość, wymaganego obiektu przez context workflow Dzień wolny Kierownik. 
    /// Umożliwia dostęp do obiektu - Planowanie dni wolnych Kierowników we wniosku obiegu "Dzień wolny Kierownika".
    /// </summary>
    public DzienWolnySwKierownik DzienWolnySwKierownik
    {
      get
      {
        // Looks up the manager free-day record whose workflow is this workflow, so the workflow
        // form can reach it through the context.
        TimeTrackingModule ttModule = TimeTrackingModule.GetInstance(this.Context);
        return ttModule.DzienWolnySwKier.WgWFWorkflow[Workflow];
      }
    }
  }
}
