/*
 * Registers the add-on's tables with the Soneta session and declares, for each row type, the named
 * indexes that code uses to find rows. Each table property passes GetTable a name and a factory.
 * The name is the property's own name through nameof, and the factory builds either a plain
 * Table<T> or a nested table class whose Key and UniqueKey properties name row fields as strings.
 * Callers go through GetInstance or the Session extension at the end, then pick a table and one of
 * its keys, as in session.GetTimeTracking().RejNadgodzin.WgPracownik. WFWorkflowExtensions depends
 * on the WgWFWorkflow keys declared here.
 */
using Soneta.Business;
using Soneta.Kadry;

namespace dorbenor.timetracking.Model
{
    /// <summary>
    /// The add-on's business module: one instance per session, holding the request tables and the
    /// dictionaries. Each key lists the fields it indexes, first field first; a UniqueKey gives one
    /// row, a Key gives the sub-table of rows matching its leading fields.
    /// </summary>
    public class TimeTrackingModule : Module
    {
        /// <summary>
        /// Any object that exposes a Session leads to that session's module, whether it is a row, a
        /// workflow or the Session itself. WFWorkflowExtensions passes a WFWorkflow here, and the
        /// static helper at the bottom passes the Session.
        /// </summary>
        public static TimeTrackingModule GetInstance(ISessionable s) => s.Session.GetModule<TimeTrackingModule>();

