// Stand-in for the host's norm of a period: planned working days and time.
using Soneta.Types;

namespace Soneta.Kalendarze {

    public sealed class NormaOkresu {

        public NormaOkresu(int dni, Time czas) {
            Dni = dni;
            Czas = czas;
        }

        /// <summary>The planned working days.</summary>
        public int Dni { get; }

        /// <summary>The planned working time.</summary>
        public Time Czas { get; }

        public override string ToString() => Dni + " / " + Czas;
    }
}
