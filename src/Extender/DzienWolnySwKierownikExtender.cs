namespace dorbenor.timetracking.Extender
{
  using Soneta.Business;
  using Soneta.Business.App;
  using Soneta.Kadry;
  using dorbenor.timetracking.Model;
  
  /// <summary>
  /// Klasa DzienWolnySwKierownik Extender.
/// Umożliwia tworzenie widoków na zakładkach wybranych Ewidencji na karcie Pracownika.
  /// </summary>
  public class DzienWolnySwKierownikExtender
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
    /// Tworzenie widoków na zakładkach dla Ewidencji Planowanie Dni Wolnych Kierowników.
    /// Umożliwia wyświetlanie wybranych Pracowników na wspólnej zakładce Ewidencji.
    /// </summary>
    /// <returns>Zwraca Widok dni wolnych Pracownika z karty.</returns>
    public ViewInfo View()
    {
      var viewInfo = new ViewInfo();
      // The employee is read from PracHistoria only when the tab creates its view, so the card
      // currently open is used.
      viewInfo.CreateView += (_, args) =>
      {
        TimeTrackingModule ttModule = TimeTrackingModule.GetInstance(this.Session);
        // Shows only the manager free days of the employee from the card.
        args.View = ttModule.DzienWolnySwKier.WgPracownik[this.PracHistoria.Pracownik].CreateView();
      };

      return viewInfo;
    }
  }
}