        /// <summary>
        /// GetTable gets a name and a factory, not a finished table. nameof ties that name to the
        /// property, so renaming a property also changes the name used to request its table and the
        /// name given to its constructor. Both nameof uses on a line must name the same property.
        /// </summary>
        public StartHourTable StartHours => GetTable(nameof(StartHours), () => new StartHourTable(this, nameof(StartHours)));
        /// <summary>
        /// DayStartHour rows refer to a StartHour row. The keys of DayStartHourTable index through
        /// that reference instead of through fields of their own.
        /// </summary>
        public DayStartHourTable DayStartHours => GetTable(nameof(DayStartHours), () => new DayStartHourTable(this, nameof(DayStartHours)));
        public StartHourTakeOverTable StartHouTakeOver => GetTable(nameof(StartHouTakeOver), () => new StartHourTakeOverTable(this, nameof(StartHouTakeOver)));
        public RejestracjaNieobecnosciTable RejNieob => GetTable(nameof(RejNieob), () => new RejestracjaNieobecnosciTable(this, nameof(RejNieob)));
        public RejestracjaNadgodzinTable RejNadgodzin => GetTable(nameof(RejNadgodzin), () => new RejestracjaNadgodzinTable(this, nameof(RejNadgodzin)));
        public OdbiorNadgodzinTable OdbNadgodzin => GetTable(nameof(OdbNadgodzin), () => new OdbiorNadgodzinTable(this, nameof(OdbNadgodzin)));
        public OdbiorNadgodzinKierownikTable OdbNadgodzinKier => GetTable(nameof(OdbNadgodzinKier), () => new OdbiorNadgodzinKierownikTable(this, nameof(OdbNadgodzinKier)));
        public OdpracowanieWyjsciaPrywatnegoTable OdpWejPrywatne => GetTable(nameof(OdpWejPrywatne), () => new OdpracowanieWyjsciaPrywatnegoTable(this, nameof(OdpWejPrywatne)));
        public WyjsciePrywatneTable WyjPrywatne => GetTable(nameof(WyjPrywatne), () => new WyjsciePrywatneTable(this, nameof(WyjPrywatne)));
        public PracaZdalnaTable PraZdalna => GetTable(nameof(PraZdalna), () => new PracaZdalnaTable(this, nameof(PraZdalna)));
        public PodrozeSluzboweTable PodrSluzbowe => GetTable(nameof(PodrSluzbowe), () => new PodrozeSluzboweTable(this, nameof(PodrSluzbowe)));
        public WolnePodrozSluzbTable WolnePodrSluzb => GetTable(nameof(WolnePodrSluzb), () => new WolnePodrozSluzbTable(this, nameof(WolnePodrSluzb)));
        public PrzeniesienieNadgTable PrzeniesNadg => GetTable(nameof(PrzeniesNadg), () => new PrzeniesienieNadgTable(this, nameof(PrzeniesNadg)));
        public PublikacjaGrafikuTable PubGrafiku => GetTable(nameof(PubGrafiku), () => new PublikacjaGrafikuTable(this, nameof(PubGrafiku)));
        public ZmodfikowanyGrafikTable ZmodGrafiku => GetTable(nameof(ZmodGrafiku), () => new ZmodfikowanyGrafikTable(this, nameof(ZmodGrafiku)));
        public WorkTimeInternTable WorkTimeInterns => GetTable(nameof(WorkTimeInterns), () => new WorkTimeInternTable(this, nameof(WorkTimeInterns)));
        public DzienWolnySwKierownikTable DzienWolnySwKier => GetTable(nameof(DzienWolnySwKier), () => new DzienWolnySwKierownikTable(this, nameof(DzienWolnySwKier)));
        public DzienWolnySwSobotaTable DzienWolnySwSob => GetTable(nameof(DzienWolnySwSob), () => new DzienWolnySwSobotaTable(this, nameof(DzienWolnySwSob)));
        public DeklaracjaKarmienieTable DeklKarmienia => GetTable(nameof(DeklKarmienia), () => new DeklaracjaKarmienieTable(this, nameof(DeklKarmienia)));
        public OkresKarmieniaTable OkresyKarmienia => GetTable(nameof(OkresyKarmienia), () => new OkresKarmieniaTable(this, nameof(OkresyKarmienia)));
        /// <summary>
        /// KarmieniaManual declares no workflow key, so WFWorkflowExtensions.WgWFWorkflow does not
        /// search this table.
        /// </summary>
        public KarmienieManualTable KarmieniaManual => GetTable(nameof(KarmieniaManual), () => new KarmienieManualTable(this, nameof(KarmieniaManual)));
        public NowyEtatTable NoweEtaty => GetTable(nameof(NoweEtaty), () => new NowyEtatTable(this, nameof(NoweEtaty)));
        public NowyWakatTable NoweWakaty => GetTable(nameof(NoweWakaty), () => new NowyWakatTable(this, nameof(NoweWakaty)));
        public ZmianaWakatuTable ZmianaWakatow => GetTable(nameof(ZmianaWakatow), () => new ZmianaWakatuTable(this, nameof(ZmianaWakatow)));
        public ZmianaEtatUmowaTable ZmianyEtatUmowa => GetTable(nameof(ZmianyEtatUmowa), () => new ZmianaEtatUmowaTable(this, nameof(ZmianyEtatUmowa)));
        public ObiegowkaTable Obiegowki => GetTable(nameof(Obiegowki), () => new ObiegowkaTable(this, nameof(Obiegowki)));
        /// <summary>
        /// Wakaty and WakatyBudzet are indexed by vacancy code and a person. Neither declares a
        /// workflow key.
        /// </summary>
        public WakatTable Wakaty => GetTable(nameof(Wakaty), () => new WakatTable(this, nameof(Wakaty)));
        public WakatBudzetTable WakatyBudzet => GetTable(nameof(WakatyBudzet), () => new WakatBudzetTable(this, nameof(WakatyBudzet)));
        public ZatrudnienieZewnTable ZatrudnieniaZewn => GetTable(nameof(ZatrudnieniaZewn), () => new ZatrudnienieZewnTable(this, nameof(ZatrudnieniaZewn)));
        public ZatrudnienieWewnTable ZatrudnieniaWewn => GetTable(nameof(ZatrudnieniaWewn), () => new ZatrudnienieWewnTable(this, nameof(ZatrudnieniaWewn)));
        public ZmianaZatrudnienTable ZmianyZatrudnien => GetTable(nameof(ZmianyZatrudnien), () => new ZmianaZatrudnienTable(this, nameof(ZmianyZatrudnien)));
        public StrukturaWniosekTable StrukturyWniosek => GetTable(nameof(StrukturyWniosek), () => new StrukturaWniosekTable(this, nameof(StrukturyWniosek)));
        /// <summary>
        /// This is a plain Table&lt;T&gt; with no derived class, so the module declares no named
        /// keys for it. The same holds for KonfiguracjeUI, Dzialy, GrafikiKal, PoziomStruktury and
        /// ZamianyStref, which makes six plain tables in all.
        /// </summary>
        public Table<TimeTrackingConfig> TimeTracConfig => GetTable(nameof(TimeTracConfig), () => new Table<TimeTrackingConfig>(this, nameof(TimeTracConfig)));
        public Table<KonfiguracjaUI> KonfiguracjeUI => GetTable(nameof(KonfiguracjeUI), () => new Table<KonfiguracjaUI>(this, nameof(KonfiguracjeUI)));
        public AutoTaskTable AutoTasks => GetTable(nameof(AutoTasks), () => new AutoTaskTable(this, nameof(AutoTasks)));
        public AutoTaskLogTable AutoTasksLog => GetTable(nameof(AutoTasksLog), () => new AutoTaskLogTable(this, nameof(AutoTasksLog)));
        public DefWnioskuTable DefWnioski => GetTable(nameof(DefWnioski), () => new DefWnioskuTable(this, nameof(DefWnioski)));
        public DefPrzyczynaTable DefPrzyczyn => GetTable(nameof(DefPrzyczyn), () => new DefPrzyczynaTable(this, nameof(DefPrzyczyn)));
        public DefWnioskuKalTable DefWnioskiKal => GetTable(nameof(DefWnioskiKal), () => new DefWnioskuKalTable(this, nameof(DefWnioskiKal)));
        /// <summary>
        /// Dzialy itself has no keys, but DzialPracownicy below indexes the department-to-person
        /// link rows by Dzial and then by Pracownik.
        /// </summary>
        public Table<Dzial> Dzialy => GetTable(nameof(Dzialy), () => new Table<Dzial>(this, nameof(Dzialy)));
        public DzialPracownikTable DzialPracownicy => GetTable(nameof(DzialPracownicy), () => new DzialPracownikTable(this, nameof(DzialPracownicy)));
        public ExtraDayTable ExtraDays => GetTable(nameof(ExtraDays), () => new ExtraDayTable(this, nameof(ExtraDays)));
        /// <summary>
        /// GrafikiKal has no keys of its own. ExtraDays below indexes its rows by a GrafikKalendarz
        /// from this table.
        /// </summary>
        public Table<GrafikKalendarz> GrafikiKal => GetTable(nameof(GrafikiKal), () => new Table<GrafikKalendarz>(this, nameof(GrafikiKal)));
        public LimitKaflaTable LimityKafla => GetTable(nameof(LimityKafla), () => new LimitKaflaTable(this, nameof(LimityKafla)));
        public LogPowiadomienTable LogiPowiadomien => GetTable(nameof(LogiPowiadomien), () => new LogPowiadomienTable(this, nameof(LogiPowiadomien)));
        public OperatorRCPTable OperatorsRCP => GetTable(nameof(OperatorsRCP), () => new OperatorRCPTable(this, nameof(OperatorsRCP)));
        public Table<PoziomStruktury> PoziomStruktury => GetTable(nameof(PoziomStruktury), () => new Table<PoziomStruktury>(this, nameof(PoziomStruktury)));
        public PozycjaPrzeniesStrefTable PozPrzeniesStref => GetTable(nameof(PozPrzeniesStref), () => new PozycjaPrzeniesStrefTable(this, nameof(PozPrzeniesStref)));
        public PozycjaZamianaStrefTable PozZamianyStref => GetTable(nameof(PozZamianyStref), () => new PozycjaZamianaStrefTable(this, nameof(PozZamianyStref)));
        public WniosekStrefaTable WnioskiStrefy => GetTable(nameof(WnioskiStrefy), () => new WniosekStrefaTable(this, nameof(WnioskiStrefy)));
        public Table<ZamianaStref> ZamianyStref => GetTable(nameof(ZamianyStref), () => new Table<ZamianaStref>(this, nameof(ZamianyStref)));
        /// <summary>
        /// DniPracyExt adds at most one extension row to a work day, through the UniqueKey on
        /// DzienPracy.
        /// </summary>
        public DzienPracyExtTable DniPracyExt => GetTable(nameof(DniPracyExt), () => new DzienPracyExtTable(this, nameof(DniPracyExt)));

