/*
 * Lists private exits by day range, either for one employee or for everyone through the workflow
 * index. The InitContext handler stores one WParams per context. The CreateView handler reads its
 * Okres and Pracownik to choose the index and build the view.
 */
using System;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Kadry;
using Soneta.Types;

using dorbenor.timetracking;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.General
{
  public class WyjsciePrywatneViewInfo : ViewInfo
  {
    public WyjsciePrywatneViewInfo()
    {
      ResourceName = "WyjsciePrywatne";
      InitContext += WyjsciePrywatneViewInfo_InitContext;

      // Exposes the period and employee of WParams as toolbar context.
      ToolbarContext = new[] { "WyjPrywatne+WParams.Okres", "WyjPrywatne+WParams.Pracownik" };
      CreateView += WyjsciePrywatneViewInfo_CreateView;
    }

    void WyjsciePrywatneViewInfo_InitContext(object sender, ContextEventArgs args)
    {

      // A new WParams is created only when the context has none, so filters set earlier are kept.
      if (!args.Context.Contains(typeof(WParams)))
        args.Context.Set(new WParams(args.Context));
    }

    private void WyjsciePrywatneViewInfo_CreateView(object sender, CreateViewEventArgs args)
    {

      WParams pars;
      if (!args.Context.Get(out pars)) return;
      args.View = ViewCreate(pars);

    }

    protected View ViewCreate(WParams pars)
    {
      var module = TimeTrackingModule.GetInstance(pars.Session);

      RowCondition rc = RowCondition.Empty;
      // An empty period means no date limit, so Dzien is matched against FromTo.All.
      if (pars.Okres == FromTo.Empty)
      {
        rc &= new FieldCondition.Contain("Dzien", FromTo.All);

      }
      else
      {
        rc &= new FieldCondition.Contain("Dzien", pars.Okres);
      }

      // Without an employee, rows come from the workflow index; with one, from that employee's
      // sub-index. Both are narrowed by the same day condition.
      if (pars.Pracownik == null)
        return module.WyjPrywatne.WgWFWorkflow[rc].CreateView();
      else
        return module.WyjPrywatne.WgPracownik[pars.Pracownik][rc].CreateView();

    }



    public class WParams : WnioskiParams
    {
      public WParams(Context context)
						: base(context)
      {

        // The defaults, the current month and no employee, are written before Load is called.
        Context[typeof(FromTo)] = (FromTo)Date.Today.ToYearMonth();
        Context[typeof(Pracownik)] = null;

        Load();
      }
    }


  }


}
