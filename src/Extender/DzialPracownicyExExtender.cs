/*
 * Shows the DzialPracownicy rows of the Dzial in context. The CreateView handler narrows the table
 * through its WgDzial key to that department, using the module resolved from the injected Session.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.App;

namespace dorbenor.timetracking.Extender
{
    public class DzialPracownicyExExtender
    {
        [Context]
        public Session Session { get; set; }

        [Context]
        public Login Login { get; set; }

        [Context]
        public Dzial Dzial { get; set; }

        public ViewInfo DzialPracownikView()
        {
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.CreateView += delegate (object sender, CreateViewEventArgs args)
            {
                var tt = TimeTrackingModule.GetInstance(Session);
                // Dzial is read when the view is created, so the list follows the department
                // currently in context.
                args.View = tt.DzialPracownicy.WgDzial[Dzial].CreateView();
            };
            return viewInfo;
        }
    }
}
