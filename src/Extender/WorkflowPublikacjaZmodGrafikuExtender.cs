namespace dorbenor.timetracking.Extender
{
  using Soneta.Business;
  using Soneta.Workflow;
  using dorbenor.timetracking.Model;

  /// <summary>
  /// Klasa - Extender tworzy dostęp do wymaganych obiektów w bazie dla
  ///   workflow Zmodyfikowany Grafik.
  /// </summary>
  public class WorkflowPublikacjaZmodGrafikuExtender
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
    /// Właściwość, wymaganego obiektu przez context 
    ///   workflow Zmodyfikowany Grafik. 
    /// Umożliwia dostęp do obiektu.
    /// </summary>
    public ZmodfikowanyGrafik ZmodfikowanyGrafik
    {
      get
      {
        // Looks up the modified schedule whose workflow is this workflow, so the workflow form can
        // reach it through the context.
        TimeTrackingModule ttModule = TimeTrackingModule.GetInstance(this.Context);
        return ttModule.ZmodGrafiku.WgWFWorkflow[this.Workflow];
      }
    }
  }
}
