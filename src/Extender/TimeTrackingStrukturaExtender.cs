/*
 * Backs a time-tracking structure settings page. It loads the configuration row, creating and
 * saving a default one if none exists. It reports whether the new or the classic structure kind is
 * active and supplies a view of structure levels that is built once per instance.
 */
using System.Linq;
using Soneta.Business;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class TimeTrackingStrukturaExtender
    {
        [Soneta.Business.ContextAttribute()]
        public Soneta.Business.Session Session { get; set; }

        /// <summary>
        /// Always true, so the page is shown unconditionally.
        /// </summary>
        public bool PageVisible => true;

        public TimeTrackingConfig TimeTrackingConfig
        {
            get
            {
                // Each read opens and commits its own transaction. The first read on an empty
                // table adds and saves a default config row.
                using (var t = Session.Logout(true))
                {
                    var cfg = TimeTrackingModule.GetInstance(Session).TimeTracConfig.Cast<TimeTrackingConfig>().FirstOrDefault();

                    // jeżeli nie zapisana struktura to zapisujemy domyślną
                    if (cfg == null)
                    {
                        cfg = new TimeTrackingConfig();
                        TimeTrackingModule.GetInstance(Session).TimeTracConfig.AddRow(cfg);
                    }

                    t.Commit();
                    return cfg;
                }
            }
        }


        public bool CzyNowaStruktura
        {
            get
            {
                // The config property is read twice here, each time through the transaction path.
                // StrukturaWniosek.RodzajStruktury is the fallback when it returns null.
                switch (this.TimeTrackingConfig != null ? this.TimeTrackingConfig.RodzajStruktury : StrukturaWniosek.RodzajStruktury)
                {
                    case Enums.RodzajStruktury.Nowa:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool CzyStaraStruktura
        {
            get { return !this.CzyNowaStruktura; }
        }


        /// <summary>
        /// Holds the levels view once Poziomy has been read. PoziomyView itself returns a new
        /// ViewInfo on every call.
        /// </summary>
        private Soneta.Business.ViewInfo poziomy = null;

        public Soneta.Business.ViewInfo PoziomyView()
        {
            var vi = new ViewInfo();
            vi.CreateView += (sender, args) =>
            {
                args.View = TimeTrackingModule.GetInstance(this.Session).PoziomStruktury.CreateView();
            };
            return vi;
        }

        public Soneta.Business.ViewInfo Poziomy
        {
            get
            {
                return this.poziomy ?? (this.poziomy = this.PoziomyView());
            }
        }
    }
}
