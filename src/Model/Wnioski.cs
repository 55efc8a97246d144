/*
 * Defines the row classes behind the module's request tables and the abstract layers they build
 * on. WniosekRow holds the workflow link and the two display names that each concrete class fixes
 * in its parameterless constructor. WniosekPracownika adds the employee and the status,
 * WniosekAnulowany adds the cancellation workflow and manager, and WniosekHr adds the requester
 * and the date. Classes that have both a day and a length of time also implement IWniosek. The
 * property names here must match the field strings used in the module's keys.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using Soneta.Workflow;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Interface;

namespace dorbenor.timetracking.Model
{
    /// <summary>
    /// A one-day request of an employee that takes time: listed among a work day's requests and
    /// summed in the balances.
    /// </summary>
    public interface IWniosek : IWniosekBase, IWniosekPracownik
    {
        /// <summary>
        /// WniosekRow.WFWorkflow and WniosekPracownika.StatusWniosku meet these members, so an
        /// implementing class declares only Dzien and Czas.
        /// </summary>
        WFWorkflow WFWorkflow { get; }
        Date Dzien { get; }
        Time Czas { get; }
        StatusWniosku StatusWniosku { get; }
    }

    /// <summary>A row created by a workflow; the type's names come from the derived class.</summary>
    public abstract class WniosekRow : Row, IWniosekBase
    {
        /// <summary>
        /// Both names are readonly and set only by the constructor. Each concrete class passes in a
        /// Polish and an English name.
        /// </summary>
        private readonly string nazwa, nazwaEn;

        protected WniosekRow(string nazwa, string nazwaEn)
        {
            this.nazwa = nazwa;
            this.nazwaEn = nazwaEn;
        }

        public WFWorkflow WFWorkflow { get; set; }

        /// <summary>
        /// The names are returned exactly as given to the constructor, with no lookup or
        /// translation.
        /// </summary>
        public string Nazwa() => nazwa;
        public string NazwaEn() => nazwaEn;
    }

    /// <summary>A request concerning one employee, with the status its workflow sets.</summary>
    public abstract class WniosekPracownika : WniosekRow, IWniosekPracownik
    {
        protected WniosekPracownika(string nazwa, string nazwaEn) : base(nazwa, nazwaEn) { }

        /// <summary>
        /// The module's WgPracownik keys index this property through the string Pracownik.
        /// </summary>
        public Pracownik Pracownik { get; set; }
        public StatusWniosku StatusWniosku { get; set; }
    }

    /// <summary>A request that a later workflow can ask to cancel, routed to a manager.</summary>
    public abstract class WniosekAnulowany : WniosekPracownika
    {
        protected WniosekAnulowany(string nazwa, string nazwaEn) : base(nazwa, nazwaEn) { }

        /// <summary>
        /// The module indexes this field through WgAnulowanieWFWorkflow. That key is not unique, so
        /// several requests may share one value.
        /// </summary>
        public WFWorkflow AnulowanieWFWorkflow { get; set; }
        public Pracownik AnulowanieKierownik { get; set; }
    }

    /// <summary>The full number of a request: its type's symbol and its row number.</summary>
    public class NumerWniosku
    {
        public NumerWniosku(string symbol, int numer)
        {
            Symbol = symbol;
            Numer = numer;
        }

        public string Symbol { get; }
        public int Numer { get; }
        /// <summary>
        /// The symbol and number are joined with a slash, so symbol ON with number 17 gives ON/17.
        /// A null symbol is treated as empty and gives /17.
        /// </summary>
        public string NumerPelny => Symbol + "/" + Numer;
        public override string ToString() => NumerPelny;
    }

    public class RejestracjaNieobecnosci : WniosekAnulowany
    {
        public RejestracjaNieobecnosci() : base("Rejestracja nieobecności", "Absence registration") { }

        public Date Data { get; set; }
        public DefinicjaNieobecnosci DefinicjaNieobecnosci { get; set; }
        public WniosekUrlopowy WnisekNieobecnosc { get; set; }
    }

    public class RejestracjaNadgodzin : WniosekAnulowany, IWniosek
    {
        public RejestracjaNadgodzin() : base("Rejestracja nadgodzin", "Overtime registration") { }

        public Date Dzien { get; set; }
        public Time Czas { get; set; }
        public DefWniosku Definicja { get; set; }
        public OdbiorNadgodzin OdbiorNadgodzin { get; set; }
    }

    public class OdbiorNadgodzin : WniosekAnulowany, IWniosek
    {
        public OdbiorNadgodzin() : base("Odbiór nadgodzin", "Overtime time off") { }

        public Date Dzien { get; set; }
        public Time Czas { get; set; }
        /// <summary>
        /// The number is rebuilt from the row's ID on every read and is never stored, so a row with
        /// ID 42 shows as ON/42.
        /// </summary>
        public NumerWniosku Numer => new NumerWniosku("ON", ID);
    }

    public class OdbiorNadgodzinKierownik : WniosekPracownika, IWniosek
    {
        public OdbiorNadgodzinKierownik() : base("Odbiór nadgodzin na polecenie kierownika", "Overtime time off ordered by the manager") { }

        public Date Dzien { get; set; }
        public Time Czas { get; set; }
    }

    public class OdpracowanieWyjsciaPrywatnego : WniosekAnulowany, IWniosek
    {
        public OdpracowanieWyjsciaPrywatnego() : base("Odpracowanie wyjścia prywatnego", "Making up a private exit") { }

        public Date Dzien { get; set; }
        public Time Czas { get; set; }
    }

    public class WyjsciePrywatne : WniosekAnulowany, IWniosek
    {
        public WyjsciePrywatne() : base("Wyjście prywatne", "Private exit") { }

        public Date Dzien { get; set; }
        public Time Czas { get; set; }
    }

    public class WorkTimeIntern : WniosekPracownika, IWniosek
    {
        public WorkTimeIntern() : base("Czas pracy praktykanta", "Intern work time") { }

        public Date Dzien { get; set; }
        public Time Czas { get; set; }
    }

    public class PrzeniesienieNadg : WniosekPracownika, IWniosek
    {
        public PrzeniesienieNadg() : base("Przeniesienie nadgodzin", "Overtime transfer") { }

        public Date Dzien { get; set; }
        public Time Czas { get; set; }
    }

    /// <summary>
    /// A day off for a business trip. A change workflow keeps the values from before the change
    /// in the *OriZmiana fields.
    /// </summary>
    public class WolnePodrozSluzb : WniosekAnulowany, IWniosek
    {
        public WolnePodrozSluzb() : base("Dzień wolny za podróż służbową", "Day off for a business trip") { }

        public Date Dzien { get; set; }
        /// <summary>
        /// Data is a second date alongside Dzien, and the module's key for this table is built on
        /// Dzien.
        /// </summary>
        public Date Data { get; set; }
        public Time Czas { get; set; }
        public Time OdGodz { get; set; }
        public Time OdGodzDay { get; set; }
        public Date DzienRozpoczeciaPodrozy { get; set; }
        public Date DzienZakonczeniaPodrozy { get; set; }
        public Date DzienDrugiOdbioru { get; set; }
        public TypPodrozySluzbowej TypPodrozySluzbowej { get; set; }
        public FromTo OkresRoliczeniowy { get; set; }

        /// <summary>
        /// The module indexes ZmianaWFWorkflow through WgZmianaWFWorkflow. Each field ending in
        /// OriZmiana pairs with the field that has the same stem, such as CzasOriZmiana with Czas.
        /// </summary>
        public WFWorkflow ZmianaWFWorkflow { get; set; }
        public Pracownik ZmianaKierownik { get; set; }
        public Date DzienOriZmiana { get; set; }
        public Time CzasOriZmiana { get; set; }
        public Time OdGodzOriZmiana { get; set; }
        public Time OdGodzDayOriZmiana { get; set; }
        public Date DzienRozpoczeciaPodrozyOriZmiana { get; set; }
        public Date DzienZakonczeniaPodrozyOriZmiana { get; set; }
        public Date DzienDrugiOdbioruOriZmiana { get; set; }
        public TypPodrozySluzbowej TypPodrozySluzbowejOriZmiana { get; set; }
        public FromTo OkresRoliczeniowyOriZmiana { get; set; }
    }

    public class PracaZdalna : WniosekPracownika
    {
        public PracaZdalna() : base("Praca zdalna", "Remote work") { }

        /// <summary>
        /// PracaZdalna has a day but no Czas, so it does not implement IWniosek.
        /// </summary>
        public Date Dzien { get; set; }
    }

    public class PodrozeSluzbowe : WniosekPracownika
    {
        public PodrozeSluzbowe() : base("Podróż służbowa", "Business trip") { }

        public Date Dzien { get; set; }
    }

    public class DzienWolnySwKierownik : WniosekPracownika
    {
        public DzienWolnySwKierownik() : base("Dzień wolny za święto (kierownik)", "Day off for a holiday (manager)") { }

        public Date Dzien { get; set; }
    }

    /// <summary>A day off (Dzien) given for a holiday falling on a Saturday (DzienSob).</summary>
    public class DzienWolnySwSobota : WniosekAnulowany
    {
        public DzienWolnySwSobota() : base("Dzień wolny za święto w sobotę", "Day off for a holiday on Saturday") { }

        public Date Dzien { get; set; }
        /// <summary>
        /// The module has a separate key on DzienSob, so requests can be found by the Saturday as
        /// well as by the day off.
        /// </summary>
        public Date DzienSob { get; set; }
    }

    public class StartHourTakeOver : WniosekPracownika
    {
        public StartHourTakeOver() : base("Przejęcie godziny rozpoczęcia pracy", "Work start hour takeover") { }

        /// <summary>
        /// The takeover has no date of its own, so the module orders it by this StartHour's
        /// OkresDzien.
        /// </summary>
        public StartHour StartHour { get; set; }
    }

    public class PublikacjaGrafiku : WniosekRow
    {
        public PublikacjaGrafiku() : base("Publikacja grafiku", "Schedule publication") { }

        /// <summary>
        /// PublikacjaGrafiku derives directly from WniosekRow and so has no Pracownik or
        /// StatusWniosku, and ZmodfikowanyGrafik is built the same way. Kierownik is their only
        /// person field.
        /// </summary>
        public Pracownik Kierownik { get; set; }
        public Date Data { get; set; }
    }

    public class ZmodfikowanyGrafik : WniosekRow
    {
        public ZmodfikowanyGrafik() : base("Zmodyfikowany grafik", "Modified schedule") { }

        public Pracownik Kierownik { get; set; }
        public Date Data { get; set; }
    }

    public class DeklaracjaKarmienie : WniosekPracownika
    {
        public DeklaracjaKarmienie() : base("Deklaracja przerw na karmienie", "Breastfeeding breaks declaration") { }

        public OkresKarmienia OkresKarmienia { get; set; }
    }

    /// <summary>A period of feeding breaks of a declaration; the employee is the declaration's.</summary>
    public class OkresKarmienia : WniosekRow, IWniosekPracownik
    {
        public OkresKarmienia() : base("Okres przerw na karmienie", "Breastfeeding breaks period") { }

        public DeklaracjaKarmienie DeklaracjaKarmienie { get; set; }
        public FromTo Okres { get; set; }
        /// <summary>
        /// The employee is read through the declaration on every access and is null when
        /// DeklaracjaKarmienie is null. Since it is not stored, the module has no person key for
        /// this table.
        /// </summary>
        public Pracownik Pracownik => DeklaracjaKarmienie?.Pracownik;
    }

    /// <summary>Feeding breaks entered by hand, without a workflow.</summary>
    public class KarmienieManual : Row
    {
        /// <summary>
        /// KarmienieManual derives from Row, not WniosekRow, so it has no WFWorkflow and no display
        /// names.
        /// </summary>
        public Pracownik Pracownik { get; set; }
        public Date Data { get; set; }
    }

    public class Obiegowka : WniosekPracownika
    {
        public Obiegowka() : base("Obiegówka", "Clearance form") { }

        public Date Data { get; set; }
    }

    /// <summary>An HR request filed by Wnioskujacy, optionally for an employee.</summary>
    public abstract class WniosekHr : WniosekRow, IWniosekHr
    {
        protected WniosekHr(string nazwa, string nazwaEn) : base(nazwa, nazwaEn) { }

        /// <summary>
        /// The module indexes Wnioskujacy together with Data through WgWnioskujacy.
        /// </summary>
        public Pracownik Wnioskujacy { get; set; }
        public Pracownik Pracownik { get; set; }
        public Date Data { get; set; }
    }

    public class NowyEtat : WniosekHr
    {
        public NowyEtat() : base("Nowy etat", "New position") { }

        public Date OkresZatrudnieniaOd { get; set; }
        public Date OkresZatrudnieniaDo { get; set; }
    }

    public class NowyWakat : WniosekHr
    {
        public NowyWakat() : base("Nowy wakat", "New vacancy") { }

        public Date OkresZatrudnieniaOd { get; set; }
        public Date OkresZatrudnieniaDo { get; set; }
    }

    public class ZmianaWakatu : WniosekHr
    {
        public ZmianaWakatu() : base("Zmiana wakatu", "Vacancy change") { }
    }

    public class ZmianaEtatUmowa : WniosekHr
    {
        public ZmianaEtatUmowa() : base("Zmiana etatu lub umowy", "Change of position or contract") { }

        public Date OkresZatrudnieniaOd { get; set; }
        public Date OkresZatrudnieniaDo { get; set; }
    }

    public class ZatrudnienieZewn : WniosekPracownika
    {
        public ZatrudnienieZewn() : base("Zatrudnienie zewnętrzne", "External hiring") { }

        public Pracownik Kierownik { get; set; }
        public Date Data { get; set; }
    }

    public class ZatrudnienieWewn : WniosekPracownika
    {
        public ZatrudnienieWewn() : base("Zatrudnienie wewnętrzne", "Internal hiring") { }

        public Pracownik Kierownik { get; set; }
        public Date Data { get; set; }
    }

    /// <summary>A change of employment; KierownikWybrany is the manager chosen for the employee.</summary>
    public class ZmianaZatrudnien : WniosekPracownika
    {
        public ZmianaZatrudnien() : base("Zmiana zatrudnienia", "Employment change") { }

        public Pracownik Kierownik { get; set; }
        public Pracownik KierownikWybrany { get; set; }
        public Date Data { get; set; }
    }

    /// <summary>A vacancy, by its code.</summary>
    public class Wakat : Row, IWniosekHr
    {
        /// <summary>
        /// Wakat is a plain Row that implements IWniosekHr but has no workflow link. The module
        /// finds it by Kod alone or by Wnioskujacy and Kod.
        /// </summary>
        public string Kod { get; set; }
        public Date OkresZatrudnieniaOd { get; set; }
        public Pracownik Wnioskujacy { get; set; }
    }

    public class WakatBudzet : Row
    {
        /// <summary>
        /// The module indexes Przelozony together with Kod.
        /// </summary>
        public string Kod { get; set; }
        public Pracownik Przelozony { get; set; }
    }
}