        // Request tables. WgWFWorkflow gives the request the workflow created; WgPracownik and the
        // other person keys give a person's requests in date order.

        public class StartHourTable : Table<StartHour>
        {
            /// <summary>
            /// Every nested table passes the module and the name straight to Table&lt;T&gt;. The
            /// name comes from the module property, so the nested class stores no name of its own.
            /// </summary>
            public StartHourTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// The compiler does not check these field-name strings against StartHour's properties,
            /// so renaming a property means updating them by hand. Because the key is an
            /// expression-bodied property, each read builds a new Key object, and code that looks
            /// up many rows can keep one key in a local.
            /// </summary>
            public Key<StartHour> WgPracownik => new Key<StartHour>(this, "Pracownik", "OkresDzien");
            /// <summary>
            /// This key orders rows like WgPracownik but starts with the Kierownik field, so a
            /// manager's rows come back together, ordered by OkresDzien.
            /// </summary>
            public Key<StartHour> WgKierownik => new Key<StartHour>(this, "Kierownik", "OkresDzien");
            /// <summary>
            /// At most one StartHour may refer to a given workflow. This is the first key that
            /// WFWorkflowExtensions.WgWFWorkflow tries.
            /// </summary>
            public UniqueKey<StartHour> WgWFWorkflow => new UniqueKey<StartHour>(this, "WFWorkflow");
            /// <summary>
            /// This is a Key, not a UniqueKey, so several StartHour rows may share one
            /// AnulowanieWFWorkflow, and the indexer returns all of them.
            /// </summary>
            public Key<StartHour> WgAnulowanieWFWorkflow => new Key<StartHour>(this, "AnulowanieWFWorkflow");
        }

