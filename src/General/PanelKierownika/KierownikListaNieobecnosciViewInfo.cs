/*
 * Builds the manager's read-only list of absences, filtered by absence definition, period and
 * employee. WParams keeps the three filters in the Context and saves them under a fixed key
 * whenever one changes. InitContext adds WParams and CreateView turns it into the view. Without a
 * chosen employee, the list covers the logged-in employee's subordinates, the same set the
 * employee picker offers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;

namespace dorbenor.timetracking.General.PanelKierownika
{
  public class KierownikListaNieobecnosciViewInfo : KadryNetViewInfo
  {
    public KierownikListaNieobecnosciViewInfo()
    {
      ResourceName = "KierownikListaNieobecnosci";
    }

    protected override void KadryNetViewInfo_CreateView(object sender, CreateViewEventArgs args)
    {
      base.KadryNetViewInfo_CreateView(sender, args);
      WParams pars;

      if (args.Context.Get(out pars))
      {
        args.View = ViewCreate(pars);
        args.View.AllowNew = false;
      }
    }
    protected override void KadryNetViewInfo_InitContext(object sender, ContextEventArgs args)
    {
      base.KadryNetViewInfo_InitContext(sender, args);
      args.Context.TryAdd(() => new WParams(args.Context));
    }



    protected View ViewCreate(WParams pars)
    {


      View view = KalendModule.GetInstance(pars.Context).Nieobecnosci.CreateView();
      if (pars.Okres != FromTo.All && pars.Okres != FromTo.Empty)
      {
        // Overlap test: an absence is kept when it ends on or after the period start and starts on
        // or before the period end. For March 1–31, an absence from February 25 to March 3 passes
        // both checks, while one ending February 28 fails the first.
        view.Condition &= new FieldCondition.GreaterEqual("Okres.To", pars.Okres.From);
        view.Condition &= new FieldCondition.LessEqual("Okres.From", pars.Okres.To);
      }

      // No definition means absences of every definition are listed.
      if (pars.Definicja != null)  view.Condition &= new FieldCondition.Equal("Definicja", pars.Definicja);
    

      if (pars.Pracownik == null)
      {
        
        // The web user's host is cast to Pracownik and re-read by ID from this session before the
        // helper lists the subordinates.
        var pracownik = (Pracownik)pars.Session.Login.WebUserInstance.Host;
		var podwładni = dorbenor.timetracking.Helper.KierownikHelper.GetPodwładniLista(KadryModule.GetInstance(pars.Session).Pracownicy[pracownik.ID]);
        view.Condition &= new FieldCondition.In("Pracownik.Kod", podwładni.Select(x => x.Kod).ToArray());
      }
      else
      {
        // A chosen employee is used instead of the subordinate filter, not in addition to it.
        view.Condition &= new FieldCondition.Equal("Pracownik.Kod", pars.Pracownik.Kod);
      }


      return view;
    }

    #region WParams klasa zdefiniowana do niezbędnych parametrów dla view-info
    public sealed class WParams : ContextBase
    {
      /// <summary>
      /// Storage key for the saved filters.
      /// </summary>
      private const string Key = "KadryNet.ListaNieobecnosciSDC";

      public object GetListPracownik()
      {

        var listaP = new List<Pracownik>();
        var pracownik = (Pracownik)Session.Login.WebUserInstance.Host;

        var kierownik = KadryModule.GetInstance(Session).Pracownicy[pracownik.ID];
        listaP.AddRange(dorbenor.timetracking.Helper.KierownikHelper.GetPodwładniLista(kierownik));

        LookupInfo.EnumerableItem pl = new LookupInfo.EnumerableItem("T", listaP, "Kod");
        pl.ComboBox = false;
        return pl;

      }

      public object GetListDefinicja()
      {
        // The definition picker takes its items from DefNieobecnosci.AktywneDefinicje.
        return DefNieobecnosci.AktywneDefinicje(Context);
      }


      public WParams(Context context)
              : base(context)
      {
        // The current month goes into the context first. Load then overwrites it with the saved
        // period, or with the same current month when none is saved.
        Context[typeof(FromTo)] = FromTo.Month(Date.Today.Year, Date.Today.Month);
        Load();
      }

      #region  LOAD/Save
      [Soneta.Langs.TranslateIgnore]
      protected void Load()
      {
        SetContext(typeof(DefinicjaNieobecnosci), LoadProperty("Definicja", Key));
        SetContext(typeof(FromTo), LoadProperty<FromTo>("Okres", Key, FromTo.Month(Date.Today.Year, Date.Today.Month)));

        object obj = LoadProperty("Pracownik", Key);
        // The Pracownik setter calls Save, so Load ends by writing all three values back.
        Pracownik = (Pracownik)obj;
      }

      [Soneta.Langs.TranslateIgnore]
      protected void Save()
      {
        SaveProperty("Definicja", Key);
        SaveProperty("Okres", Key);
        SaveProperty("Pracownik", Key);
      }
      #endregion


      [Caption("Definicja")]
      public DefinicjaNieobecnosci Definicja
      {
        get
        {
          return Context.Contains(typeof(DefinicjaNieobecnosci)) ? (DefinicjaNieobecnosci)Context[typeof(DefinicjaNieobecnosci)] : null;
        }
        set
        {
          // The definition is re-read by Guid from this session's table; null clears the filter.
          Context[typeof(DefinicjaNieobecnosci)] = value != null ? KalendModule.GetInstance(Session).DefNieobecnosci[value.Guid] : null;
          Save();
        }
      }
      [Caption("Okres")]
      public FromTo Okres
      {
        get
        {
          return Context.Contains(typeof(FromTo)) ? (FromTo)Context[typeof(FromTo)] : FromTo.Empty;
        }
        set
        {
          // Stored under the FromTo type key, which is where Load also places the period.
          Context[typeof(FromTo)] = value;
          Save();
        }
      }

      [Caption("Pracownik")]
      public Pracownik Pracownik
      {
        get
        {
          return Context.Contains(typeof(Pracownik)) ? (Pracownik)Context[typeof(Pracownik)] : null;
        }
        set
        {
          Context[typeof(Pracownik)] = value;
          Save();
        }
      }
    }
    #endregion

  }
}
