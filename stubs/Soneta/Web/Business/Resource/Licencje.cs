// Stand-in for the host's licence checks of the portal.
using Soneta.Kadry;

namespace Soneta.Web.Business.Resource {

    public static class Licencje {

        /// <summary>The stand-in holds no PKN licences: the answer is always no.</summary>
        public static bool PKN(Pracownik pracownik) => false;
    }
}
