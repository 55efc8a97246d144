/*
 * Supplies two Time values for a dashboard element. Each time Session is assigned, Execute fills
 * ZaakceptowanyCzas and OtwartyCzas from the Bilans helper for that session, and IsVisible always
 * returns true.
 */
using dorbenor.timetracking.Helper;
using Soneta.Business;
using Soneta.Business.Menu;
using Soneta.Kadry;
using Soneta.Types;

namespace dorbenor.timetracking.Extender
{
    public class WorkTimeInternDashboardExtender
    {
        private Session _session;
        [Context]
        public Session Session
        {
            get
            {
                return _session;
            }

            set
            {
                _session = value;
                // The totals are recomputed only here, so they reflect the session last assigned
                // and are not refreshed on later reads.
                Execute();
            }
        }

        public Time ZaakceptowanyCzas { get; set; }
        public Time OtwartyCzas { get; set; }

        private void Execute()
        {
            ZaakceptowanyCzas = Bilans.WorkTimeInternBilansZaakceptowany(Session);
            OtwartyCzas = Bilans.WorkTimeInternBilansOtwarty(Session);
        }

        public bool IsVisible()
        {
            return true;
        }
    }
}
