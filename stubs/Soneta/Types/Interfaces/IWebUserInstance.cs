// Stand-in for the host's portal user interface: the business object a web user is bound to.
using System;
using Soneta.Business;

namespace Soneta.Types.Interfaces {

    public interface IWebUserInstance {
        IRow Host { get; }
        Type HostType { get; }
    }
}
