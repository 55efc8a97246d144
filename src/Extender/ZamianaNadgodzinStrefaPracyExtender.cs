using System.Collections.Generic;
using System.Linq;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Kalend;

namespace dorbenor.timetracking.Extender;

/// <summary>
/// Klasa odpowiedzialna za tworzenie rozszerzenia wyposażonego w listę do zamiany
/// godzin nadliczbowych na poziomie strefy pracy.
/// </summary>
public class ZamianaNadgodzinStrefaPracyExtender
{
    /// <summary>
    /// Prywatny argument przechowujący sesję danych.
    /// </summary>
    [Context]
    public Session Session { get; set; }

    /// <summary>
    /// Prywatny argument przechowujący informacje o strefie pracy.
    /// </summary>
    [Context]
    public StrefaPracy StrefaPracy { get; set; }

    /// <summary>
    /// Metoda informująca o widoku zawierającym rekordy pasujące
    /// do wskazanej strefy pracy.
    /// </summary>
    public object View()
    {
        var tt = TimeTrackingModule.GetInstance(Session);
        
        var listaWnioskow = tt.WnioskiStrefy.WgStrefaPracy[StrefaPracy].CreateView();
        var listaPozycji = new List<PozycjaZamianaStref>();

        foreach (var wniosek in listaWnioskow)
        {
            // Each request's positions are read with a separate query; the result is a plain list,
            // not a live view, so it does not refresh when records change.
            var listaPozycjiWnioskow = tt.PozZamianyStref.WgStrefa[wniosek].CreateView();
            
            foreach (var pozycja in listaPozycjiWnioskow)
            {
                listaPozycji.Add(pozycja);
            }
        }

        // Null entries are dropped so the returned list holds only real positions.
        var lista = listaPozycji.Where(x => x != null).ToList();

        return lista;
    }
}
