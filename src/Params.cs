/*
 * Defines three filter-parameter classes that view infos place in a Context. Each keeps its values
 * in the context keyed by the value's type, and the getters fall back to a default when the key is
 * missing. Each setter writes the context and then saves through Session.Login under a
 * class-specific key. Constructors write defaults straight into the context and then call Load,
 * which replaces them with the values stored for the login. WnioskiNetParams extends
 * KadryNetParams and runs its own load and save after the base ones.
 */
using System;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using dorbenor.timetracking.Enums;
using Soneta.Kadry.UI.KadryNet;

namespace dorbenor.timetracking {
    #region WnioskiParams

    /// <summary>
    /// Period and employee filter shared by the desktop views; the period defaults to the current
    /// month and the employee to none.
    /// </summary>
    public class WnioskiParams : ContextBase {

        private const String Key = "WnioskiParams";

        [Caption("Okres")]
        public FromTo Okres {
            get {
                return Context.Contains(typeof(FromTo)) ? (FromTo)Context[typeof(FromTo)] : FromTo.Empty;
            }
            set {
                // Every assignment writes the context and saves both settings at once; the
                // constructors write their defaults to the context alone, so Load still finds the
                // stored values.
                Context[typeof(FromTo)] = value;
                Save();
            }
        }

        [Caption("Pracownik")]
        public Pracownik Pracownik {
            get {
                // A null result means no employee is chosen, which the views treat as all
                // employees.
                return Context.Contains(typeof(Pracownik)) ? (Pracownik)Context[typeof(Pracownik)] : null;
            }
            set {
                Context[typeof(Pracownik)] = value;
                Save();
            }
        }


        #region konstruktor

        public WnioskiParams(Context context) : base(context) {
            Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
            Context[typeof(Pracownik)] = null;
            Load();
        }

        #endregion (konstruktor)

        #region ladowanie/zapisywanie

        /// <summary>
        /// Reads the two settings under the key "WnioskiParams". The WParams classes of the
        /// AutoTaskLog views use the same key and the same "Okres" name.
        /// </summary>
        protected void Load() {
            SetContext(typeof(FromTo), Session.Login.Load(this, Key, "Okres"));
            SetContext(typeof(Pracownik), Session.Login.Load(this, Key, "Pracownik"));
        }

        /// <summary>
        /// Both settings are saved together, so changing one property also stores the current value
        /// of the other.
        /// </summary>
        protected void Save() {
            Session.Login.Save(this, Key, "Okres");
            Session.Login.Save(this, Key, "Pracownik");
        }

        #endregion (ladowanie/zapisywanie)

    }

    #endregion WnioskiParams


    #region WnioskiNetParams

    public class WnioskiNetParams : KadryNetParams {

        private const String Key = "WnioskiNetParams";

        [Caption("Okres")]
        public sealed override FromTo Okres {
            get {
                return Context.Contains(typeof(FromTo)) ? (FromTo)Context[typeof(FromTo)] : FromTo.Empty;
            }
            set {
                Context[typeof(FromTo)] = value;
                Save();
            }
        }


        #region konstruktor

        public WnioskiNetParams(Context context) : base(context) {
            // The default period is the whole calendar year of the ActualDate held in the context,
            // or of today when none is held.
            Date actual = Context.Contains(typeof(ActualDate)) ? (Context[typeof(ActualDate)] as ActualDate).Actual :
                        Date.Today;
            Context[typeof(FromTo)] = FromTo.Year(actual.Year);
            Load();
        }

        #endregion (konstruktor)

        #region ladowanie/zapisywanie

        protected sealed override void Load() {
            // The base parameters load first, then the period stored under this class's own key.
            base.Load();
            // The stored period wins; when nothing was stored the constructor's default stays.
            SetContext(typeof(FromTo), Session.Login.Load(this, Key, "Okres", Okres));
        }

        protected override void Save() {
            // Saves the base parameters first, then the period under the WnioskiNetParams key.
            base.Save();
            Session.Login.Save(this, Key, "Okres");
        }

        #endregion (ladowanie/zapisywanie)

    }

    #endregion WnioskiNetParams


    #region StrukturaParams

    public class StrukturaParams : ContextBase {

        private const String Key = "StrukturaParams";

        [Caption("Pracownik")]
        public Pracownik Pracownik {
            get {
                return Context.Contains(typeof(Pracownik)) ? (Pracownik)Context[typeof(Pracownik)] : null;
            }
            set {
                Context[typeof(Pracownik)] = value;
                Save();
            }
        }

        [Caption("Typ struktury")]
        public TypStruktury TypStruktury {
            get {
                // Role is both the getter's fallback and the constructor's default.
                return Context.Contains(typeof(TypStruktury)) ? (TypStruktury)Context[typeof(TypStruktury)] : TypStruktury.Role;
            }
            set {
                Context[typeof(TypStruktury)] = value;
                Save();
            }
        }


        #region konstruktor

        public StrukturaParams(Context context) : base(context) {
            Context[typeof(Pracownik)] = null;
            Context[typeof(TypStruktury)] = TypStruktury.Role;            
            Load();
        }

        #endregion (konstruktor)

        #region ladowanie/zapisywanie

        protected void Load() {
            SetContext(typeof(Pracownik), Session.Login.Load(this, Key, "Pracownik"));
            SetContext(typeof(TypStruktury), Session.Login.Load(this, Key, "TypStruktury"));
        }

        /// <summary>
        /// As in WnioskiParams.Save, both values are stored whenever either property is set.
        /// </summary>
        protected void Save() {
            Session.Login.Save(this, Key, "Pracownik");
            Session.Login.Save(this, Key, "TypStruktury");
        }

        #endregion (ladowanie/zapisywanie)

    }

    #endregion StrukturaParams

}
