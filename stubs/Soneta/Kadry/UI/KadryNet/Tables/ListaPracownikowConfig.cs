// Stand-in for the host's portal setting of the employee list table (KadryNET.Pracownicy.ListaPracowników).
namespace Soneta.Kadry.UI.KadryNet.Tables {

    public sealed class ListaPracownikowConfig {

        private readonly KadryUstawienia ustawienia;

        internal ListaPracownikowConfig(KadryUstawienia ustawienia) { this.ustawienia = ustawienia; }

        /// <summary>The manager's panel choices are kept in the structure's data.</summary>
        public bool DaneKierownika {
            get => ustawienia.DaneKierownika;
            set => ustawienia.DaneKierownika = value;
        }
    }
}
