/*
 * Supplies a tile view that lists the time-tracking module's LimityKafla rows.
 */
using Soneta.Business;
using Soneta.Business.App;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender;

public class LimitKafelExtender
{
    [Context]
    public Session Session { get; set; }

    [Context]
    public Login Login { get; set; }

    public ViewInfo LimitKafelView()
    {
        var view = new ViewInfo();
        // The rows are read from the module only when the CreateView event fires, not when
        // LimitKafelView returns.
        view.CreateView += (_, args) =>
        {
            var module = TimeTrackingModule.GetInstance(Session);
            args.View = module.LimityKafla.CreateView();
        };
        return view;
    }
}
