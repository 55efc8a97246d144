/*
 * Supplies a list view of the WolnePodrSluzb rows for the employee taken from the PracHistoria
 * context, found in the session's TimeTrackingModule through the WgPracownik index.
 */
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class WolnePodrozSluzbExtender
    {
        [Context]
        public Session Session { get; set; }
        [Context]
        public Login Login { get; set; }
        [Context]
        public PracHistoria PracHistoria { get; set; }
        public ViewInfo View()
        {
            ViewInfo viewInfo = new ViewInfo();
            // The module lookup sits inside the CreateView handler, so rows are read only when the
            // view is actually built.
            viewInfo.CreateView += (_, args) =>
            {
                TimeTrackingModule ttModule = TimeTrackingModule.GetInstance(Session);
                args.View = ttModule.WolnePodrSluzb.WgPracownik[PracHistoria.Pracownik].CreateView();
            };
            return viewInfo;
        }
    }
}
