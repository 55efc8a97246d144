using System;
using dorbenor.timetracking.Enums;
using System.Linq;
using dorbenor.timetracking.Helper;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;

namespace dorbenor.timetracking.Extender;

/// <summary>
/// Klasa odpowiedzialna za tworzenie rozszerzenia wyposażonego w wyświetlanie listy
/// o pozycjach zmiany stref pracownika.
/// </summary>
public class ZamianaStrefExtender
{
    /// <summary>
    /// Prywatny argument przechowujący datę określającą dzień rozliczeniowy.
    /// </summary>
    private Date _naDzien;

    /// <summary>
    /// Prywatny argument przechowujący tymczasową sesję danych.
    /// </summary>
    [Context]
    public Session Session { get; set; }

    /// <summary>
    /// Pole compound przechowujące informacje o historii pracowników.
    /// </summary>
    [Context]
    public PracHistoria PracHistoria { get; set; }

    /// <summary>
    /// Przekazuje informację o dostępnych pozycjach zamiany stref.
    /// </summary>
    public ViewInfo ZamianaStref
    {
        get
        {
            ViewInfo viewInfo = new ViewInfo();

            // TryAdd keeps an already present Params, so the chosen period is kept across view
            // rebuilds.
            viewInfo.InitContext += (_, args) =>
            {
                args.Context.TryAdd(() => new Params(args.Context));
            };
            
            viewInfo.CreateView += (_, args) =>
            {
                var parametry = (Params)args.Context[typeof(Params)];
                var pracownik = (Pracownik)args.Context[typeof(Pracownik)];
                var tt = TimeTrackingModule.GetInstance(pracownik.Session);
                
                // Rows are matched through the zone's employee, and every swap type is included
                // here, unlike the private-exit transfer list.
                var condition = new FieldCondition.Equal("Strefa.Pracownik", pracownik);
                
                var view = tt.PozZamianyStref.WgStrefa[condition].CreateView();
                
                // The period filter is on the work day's date of the zone; All means no filter.
                if(parametry.Okres != FromTo.All)
                    view.Condition &= RowCondition.ContainsIn("Strefa.DzienPracy.Data", parametry.Okres);
                
                args.View = view;
            };
            return viewInfo;
        }
    } 
     
    /// <summary>
    /// Publiczna właściwość służąca do pobrania dnia rozliczeniowego.
    /// </summary>
    public Date NaDzien
    {
        get
        {
            // An unset day becomes today and is stored, so later reads are stable.
            if (_naDzien == Date.Empty)
                return _naDzien = Date.Today;

            return _naDzien;
        }
        set { _naDzien = value; }
    } 
     
    /// <summary>
    /// Publiczna właściwość służąca do pobrania informacji o ilości godzin rozliczonych w okresie rozliczeniowym.
    /// </summary>
    public Time RozliczonyCzasNaDzien
    {
        get
        {
            // The field is checked directly, so the totals stay zero until NaDzien has been read
            // or set once.
            if (_naDzien == Date.Empty)
                return Time.Zero;

            var sumaGodzin = Time.Zero;
            // The settlement period is worked out for the employee and day; a multi-month period
            // sums more than one month of work days.
            var conditionZamiana = new FieldCondition.Contain("Strefa.DzienPracy.Data",
                OkresRozliczeniowy);
            conditionZamiana &= new FieldCondition.Equal("Strefa.Pracownik", PracHistoria.Pracownik);

            var listaZamian = TimeTrackingModule.GetInstance(Session).PozZamianyStref.WgStrefa[conditionZamiana];

            foreach (var zamiana in listaZamian)
            {
                sumaGodzin += zamiana.RozliczonyCzas;
            }

            return sumaGodzin;
        }
    }
     
    /// <summary>
    /// Publiczna właściwość służąca do pobrania informacji o ilości rozliczonych dni.
    /// </summary>
    public int RozliczoneDniNaDzien
    {
        get
        {
            // Zero days are returned while no day is set, matching the zero time in the other
            // totals.
            if (_naDzien == Date.Empty)
                return 0;

            var sumaDni = 0;
            var conditionZamiana = new FieldCondition.Contain("Strefa.DzienPracy.Data",
                OkresRozliczeniowy);
            conditionZamiana &= new FieldCondition.Equal("Strefa.Pracownik", PracHistoria.Pracownik);

            var listaZamian = TimeTrackingModule.GetInstance(Session).PozZamianyStref.WgStrefa[conditionZamiana];

            foreach (var zamiana in listaZamian)
            {
                sumaDni += zamiana.RozliczoneDni;
            }

            return sumaDni;
        }
    }       
  
    /// <summary>
    /// Publiczna właściwość służąca do pobrania informacji o ilości zamienionych godzin
    /// na płatne (Nadgodziny dzienne, niedziele, święta) w okresie rozliczeniowym.
    /// </summary>
    public Time ZamienionyNaPlatneNaDzien
    {
        get
        {
            if (_naDzien == Date.Empty)
                return Time.Zero;

            var naZero = Time.Zero;
            var conditionZamiana = new FieldCondition.Contain("Strefa.DzienPracy.Data",
                OkresRozliczeniowy);
            conditionZamiana &= new FieldCondition.Equal("Strefa.Pracownik", PracHistoria.Pracownik);

            var listaZamian = TimeTrackingModule.GetInstance(Session).PozZamianyStref.WgStrefa[conditionZamiana];

            // Same filter as the two totals above; the sum starts at zero, so no matching rows
            // give zero.
            var przeliczonyCzas = listaZamian.Aggregate(naZero,
                (current, zamiana) => current + zamiana.ZamienionePlatne);

            return przeliczonyCzas;
        }
    }

    /// <summary>
    /// Właściwość przekazująca okres rozliczeniowy pracownika dla wskazanego dnia.
    /// </summary>
    public FromTo OkresRozliczeniowy
    {
        // Without a day the period is FromTo.Empty, which the guarded totals never query.
        get => _naDzien == Date.Empty
            ? FromTo.Empty
            : OkresRozliczeniowyPracownika.WyliczOkresRozliczeniowy(PracHistoria.Pracownik, _naDzien);
    }
    
    #region Inner class
    public class Params : ContextBase
    {
        private FromTo _okres = Date.Today.ToYearMonth();
        
        public Params(Context context)
            : base(context)
        {
        }

        [Caption("Okres")]
        public FromTo Okres
        {
            get { return _okres; }
            set
            {
                // An empty value is stored as All, which turns off the list's date filter.
                _okres = value == FromTo.Empty ? FromTo.All : value;
                OnChanged(EventArgs.Empty);
            }
        }
    }
    #endregion
}
