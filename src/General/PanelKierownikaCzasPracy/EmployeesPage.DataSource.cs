namespace dorbenor.timetracking.General.PanelKierownikaCzasPracy
{
  using System.Linq;
  using Soneta.Business;

  public partial class EmployeesPage
  {
    /// <summary>
    /// Brings the grid's data source up to date once the focused person's form was committed: the
    /// list's entry of that person, found by the ID the action kept, is marked edited.
    /// </summary>
    private void _customViewInfo_UpdateDataSource(object sender, UpdateDataSourceEventArgs args)
    {
      var list = GetListFromContext(args.Context);
      foreach (var person in list.Where(IsFocusedPerson))
      {
        person.Edytowany = true;
      }
      args.DataSource = list.ToArray();
    }
  }
}
