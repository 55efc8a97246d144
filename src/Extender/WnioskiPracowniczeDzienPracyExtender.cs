/*
 * Lists the distinct employee requests linked to the DzienPracy in context. It reads every
 * WniosekStrefa row for that day and gathers eight request references from each row. It then drops
 * nulls and duplicates, so a request referenced by several rows appears once.
 */
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kalend;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class WnioskiPracowniczeDzienPracyExtender
    {
        [ContextAttribute] public Session Session { get; set; }
        [ContextAttribute] public Login Login { get; set; }
        [ContextAttribute] public DzienPracy DzienPracy { get; set; }

        public object View()
        {
            var query = TimeTrackingModule.GetInstance(Session).WnioskiStrefy.WgDzienPracy[DzienPracy].CreateView();
            // The rows are copied into an array once, so the eight Select passes below don't
            // enumerate the view again.
            var wnioski = query.Cast<WniosekStrefa>().ToArray();
            var list = new List<IWniosek>();
            list.AddRange(wnioski.Select(x => x.RejestracjeNadgodzin));
            list.AddRange(wnioski.Select(x => x.OdbiorNadgodzin));
            list.AddRange(wnioski.Select(x => x.OdbiorNadgodzinKierownik));
            list.AddRange(wnioski.Select(x => x.WyjsciePrywatne));
            list.AddRange(wnioski.Select(x => x.OdpracowanieWyjsciaPrywatnego));
            list.AddRange(wnioski.Select(x => x.WorkTimeIntern));
            list.AddRange(wnioski.Select(x => x.PrzeniesienieNadg));
            list.AddRange(wnioski.Select(x => x.WolnePodrozSluzb));

            // GroupBy on the request itself keeps one entry per equal request, in order of first
            // appearance. For example, rows A and B both pointing to the same OdbiorNadgodzin
            // yield it once, at A's position.
            return list.Where(x => x != null).GroupBy(x => x).Select(x => x.Key).ToList();
        }
    }
}
