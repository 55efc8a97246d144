using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Kadry;

namespace dorbenor.timetracking.Extender;

/// <summary>
/// Klasa odpowiedzialna za tworzenie rozszerzenia wyposażonego w przypisanie manualnego karmienia
/// do danego pracownika.
/// </summary>
public class KarmienieManualExtender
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
            // The module comes from the extender's Session; all manual feeding entries of the
            // employee are shown.
            var tt = TimeTrackingModule.GetInstance(Session);
            // Rows are keyed by the employee behind PracHistoria, so other history records of the
            // same employee give the same list.
            args.View = tt.KarmieniaManual.WgPracownik[PracHistoria.Pracownik].CreateView();
        };
        return viewInfo;
    } 
}
