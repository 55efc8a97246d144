// Stand-in for the host's Soneta.Business.UI: action arguments, commit callbacks, navigation and the client environment.
using System;

namespace Soneta.Business.UI {

    public class ActionEventArgs : EventArgs {
        public ActionEventArgs(Context context, object focusedData) {
            Context = context;
            FocusedData = focusedData;
        }
        public Context Context { get; }
        public object FocusedData { get; set; }
    }

    public interface ICommittable {
        object OnCommitting(Context context);
        object OnCommitted(Context context);
    }

    public enum NavigationTarget {
        Default,
        Panel
    }

    /// <summary>Asks the host to open the page at a desktop path.</summary>
    public class NavigationResult {
        public NavigationResult(string path) { Path = path; }
        public string Path { get; }
        public NavigationTarget Target { get; set; }
    }

    /// <summary>The client the user works in; this stand-in plays a desktop client.</summary>
    public class EnvironmentExtender {
        public bool IsMobile => false;
    }
}
