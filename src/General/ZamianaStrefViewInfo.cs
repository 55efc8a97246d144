/*
 * Supplies a view of all zone replacement rows from the time tracking module, with no filtering;
 * context initialisation stores a WParams object when none is present, and view creation reads it
 * back.
 */
using Soneta.Business;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.General;
public class ZamianaStrefViewInfo: ViewInfo
{
    public ZamianaStrefViewInfo()
    {
        ResourceName = "ZamianaStref";
        InitContext += ZamianaStrefViewInfo_InitContext;
        CreateView += ZamianaStrefViewInfo_CreateView;
    }

    private static void ZamianaStrefViewInfo_InitContext(object sender, ContextEventArgs args)
    {
        if (!args.Context.Contains(typeof(WParams)))
        {
            args.Context.Set(new WParams(args.Context));
        }
    }

    private void ZamianaStrefViewInfo_CreateView(object sender, CreateViewEventArgs args)
    {
        WParams pars;
        // Without a WParams in the context the view is left unset.
        if (!args.Context.Get<WParams>(out pars)) return;
        args.View = ViewCreate(pars);
    }
    protected View ViewCreate(WParams pars)
    {
        TimeTrackingModule module = TimeTrackingModule.GetInstance(pars.Session);
        return module.ZamianyStref.CreateView();
    }

    public class WParams : ContextBase
    {
        public WParams(Context context) : base(context)
        {
        }
    }
}