        public class DayStartHourTable : Table<DayStartHour>
        {
            public DayStartHourTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// Indexing with a StartHour alone gives all of its DayStartHour rows ordered by Dzien.
            /// Adding a date narrows the result to that day.
            /// </summary>
            public Key<DayStartHour> WgStartHour => new Key<DayStartHour>(this, "StartHour", "Dzien");
            /// <summary>
            /// The dotted path reads the employee through each row's StartHour reference. Day rows
            /// are therefore found by person even though they have no Pracownik field.
            /// </summary>
            public Key<DayStartHour> WgPracownik => new Key<DayStartHour>(this, "StartHour.Pracownik", "Dzien");
        }

        public class StartHourTakeOverTable : Table<StartHourTakeOver>
        {
            public StartHourTakeOverTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// A person's takeovers are ordered by the OkresDzien of the StartHour they take over.
            /// StartHourTakeOver declares no date field of its own.
            /// </summary>
            public Key<StartHourTakeOver> WgPracownik => new Key<StartHourTakeOver>(this, "Pracownik", "StartHour.OkresDzien");
            public UniqueKey<StartHourTakeOver> WgWFWorkflow => new UniqueKey<StartHourTakeOver>(this, "WFWorkflow");
        }

        public class RejestracjaNieobecnosciTable : Table<RejestracjaNieobecnosci>
        {
            public RejestracjaNieobecnosciTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// Absences are ordered by Data, not Dzien, to match the property name on
            /// RejestracjaNieobecnosci.
            /// </summary>
            public Key<RejestracjaNieobecnosci> WgPracownik => new Key<RejestracjaNieobecnosci>(this, "Pracownik", "Data");
            public UniqueKey<RejestracjaNieobecnosci> WgWFWorkflow => new UniqueKey<RejestracjaNieobecnosci>(this, "WFWorkflow");
            public Key<RejestracjaNieobecnosci> WgAnulowanieWFWorkflow => new Key<RejestracjaNieobecnosci>(this, "AnulowanieWFWorkflow");
        }

        public class RejestracjaNadgodzinTable : Table<RejestracjaNadgodzin>
        {
            public RejestracjaNadgodzinTable(Module module, string name) : base(module, name) { }
            public Key<RejestracjaNadgodzin> WgPracownik => new Key<RejestracjaNadgodzin>(this, "Pracownik", "Dzien");
            /// <summary>
            /// Indexing with a person and a DefWniosku gives that person's overtime for one
            /// definition, ordered by Dzien. Indexing with the person alone gives all of their
            /// overtime, sorted by definition and then by day.
            /// </summary>
            public Key<RejestracjaNadgodzin> WgPracownikDefinicja => new Key<RejestracjaNadgodzin>(this, "Pracownik", "Definicja", "Dzien");
            public UniqueKey<RejestracjaNadgodzin> WgWFWorkflow => new UniqueKey<RejestracjaNadgodzin>(this, "WFWorkflow");
            /// <summary>
            /// Every table whose row type derives from WniosekAnulowany declares this cancellation
            /// key, because only that base class has an AnulowanieWFWorkflow field.
            /// </summary>
            public Key<RejestracjaNadgodzin> WgAnulowanieWFWorkflow => new Key<RejestracjaNadgodzin>(this, "AnulowanieWFWorkflow");
        }

        public class OdbiorNadgodzinTable : Table<OdbiorNadgodzin>
        {
            public OdbiorNadgodzinTable(Module module, string name) : base(module, name) { }
            public Key<OdbiorNadgodzin> WgPracownik => new Key<OdbiorNadgodzin>(this, "Pracownik", "Dzien");
            public UniqueKey<OdbiorNadgodzin> WgWFWorkflow => new UniqueKey<OdbiorNadgodzin>(this, "WFWorkflow");
            public Key<OdbiorNadgodzin> WgAnulowanieWFWorkflow => new Key<OdbiorNadgodzin>(this, "AnulowanieWFWorkflow");
        }

        public class OdbiorNadgodzinKierownikTable : Table<OdbiorNadgodzinKierownik>
        {
            public OdbiorNadgodzinKierownikTable(Module module, string name) : base(module, name) { }
            public Key<OdbiorNadgodzinKierownik> WgPracownik => new Key<OdbiorNadgodzinKierownik>(this, "Pracownik", "Dzien");
            /// <summary>
            /// There is no WgAnulowanieWFWorkflow here because OdbiorNadgodzinKierownik derives
            /// from WniosekPracownika, which has no cancellation fields. PraZdalna, PodrSluzbowe,
            /// PrzeniesNadg, WorkTimeInterns and DzienWolnySwKier have no cancellation key for the
            /// same reason.
            /// </summary>
            public UniqueKey<OdbiorNadgodzinKierownik> WgWFWorkflow => new UniqueKey<OdbiorNadgodzinKierownik>(this, "WFWorkflow");
        }

