/*
 * Supplies a view of the module's RejNieob rows for the employee of the PracHistoria in context.
 * The rows are read only when the view's CreateView event fires.
 */
#region

using Soneta.Business;
using Soneta.Business.App;
using Soneta.Business.UI;
using Soneta.Kadry;
using dorbenor.timetracking.Model;

#endregion

namespace dorbenor.timetracking.Extender;

public class RejestracjaNieobecnosciExtender
{
    [Context]
    public Session Session { get; set; }

    [Context]
    public Login Login { get; set; }

    [Context]
    public PracHistoria PracHistoria { get; set; }

    public ViewInfo View()
    {
        var view = new ViewInfo();
        view.CreateView += (_, args) =>
        {
            var module = TimeTrackingModule.GetInstance(Session);
            var rows = module.RejNieob
                .WgPracownik[PracHistoria.Pracownik];
            args.View = rows.CreateView();
        };
        return view;
    }
}
