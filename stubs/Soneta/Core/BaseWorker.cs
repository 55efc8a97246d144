// Stand-in for the host's base of workers: the context the host gives the worker.
using Soneta.Business;

namespace Soneta.Core {

    public class BaseWorker {

        protected Context m_Context;

        [Context]
        public Context Context {
            get => m_Context;
            set => m_Context = value;
        }
    }
}
