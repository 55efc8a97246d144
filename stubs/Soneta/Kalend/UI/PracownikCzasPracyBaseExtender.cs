// Stand-in for the host's employee time panel (PracownikCzasPracyBaseExtender) and its display modes (CzasModes).
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;

namespace Soneta.Kalend.UI {

    public enum CzasModes {
        Miesiąc,
        Tydzień,
        Dzień
    }

    /// <summary>The work days and absences of one employee over a period.</summary>
    public class PracownikCzasPracyBaseExtender {

        private Session session;

        protected Pracownik pracownik;

        /// <summary>The date last edited in the panel.</summary>
        protected Date lastEditedDate;

        [Context]
        public Session Session {
            get => session ?? Pracownik?.Session;
            set => session = value;
        }

        /// <summary>The employee shown.</summary>
        public virtual Pracownik Pracownik {
            get => pracownik;
            set {
                if (pracownik == value)
                    return;
                pracownik = value;
                invalidate();
            }
        }

        /// <summary>The period shown and edited.</summary>
        public FromTo Okres { get; set; }

        /// <summary>The month in view.</summary>
        public YearMonth WidocznyOkres { get; set; }

        /// <summary>The panel adds absences when days are picked.</summary>
        public bool DodawanieNieobecności { get; set; }

        public virtual CzasModes CzasMode { get; set; }

        /// <summary>Work days are read-only in the base panel.</summary>
        public virtual bool IsReadOnlyDniPracy() => true;

        protected void invalidate() => invalidate(false);

        /// <summary>Redraws the panel (the stand-in has no screen); with source, re-reads its data first.</summary>
        protected void invalidate(bool source) {
            if (source)
                InvalidateSource();
        }

        /// <summary>Re-reads the panel's data; the rows are read live, so there is nothing cached to drop.</summary>
        protected virtual void InvalidateSource() {
        }
    }
}
