// Stand-in for the host's contract data of an employee history record (Etat) and its pay grade (Zaszeregowanie).
using Soneta.Kalend;
using Soneta.Types;

namespace Soneta.KadryPlace {

    public sealed class Etat {

        /// <summary>The working-time calendar of the contract.</summary>
        public Kalendarz Kalendarz { get; set; }

        /// <summary>The contract's period.</summary>
        public FromTo Okres { get; set; } = FromTo.All;

        /// <summary>The employment period: the contract's period.</summary>
        public FromTo OkresZatrudnienia => Okres;

        public Zaszeregowanie Zaszeregowanie { get; } = new Zaszeregowanie();
    }

    public sealed class Zaszeregowanie {
        /// <summary>The working-time fraction; 1 is full time.</summary>
        public decimal Wymiar { get; set; } = 1m;
    }
}