        public class OdpracowanieWyjsciaPrywatnegoTable : Table<OdpracowanieWyjsciaPrywatnego>
        {
            public OdpracowanieWyjsciaPrywatnegoTable(Module module, string name) : base(module, name) { }
            public Key<OdpracowanieWyjsciaPrywatnego> WgPracownik => new Key<OdpracowanieWyjsciaPrywatnego>(this, "Pracownik", "Dzien");
            public UniqueKey<OdpracowanieWyjsciaPrywatnego> WgWFWorkflow => new UniqueKey<OdpracowanieWyjsciaPrywatnego>(this, "WFWorkflow");
            public Key<OdpracowanieWyjsciaPrywatnego> WgAnulowanieWFWorkflow => new Key<OdpracowanieWyjsciaPrywatnego>(this, "AnulowanieWFWorkflow");
        }

        public class WyjsciePrywatneTable : Table<WyjsciePrywatne>
        {
            public WyjsciePrywatneTable(Module module, string name) : base(module, name) { }
            public Key<WyjsciePrywatne> WgPracownik => new Key<WyjsciePrywatne>(this, "Pracownik", "Dzien");
            public UniqueKey<WyjsciePrywatne> WgWFWorkflow => new UniqueKey<WyjsciePrywatne>(this, "WFWorkflow");
            public Key<WyjsciePrywatne> WgAnulowanieWFWorkflow => new Key<WyjsciePrywatne>(this, "AnulowanieWFWorkflow");
        }

        public class PracaZdalnaTable : Table<PracaZdalna>
        {
            public PracaZdalnaTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// Remote work has only a person-and-day key and a workflow key.
            /// </summary>
            public Key<PracaZdalna> WgPracownik => new Key<PracaZdalna>(this, "Pracownik", "Dzien");
            public UniqueKey<PracaZdalna> WgWFWorkflow => new UniqueKey<PracaZdalna>(this, "WFWorkflow");
        }

        public class PodrozeSluzboweTable : Table<PodrozeSluzbowe>
        {
            public PodrozeSluzboweTable(Module module, string name) : base(module, name) { }
            public Key<PodrozeSluzbowe> WgPracownik => new Key<PodrozeSluzbowe>(this, "Pracownik", "Dzien");
            public UniqueKey<PodrozeSluzbowe> WgWFWorkflow => new UniqueKey<PodrozeSluzbowe>(this, "WFWorkflow");
        }

        public class WolnePodrozSluzbTable : Table<WolnePodrozSluzb>
        {
            public WolnePodrozSluzbTable(Module module, string name) : base(module, name) { }
            public Key<WolnePodrozSluzb> WgPracownik => new Key<WolnePodrozSluzb>(this, "Pracownik", "Dzien");
            public UniqueKey<WolnePodrozSluzb> WgWFWorkflow => new UniqueKey<WolnePodrozSluzb>(this, "WFWorkflow");
            public Key<WolnePodrozSluzb> WgAnulowanieWFWorkflow => new Key<WolnePodrozSluzb>(this, "AnulowanieWFWorkflow");
            /// <summary>
            /// This key finds the rows that a change workflow points at through ZmianaWFWorkflow.
            /// Like the cancellation key it is not unique, so one change workflow may be shared by
            /// several rows.
            /// </summary>
            public Key<WolnePodrozSluzb> WgZmianaWFWorkflow => new Key<WolnePodrozSluzb>(this, "ZmianaWFWorkflow");
        }

        public class PrzeniesienieNadgTable : Table<PrzeniesienieNadg>
        {
            public PrzeniesienieNadgTable(Module module, string name) : base(module, name) { }
            public Key<PrzeniesienieNadg> WgPracownik => new Key<PrzeniesienieNadg>(this, "Pracownik", "Dzien");
            public UniqueKey<PrzeniesienieNadg> WgWFWorkflow => new UniqueKey<PrzeniesienieNadg>(this, "WFWorkflow");
        }

        public class PublikacjaGrafikuTable : Table<PublikacjaGrafiku>
        {
            public PublikacjaGrafikuTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// PublikacjaGrafiku has no Pracownik field, so its person key is built on Kierownik
            /// and ordered by Data.
            /// </summary>
            public Key<PublikacjaGrafiku> WgKierownik => new Key<PublikacjaGrafiku>(this, "Kierownik", "Data");
            public UniqueKey<PublikacjaGrafiku> WgWFWorkflow => new UniqueKey<PublikacjaGrafiku>(this, "WFWorkflow");
        }

        public class ZmodfikowanyGrafikTable : Table<ZmodfikowanyGrafik>
        {
            public ZmodfikowanyGrafikTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// Modified schedules use the same manager-and-date key as schedule publications.
            /// </summary>
            public Key<ZmodfikowanyGrafik> WgKierownik => new Key<ZmodfikowanyGrafik>(this, "Kierownik", "Data");
            public UniqueKey<ZmodfikowanyGrafik> WgWFWorkflow => new UniqueKey<ZmodfikowanyGrafik>(this, "WFWorkflow");
        }

