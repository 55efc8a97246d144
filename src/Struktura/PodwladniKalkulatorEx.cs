using Soneta.Business;
using Soneta.Kadry;

namespace dorbenor.timetracking.Struktura
{
    /// <summary>
    /// The host's subordination calculator over a chosen structure instead of the portal's one;
    /// Kierownik is the employee's manager in that structure, or null.
    /// </summary>
    public class PodwladniKalkulatorEx : PodwladniKalkulator
    {
        public PodwladniKalkulatorEx(Context context, StrukturaOrganizacyjna struktura, int pracownikId)
            : base(context.Session, struktura, KadryModule.GetInstance(context).Pracownicy[pracownikId])
        {
        }
    }
}
