// Stand-in for the host's calendar settings: the time panel's mode and the overtime store month.
using Soneta.Kalend.UI;
using Soneta.Types;

namespace Soneta.Kalend.Config {

    public sealed class KalendConfig {

        private readonly KalendUstawienia ustawienia;

        internal KalendConfig(KalendUstawienia ustawienia) { this.ustawienia = ustawienia; }

        public KalendUIConfig UI => new KalendUIConfig(ustawienia);

        public KalendNadgodzinyConfig Nadgodziny => new KalendNadgodzinyConfig(ustawienia);
    }

    public sealed class KalendUIConfig {

        private readonly KalendUstawienia ustawienia;

        internal KalendUIConfig(KalendUstawienia ustawienia) { this.ustawienia = ustawienia; }

        /// <summary>The default display mode of the time panel.</summary>
        public CzasModes CzasMode {
            get => ustawienia.CzasMode;
            set => ustawienia.CzasMode = value;
        }
    }

    public sealed class KalendNadgodzinyConfig {

        private readonly KalendUstawienia ustawienia;

        internal KalendNadgodzinyConfig(KalendUstawienia ustawienia) { this.ustawienia = ustawienia; }

        /// <summary>The month overtime is stored up to; Empty when not set.</summary>
        public YearMonth MagazynNadgodzin {
            get => ustawienia.MagazynNadgodzin;
            set => ustawienia.MagazynNadgodzin = value;
        }
    }
}
