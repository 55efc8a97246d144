/*
 * Offers a ViewInfo over the module's whole KonfiguracjeUI table. Its CreateView handler resolves
 * the time-tracking module from the injected Session and creates the view, setting no filter or
 * edit limits here.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.App;

namespace dorbenor.timetracking.Extender
{
    public class KonfiguracjaUIExtender
    {
        [Context]
        public Session Session
        {
            get;
            set;
        }

        [Context]
        public Login Login
        {
            get;
            set;
        }

        public ViewInfo View()
        {
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.CreateView += delegate (object sender, CreateViewEventArgs args)
            {
                var tt = TimeTrackingModule.GetInstance(Session);
                args.View = tt.KonfiguracjeUI.CreateView();
            };
            return viewInfo;
        }
    }
}
