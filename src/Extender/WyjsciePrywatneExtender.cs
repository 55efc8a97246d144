/*
 * Supplies a view listing the private-exit records of the employee taken from the PracHistoria in
 * context.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;

namespace dorbenor.timetracking.Extender
{
    public class WyjsciePrywatneExtender
    {
        [Context]
        public Session Session { get; set; }

        [Context]
        public Soneta.Business.App.Login Login { get; set; }

        [Context]
        public Soneta.Kadry.PracHistoria PracHistoria { get; set; }

        public ViewInfo View()
        {
            ViewInfo view = new ViewInfo();
            // The query runs only when the view is created, so it reads Session and PracHistoria
            // as they are at that moment, filtering the module's records through the WgPracownik
            // index.
            view.CreateView += (object sender, CreateViewEventArgs args) =>
            {
                var module = TimeTrackingModule.GetInstance(this.Session);
                var query = module.WyjPrywatne.WgPracownik[PracHistoria.Pracownik];
                args.View = query.CreateView();
            };
            return view;
        }
    }
}
