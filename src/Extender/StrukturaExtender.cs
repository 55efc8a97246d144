/*
 * Builds a view of StrukturyWniosek rows for the employee of the context PracHistoria. The module
 * is resolved from the session only when the view is created, so the filter uses the PracHistoria
 * present at that moment.
 */
using Soneta.Kadry;
using Soneta.Web.Business.Kadry;

using Soneta.Business;
using Soneta.Business.App;

using Soneta.Types;
using Soneta.Web.Business;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class StrukturaExtender
    {
        [Context()]
        public Session Session { get; set; }
        [Context()]
        public Login Login { get; set; }
        [Context()]
        public PracHistoria PracHistoria { get; set; }

        public ViewInfo View()
        {
            var vi = new ViewInfo();
            vi.CreateView += (sender, args) =>
            {
                TimeTrackingModule ttm = TimeTrackingModule.GetInstance(this.Session);
                // widok filtrowany po pracowniku
                args.View = ttm.StrukturyWniosek.WgPracownik[PracHistoria.Pracownik].CreateView();
            };
            return vi;
        }
    }
}
