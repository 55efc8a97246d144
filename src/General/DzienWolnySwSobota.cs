/*
 * Builds two list views over the module's DzienWolnySwSob records. The desktop view filters them
 * by a period on the Dzien field and, when one is chosen, by employee. Both filters live in a
 * WParams kept in the context and appear on the toolbar. The web view, based on KadryNetViewInfo,
 * applies no period and lists the records of the base class's PracownikPodstawowy, with adding and
 * removing switched off. It is visible only to web users whose host type is Pracownik or derived
 * from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Types;
using dorbenor.timetracking.Model;
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet;
using Soneta.Kadry.UI.KadryNet.ViewInfo;

namespace dorbenor.timetracking.General {
    /// <summary>
    /// Dzień wolny za sw / sobotę
    /// </summary>
    public class DzienWolnySwSobotaViewInfo : ViewInfo {

        #region konstruktor

        public DzienWolnySwSobotaViewInfo() {
            ResourceName = "DzienWolnySwSobota";
            this.InitContext += DzienWolnySwSobotaViewInfo_InitContext;
            ToolbarContext = new string[] { "DzienWolnySwSob+WParams.Okres", "DzienWolnySwSob+WParams.Pracownik" };
            this.CreateView += DzienWolnySwSobotaViewInfo_CreateView;
        }

        #endregion (konstruktor)

        #region obsluga zdarzen

        private void DzienWolnySwSobotaViewInfo_InitContext(Object sender, ContextEventArgs args) {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        private void DzienWolnySwSobotaViewInfo_CreateView(Object sender, CreateViewEventArgs args) {
            WParams pars;
            if (!args.Context.Get(out pars)) return;

            args.View = ViewCreate(pars);
        }
        #endregion (obsluga zdarzen)
        
        #region tworzenie widoku

        protected View ViewCreate(WParams pars) {
            TimeTrackingModule module = TimeTrackingModule.GetInstance(pars.Session);

            RowCondition rc = RowCondition.Empty;
            // An empty period becomes FromTo.All, so no date limit applies. Any other period, such
            // as the default current month, keeps the rows whose Dzien falls inside it.
            if (pars.Okres == FromTo.Empty)
                rc &= new FieldCondition.Contain("Dzien", FromTo.All);
            else
                rc &= new FieldCondition.Contain("Dzien", pars.Okres);
    
            // With no employee, the rows come through the WgWFWorkflow index; with one, they come
            // through WgPracownik for that employee. The same period condition applies either way.
            return pars.Pracownik == null ? module.DzienWolnySwSob.WgWFWorkflow[rc].CreateView() : module.DzienWolnySwSob.WgPracownik[pars.Pracownik][rc].CreateView();
        }

        #endregion (tworzenie widoku)

        #region Nested type: WParams

        public class WParams : WnioskiParams {
            public WParams(Context context) : base(context) {
                // Repeats the defaults of the WnioskiParams constructor, the current month and no
                // employee, then loads the stored values again.
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Context[typeof(Pracownik)] = null;
                Load();
            }

        }

        #endregion (Nested type: WParams)

    }

    /// <summary>
    /// Dni wolne za swieto/sobote - .NET
    /// </summary>
    public class PracownikNetDzienWolnySwSobotaViewInfo : KadryNetViewInfo {

        #region konstruktor

        public PracownikNetDzienWolnySwSobotaViewInfo() {
            this.InitContext += PracownikNetDzienWolnySwSobotaViewInfo_InitContext;
            this.CreateView += PracownikNetDzienWolnySwSobotaViewInfo_CreateView;
        }
        #endregion (konstruktor)

        #region zdarzenia wywolane na poziomie aplikacji
        /// <summary>
        /// True when the web user's host type is Pracownik or a type derived from it.
        /// </summary>
        public static bool IsVisible(Context context) => typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);
        #endregion (zdarzenia wywolane na poziomie aplikacji)

        #region obsluga zdarzen

        private void PracownikNetDzienWolnySwSobotaViewInfo_InitContext(object sender, ContextEventArgs args) {
            base.KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd(() => new WnioskiNetParams(args.Context));
        }

        private void PracownikNetDzienWolnySwSobotaViewInfo_CreateView(object sender, CreateViewEventArgs args) {
            base.KadryNetViewInfo_CreateView(sender, args);
            if (!args.Context.Get(out WnioskiNetParams pars)) return;

            args.View = ViewCreate(pars);
            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }
        #endregion (obsluga zdarzen)

        #region tworzenie widoku

        protected View ViewCreate(WnioskiNetParams pars) {
            TimeTrackingModule module = TimeTrackingModule.GetInstance(pars.Session);

            // Rows are taken for PracownikPodstawowy from the base class, not for an employee
            // chosen in pars, and with no period condition.
            return module.DzienWolnySwSob.WgPracownik[this.PracownikPodstawowy].CreateView();
        }

        #endregion (tworzenie widoku)
        
    }
}
