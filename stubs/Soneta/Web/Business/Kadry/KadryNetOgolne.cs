// Stand-in for the host's portal settings sections: general (Ogólne) and employees (Pracownicy).
using Soneta.Kadry;
using Soneta.Kadry.UI.KadryNet.Tables;

namespace Soneta.Web.Business.Kadry {

    public sealed class KadryNetOgolne {

        private readonly KadryUstawienia ustawienia;

        internal KadryNetOgolne(KadryUstawienia ustawienia) { this.ustawienia = ustawienia; }

        /// <summary>The org structure the portal takes managers and subordinates from.</summary>
        public StrukturaOrganizacyjna StrukturaPodległości {
            get => ustawienia.StrukturaPodleglosci;
            set => ustawienia.StrukturaPodleglosci = value;
        }
    }

    public sealed class KadryNetPracownicy {

        private readonly KadryUstawienia ustawienia;

        internal KadryNetPracownicy(KadryUstawienia ustawienia) { this.ustawienia = ustawienia; }

        public ListaPracownikowConfig ListaPracowników => new ListaPracownikowConfig(ustawienia);
    }
}
