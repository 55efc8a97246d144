// Stand-in for the host's KadryNetParams: the portal lists' filter (period, employee), kept in the context and stored per login.
using Soneta.Business;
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

        /// <summary>Puts this login's stored filter values into the context; values never stored leave the context as it is.</summary>
        protected virtual void Load() {
            SetContext(typeof(FromTo), Session.Login.Load(this, Key, nameof(Okres)));
            SetContext(typeof(Pracownik), Session.Login.Load(this, Key, nameof(Pracownik)));
        }

        /// <summary>Stores the filter values for this login.</summary>
        protected virtual void Save() {
            Session.Login.Save(this, Key, nameof(Okres));
            Session.Login.Save(this, Key, nameof(Pracownik));
        }
    }
}
