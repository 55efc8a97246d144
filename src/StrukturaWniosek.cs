using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using dorbenor.timetracking.Core;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking
{
    /// <summary>
    /// A link of the add-on's own approval structure: Kierownik decides on Pracownik's requests
    /// in the structure of the given type. Rows live in TimeTrackingModule.StrukturyWniosek.
    /// </summary>
    public class StrukturaWniosek : Row
    {
        public Pracownik Pracownik { get; set; }
        public Pracownik Kierownik { get; set; }
        public TypStruktury TypStruktury { get; set; }

        /// <summary>The structure kind a new settings row starts with.</summary>
        public static RodzajStruktury RodzajStruktury { get; set; } = RodzajStruktury.Klasyczna;

        /// <summary>The manager's subordinates in the structure type set in the core settings.</summary>
        public static IEnumerable<Pracownik> GetPodwładniKierWidoki(Pracownik kierownik)
        {
            if (kierownik == null)
                return new List<Pracownik>();
            return GetPodwładniKierWidoki(kierownik, kierownik.Session.TimeTrackingCoreConfig().TypStruktury.ToTypStruktury());
        }

        /// <summary>
        /// The employees of the rows of that structure type whose Kierownik is the manager, each
        /// once, in row order; the manager only when a row makes him his own subordinate.
        /// </summary>
        public static IEnumerable<Pracownik> GetPodwładniKierWidoki(Pracownik kierownik, TypStruktury typ)
        {
            if (kierownik == null)
                return new List<Pracownik>();
            return TimeTrackingModule.GetInstance(kierownik).StrukturyWniosek.WgKierownik[kierownik, typ]
                .Select(s => s.Pracownik).Where(p => p != null).Distinct().ToList();
        }

        /// <summary>
        /// The employee's approvers: the Kierownik of each of the employee's rows, of any structure
        /// type (the caller, a leave request, names none), each once.
        /// </summary>
        public static IEnumerable<Pracownik> KierownicyAkceptacja(Pracownik pracownik)
        {
            if (pracownik == null)
                return new List<Pracownik>();
            return TimeTrackingModule.GetInstance(pracownik).StrukturyWniosek.WgPracownik[pracownik]
                .Select(s => s.Kierownik).Where(k => k != null).Distinct().ToList();
        }
    }
}
