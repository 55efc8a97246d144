// Stand-in for the host's HR module (KadryModule): employees, their histories, exams, trainings, leave requests, org structures and the portal settings.
using System.Linq;
using Soneta.Business;
using Soneta.Kalend;
using Soneta.Web.Business.WWW;

namespace Soneta.Kadry {

    public class KadryModule : Module {

        public static KadryModule GetInstance(ISessionable source) => source.Session.GetModule<KadryModule>();

        public PracownikTable Pracownicy => GetTable("Pracownicy", () => new PracownikTable(this));
        public PracHistoriaTable Historie => GetTable("Historie", () => new PracHistoriaTable(this));
        public BadanieLekarskieTable BadaniaLekarskie => GetTable("BadaniaLekarskie", () => new BadanieLekarskieTable(this));
        public SzkolenieBHPTable SzkoleniaBHP => GetTable("SzkoleniaBHP", () => new SzkolenieBHPTable(this));
        public Table<DefinicjaBadaniaLekarskiego> DefBadanLek => GetTable("DefBadanLek", () => new Table<DefinicjaBadaniaLekarskiego>(this, "DefBadanLek"));
        public Table<DefinicjaSzkoleniaBHP> DefSzkolenBHP => GetTable("DefSzkolenBHP", () => new Table<DefinicjaSzkoleniaBHP>(this, "DefSzkolenBHP"));
        public Table<WniosekUrlopowy> WnioskiUrlopowe => GetTable("WnioskiUrlopowe", () => new Table<WniosekUrlopowy>(this, "WnioskiUrlopowe"));
        public Table<StrukturaOrganizacyjna> StrukturyOrganizacyjne => GetTable("StrukturyOrganizacyjne", () => new Table<StrukturaOrganizacyjna>(this, "StrukturyOrganizacyjne"));
        public ElementStrukturyTable ElementyStruktury => GetTable("ElementyStruktury", () => new ElementStrukturyTable(this));

        /// <summary>The module's settings; their values are kept in one settings row of the login's database.</summary>
        public KadryConfig Config => new KadryConfig(this);

        /// <summary>The calendar module of the same session.</summary>
        public KalendModule Kalend => KalendModule.GetInstance(Session);

        /// <summary>The one settings row, added on first use.</summary>
        internal KadryUstawienia Ustawienia {
            get {
                var table = GetTable("Ustawienia", () => new Table<KadryUstawienia>(this, "Ustawienia"));
                var row = table.FirstOrDefault();
                if (row == null)
                    table.AddRow(row = new KadryUstawienia());
                return row;
            }
        }

        public class PracownikTable : Table<Pracownik> {
            public PracownikTable(Module module) : base(module, "Pracownicy") { }
            public UniqueKey<Pracownik> WgKodu => new UniqueKey<Pracownik>(this, "Kod");
        }

        public class PracHistoriaTable : Table<PracHistoria> {
            public PracHistoriaTable(Module module) : base(module, "Historie") { }
            public Key<PracHistoria> WgPracownik => new Key<PracHistoria>(this, "Pracownik", "Aktualnosc.From");
        }

        public class BadanieLekarskieTable : Table<BadanieLekarskie> {
            public BadanieLekarskieTable(Module module) : base(module, "BadaniaLekarskie") { }
            public Key<BadanieLekarskie> WgPracownik => new Key<BadanieLekarskie>(this, "Pracownik", "Termin");
        }

        public class SzkolenieBHPTable : Table<SzkolenieBHP> {
            public SzkolenieBHPTable(Module module) : base(module, "SzkoleniaBHP") { }
            public Key<SzkolenieBHP> WgPracownik => new Key<SzkolenieBHP>(this, "Pracownik", "Termin");
        }

        public class ElementStrukturyTable : Table<ElementStruktury> {
            public ElementStrukturyTable(Module module) : base(module, "ElementyStruktury") { }
            public Key<ElementStruktury> WgPracownik => new Key<ElementStruktury>(this, "Pracownik");
            public Key<ElementStruktury> WgKierownik => new Key<ElementStruktury>(this, "Kierownik");
        }
    }

    /// <summary>The HR settings: the portal's (KadryNET) part.</summary>
    public sealed class KadryConfig {

        private readonly KadryModule module;

        internal KadryConfig(KadryModule module) { this.module = module; }

        public KadryNetConfig KadryNET => new KadryNetConfig(module.Ustawienia);
    }

    /// <summary>The stored values of the HR settings, one row per database.</summary>
    internal sealed class KadryUstawienia : Row {
        public StrukturaOrganizacyjna StrukturaPodleglosci { get; set; }
        public bool DaneKierownika { get; set; }
    }
}
