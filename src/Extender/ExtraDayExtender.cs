namespace dorbenor.timetracking.Extender
{
  using Soneta.Business;
  using Soneta.Business.App;
  using Soneta.Kadry;
  using Soneta.Workflow;
  using dorbenor.timetracking.Enums;
  using dorbenor.timetracking.Model;

  /// <summary>
  /// Klasa ExtraDay Extender.
  /// Umożliwia tworzenie widoków na zakładkach wybranych Ewidencji na karcie Grafiku Kalendarza.
  /// </summary>
  public class ExtraDayExtender
  {
    #region Context

    [Context]
    public Session Session { get; set; }

    [Context]
    public Login Login { get; set; }

    [Context]
    public GrafikKalendarz GrafikKalendarz { get; set; }
    #endregion

    public bool IsVisibleExtraDays
    {
      // The tab appears only when extra days off are enabled on the calendar schedule.
      get { return this.GrafikKalendarz.ExtraDaysOff; }
    }

    /// <summary>
    /// Tworzenie widoków na zakładkach dla Ewidencji Dodatkowych Dni Wolnych.
    /// Widok wyświetla dane tylko na wskazanej zakładce dla określonego Grafiku Kalendarza.
    /// </summary>
    /// <returns>Zwraca Widok dla Grafiku Kalendarza, przypisanego do zakładki Ewidencji.</returns>
    public ViewInfo View
    {
      get
      {
        // A new ViewInfo is created on every read of this property.
        var viewInfo = new ViewInfo();
        viewInfo.CreateView += (_, args) =>
        {
          TimeTrackingModule ttModule = TimeTrackingModule.GetInstance(this.Session);
          // Filtered to the schedule from the current context, so each schedule sees only its own
          // extra days.
          args.View = ttModule.ExtraDays.WgGrafikKalendarz[this.GrafikKalendarz].CreateView();
        };

        return viewInfo;
      }
    }
  }
}
