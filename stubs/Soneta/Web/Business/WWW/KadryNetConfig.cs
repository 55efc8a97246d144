// Stand-in for the host's portal (KadryNET) settings of the HR module.
using Soneta.Kadry;
using Soneta.Web.Business.Kadry;

namespace Soneta.Web.Business.WWW {

    public sealed class KadryNetConfig {

        private readonly KadryUstawienia ustawienia;

        internal KadryNetConfig(KadryUstawienia ustawienia) { this.ustawienia = ustawienia; }

        public KadryNetOgolne Ogólne => new KadryNetOgolne(ustawienia);

        public KadryNetPracownicy Pracownicy => new KadryNetPracownicy(ustawienia);
    }
}
