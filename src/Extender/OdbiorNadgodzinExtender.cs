/*
 * Gives the employee in the current PracHistoria context a view of their overtime-collection
 * requests. The view is built only when CreateView fires, using the Session and PracHistoria
 * injected into this object.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Business.App;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class OdbiorNadgodzinExtender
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
                // The OdbNadgodzin table is indexed by employee, so only rows for
                // PracHistoria.Pracownik go into the view.
                args.View = tt.OdbNadgodzin.WgPracownik[PracHistoria.Pracownik].CreateView();
            };
            return viewInfo;
        }
    }
}
