/*
 * Deletes absences of the current person's employee within the period held in the context,
 * visiting one day at a time inside a single transaction that is committed through the UI only
 * after the loop. A settled absence stops the whole action with an exception, so nothing is
 * committed. When a partial-day absence is removed over a single-day period, that day's work day
 * and all its zones are deleted as well.
 */
using dorbenor.timetracking.General.PanelKierownikaCzasPracy;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using System.Linq;

namespace dorbenor.timetracking.UI.Workers;

public class RCPDelNieobecnosci
{
    [Context]
    public Context Context { get; set; }

    [Context]
    public Person Person { get; set; }

    [Action("Usuń nieobecność",
    Mode = ActionMode.Progress,
    Target = ActionTarget.ToolbarWithText)]
    public void DeleteNieobecnosc()
    {
        using (ITransaction transaction = Context.Session.Logout(true))
        {
            FromTo okres = (FromTo)Context[typeof(FromTo)];
            foreach (var day in okres)
            {
                var nieobecnosc = Person.Pracownik.Nieobecnosci[day];
                if (nieobecnosc != null)
                {
                    var moduleKalend = KalendModule.GetInstance(Context.Session);
                    // This list holds the definitions that may be deleted;
                    // absences of other definitions are skipped.
                    var deletable = moduleKalend.DefNieobecnosci.WgKodu.Where(x => x.WniosekUrlopowy).ToList();
                    if (deletable.Contains(nieobecnosc.Definicja))
                    {
                        // A settled absence throws instead of being skipped, before its own
                        // deletability is checked.
                        if(nieobecnosc.IsRozliczona)
                            throw new System.Exception("Nie można usunąć nieobecności, nieobecność jest rozliczona");

                        if (nieobecnosc.GetCanDelete())
                        {
                            nieobecnosc.Delete();
                            // Only a single-day period clears the work day, looked up at the
                            // absence start day, and there every zone is deleted without checking
                            // GetCanDelete.
                            if (!nieobecnosc.Całodzienna() && okres.Days == 1)
                            {
                                var dzienPracy = KalendModule.GetInstance(Context.Session).DniPracy.WgPracownik[Person.Pracownik][nieobecnosc.Okres.From];
                                if (dzienPracy != null)
                                {
                                    foreach (var sp in dzienPracy.Strefy)
                                    {
                                        sp.Delete();
                                    }
                                    dzienPracy.Delete();
                                }
                            }
                        }
                    }
                }
            }
            transaction.CommitUI();
        }
    }
}
