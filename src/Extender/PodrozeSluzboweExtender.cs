/*
 * Builds a view of the module's PodrSluzbowe rows for the employee behind the injected
 * PracHistoria record. The view is created only when the returned ViewInfo raises CreateView, so
 * Session and PracHistoria must be set by then.
 */
using dorbenor.timetracking.Model;
using static dorbenor.timetracking.Model.TimeTrackingModule;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;
using static Soneta.Kadry.KadryModule;

namespace dorbenor.timetracking.Extender
{
    public class PodrozeSluzboweExtender
    {
        [Context]
        public Session Session { get; set; }
        [Context]
        public Login Login { get; set; }

        [Context]
        public PracHistoria PracHistoria { get; set; }

        #region Podroz Sluzbowa

        public ViewInfo View()
        {
            ViewInfo result = new ViewInfo();
            result.CreateView += (sender, args) =>
            {
                var module = TimeTrackingModule.GetInstance(Session);
                // Indexing WgPracownik by the history record's Pracownik keeps the list to that
                // one employee's rows.
                args.View = module.PodrSluzbowe.WgPracownik[this.PracHistoria.Pracownik].CreateView();
            };
            return result;
        }

        #endregion
    }
}
