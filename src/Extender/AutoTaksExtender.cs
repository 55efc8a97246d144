/*
 * Supplies a view of the time-tracking module's AutoTasks table. The ViewInfo's CreateView handler
 * looks up the module from the injected Session and creates an unfiltered view of that table.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.App;

namespace dorbenor.timetracking.Extender
{
    public class AutoTaksExtender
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

        public ViewInfo AutoTasksView()
        {
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.CreateView += delegate (object sender, CreateViewEventArgs args)
            {
                // The module is resolved when the view is created, from the Session in effect at
                // that moment, not when the ViewInfo is built.
                var tt = TimeTrackingModule.GetInstance(Session);
                args.View = tt.AutoTasks.CreateView();
            };
            return viewInfo;
        }
    }
}
