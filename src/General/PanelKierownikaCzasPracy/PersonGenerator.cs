/*
 * Builds the subordinate list for the manager panel, only for web users. It starts from the
 * employee behind the web login and keeps only subordinates whose operator appears in
 * OperatorsRCP.
 */
namespace dorbenor.timetracking.General.PanelKierownikaCzasPracy
{
  using System.Collections.Generic;
  using System.Linq;
  using dorbenor.timetracking.Model;
  using Soneta.Business;
  using Soneta.Kadry;
  using Soneta.Kalend;
  using Soneta.Types;
  using Soneta.Web.Business.Workers;
  using Soneta.Workflow;
  using dorbenor.timetracking.Helper;

  public class PersonGenerator
  {
    /// <summary>
    /// Metoda tworzeaca listę podwładnych
    /// </summary>
    /// <param name="session"> Sesja użykownika</param>
    /// <returns>Lista podwładnych</returns>
    public static List<Person> GetPeople(Session session)
    {
      var people = new List<Person>();

      // Logins that are not web users get an empty list.
      if (!session.Login.IsWebUser)
      {
        return people;
      }

      // Pobieramy pracownika:
      var worker = (Pracownik)session.Login.WebUserInstance.Host;
      // The worker is read again by ID in the given session, so the subordinates and the Person
      // objects belong to that session.
      var pracownik = KadryModule.GetInstance(session).Pracownicy[worker.ID];
      // If the employee is not found, an empty list is returned.
      if (pracownik == null)
      {
        return people;
      }

      // Pobieramy listę podwładnych.
      var podwladni = KierownikHelper.GetPodwładniLista(pracownik);

      foreach (var pod in podwladni)
      {
        if (CheckOperator(pod))
        {
          var person = new Person(pod);
          people.Add(person);
        }

      }
      return people;
    }

    public static bool CheckOperator(Pracownik pracownik)
    {
      var worker = new PracownikWebUserInfoWorker
      {
        Pracownik = pracownik
      };
     // PracownikWebUserInfoWorker supplies the employee's operator. The method returns true if any
     // OperatorsRCP row has that operator.
     return TimeTrackingModule.GetInstance(pracownik.Session).OperatorsRCP.WgOperator.Any(x => x.Operator == worker.OperatorEnova);
    }
  }


}