        public class WorkTimeInternTable : Table<WorkTimeIntern>
        {
            public WorkTimeInternTable(Module module, string name) : base(module, name) { }
            public Key<WorkTimeIntern> WgPracownik => new Key<WorkTimeIntern>(this, "Pracownik", "Dzien");
            public UniqueKey<WorkTimeIntern> WgWFWorkflow => new UniqueKey<WorkTimeIntern>(this, "WFWorkflow");
        }

        public class DzienWolnySwKierownikTable : Table<DzienWolnySwKierownik>
        {
            public DzienWolnySwKierownikTable(Module module, string name) : base(module, name) { }
            public Key<DzienWolnySwKierownik> WgPracownik => new Key<DzienWolnySwKierownik>(this, "Pracownik", "Dzien");
            public UniqueKey<DzienWolnySwKierownik> WgWFWorkflow => new UniqueKey<DzienWolnySwKierownik>(this, "WFWorkflow");
        }

        public class DzienWolnySwSobotaTable : Table<DzienWolnySwSobota>
        {
            public DzienWolnySwSobotaTable(Module module, string name) : base(module, name) { }
            public Key<DzienWolnySwSobota> WgPracownik => new Key<DzienWolnySwSobota>(this, "Pracownik", "Dzien");
            public Key<DzienWolnySwSobota> WgPracownikDzien => new Key<DzienWolnySwSobota>(this, "Pracownik", "Dzien");
            /// <summary>
            /// This key indexes by the holiday Saturday DzienSob instead of the day off Dzien. The
            /// request for a given Saturday can then be found without knowing which day off was
            /// chosen.
            /// </summary>
            public Key<DzienWolnySwSobota> WgPracownikDzienSob => new Key<DzienWolnySwSobota>(this, "Pracownik", "DzienSob");
            public UniqueKey<DzienWolnySwSobota> WgWFWorkflow => new UniqueKey<DzienWolnySwSobota>(this, "WFWorkflow");
            public Key<DzienWolnySwSobota> WgAnulowanieWFWorkflow => new Key<DzienWolnySwSobota>(this, "AnulowanieWFWorkflow");
        }

        public class DeklaracjaKarmienieTable : Table<DeklaracjaKarmienie>
        {
            public DeklaracjaKarmienieTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// The key has only the person field, so a person's declarations have no date order
            /// among themselves.
            /// </summary>
            public Key<DeklaracjaKarmienie> WgPracownik => new Key<DeklaracjaKarmienie>(this, "Pracownik");
            public UniqueKey<DeklaracjaKarmienie> WgWFWorkflow => new UniqueKey<DeklaracjaKarmienie>(this, "WFWorkflow");
        }

        public class OkresKarmieniaTable : Table<OkresKarmienia>
        {
            public OkresKarmieniaTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// There is no person key, because OkresKarmienia reads its employee through
            /// DeklaracjaKarmienie rather than storing it. To find a person's periods, go through
            /// that person's declarations.
            /// </summary>
            public UniqueKey<OkresKarmienia> WgWFWorkflow => new UniqueKey<OkresKarmienia>(this, "WFWorkflow");
        }

        public class KarmienieManualTable : Table<KarmienieManual>
        {
            public KarmienieManualTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// Manual feeding rows are found only by person and date.
            /// </summary>
            public Key<KarmienieManual> WgPracownik => new Key<KarmienieManual>(this, "Pracownik", "Data");
        }

        public class NowyEtatTable : Table<NowyEtat>
        {
            public NowyEtatTable(Module module, string name) : base(module, name) { }
            public UniqueKey<NowyEtat> WgWFWorkflow => new UniqueKey<NowyEtat>(this, "WFWorkflow");
            /// <summary>
            /// HR requests are indexed by the person who filed them, Wnioskujacy, and ordered by
            /// Data. The employee a request may concern is not part of any key.
            /// </summary>
            public Key<NowyEtat> WgWnioskujacy => new Key<NowyEtat>(this, "Wnioskujacy", "Data");
        }

        public class NowyWakatTable : Table<NowyWakat>
        {
            public NowyWakatTable(Module module, string name) : base(module, name) { }
            public UniqueKey<NowyWakat> WgWFWorkflow => new UniqueKey<NowyWakat>(this, "WFWorkflow");
            public Key<NowyWakat> WgWnioskujacy => new Key<NowyWakat>(this, "Wnioskujacy", "Data");
        }

        public class ZmianaWakatuTable : Table<ZmianaWakatu>
        {
            public ZmianaWakatuTable(Module module, string name) : base(module, name) { }
            public UniqueKey<ZmianaWakatu> WgWFWorkflow => new UniqueKey<ZmianaWakatu>(this, "WFWorkflow");
            public Key<ZmianaWakatu> WgWnioskujacy => new Key<ZmianaWakatu>(this, "Wnioskujacy", "Data");
        }

