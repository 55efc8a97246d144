/*
 * Builds two list views over the module's DeklKarmienia records. The desktop view keeps a WParams
 * in the context and shows either all records or one employee's records, chosen on the toolbar.
 * The web view, built on KadryNetViewInfo, runs the base handlers first and adds a
 * WnioskiNetParams. It shows the records of the base class's PracownikPodstawowy, with adding and
 * removing turned off. The web view is offered only when the web user's host type is Pracownik or
 * a subtype.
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
    /// Deklaracja karmienia piersia
    /// </summary>
    public class DeklaracjaKarmienieViewInfo : ViewInfo {

        #region konstruktor

        public DeklaracjaKarmienieViewInfo() {
            ResourceName = "DeklaracjaKarmienie";
            this.InitContext += DeklaracjaKarmienieViewInfo_InitContext;
            // Only the Pracownik filter of WParams is put on the toolbar, and ViewCreate does not
            // filter by period.
            ToolbarContext = new string[] { "DeklKarmienia+WParams.Pracownik" };
            this.CreateView += DeklaracjaKarmienieViewInfo_CreateView;
        }

        #endregion (konstruktor)

        #region obsluga zdarzen

        private static void DeklaracjaKarmienieViewInfo_InitContext(Object sender, ContextEventArgs args) {
            if (!args.Context.Contains(typeof(WParams)))
                args.Context.Set(new WParams(args.Context));
        }

        private void DeklaracjaKarmienieViewInfo_CreateView(Object sender, CreateViewEventArgs args) {
            WParams pars;
            if (!args.Context.Get(out pars)) return;

            args.View = ViewCreate(pars);
        }
        #endregion (obsluga zdarzen)
        
        #region tworzenie widoku

        protected View ViewCreate(WParams pars) {
            TimeTrackingModule module = TimeTrackingModule.GetInstance(pars.Session);

            // A null employee gives the whole DeklKarmienia table; otherwise the WgPracownik index
            // narrows it to that employee.
            return pars.Pracownik == null ? module.DeklKarmienia.CreateView() : module.DeklKarmienia.WgPracownik[pars.Pracownik].CreateView();
        }

        #endregion (tworzenie widoku)

        #region Nested type: WParams

        public class WParams : WnioskiParams {
            public WParams(Context context) : base(context) {
                // The base constructor has already set defaults and called Load. This clears the
                // employee again and calls Load a second time, so the second call decides the
                // employee.
                Context[typeof(Pracownik)] = null;
                Load();
            }

        }

        #endregion (Nested type: WParams)

    }

    /// <summary>
    /// Deklaracje karmienia piersia - .NET
    /// </summary>
    public class PracownikNetDeklaracjaKarmienieViewInfo : KadryNetViewInfo {

        #region konstruktor

        public PracownikNetDeklaracjaKarmienieViewInfo() {
            this.InitContext += PracownikNetDeklaracjaKarmienieViewInfo_InitContext;
            this.CreateView += PracownikNetDeklaracjaKarmienieViewInfo_CreateView;
        }
        #endregion (konstruktor)

        #region zdarzenia wywolane na poziomie aplikacji
        public static bool IsVisible(Context context) => typeof(Pracownik).IsAssignableFrom(context.Login.WebUserInstance.HostType);
        #endregion (zdarzenia wywolane na poziomie aplikacji)

        #region obsluga zdarzen

        private void PracownikNetDeklaracjaKarmienieViewInfo_InitContext(object sender, ContextEventArgs args) {
            base.KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd(() => new WnioskiNetParams(args.Context));            
        }

        private void PracownikNetDeklaracjaKarmienieViewInfo_CreateView(object sender, CreateViewEventArgs args) {
            base.KadryNetViewInfo_CreateView(sender, args);
            // The view is built after the base handler, and only when a WnioskiNetParams is
            // present; pars supplies just the session.
            if (!args.Context.Get(out WnioskiNetParams pars)) return;

            args.View = ViewCreate(pars);
            // Users of the web view can neither add nor remove rows.
            args.View.AllowNew = false;
            args.View.AllowRemove = false;
        }
        #endregion (obsluga zdarzen)

        #region tworzenie widoku

        protected View ViewCreate(WnioskiNetParams pars) {
            TimeTrackingModule module = TimeTrackingModule.GetInstance(pars.Session);

            return module.DeklKarmienia.WgPracownik[this.PracownikPodstawowy].CreateView();
        }

        #endregion (tworzenie widoku)
        
    }
}
