/*
 * Adapts PracownikCzasPracyBaseExtender for the manager panel. The employee comes from a Person
 * context object, and the period defaults to today. StworzDzienNorma writes the plan computed by
 * KalkulatorPlanu into the employee's work days for each date in the period. The remaining members
 * are visibility and read-only switches.
 */
namespace dorbenor.timetracking.General.PanelKierownika
{
  using System;
  using Soneta.Kalend;
  using Soneta.Kalend.UI;
  using Soneta.Types;
  using timetracking.General.PanelKierownikaCzasPracy;

  /// <summary>
  /// Rozszerza funkcjonalność klasy PracownikCzasPracyBaseExtender o wymaganą / potrzebną funkcjonalność z projektu timetracking. 
  /// </summary>
  class RCPEmployeeExtender : PracownikCzasPracyBaseExtender
  {
    public RCPEmployeeExtender()
    {
      // Okres is a one-day range on today, so StworzDzienNorma touches a single day unless Okres
      // is changed.
      this.Okres = FromTo.Day(Date.Today);
    }

    public static bool IsVisible()
    {
      var environmentExtender = new Soneta.Business.UI.EnvironmentExtender();
      // Returns false on mobile clients.
      return !environmentExtender.IsMobile;
    }


    [Soneta.Business.Context]
    public Person Person { get; set; }

    public override Soneta.Kadry.Pracownik Pracownik
    {
      get
      {
        // The getter always reads from Person, so the value given to the setter is only checked
        // for null.
        return Person.Pracownik;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        else if (this.pracownik == Person.Pracownik)
        {
          return;
        }

        this.pracownik = Person.Pracownik;
        this.invalidate();
      }
    }

    public void StworzDzienNorma()
    {
      // Changes are made inside this transaction and are committed only if CommitUI below is
      // reached.
      using (var tr = this.Session.Logout(true))
      {
        // LoadOkres must run before the calculator is indexed by date.
        var kalkulator = new KalkulatorPlanu(this.Pracownik);

        // Wczytujemy okres do kalkulatora planu:
        kalkulator.LoadOkres(this.Okres);

        foreach (var date in this.Okres)
        {
          var day = this.Pracownik.DniPracy[date];

          // A missing day gets a new DzienPracy, which is added to DniPracy before the plan is
          // copied into it. An existing day is overwritten with the calculated plan.
          if (day == null)
          {
            var newDay = new DzienPracy(this.Pracownik, date);
            Soneta.Kadry.KadryModule.GetInstance(this.Session).Kalend.DniPracy.AddRow(newDay);
            newDay.Copy(kalkulator[date]);
          }
          else
          {
            day.Copy(kalkulator[date]);
          }
        }

        tr.CommitUI();
      }
    }


    public bool IsVisibleRozlicz
    {
      get
      {
        // Returns true only when an overtime store month is configured, that is, when
        // MagazynNadgodzin is not YearMonth.Empty.
        return this.Session.GetKalend().Config.Nadgodziny.MagazynNadgodzin != YearMonth.Empty;
      }
    }

    public bool IsReadOnlyRozlicz
    {
      get
      {
        return false;
      }
    }

    public override bool IsReadOnlyDniPracy()
    {
      return false;
    }
  }
}