        public class ZmianaEtatUmowaTable : Table<ZmianaEtatUmowa>
        {
            public ZmianaEtatUmowaTable(Module module, string name) : base(module, name) { }
            public UniqueKey<ZmianaEtatUmowa> WgWFWorkflow => new UniqueKey<ZmianaEtatUmowa>(this, "WFWorkflow");
            public Key<ZmianaEtatUmowa> WgWnioskujacy => new Key<ZmianaEtatUmowa>(this, "Wnioskujacy", "Data");
        }

        public class ObiegowkaTable : Table<Obiegowka>
        {
            public ObiegowkaTable(Module module, string name) : base(module, name) { }
            public UniqueKey<Obiegowka> WgWFWorkflow => new UniqueKey<Obiegowka>(this, "WFWorkflow");
            public Key<Obiegowka> WgPracownik => new Key<Obiegowka>(this, "Pracownik", "Data");
        }

        public class WakatTable : Table<Wakat>
        {
            public WakatTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// The key on the code is a Key, not a UniqueKey, so the table does not enforce one
            /// vacancy per code. A lookup by code gives a sub-table that may hold several rows.
            /// </summary>
            public Key<Wakat> WgKodu => new Key<Wakat>(this, "Kod");
            /// <summary>
            /// This gives one requester's vacancies ordered by code.
            /// </summary>
            public Key<Wakat> WgWnioskujacy => new Key<Wakat>(this, "Wnioskujacy", "Kod");
        }

        public class WakatBudzetTable : Table<WakatBudzet>
        {
            public WakatBudzetTable(Module module, string name) : base(module, name) { }
            public Key<WakatBudzet> WgKodu => new Key<WakatBudzet>(this, "Kod");
            /// <summary>
            /// This gives one superior's budget vacancies ordered by code.
            /// </summary>
            public Key<WakatBudzet> WgPrzelozony => new Key<WakatBudzet>(this, "Przelozony", "Kod");
        }

        public class ZatrudnienieZewnTable : Table<ZatrudnienieZewn>
        {
            public ZatrudnienieZewnTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// External hires are ordered by manager and Data. Neither key includes the employee.
            /// </summary>
            public Key<ZatrudnienieZewn> WgKierownik => new Key<ZatrudnienieZewn>(this, "Kierownik", "Data");
            public UniqueKey<ZatrudnienieZewn> WgWFWorkflow => new UniqueKey<ZatrudnienieZewn>(this, "WFWorkflow");
        }

        public class ZatrudnienieWewnTable : Table<ZatrudnienieWewn>
        {
            public ZatrudnienieWewnTable(Module module, string name) : base(module, name) { }
            public Key<ZatrudnienieWewn> WgKierownik => new Key<ZatrudnienieWewn>(this, "Kierownik", "Data");
            public UniqueKey<ZatrudnienieWewn> WgWFWorkflow => new UniqueKey<ZatrudnienieWewn>(this, "WFWorkflow");
        }

        public class ZmianaZatrudnienTable : Table<ZmianaZatrudnien>
        {
            public ZmianaZatrudnienTable(Module module, string name) : base(module, name) { }
            public Key<ZmianaZatrudnien> WgKierownik => new Key<ZmianaZatrudnien>(this, "Kierownik", "Data");
            /// <summary>
            /// A change can be found by either of its two manager fields, Kierownik or
            /// KierownikWybrany, and both keys are ordered by Data.
            /// </summary>
            public Key<ZmianaZatrudnien> WgKierownikWybrany => new Key<ZmianaZatrudnien>(this, "KierownikWybrany", "Data");
            public UniqueKey<ZmianaZatrudnien> WgWFWorkflow => new UniqueKey<ZmianaZatrudnien>(this, "WFWorkflow");
        }

        // Structures, settings and dictionaries.

        public class StrukturaWniosekTable : Table<StrukturaWniosek>
        {
            public StrukturaWniosekTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// Structure requests have two keys, one per person and one per manager, and both are
            /// ordered by TypStruktury.
            /// </summary>
            public Key<StrukturaWniosek> WgPracownik => new Key<StrukturaWniosek>(this, "Pracownik", "TypStruktury");
            public Key<StrukturaWniosek> WgKierownik => new Key<StrukturaWniosek>(this, "Kierownik", "TypStruktury");
        }

        public class AutoTaskTable : Table<AutoTask>
        {
            public AutoTaskTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// No two tasks may share a Symbol, and the indexer returns the single task for a
            /// symbol.
            /// </summary>
            public UniqueKey<AutoTask> WgSymbol => new UniqueKey<AutoTask>(this, "Symbol");
        }

