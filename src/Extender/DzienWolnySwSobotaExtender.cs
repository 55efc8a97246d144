namespace dorbenor.timetracking.Extender
{
  using Soneta.Business;
  using Soneta.Business.App;
  using Soneta.Kadry;
  using Soneta.Workflow;
  
  using dorbenor.timetracking.Enums;
  using dorbenor.timetracking.Model;
  using dorbenor.timetracking.Helper;
  
  /// <summary>
  /// Klasa DzienWolnySwSobota Extender.
/// Umożliwia tworzenie widoków na zakładkach wybranych Ewidencji na karcie Pracownika.
  /// </summary>
  public class DzienWolnySwSobotaExtender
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
    /// Tworzenie widoków na zakładkach dla Ewidencji Zarządzenie Rozliczeniem Pozostałych Wolnych.
    /// Umożliwia wyświetlanie wybranych Pracowników na wspólnej zakładce Ewidencji.
    /// </summary>
    /// <returns>Zwraca Widok wniosków Pracownika z karty.</returns>
    public ViewInfo View()
    {
      var viewInfo = new ViewInfo();
      // The employee is read from PracHistoria only when the tab creates its view, so the card
      // currently open is used.
      viewInfo.CreateView += (_, args) =>
      {
        TimeTrackingModule ttModule = TimeTrackingModule.GetInstance(this.Session);
        // Shows only the requests of the employee from the card.
        args.View = ttModule.DzienWolnySwSob.WgPracownik[this.PracHistoria.Pracownik].CreateView();
      };

      return viewInfo;
    }
  }
}
