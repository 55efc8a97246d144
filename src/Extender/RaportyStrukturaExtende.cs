/*
 * Exposes the employee supplied by the context, whose property is named PracHistoria, as
 * Kierownik, next to the context session and login.
 */
using Soneta.Kadry;
using Soneta.Web.Business.Kadry;

using Soneta.Business;
using Soneta.Business.App;

using Soneta.Types;
using Soneta.Web.Business;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class RaportyStrukturaExtende
    {
        [Context()]
        public Session Session { get; set; }
        [Context()]
        public Login Login { get; set; }

        [Context()]
        public Pracownik PracHistoria { get; set; }

        public Pracownik Kierownik
        {
            get
            {
                return this.PracHistoria;
            }
        }
    }
}