        public class AutoTaskLogTable : Table<AutoTaskLog>
        {
            public AutoTaskLogTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// This gives one task's log entries ordered by Data.
            /// </summary>
            public Key<AutoTaskLog> WgAutoTask => new Key<AutoTaskLog>(this, "AutoTask", "Data");
        }

        public class DefWnioskuTable : Table<DefWniosku>
        {
            public DefWnioskuTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// No two request definitions may share a Symbol.
            /// </summary>
            public UniqueKey<DefWniosku> WgSymbol => new UniqueKey<DefWniosku>(this, "Symbol");
        }

        public class DefPrzyczynaTable : Table<DefPrzyczyna>
        {
            public DefPrzyczynaTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// This is a non-unique key, so one request definition can have many reasons.
            /// </summary>
            public Key<DefPrzyczyna> WgDefinicja => new Key<DefPrzyczyna>(this, "Definicja");
        }

        public class DefWnioskuKalTable : Table<DefWnioskuKal>
        {
            public DefWnioskuKalTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// This is a non-unique key, so one request definition can have several calendar rows.
            /// </summary>
            public Key<DefWnioskuKal> WgDefWniosku => new Key<DefWnioskuKal>(this, "DefWniosku");
        }

        public class DzialPracownikTable : Table<DzialPracownik>
        {
            public DzialPracownikTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// Indexing with a Dzial alone gives its members ordered by Pracownik. Indexing with
            /// both fields gives only the rows that link that person to that department, and the
            /// result is empty if there are none.
            /// </summary>
            public Key<DzialPracownik> WgDzial => new Key<DzialPracownik>(this, "Dzial", "Pracownik");
        }

        public class ExtraDayTable : Table<ExtraDay>
        {
            public ExtraDayTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// This gives one calendar's ExtraDay rows ordered by Data.
            /// </summary>
            public Key<ExtraDay> WgGrafikKalendarz => new Key<ExtraDay>(this, "GrafikKalendarz", "Data");
        }

        public class LimitKaflaTable : Table<LimitKafla>
        {
            public LimitKaflaTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// This gives the tile limits of one absence-limit definition.
            /// </summary>
            public Key<LimitKafla> WgDefLimituNieob => new Key<LimitKafla>(this, "DefLimituNieob");
        }

        public class LogPowiadomienTable : Table<LogPowiadomien>
        {
            public LogPowiadomienTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// The only field is Czas, so the notification log reads in time order across all rows
            /// rather than per person.
            /// </summary>
            public Key<LogPowiadomien> WgCzas => new Key<LogPowiadomien>(this, "Czas");
        }

        public class OperatorRCPTable : Table<OperatorRCP>
        {
            public OperatorRCPTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// This is not unique, so one operator may have more than one OperatorRCP row.
            /// </summary>
            public Key<OperatorRCP> WgOperator => new Key<OperatorRCP>(this, "Operator");
        }

        public class PozycjaPrzeniesStrefTable : Table<PozycjaPrzeniesStref>
        {
            public PozycjaPrzeniesStrefTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// This gives one zone's transfer positions ordered by DataOkres.
            /// </summary>
            public Key<PozycjaPrzeniesStref> WgStrefa => new Key<PozycjaPrzeniesStref>(this, "Strefa", "DataOkres");
        }

        public class PozycjaZamianaStrefTable : Table<PozycjaZamianaStref>
        {
            public PozycjaZamianaStrefTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// This gives one zone's swap positions, with no ordering field.
            /// </summary>
            public Key<PozycjaZamianaStref> WgStrefa => new Key<PozycjaZamianaStref>(this, "Strefa");
        }

        public class WniosekStrefaTable : Table<WniosekStrefa>
        {
            public WniosekStrefaTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// There are two single-field keys, so a zone request can be reached either from its
            /// StrefaPracy or from its DzienPracy.
            /// </summary>
            public Key<WniosekStrefa> WgStrefaPracy => new Key<WniosekStrefa>(this, "StrefaPracy");
            public Key<WniosekStrefa> WgDzienPracy => new Key<WniosekStrefa>(this, "DzienPracy");
        }

        public class DzienPracyExtTable : Table<DzienPracyExt>
        {
            public DzienPracyExtTable(Module module, string name) : base(module, name) { }
            /// <summary>
            /// The indexer returns the extension row for a work day, or none.
            /// </summary>
            public UniqueKey<DzienPracyExt> WgDzienPracy => new UniqueKey<DzienPracyExt>(this, "DzienPracy");
        }
    }

    public static class StaticsTimeTrackingModule
    {
        /// <summary>
        /// This lets callers write session.GetTimeTracking(), and it only forwards to GetInstance.
        /// </summary>
        public static TimeTrackingModule GetTimeTracking(this Session session) => TimeTrackingModule.GetInstance(session);
    }
}
