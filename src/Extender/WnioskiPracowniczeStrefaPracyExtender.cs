/*
 * Lists the distinct employee requests linked to the StrefaPracy in context. Seven request
 * references are gathered from each WniosekStrefa row of that zone; OdbiorNadgodzinKierownik is
 * not among them. Nulls are then dropped and duplicates merged.
 */
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kalend;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class WnioskiPracowniczeStrefaPracyExtender
    {
        [ContextAttribute] public Session Session { get; set; }
        [ContextAttribute] public Login Login { get; set; }
        [ContextAttribute] public StrefaPracy StrefaPracy { get; set; }

        public object View()
        {
            var query = TimeTrackingModule.GetInstance(Session).WnioskiStrefy.WgStrefaPracy[StrefaPracy].CreateView();
            // Materialised once, so the seven Select passes reuse the same rows.
            var wnioski= query.Cast<WniosekStrefa>().ToArray();
            var list = new List<IWniosek>();

            list.AddRange(wnioski.Select(x => x.RejestracjeNadgodzin));
            list.AddRange(wnioski.Select(x => x.OdbiorNadgodzin));
            list.AddRange(wnioski.Select(x => x.WyjsciePrywatne));
            list.AddRange(wnioski.Select(x => x.OdpracowanieWyjsciaPrywatnego));
            list.AddRange(wnioski.Select(x => x.WorkTimeIntern));
            list.AddRange(wnioski.Select(x => x.PrzeniesienieNadg));
            list.AddRange(wnioski.Select(x => x.WolnePodrozSluzb));

            // Duplicates collapse to their first occurrence. An empty zone, or rows whose
            // references are all null, yields an empty list.
            return list.Where(x => x != null).GroupBy(x => x).Select(x => x.Key).ToList();
        }
    }
}
