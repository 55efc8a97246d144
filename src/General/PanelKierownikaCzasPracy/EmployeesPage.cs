namespace dorbenor.timetracking.General.PanelKierownikaCzasPracy
{
  using System.Linq;
  using System.Collections.Generic;
  using Soneta.Business;
  using Soneta.Business.UI;

  /// <summary>
  /// Klasa implemetujaca zakładkę Podwładni w panelu kierownika w PORTALU.
  /// </summary>
  public partial class EmployeesPage
  {
    /// <summary>
    /// Built once and reused, so the event handlers are attached only once per page.
    /// </summary>
    private ViewInfo _customViewInfo;
    public static bool IsVisible(Context context)
    {
      var config = dorbenor.timetracking.Model.TimeTrackingConfig.GetTimeTrackingConfig(context.Session);
      return config.WidocznaZakladkaCzasPracyRcp;
    }

    public ViewInfo CustomViewInfo
    {
      get
      {
        return this.CreateViewInfo();
      }
    }

    /// <summary>
    /// Lazily creates the view info. Later calls return the same instance with the same handlers.
    /// </summary>
    private ViewInfo CreateViewInfo()
    {
      if (this._customViewInfo != null)
      {
        return this._customViewInfo;
      }

      this._customViewInfo = new ViewInfo();
      this._customViewInfo.InitContext += ViewInfo_InitContext;
      this._customViewInfo.CreateView += ViewInfo_CreateView;
      this._customViewInfo.Action += _customViewInfo_Action;
      this._customViewInfo.UpdateDataSource += _customViewInfo_UpdateDataSource;
      return this._customViewInfo;
    }

    public int FocusetData { get; set; }

    /// <summary>
    /// Replaces the focused row with a Person loaded by employee ID from a new session and keeps
    /// that ID in FocusetData. The cast requires the focused data to be a Person.
    /// </summary>
    private void _customViewInfo_Action(object sender, ActionEventArgs e)
    {
      var session = e.Context.Session.Login.CreateSession(false,false);
      var person = new Person(Soneta.Kadry.KadryModule.GetInstance(session).Pracownicy[((Person)e.FocusedData).Pracownik.ID]);
      this.FocusetData = person.Pracownik.ID;
      e.FocusedData = person;
    }

    /// <summary>
    /// Inicjalizacja context. Tworzenie listy podwładnych w poszczególny obiekt.
    /// </summary>
    /// <param name="sender">Obiekt wywołujący zdarzenie – wyzwalacz.</param>
    /// <param name="args"> Zawiera dane zdarzenia.</param>
    private void ViewInfo_InitContext(object sender, ContextEventArgs args)
    {
      // The subordinate list is built only when the context holds none yet. Reopening keeps the
      // existing list and its Edytowany flags.
      if (this.GetListFromContext(args.Context) == null)
      {
        args.Context.Set(PersonGenerator.GetPeople(args.Context.Session));
      }
    }
    /// <summary>
    /// Tworzenie nowego widoku.
    /// </summary>
    /// <param name="sender">Obiekt wywołujący zdarzenie – wyzwalacz.</param>
    /// <param name="args">Zawiera dane zdarzenia.</param>
    private void ViewInfo_CreateView(object sender, CreateViewEventArgs args)
    {
      var list = GetListFromContext(args.Context);
      // Relies on InitContext having stored the list; if it has not, list is null and ToArray
      // throws.
      args.DataSource = list.ToArray();
    }

    /// <summary>
    /// Funkcja zwraca wartość z kontekstu .
    /// </summary>
    /// <param name="context">Kontekst, skąd pobieramy wartości.</param>
    /// <returns> Lista obiektów klasy Person </returns>
    private List<Person> GetListFromContext(Context context)
    {
      // Returns null rather than an empty list, which InitContext uses as the signal that the list
      // has not been built yet.
      if (context.Contains(typeof(List<Person>)))
      {
        return(List<Person>)context[typeof(List<Person>)];
      }
      return null;
    }

    bool IsFocusedPerson(Person item)
    {
     return item.Pracownik.ID == this.FocusetData;
    }
  }
}
