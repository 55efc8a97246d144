using dorbenor.timetracking.Model;
using static dorbenor.timetracking.Model.TimeTrackingModule;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;
using static Soneta.Kadry.KadryModule;

namespace dorbenor.timetracking.Extender
{
    /// <summary>
    /// Lists overtime transfers of the employee from the current history record.
    /// </summary>
    public class PrzeniesienieNadgExtender
    {
        [Context]
        public Session Session { get; set; }

        [Context]
        public PracHistoria PracHistoria { get; set; }

        #region Przeniesienie Nadgodzin

        public ViewInfo View()
        {
            ViewInfo result = new ViewInfo();
            result.CreateView += (_, args) =>
            {
                var module = TimeTrackingModule.GetInstance(Session);

                // The list is keyed by employee only. No date filter is applied here.
                args.View = module.PrzeniesNadg.WgPracownik[this.PracHistoria.Pracownik].CreateView();
           };
            return result;
        }

        #endregion
    }
}
