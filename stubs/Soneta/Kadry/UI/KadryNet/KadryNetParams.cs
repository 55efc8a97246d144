// Stand-in for the host's KadryNetParams: the portal lists' filter (period, employee, definitions), kept in the context and stored per login.
using Soneta.Business;
using Soneta.Kalend;
using Soneta.Types;

namespace Soneta.Kadry.UI.KadryNet {

    public class KadryNetParams : ContextBase {

        private const string Key = "KadryNetParams";

        public KadryNetParams(Context context) : base(context) { }

        /// <summary>The period filter; Empty when none is set.</summary>
        public virtual FromTo Okres {
            get => Context.Contains(typeof(FromTo)) ? (FromTo)Context[typeof(FromTo)] : FromTo.Empty;
            set {
                Context[typeof(FromTo)] = value;
                Save();
            }
        }

        /// <summary>The employee filter; null means none.</summary>
        public virtual Pracownik Pracownik {
            get => Context[typeof(Pracownik)] as Pracownik;
            set {
                Context[typeof(Pracownik)] = value;
                Save();
            }
        }

        /// <summary>The medical examination definition filter; null means none.</summary>
        public DefinicjaBadaniaLekarskiego DefinicjaBadaniaLekarskiego {
            get => Context[typeof(DefinicjaBadaniaLekarskiego)] as DefinicjaBadaniaLekarskiego;
            set {
                Context[typeof(DefinicjaBadaniaLekarskiego)] = value;
                Save();
            }
        }

        /// <summary>The limit definition filter; null means none.</summary>
        public DefinicjaLimitu DefinicjaLimitu {
            get => Context[typeof(DefinicjaLimitu)] as DefinicjaLimitu;
            set {
                Context[typeof(DefinicjaLimitu)] = value;
                Save();
            }
        }

        /// <summary>The absence definition filter; null means none.</summary>
        public DefinicjaNieobecnosci DefinicjaNieobecnosci {
            get => Context[typeof(DefinicjaNieobecnosci)] as DefinicjaNieobecnosci;
            set {
                Context[typeof(DefinicjaNieobecnosci)] = value;
                Save();
            }
        }

        /// <summary>The safety training definition filter; null means none.</summary>
        public DefinicjaSzkoleniaBHP DefinicjaSzkoleniaBHP {
            get => Context[typeof(DefinicjaSzkoleniaBHP)] as DefinicjaSzkoleniaBHP;
            set {
                Context[typeof(DefinicjaSzkoleniaBHP)] = value;
                Save();
            }
        }

        /// <summary>Puts this login's stored filter values into the context; values never stored leave the context as it is.</summary>
        protected virtual void Load() {
            SetContext(typeof(FromTo), Session.Login.Load(this, Key, nameof(Okres)));
            SetContext(typeof(Pracownik), Session.Login.Load(this, Key, nameof(Pracownik)));
            SetContext(typeof(DefinicjaBadaniaLekarskiego), Session.Login.Load(this, Key, nameof(DefinicjaBadaniaLekarskiego)));
            SetContext(typeof(DefinicjaLimitu), Session.Login.Load(this, Key, nameof(DefinicjaLimitu)));
            SetContext(typeof(DefinicjaNieobecnosci), Session.Login.Load(this, Key, nameof(DefinicjaNieobecnosci)));
            SetContext(typeof(DefinicjaSzkoleniaBHP), Session.Login.Load(this, Key, nameof(DefinicjaSzkoleniaBHP)));
        }

        /// <summary>Stores the filter values for this login.</summary>
        protected virtual void Save() {
            Session.Login.Save(this, Key, nameof(Okres));
            Session.Login.Save(this, Key, nameof(Pracownik));
            Session.Login.Save(this, Key, nameof(DefinicjaBadaniaLekarskiego));
            Session.Login.Save(this, Key, nameof(DefinicjaLimitu));
            Session.Login.Save(this, Key, nameof(DefinicjaNieobecnosci));
            Session.Login.Save(this, Key, nameof(DefinicjaSzkoleniaBHP));
        }
    }
}
