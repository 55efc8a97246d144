// Stand-in for the host's absence limits of employees (LimitNieobecnosci) and limit definitions (DefinicjaLimitu).
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;

namespace Soneta.Kalend {

    /// <summary>The hours of a kind of absence granted to an employee over Okres.</summary>
    public class LimitNieobecnosci : Row {
        public Pracownik Pracownik { get; set; }
        public DefinicjaLimitu Definicja { get; set; }
        public FromTo Okres { get; set; }
        /// <summary>The hours granted for the period.</summary>
        public Time LimitGodz { get; set; }
        /// <summary>A manual change of the hours.</summary>
        public Time ZmianaGodz { get; set; }
        /// <summary>The hours carried over from the previous period.</summary>
        public Time PrzeniesienieGodz { get; set; }
        /// <summary>The base hours the limit was worked out from.</summary>
        public decimal PodstawaGodz { get; set; }
    }

    public class DefinicjaLimitu : Row {
        public string Nazwa { get; set; }
        /// <summary>A blocked definition is no longer offered.</summary>
        public bool Blokada { get; set; }
        public override string ToString() => Nazwa;
    }
}
