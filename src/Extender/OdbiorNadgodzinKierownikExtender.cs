/*
 * Gives the employee in the current PracHistoria context a view of their manager
 * overtime-collection requests. The view is built only when CreateView fires, using the injected
 * Session and PracHistoria.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Business.App;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class OdbiorNadgodzinKierownikExtender
    {
        [ContextAttribute] public Session Session { get; set; }
        [ContextAttribute] public Login Login { get; set; }
        [ContextAttribute] public PracHistoria PracHistoria { get; set; }

        public ViewInfo View()
        {
            var viewInfo = new ViewInfo();

            viewInfo.CreateView += (sender, args) =>
            {
                TimeTrackingModule tt = TimeTrackingModule.GetInstance(Session);
                // Only rows of the OdbNadgodzinKier table indexed under PracHistoria.Pracownik go
                // into the view.
                args.View = tt.OdbNadgodzinKier.WgPracownik[PracHistoria.Pracownik].CreateView();
            };

            return viewInfo;
        }
    }
}
