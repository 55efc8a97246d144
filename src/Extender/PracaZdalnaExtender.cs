/*
 * Builds a view of the module's PraZdalna rows for the employee behind the injected PracHistoria
 * record. The view is created only when the returned ViewInfo raises CreateView, using the
 * injected Session.
 */
using dorbenor.timetracking.Model;
using static dorbenor.timetracking.Model.TimeTrackingModule;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;
using static Soneta.Kadry.KadryModule;

namespace dorbenor.timetracking.Extender
{
    public class PracaZdalnaExtender
    {
        [Context]
        public Session Session { get; set; }
        [Context]
        public Login Login { get; set; }

        [Context]
        public PracHistoria PracHistoria { get; set; }

        #region Praca Zdalna

        public ViewInfo View()
        {
            ViewInfo result = new ViewInfo();
            result.CreateView += (_, args) =>
            {
                var module = TimeTrackingModule.GetInstance(Session);

                // Indexing WgPracownik by the history record's employee limits the list to that
                // person's rows.
                args.View = module.PraZdalna.WgPracownik[this.PracHistoria.Pracownik].CreateView();
            };
            return result;
        }

        #endregion
    }
}
