/*
 * Provides a ViewInfo over the module's Dzialy table with no filter. The module is resolved from
 * the injected Session when the handler runs, not when the ViewInfo is built.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.App;

namespace dorbenor.timetracking.Extender
{
    public class DzialExtender
    {
        [Context]
        public Session Session { get; set; }

        [Context]
        public Login Login { get; set; }

        public ViewInfo DzialView()
        {
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.CreateView += delegate (object sender, CreateViewEventArgs args)
            {
                var tt = TimeTrackingModule.GetInstance(Session);
                args.View = tt.Dzialy.CreateView();
            };
            return viewInfo;
        }
    }
}
