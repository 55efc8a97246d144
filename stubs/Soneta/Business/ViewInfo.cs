// Stand-in for the host's ViewInfo: a list definition whose events put parameters into the context and build the view.
using System;

namespace Soneta.Business {

    public class ContextEventArgs : EventArgs {
        public ContextEventArgs(Context context) { Context = context; }
        public Context Context { get; }
    }

    public class CreateViewEventArgs : EventArgs {
        public CreateViewEventArgs(Context context) { Context = context; }
        public Context Context { get; }
        public View View { get; set; }
        public object DataSource { get; set; }
    }

    public class UpdateDataSourceEventArgs : EventArgs {
        public UpdateDataSourceEventArgs(Context context, object dataSource) {
            Context = context;
            DataSource = dataSource;
        }
        public Context Context { get; }
        public object DataSource { get; set; }
    }

    public delegate void ContextEventHandler(object sender, ContextEventArgs args);
    public delegate void CreateViewEventHandler(object sender, CreateViewEventArgs args);
    public delegate void UpdateDataSourceEventHandler(object sender, UpdateDataSourceEventArgs args);

    public class ViewInfo {

        public string ResourceName { get; set; }
        public string[] ToolbarContext { get; set; }

        public event ContextEventHandler InitContext;
        public event CreateViewEventHandler CreateView;
        public event Menu.ActionEventHandler Action;
        public event UpdateDataSourceEventHandler UpdateDataSource;

        /// <summary>What the host does to show the list: InitContext, then CreateView on the same context; gives the view or the data source.</summary>
        public object Open(Context context) {
            InitContext?.Invoke(this, new ContextEventArgs(context));
            var args = new CreateViewEventArgs(context);
            CreateView?.Invoke(this, args);
            return args.View ?? args.DataSource;
        }

        /// <summary>What the host does before an action on the focused item; gives the item the action gets.</summary>
        public object RunAction(Context context, object focusedData) {
            var args = new UI.ActionEventArgs(context, focusedData);
            Action?.Invoke(this, args);
            return args.FocusedData;
        }

        /// <summary>What the host does to refresh the list's data source; gives the new source.</summary>
        public object Refresh(Context context, object dataSource) {
            var args = new UpdateDataSourceEventArgs(context, dataSource);
            UpdateDataSource?.Invoke(this, args);
            return args.DataSource;
        }
    }
}
