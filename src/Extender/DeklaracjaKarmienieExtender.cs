using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Kadry;

namespace dorbenor.timetracking.Extender;

/// <summary>
/// Klasa odpowiedzialna za tworzenie rozszerzenia wyposażonego w przypisanie deklaracji
/// karmienia do danego pracownika.
/// </summary>
public class DeklaracjaKarmienieExtender
{
    /// <summary>
    /// Prywatny argument przechowujący sesję danych.
    /// </summary>
    [Context]
    public Session Session { get; set; }
    
    /// <summary>
    /// Prywatny argument przechowujący informacje o użytkowniku.
    /// </summary>
    [Context]
    public Soneta.Business.App.Login Login { get; set; }

    /// <summary>
    /// Prywatny argument przechowujący dane o okresie zatrudnienia pracownika.
    /// </summary>
    [Context]
    public PracHistoria PracHistoria { get; set; }

    /// <summary>
    /// Metoda informująca o widoku zawierającym rekordy dla danego pracownika.
    /// </summary>
    public ViewInfo View()
    {
        ViewInfo viewInfo = new ViewInfo();

        viewInfo.CreateView += (_, args) =>
        {
            // The module is taken from the extender's own Session, not from the view context.
            var tt = TimeTrackingModule.GetInstance(Session);
            // Declarations are listed by the employee of the shown history record; every period of
            // that employee is included.
            args.View = tt.DeklKarmienia.WgPracownik[PracHistoria.Pracownik].CreateView();
        };
        return viewInfo;
    } 
}
