// Stand-in for the host's leave request row (WniosekUrlopowy).
using Soneta.Business;
using Soneta.Kalend;
using Soneta.Types;

namespace Soneta.Kadry {

    public class WniosekUrlopowy : Row {
        /// <summary>The requesting employee.</summary>
        public Pracownik Pracownik { get; set; }
        /// <summary>The supervisor who approves the request.</summary>
        public Pracownik Kierownik { get; set; }
        public DefinicjaNieobecnosci Definicja { get; set; }
        public FromTo Okres { get; set; }
    }
}
