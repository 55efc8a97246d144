// Stand-in for the host's portal worker with an employee's web-user data: operator, UI culture, licence.
using System.Globalization;
using Soneta.Business.App;
using Soneta.Kadry;
using Soneta.Tools;
using Soneta.Web.Business.Resource;

namespace Soneta.Web.Business.Workers {

    public class PracownikWebUserInfoWorker {

        public Pracownik Pracownik { get; set; }

        /// <summary>The operator (login account) of the employee.</summary>
        public Operator OperatorEnova => Pracownik?.Operator;

        /// <summary>The employee's portal language; Polish unless set.</summary>
        public CultureInfo UICulture {
            get => Pracownik?.KulturaPortalu ?? CoreTools.CulturePL;
            set => Pracownik.KulturaPortalu = value;
        }

        /// <summary>The employee holds a PKN licence.</summary>
        public bool LicencjaPKN => Licencje.PKN(Pracownik);
    }
}
