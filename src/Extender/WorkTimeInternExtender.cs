/*
 * Builds a list view of the WorkTimeIntern records of the employee behind the PracHistoria
 * context. View returns a ViewInfo whose CreateView handler, run when the view is created, looks
 * up the module for the session and opens the WgPracownik index entry for PracHistoria.Pracownik.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Kadry;
using Soneta.Kalendarze;

namespace dorbenor.timetracking.Extender
{
    public class WorkTimeInternExtender
    {
        [Context]
        public Session Session { get; set; }

        [Context]
        public Soneta.Business.App.Login Login { get; set; }

        [Context]
        public Soneta.Kadry.PracHistoria PracHistoria { get; set; }

        public ViewInfo View()
        {
            var vi = new ViewInfo();

            vi.CreateView += (_, args) =>
            {
                TimeTrackingModule ttModule = TimeTrackingModule.GetInstance(Session);
                args.View = ttModule.WorkTimeInterns.WgPracownik[PracHistoria.Pracownik].CreateView();
            };

            return vi;
        }
    }
}
