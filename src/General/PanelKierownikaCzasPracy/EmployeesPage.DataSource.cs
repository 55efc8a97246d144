namespace dorbenor.timetracking.General.PanelKierownikaCzasPracy
{
  using System.Linq;
  using Soneta.Business;

  public partial class EmployeesPage
  {
    /// <summary>
    /// Brings the grid's data source up to date with the list kept in the context, which holds the
    /// Edytowany marks of persons edited since the list was built.
    /// </summary>
    private void _customViewInfo_UpdateDataSource(object sender, UpdateDataSourceEventArgs args)
    {
      args.DataSource = GetListFromContext(args.Context)?.ToArray();
    }
  }
}
