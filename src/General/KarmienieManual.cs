/*
 * Builds two list views over the module's KarmieniaManual records. The desktop view reads a
 * WParams from the context and turns its period into a condition on the Data field. It then shows
 * either every employee's rows or those of the chosen employee; the period and the employee are
 * both toolbar filters and are stored per login. The web view, built on KadryNetViewInfo, shows
 * only the rows of the base class's PracownikPodstawowy, with no period filter, and blocks adding
 * and removing. It is offered only when the web user's host type is Pracownik or a subtype.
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
    /// Karmienia do wprowadzenia
    /// </summary>
    public class KarmienieManualViewInfo : ViewInfo {

        #region konstruktor

        public KarmienieManualViewInfo() {
            ResourceName = "KarmienieManual";
            this.InitContext += KarmienieManualViewInfo_InitContext;
            ToolbarContext = new string[] { "KarmieniaManual+WParams.Okres", "KarmieniaManual+WParams.Pracownik" };
            this.CreateView += KarmienieManualViewInfo_CreateView;
        }

        #endregion (konstruktor)

        #region obsluga zdarzen

        private void KarmienieManualViewInfo_InitContext(Object sender, ContextEventArgs args) {
            // The WParams is created once per context; later InitContext calls keep the existing
            // one and its filter values.
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        private void KarmienieManualViewInfo_CreateView(Object sender, CreateViewEventArgs args) {
            WParams pars;
            if (!args.Context.Get(out pars)) return;

            args.View = ViewCreate(pars);
        }
        #endregion (obsluga zdarzen)
        
        #region tworzenie widoku

        protected View ViewCreate(WParams pars) {
            TimeTrackingModule module = TimeTrackingModule.GetInstance(pars.Session);

            RowCondition rc = RowCondition.Empty;
            // An empty period is replaced by FromTo.All, which drops the date limit.
            if (pars.Okres == FromTo.Empty)
                rc &= new FieldCondition.Contain("Data", FromTo.All);
            else
                rc &= new FieldCondition.Contain("Data", pars.Okres);
    
            // Both branches use the WgPracownik index. Without an employee the condition applies
            // to the whole index; with one, it applies only to that employee's part.
            return pars.Pracownik == null ? module.KarmieniaManual.WgPracownik[rc].CreateView() : module.KarmieniaManual.WgPracownik[pars.Pracownik][rc].CreateView();
        }

        #endregion (tworzenie widoku)

        #region Nested type: WParams

        public class WParams : WnioskiParams {
            public WParams(Context context) : base(context) {
                // Writing the context directly rather than through the properties means these
                // defaults are not saved before Load runs.
                Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
                Context[typeof(Pracownik)] = null;
                Load();
            }

        }

        #endregion (Nested type: WParams)

    }

    /// <summary>
    /// Karmienia do wprowadzenia - .NET
    /// </summary>
    public class PracownikNetKarmienieManualViewInfo : KadryNetViewInfo {

        #region konstruktor

        public PracownikNetKarmienieManualViewInfo() {
            this.InitContext += PracownikNetKarmienieManualViewInfo_InitContext;
            this.CreateView += PracownikNetKarmienieManualViewInfo_CreateView;
        }
        #endregion (konstruktor)

        #region zdarzenia wywolane na poziomie aplikacji
        public static bool IsVisible(Context context) => typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);
        #endregion (zdarzenia wywolane na poziomie aplikacji)

        #region obsluga zdarzen

        private void PracownikNetKarmienieManualViewInfo_InitContext(object sender, ContextEventArgs args) {
            base.KadryNetViewInfo_InitContext(sender, args);
            // This runs after the base KadryNet handler. The WnioskiNetParams constructor takes
            // its default period from the ActualDate in the context.
            args.Context.TryAdd(() => new WnioskiNetParams(args.Context));
        }

        private void PracownikNetKarmienieManualViewInfo_CreateView(object sender, CreateViewEventArgs args) {
            base.KadryNetViewInfo_CreateView(sender, args);
            if (!args.Context.Get(out WnioskiNetParams pars)) return;

            args.View = ViewCreate(pars);
            // No new rows can be added to the returned view, and no existing rows can be removed.
            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }
        #endregion (obsluga zdarzen)

        #region tworzenie widoku

        protected View ViewCreate(WnioskiNetParams pars) {
            TimeTrackingModule module = TimeTrackingModule.GetInstance(pars.Session);

            return module.KarmieniaManual.WgPracownik[this.PracownikPodstawowy].CreateView();
        }

        #endregion (tworzenie widoku)
        
    }
}
