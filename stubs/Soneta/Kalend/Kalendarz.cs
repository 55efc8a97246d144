// Stand-in for the host's working-time calendar (Kalendarz): its system and daily norm.
using Soneta.Business;
using Soneta.Types;

namespace Soneta.Kalend {

    public class Kalendarz : Row {

        public enum SystemyCzasuPracy {
            Standardowy,
            Równoważny,
            Ruchomy
        }

        public string Nazwa { get; set; }

        public SystemyCzasuPracy SystemCzasuPracy { get; set; }

        /// <summary>The working time of a working day.</summary>
        public Time NormaDobowa { get; set; } = new Time(8, 0);

        /// <summary>The length of the settlement period, in months.</summary>
        public int OkresRozliczeniowy { get; set; } = 1;

        /// <summary>The hour planned work starts.</summary>
        public Time OdGodziny { get; set; } = new Time(8, 0);

        public override string ToString() => Nazwa;
    }
}
