/*
 * Supplies a view of the time-tracking module's OperatorsRCP rows through their WgOperator key.
 * The view is built lazily: the returned ViewInfo creates it from the injected Session only when
 * its CreateView event fires.
 */
using dorbenor.timetracking.Model;
using static dorbenor.timetracking.Model.TimeTrackingModule;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;

namespace dorbenor.timetracking.Extender
{
    public class OperatorRCPExtender
    {
        [Context]
        public Session Session { get; set; }
        [Context]
        public Login Login { get; set; }

        #region Operator RCP

        public ViewInfo OperatorRCPView()
        {
            ViewInfo result = new ViewInfo();
            // The module is resolved inside the handler, so the Session is read when the view is
            // created, not when this method runs.
            result.CreateView += (_, args) =>
            {
                var module = TimeTrackingModule.GetInstance(Session);
                args.View = module.OperatorsRCP.WgOperator.CreateView();
            };
            return result;
        }

        #endregion
    }
}
