/*
 * Returns the first TimeTrackingConfig row of the session's TimeTrackingModule and adds a new
 * empty one when none is stored yet.
 */
using Soneta.Business;
using Soneta.Kadry;
using dorbenor.timetracking.Model;
using System.Linq;

namespace dorbenor.timetracking.Extender
{
    public class TimeTrackingConfigExtender
    {
        [Context]
        public Session Session { get; set; }
        [Context]
        public Context Context { get; set; }
        public TimeTrackingConfig TimeTrackingConfig
        {
            get
            {
                // Every read opens and commits its own transaction, so a missing row is created
                // and saved by the first read, and later reads find that row instead of adding
                // another.
                using (ITransaction t = Session.Logout(true))
                {
                    TimeTrackingConfig configSesja = TimeTrackingModule.GetInstance(Session).TimeTracConfig.Cast<TimeTrackingConfig>().FirstOrDefault();
                    if (configSesja == null)
                    {
                        configSesja = new TimeTrackingConfig();
                        TimeTrackingModule.GetInstance(Session).TimeTracConfig.AddRow(configSesja);
                    }
                    t.Commit();
                    return configSesja;
                }
            }
        }
    }
}
