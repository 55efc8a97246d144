/*
 * Gives the employee in the current PracHistoria context a view of OdpWejPrywatne rows. The view
 * is created inside the CreateView handler, so the injected Session and PracHistoria are read at
 * creation time, not when View returns.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Business.App;
using dorbenor.timetracking.Model;
using dorbenor.timetracking.Enums;

namespace dorbenor.timetracking.Extender
{
    public class OdpracowanieWyjsciaPrywatnegoExtender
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
                // The WgPracownik index limits the rows to the context employee.
                args.View = tt.OdpWejPrywatne.WgPracownik[PracHistoria.Pracownik].CreateView();
            };
            return viewInfo;
        }
    }
}
