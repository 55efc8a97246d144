namespace dorbenor.timetracking.Extender
{
  using Soneta.Business;
  using Soneta.Business.App;
  using Soneta.Kadry;
  using dorbenor.timetracking.Model;

  /// <summary>
  /// Klasa ZmodfikowanyGrafik Extender.
  /// Umożliwia tworzenie widoków na zakładkach wybranych Ewidencji na karcie Pracownika.
  /// </summary>
  public class ZmodfikowanyGrafikExtender
  {
    #region Context

    [Context]
    public Session Session { get; set; }

    [Context]
    public Login Login { get; set; }

    [Context]
    public PracHistoria PracHistoria { get; set; }
    #endregion

    /// <summary>
    /// Tworzenie widoków na zakładkach dla Ewidencji Zmodfikoway Grafik.
    /// Umożliwia wyświetlanie wybranych Pracowników na wspólnej zakładce Ewidencji.
    /// </summary>
    /// <returns>Zwraca Widok zmodyfikowanych grafików, w których Pracownik z karty jest kierownikiem.</returns>
    public ViewInfo View()
    {
      var viewInfo = new ViewInfo();
      // The employee is read from PracHistoria only when the tab creates its view, so the card
      // currently open is used.
      viewInfo.CreateView += (_, args) =>
      {
        TimeTrackingModule ttModule = TimeTrackingModule.GetInstance(this.Session);
        // Lists modified schedules in which the card's employee is the manager.
        args.View = ttModule.ZmodGrafiku.WgKierownik[this.PracHistoria.Pracownik].CreateView();
      };

      return viewInfo;
    }
  }
}
