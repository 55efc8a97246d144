/*
 * Collects the DzienWolnySwSobota requests for the employee and plan day taken from the context
 * and returns them together in one plain list.
 */
namespace dorbenor.timetracking.Extender
{
  using System.Collections.Generic;
  using System.Linq;
  using Soneta.Business;
  using Soneta.Business.App;
  using Soneta.Kadry;
  using Soneta.Kalend;
  using Soneta.Workflow;
  using dorbenor.timetracking.Enums;
  using dorbenor.timetracking.Model;

  /// <summary>
  /// Klasa - Extender.
  /// WnioskiPracowniczeDzienPlanu - lista wniosków dla pracownika.
  /// </summary>
  public class WnioskiPracowniczeDzienPlanuExtender
  {
    #region Context

    [Context]
    public Session Session { get; set; }

    [Context]
    public Login Login { get; set; }

    [Context]
    public DzienPlanu DzienPlanu { get; set; }

    [Context]
    public Pracownik Pracownik{ get; set; }


    #endregion

    /// <summary>
    /// Funkcja zwraca widoki obiektu WnioskiPracowniczeDzienPlanu
    /// </summary>
    public object View()
    {
      TimeTrackingModule ttModule = TimeTrackingModule.GetInstance(this.Session);
      // Both lookups use the same key, the employee and the plan day's date, but read two
      // different indexes. The rows from WgPracownikDzien come first in the list, followed by the
      // rows from WgPracownikDzienSob.
      var wnioskiDzien = ttModule.DzienWolnySwSob.WgPracownikDzien[this.Pracownik, this.DzienPlanu.Data];
      var wnioskiSobota = ttModule.DzienWolnySwSob.WgPracownikDzienSob[this.Pracownik, this.DzienPlanu.Data];
      List<DzienWolnySwSobota> wnioskiKadry = new List<DzienWolnySwSobota>();
      wnioskiKadry.AddRange(wnioskiDzien);
      wnioskiKadry.AddRange(wnioskiSobota);

      // The result is a List, not a View. It is empty when neither index has rows for this key.
      return wnioskiKadry;
    }
  }
}
