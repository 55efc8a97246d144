/*
 * Page extender for the schedule page. The page is always visible, a new config object is built on
 * the session at each read, and the calendar filter view over all GrafikiKal is created once per
 * extender and then reused.
 */
namespace dorbenor.timetracking.place {
  using Soneta.Business;
  using dorbenor.timetracking.Model;

  public class TimeTrackingGrafikExtender
  {
    public bool PageVisible
    {
      get
      {
        return true;
      }
    }
    public TimeTrackinGrafikConfig TimeTrackinGrafikConfig
    {
      get
      {
        return new TimeTrackinGrafikConfig(this.Session);
      }
    }
     
    ViewInfo _kalendarzFiltr;
    public ViewInfo KalendarzFiltrView()
    {
      var info = new ViewInfo();
      info.CreateView += (_, args) =>
      {
        args.View = TimeTrackingModule.GetInstance(this.Session).GrafikiKal.CreateView();
      };
      return info;
    }

    public ViewInfo KalendarzFiltr
    {
      get
      {
        // The first access builds the ViewInfo, and later accesses return the same instance.
        return this._kalendarzFiltr ?? (this._kalendarzFiltr = this.KalendarzFiltrView());
      }
    }
    #region Context

    [Context]
    public Session Session { get; set; }
    #endregion
  }
}
