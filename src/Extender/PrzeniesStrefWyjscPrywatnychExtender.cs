using System;
using System.Linq;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Helper;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;

namespace dorbenor.timetracking.Extender;

/// <summary>
/// Klasa odpowiedzialna za tworzenie rozszerzenia wyposażonego w wyświetlanie listy
/// o pozycjach przeniesienia stref wyjsc prywatnych pracownika.
/// </summary>
public class PrzeniesStrefWyjscPrywatnychExtender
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
    /// Przekazuje informację o dostępnych pozycjach przenoszenia stref wyjsc prywatnych.
    /// </summary>
    public ViewInfo PrzeniesStrefyWyjscPrywatnych
    {
        get
        {
            ViewInfo viewInfo = new ViewInfo();

            // InitContext runs before CreateView, and TryAdd keeps an existing Params, so a period
            // chosen by the user survives a refresh instead of being reset to the current month.
            viewInfo.InitContext += (_, args) =>
            {
                args.Context.TryAdd(() => new Params(args.Context));
            };
            
            viewInfo.CreateView += (_, args) =>
            {
                // Both casts assume the context already holds Params (added in InitContext) and
                // the Pracownik whose page shows this list; the indexer is keyed by type.
                var parametry = (Params)args.Context[typeof(Params)];
                var pracownik = (Pracownik)args.Context[typeof(Pracownik)];
                var tt = TimeTrackingModule.GetInstance(pracownik.Session);
                
                // Only transfers whose swap type is StrefaPracyOpoznienie count as private-exit
                // transfers; other swap types in the same table are left out.
                var condition = new FieldCondition.Equal("ZamianaStref.TypZamiany", TypZamiany.StrefaPracyOpoznienie);
                condition &= new FieldCondition.Equal(nameof(PozycjaPrzeniesStref.Pracownik), pracownik);
                
                var view = tt.PozPrzeniesStref.WgStrefa[condition].CreateView();

                // FromTo.All means no period filter; Params turns an empty period into All, so
                // clearing the field shows every row for the employee.
                if(parametry.Okres != FromTo.All)
                    view.Condition &= RowCondition.ContainsIn(nameof(PozycjaPrzeniesStref.DataOkres), parametry.Okres);
                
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
            // An unset day falls back to today and is stored, so later reads of NaDzien keep
            // returning that same date.
            if (_naDzien == Date.Empty)
                return _naDzien = Date.Today;

            return _naDzien;
        }
        set { _naDzien = value; }
    } 
     
    /// <summary>
    /// Publiczna właściwość służąca do pobrania informacji o ilości godzin wyjść prywatnych 
    /// przeniesionych w okresie rozliczeniowym dnia rozliczeniowego.
    /// </summary>
    public Time PrzeniesioneGodzinyNaDzien
    {
        get
        {
            // This reads the field, not NaDzien, so until NaDzien has been read or set the total
            // is zero rather than today's period.
            if (_naDzien == Date.Empty)
                return Time.Zero;

            var sumaGodzin = Time.Zero;
            // The date filter uses the employee's settlement period containing the day, not the
            // month chosen in Params, so this total can differ from the rows shown in the list.
            var conditionZamiana = new FieldCondition.Contain(nameof(PozycjaPrzeniesStref.DataOkres),
                OkresRozliczeniowy);
            conditionZamiana &= new FieldCondition.Equal(nameof(PozycjaPrzeniesStref.Pracownik),
                PracHistoria.Pracownik);
            conditionZamiana &= new FieldCondition.Equal("ZamianaStref.TypZamiany", TypZamiany.StrefaPracyOpoznienie);

            var listaZamian = TimeTrackingModule.GetInstance(Session).PozPrzeniesStref.WgStrefa[conditionZamiana];

            foreach (var zamiana in listaZamian)
            {
                sumaGodzin += zamiana.PrzeniesionyCzas;
            }

            return sumaGodzin;
        }
    }
    
    /// <summary>
    /// Właściwość przekazująca okres rozliczeniowy pracownika dla wskazanego dnia.
    /// </summary>
    public FromTo OkresRozliczeniowy
    {
        // An empty day gives FromTo.Empty, so the sums above never need a period for an unset
        // date.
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
                // An empty period is stored as All, so the list condition treats "no period" as
                // "no filter".
                _okres = value == FromTo.Empty ? FromTo.All : value;
                OnChanged(EventArgs.Empty);
            }
        }
    }
    #endregion
}
