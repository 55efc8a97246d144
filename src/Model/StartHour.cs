using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using Soneta.Workflow;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Helper;

namespace dorbenor.timetracking.Model
{
    /// <summary>
    /// A request to start work at a chosen hour on the days of Okres (OkresDzien is its first day),
    /// with one DayStartHour row per day. Kierownik is the manager who decides on it.
    /// </summary>
    public class StartHour : WniosekAnulowany
    {
        public StartHour() : base("Godzina rozpoczęcia pracy", "Work start hour") { }

        public FromTo Okres { get; set; }
        public Date OkresDzien { get; set; }
        public Pracownik Kierownik { get; set; }

        public IEnumerable<DayStartHour> DayStartHour => TimeTrackingModule.GetInstance(this).DayStartHours.WgStartHour[this];

        /// <summary>
        /// Creates the workflow's new request (status Nowy) for the employee over the period, routed
        /// to the employee's manager, and a day row for each day of the period holding that day's
        /// allowed start window from the employee's work plan. Nothing is committed here: the
        /// caller's edit keeps or drops the rows.
        /// </summary>
        public static void StartHourSingleDayGeneruj(WFWorkflow workflow, Pracownik pracownik, FromTo okres)
        {
            var module = TimeTrackingModule.GetInstance(workflow);
            var startHour = new StartHour();
            module.StartHours.AddRow(startHour);
            startHour.WFWorkflow = workflow;
            startHour.Pracownik = pracownik;
            startHour.Okres = okres;
            startHour.OkresDzien = okres.From;
            startHour.StatusWniosku = StatusWniosku.Nowy;
            startHour.Kierownik = KierownikHelper.GetKierownik(pracownik, false);

            var plan = new KalkulatorPlanu(pracownik);
            foreach (var dzien in okres)
            {
                var day = new DayStartHour();
                module.DayStartHours.AddRow(day);
                day.StartHour = startHour;
                day.Dzien = dzien;
                var (od, @do) = Widelki(plan, dzien);
                day.OdWidelkiDefDnia = od;
                day.DoWidelkiDefDnia = @do;
            }
        }

        /// <summary>
        /// The day's window in the plan: from the start of its first planned zone to the end of its
        /// last one; empty (zero to zero) when no work is planned that day.
        /// </summary>
        private static (Time od, Time @do) Widelki(KalkulatorPlanu plan, Date dzien)
        {
            var strefy = plan[dzien].Strefy.Select(s => new FromTime(s.OdGodziny, s.Czas)).ToList();
            if (strefy.Count == 0)
                return (Time.Zero, Time.Zero);
            return (strefy.Min(s => s.From), strefy.Max(s => s.To));
        }
    }

    /// <summary>
    /// One day of a StartHour request: the start hour chosen (OdGodziny) and the window it may be
    /// chosen from (OdWidelkiDefDnia..DoWidelkiDefDnia).
    /// </summary>
    public class DayStartHour : Row
    {
        public StartHour StartHour { get; set; }
        public Date Dzien { get; set; }
        public Time OdGodziny { get; set; }
        public Time OdWidelkiDefDnia { get; set; }
        public Time DoWidelkiDefDnia { get; set; }

        /// <summary>
        /// The day row of any of the employee's start-hour requests for that day, or null. Any
        /// request counts, whatever its status: the caller uses it to refuse a second request for
        /// the same day.
        /// </summary>
        public static DayStartHour GetDaySH(Pracownik pracownik, Date dzien)
        {
            if (pracownik == null)
                return null;
            return TimeTrackingModule.GetInstance(pracownik).DayStartHours.WgPracownik[pracownik, dzien].FirstOrDefault();
        }
    }
}
