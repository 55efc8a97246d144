/*
 * Wraps an employee for the manager panel list, holding the employee, its history record valid
 * today and its session. After a commit through the UI, the object is flagged as edited.
 */
namespace dorbenor.timetracking.General.PanelKierownikaCzasPracy
{using System;
  using Soneta.Business;
  using Soneta.Kadry;
  using Soneta.Types;

  public class Person : ISessionable, Soneta.Business.UI.ICommittable
  {
    public Person(Pracownik pracownik)
    {
      this.Pracownik = pracownik;
      // PracHistoria is fixed when the object is built and is not refreshed afterwards.
      this.PracHistoria = pracownik[Date.Today];
      this.Session = pracownik.Session;
    }

    public Pracownik Pracownik { get; set; }

    public PracHistoria PracHistoria { get; set; }

    public override string ToString()
    {
      return this.Pracownik.ToString();
    }

    public object OnCommitting(Context cx)
    {
      return null;
    }

    public object OnCommitted(Context cx)
    {
      // Edytowany is set only after a commit; OnCommitting does nothing.
      this.Edytowany = true;
      return null;
    }

    public bool Edytowany { get; set; }

    public Session Session {get; set;}
  }
}
