using dorbenor.timetracking.Core;
using dorbenor.timetracking.Helper;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using Soneta.Web.Business.Workers;
using Soneta.Workflow;
using Soneta.Workflow.Config;
using Session = Soneta.Business.Session;
using WorkflowModule = Soneta.Workflow.WorkflowModule;

namespace dorbenor.timetracking.Extender;
public class NadgodzinyDashboardExtender
{
    #region Inicjalizacja
    private Session _session;

    [Context]
    public Session Session
    {
        // The getter only returns the field; all dashboard figures are computed when the session
        // is set.
        get
        {
            return this._session;
        }

        set
        {
            this._session = value;
            // The counters are filled once when the context injects the session; they do not
            // refresh on their own.
            Execute();
        }
    }
    #endregion
    #region Porządek wyświetlania danych
    /// <summary>
    /// Właściwość wyświetlająca ilość nadgodzin dni do Rejestracji na podstawie otwartych wniosków.
    /// </summary>
    public int NadgodzinyDniOtwarteWnioski { get; set; }

    /// <summary>
    /// Właściwość wyświetlająca ilość nadgodzin godzin do Rejestracji na podstawie otwartych wniosków.
    /// </summary>
    public Time NadgodzinyGodzinyOtwarteWnioski { get; set; }

    /// <summary>
    /// Właściwość wyświetlająca ilość nadgodzin dni do Odbioru/Karmienia na podstawie otwartych wniosków.
    /// </summary>
    public int OdbiorNadgodzinDniOtwarteWnioski { get; set; }

    /// <summary>
    /// Właściwość wyświetlająca ilość nadgodzin godzin do Odbioru/Karmienia na podstawie otwartych wniosków.
    /// </summary>
    public Time OdbiorNadgodzinGodzinyOtwarteWnioski { get; set; }

    /// <summary>
    /// Właściwość wyświetlająca ilość nadgodzin dni do Odbioru/Karmienia
    /// na podstawie bilansu nadgodzin.
    /// </summary>
    public int OdbiorNadgodzinDni { get; set; }

    /// <summary>
    /// Właściwość wyświetlająca ilość nadgodzin godzin do Odbioru/Karmienia
    /// na podstawie bilansu nadgodzin.
    /// </summary>
    public Time OdbiorNadgodzinGodziny { get; set; }
    #endregion

    /// <summary>
    /// Metoda odpowiedzialna za przetworzenie zmiennych początkowych.
    /// </summary>
    private void Execute()
    {
        // Licznik stanu nadgodzin na podstawie Odbioru Nadgodzin.
        OdbiorNadgodzinDni = Bilans.BilansDni(Session, null);
        // The balance figures come from the overtime balance, while the figures below count only
        // still-open requests.
        OdbiorNadgodzinGodziny = Bilans.BilansCzas(Session);
            
        
        // Licznik stanu otwartych wniosków rejestracji nadgodzin.
        NadgodzinyDniOtwarteWnioski = Bilans.OtwarteWnioskiDni<RejestracjaNadgodzin>(Session, false);
        NadgodzinyGodzinyOtwarteWnioski = Bilans.OtwarteWnioskiCzas<RejestracjaNadgodzin>(Session);
                
        // Licznik stanu otwartych wniosków odbioru i karmienia nadgodzin.
        OdbiorNadgodzinDniOtwarteWnioski = Bilans.OtwarteWnioskiDni<OdbiorNadgodzin>(Session, false) 
                                            + Bilans.OtwarteWnioskiDni<OdbiorNadgodzinKierownik>(Session, false);
        // Open pickup requests made by employees and by managers are added together into one
        // figure.
        OdbiorNadgodzinGodzinyOtwarteWnioski = Bilans.OtwarteWnioskiCzas<OdbiorNadgodzin>(Session)
                                              + Bilans.OtwarteWnioskiCzas<OdbiorNadgodzinKierownik>(Session);
    }

    /// <summary>
    /// Metoda odpowiedzialna za przekazywanie informacji o widoczności informacji w Dashboard'zie.
    /// </summary>
    /// <returns>True lub False dla widoczności</returns>
    public bool IsVisible()
    {
        return true;
    }

    private object StartWf(string symbol, bool anulowanie)
    {
        TimeTrackingCoreModule tt = StaticsTimeTrackingCoreModule.GetTimeTrackingCore(this.Session);
        WFDefinition wfDefinition;
                
        // Cancellation symbols are looked up directly among workflow definitions; the others go
        // through the request definition's creator workflow.
        if (anulowanie)
            wfDefinition = StaticsWorkflowModule.GetWorkflow(this.Session).WFDefs
                .WgSymbolu[symbol];
        else
            wfDefinition = (tt.DefWnioski
                .WgSymbol[symbol] as TimeTrackingCoreModule.DefWnioskuRow)?.KreatorWfWrokflow;

        // An unknown symbol or a definition without a workflow gives null, so the button starts
        // nothing.
        if (wfDefinition == null)
            return null;

        // The process starts in a new session of the same login, separate from the dashboard's
        // session.
        Session session = this.Session.Login.CreateSession(false, false);
        Context context =Context.Empty.Clone(session);

        // The definition is read again through the new session so the start point belongs to that
        // session.
        return TaskDefinitionExtender.StartProcessUI(
            (session[wfDefinition] as WFDefinition).GetStartPoint(), null, context);
    }

    public object NewRN()
    {
        return StartWf("RN", false);
    }

    public object NewARN()
    {
        return StartWf("ARN", true);
    }

    public object NewON()
    {
        return StartWf("ON", false);
    }

    public object NewAON()
    {
        return StartWf("AON", true);
    }
    
    public object NewONK()
    {
        return StartWf("ONK", false);
    }

    public bool VisibilityGuzikONK
    {
        get
        {
            var user = this.Session.Login.WebUserInstance;
                
            // Only a web user hosted by an employee can see the ONK button; any other user gets
            // false.
            if (user is not null 
                && typeof(Soneta.Kadry.Pracownik).IsAssignableFrom(user.HostType))
            {
                var wuInfo = new PracownikWebUserInfoWorker() {
                    Pracownik = (Soneta.Kadry.Pracownik)user.Host
                };

                Core.DefWniosku defWniosku = TimeTrackingCoreModule
                    .GetInstance(Session).DefWnioski.WgSymbol["ONK"]; 

                // Without an ONK request definition, only the license decides; with one, a blocked
                // definition also hides the button.
                if (defWniosku is not null)
                {
                    return 
                        wuInfo.LicencjaPKN && 
                        !((TimeTrackingCoreModule.DefWnioskuRow)defWniosku).Zablokowana;
                }
                else
                {
                    return wuInfo.LicencjaPKN;
                }
            }
            
            return false;
        }
    }
}
