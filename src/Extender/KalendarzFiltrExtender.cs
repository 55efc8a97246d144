/*
 * Lists the calendar entries tied to the request definition in context, through the DefWniosku
 * index of DefWnioskiKal. KalendarzFiltrView returns a new ViewInfo on every call. KalendarzFiltr
 * builds one on first read and keeps it in a field.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;

namespace dorbenor.timetracking.Extender
{
    public class KalendarzFiltrExtender
    {
        [Context]
        public Session Session
        {
            get;
            set;
        }

        [Context]
        public DefWniosku Definicja
        {
            get;
            set;
        }

        public ViewInfo KalendarzFiltrView()
        {
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.CreateView += delegate (object sender, CreateViewEventArgs args)
            {
                var tt = TimeTrackingModule.GetInstance(Session);
                args.View = tt.DefWnioskiKal.WgDefWniosku[Definicja].CreateView();
            };
            return viewInfo;
        }

        private ViewInfo kalendarzFiltr;

        public ViewInfo KalendarzFiltr
        {
            get
            {
                // The same ViewInfo is returned for the extender's lifetime, while Definicja is
                // still read each time its CreateView handler runs.
                return this.kalendarzFiltr ?? (this.kalendarzFiltr = this.KalendarzFiltrView());
            }
        }
    }
}
