/*
 * Backs a request-definition page. It builds a view of the reason entries for the DefWniosku in
 * context. It also tells the page whether that definition is the same row the module returns for
 * symbol RN.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.App;

namespace dorbenor.timetracking.Extender
{
    public class DefPrzyczynExtender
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

        [Context]
        public DefWniosku DefWniosku
        {
            get;
            set;
        }

        public ViewInfo PrzyczynyView()
        {
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.CreateView += delegate (object sender, CreateViewEventArgs args)
            {
                var tt = TimeTrackingModule.GetInstance(Session);
                // The WgDefinicja key narrows the reasons to those of the current definition only.
                args.View = tt.DefPrzyczyn.WgDefinicja[DefWniosku].CreateView();
            };
            return viewInfo;
        }

        public bool PrzyczynaIsVisibility
        {
            get
            {
                var def = TimeTrackingModule.GetInstance(Session).DefWnioski.WgSymbol["RN"];
                // True only when the context definition is the very row returned by the WgSymbol
                // lookup for RN.
                return DefWniosku == def;
            }
        }


    }
}
