/*
 * Supplies the supervisor choices for a leave request (WniosekUrlopowy) and binds the chosen
 * supervisor to it. Both list methods read the time-tracking config's structure kind. For the
 * classic kind they take the manager from the main subordination structure and, when one is
 * configured, from the backup structure. For the new kind they take the acceptance managers from
 * StrukturaWniosek. Przelozony and PrzelozonyNet both read and write Wniosek.Kierownik, and
 * assigning Wniosek can pre-fill that manager for a new request entered by a web user.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Soneta.Kadry;
using Soneta.Web.Business.Kadry;

using Soneta.Business;
using Soneta.Types;
using Soneta.Web.Business.Workers;
using static Soneta.Business.LookupInfo;
using dorbenor.timetracking.Struktura;
using Soneta.Web.Business.Resource;
using dorbenor.timetracking.Model;
using dorbenor.timetracking.Enums;
using Soneta.Core;
using Soneta.KadryPlace;
using Soneta.Web.Business.WWW;

namespace dorbenor.timetracking.Extender
{
    public class PrzelozeniBackupWorker:BaseWorker
    {
        public Pracownik[] GetListPrzelozony()
        {
            List<Pracownik> przelozeni = new List<Pracownik>();
            // Returns null instead of an empty array when the request has no employee, so callers
            // must handle null.
            if (this.Wniosek.Pracownik == null)
            {
                return null;
            }
            var config = TimeTrackingConfig.GetTimeTrackingConfig(this.Wniosek.Pracownik.Session);
            // Any structure kind other than the two handled cases leaves the list empty, giving an
            // empty array.
            switch (config.RodzajStruktury)
            {
                case RodzajStruktury.Klasyczna:
                    StrukturaOrganizacyjna glownaStruktura = KadryModule.GetInstance(this.Wniosek).Config.KadryNET.Ogólne.StrukturaPodległości;
                    PodwladniKalkulatorEx kalkulatorGlowny = new PodwladniKalkulatorEx(m_Context, glownaStruktura, this.Wniosek.Pracownik.ID);
                    // The main-structure manager is added first, so in classic mode it comes
                    // before the backup manager.
                    przelozeni.Add(kalkulatorGlowny.Kierownik);

                    StrukturaOrganizacyjna strukturaBackup = TimeTrackingConfig.GetTimeTrackingConfig(this.Wniosek.Pracownik.Session).StrukturaBackup;
                    if (strukturaBackup != null)
                    {
                        PodwladniKalkulatorEx kalkulatorBackup = new PodwladniKalkulatorEx(m_Context, strukturaBackup, this.Wniosek.Pracownik.ID);
                        przelozeni.Add(kalkulatorBackup.Kierownik);
                    }
                    break;
                case RodzajStruktury.Nowa:
                    // In the new structure the order follows what KierownicyAkceptacja returns.
                    przelozeni.AddRange(StrukturaWniosek.KierownicyAkceptacja(this.Wniosek.Pracownik));
                    break;
                default:
                    break;
            }
                       
            return przelozeni.ToArray();
        }

        /// <summary>
        /// Builds the same supervisor list as GetListPrzelozony but returns it wrapped for display
        /// rather than as an array.
        /// </summary>
        public object GetListPrzelozonyNet()
        {
            List<Pracownik> przelozeni = new List<Pracownik>();
            if (this.Wniosek.Pracownik == null)
            {
                return null;
            }
            var config = TimeTrackingConfig.GetTimeTrackingConfig(this.Wniosek.Pracownik.Session);
            switch (config.RodzajStruktury)
            {
                case RodzajStruktury.Klasyczna:
                    StrukturaOrganizacyjna glownaStruktura = KadryModule.GetInstance(this.Wniosek).Config.KadryNET.Ogólne.StrukturaPodległości;
                    PodwladniKalkulatorEx kalkulatorGlowny = new PodwladniKalkulatorEx(m_Context, glownaStruktura, this.Wniosek.Pracownik.ID);
                    przelozeni.Add(kalkulatorGlowny.Kierownik);

                    StrukturaOrganizacyjna strukturaBackup = TimeTrackingConfig.GetTimeTrackingConfig(this.Wniosek.Pracownik.Session).StrukturaBackup;
                    if (strukturaBackup != null)
                    {
                        PodwladniKalkulatorEx kalkulatorBackup = new PodwladniKalkulatorEx(m_Context, strukturaBackup, this.Wniosek.Pracownik.ID);
                        przelozeni.Add(kalkulatorBackup.Kierownik);
                    }
                    break;
                case RodzajStruktury.Nowa:
                    przelozeni.AddRange(StrukturaWniosek.KierownicyAkceptacja(this.Wniosek.Pracownik));
                    break;
                default:
                    break;
            }
            // Wraps the list as a combo box item showing the Kod column. With no employee the
            // method returns null before reaching this point.
            var item = new EnumerableItem("T", przelozeni, new[] { "Kod" });
            item.ComboBox = true;
            return item;
        }

        /// <summary>
        /// The supervisor is read-only when there is no request or the request itself is read-only.
        /// </summary>
        public bool IsReadOnlyPrzelozonyNet()
        {
            if (Wniosek == null) return true;
            if (Wniosek.IsReadOnly()) return true;
            return false;
        }


        [Context(typeof(Pracownik), Required = false), Browsable(false)]
        public Pracownik Pracownik { get; set; }

        /// <summary>
        /// Stores nothing itself: reads and writes go straight to the request's Kierownik.
        /// </summary>
        [Caption("Imię i nazwisko przełożonego")]
        public Pracownik Przelozony
        {
            get { return this.Wniosek.Kierownik; }
            set { this.Wniosek.Kierownik = value; }
        }
        [Caption("Imię i nazwisko przełożonego")]
        public Pracownik PrzelozonyNet
        {
            get { return this.Przelozony; }
            set { this.Przelozony = value; }
        }

        WniosekUrlopowy _wniosek;
        [Context(typeof(WniosekUrlopowy), Required = true), Browsable(false)]
        public WniosekUrlopowy Wniosek
        {
            get
            {
                return this._wniosek;
            }
            set
            {
                this._wniosek = value;
                // The default manager is applied only when a web user is logged in, the request is
                // new and has no manager yet, so an existing choice is never overwritten.
                if (this._wniosek.Session.Login.WebUserInstance != null && _wniosek.State == RowState.New && this._wniosek.Kierownik == null)
                {
                    // Kierownik is set inside the transaction opened by Session.Logout(true) and
                    // committed before the using block ends.
                    using (ITransaction trans = _wniosek.Session.Logout(true))
                    {
                        // This default uses PodwladniKalkulator for the request's employee, not
                        // the configured structure kind or the backup structure used by the list
                        // methods.
                        PodwladniKalkulator kalkulatorWebuser = new PodwladniKalkulator(this._wniosek.Session, this._wniosek.Pracownik);
                        if (kalkulatorWebuser.Kierownik != null)
                        {
                            this._wniosek.Kierownik = kalkulatorWebuser.Kierownik;
                        }
                        trans.Commit();
                    }
                }
            }
        }
    }
}
