// Stand-in for the host's handler of a list's action on its focused item.
using Soneta.Business.UI;

namespace Soneta.Business.Menu {

    public delegate void ActionEventHandler(object sender, ActionEventArgs args);
}
