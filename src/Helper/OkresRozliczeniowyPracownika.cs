using Soneta.Kadry;
using Soneta.Types;

namespace dorbenor.timetracking.Helper
{
    public static class OkresRozliczeniowyPracownika
    {
        /// <summary>
        /// The settlement period holding the date: consecutive blocks of the calendar's settlement
        /// length in months, counted from January, e.g. 3 months and 15 May give April to June.
        /// </summary>
        public static FromTo WyliczOkresRozliczeniowy(Pracownik pracownik, Date data)
        {
            var miesiace = pracownik[data]?.Etat.Kalendarz.OkresRozliczeniowy ?? 1;
            var pierwszy = (data.Month - 1) / miesiace * miesiace + 1;
            var od = new Date(data.Year, pierwszy, 1);
            return new FromTo(od, od.AddMonths(miesiace) - 1);
        }
    }
}
