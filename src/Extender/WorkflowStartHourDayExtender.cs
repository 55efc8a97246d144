/*
 * Backs a single-day start-hour request form bound to a workflow and the logged-in employee.
 * Setting Dzien first deletes whatever StartHour this workflow generated before, then generates a
 * one-day StartHour for that date. OdGodzString reads and writes the start time of the generated
 * day, which is limited to the quarter-hour steps that ListaGodzin builds. Dzien therefore has to
 * be set before a start time can be chosen.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using Soneta.Workflow;
using dorbenor.timetracking.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using dorbenor.timetracking.Helper;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowStartHourDayExtender
    {
        [Context]
        public Context Context { get; set; }
        [Context]
        public WFWorkflow Workflow { get; set; }
        private Date _dzien;
        private string _odGodzString;
        public Pracownik Pracownik
        {
            get
            {
                return KierownikHelper.PracownikZalogowany(Workflow.Session);
            }
        }
        public Date Dzien
        {
            get
            {
                return _dzien;
            }
            // Rejects an empty date, then replaces this workflow's earlier request with a newly
            // generated one.
            set
            {
                if (value == Date.Empty)
                {
                    throw new Exception(UI.Strings.Ver_Data);
                }
                StartHour startHourIsInDb = TimeTrackingModule.GetInstance(Workflow.Session).StartHours.WgWFWorkflow[Workflow];
                if (startHourIsInDb != null)
                {
                    // Child day rows are deleted before their parent StartHour.
                    foreach (var dz in startHourIsInDb.DayStartHour)
                    {
                        dz.Delete();
                    }
                    startHourIsInDb.Delete();
                }

                DayStartHour dayStartHourBD = DayStartHour.GetDaySH(Pracownik, value);

                // The row deleted just above for this workflow may still be returned in Deleted
                // state, so only a live row for that employee and date blocks the new date.
                if(dayStartHourBD != null)
                {
                    if (dayStartHourBD.State != RowState.Deleted)
                    {
                        throw new Exception(UI.Strings.Ver_WniosekWdniuRejCzasuPracy);
                    }
                }

                _dzien = value;
                if (_dzien == Date.Empty)
                {
                    return;
                }
                // A range that starts and ends on the same date, so exactly one day is generated.
                FromTo fromTo = new FromTo(_dzien, _dzien);

                StartHour.StartHourSingleDayGeneruj(Workflow, Pracownik, fromTo);
            }
        }
        public StartHour StartHour
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).StartHours.WgWFWorkflow[Workflow];
            }
        }
        public DayStartHour DayStartHour
        {
            get
            {
                StartHour startHour = StartHour;
                if (startHour == null) return null;
                return startHour.DayStartHour.FirstOrDefault();
            }
        }
        public string OdGodzString
        {
            get
            {
                // Both a missing day row and a Time.Zero start show as an empty string, which
                // matches what the setter stores for an empty value.
                if (DayStartHour == null)
                {
                    return "";
                }
                if (DayStartHour.OdGodziny == Time.Zero)
                {
                    return "";
                }
                return DayStartHour.OdGodziny.ToString();
            }
            set
            {
                // Only values produced by ListaGodzin are accepted, so text typed outside the
                // combo box is rejected.
                if (value != "" && !ListaGodzin().Contains(value))
                {
                    throw new Exception(UI.Strings.Ver_ListaOdGodzRejCzasuPracy);
                }
                _odGodzString = value;
                if(_odGodzString == "")
                {
                    DayStartHour.OdGodziny = Time.Zero;
                    return;
                }
                // The value already matched a ListaGodzin entry, so it is split at the colon into
                // hours and minutes, for example 7 and 15 for a quarter past seven.
                string[] odGodziny = value.Split(':');
                Time godziny = new Time(Int32.Parse(odGodziny[0]),Int32.Parse(odGodziny[1]));
                DayStartHour.OdGodziny = godziny;
            }
        }
        public object GetListOdGodzString()
        {
            List<string> Lista = new List<string>();

            // Returns no lookup when there is no day row or when either bound of the day
            // definition is empty or zero.
            if (DayStartHour == null) return null;

            if(Time.IsEmptyOrZero(DayStartHour.OdWidelkiDefDnia) || Time.IsEmptyOrZero(DayStartHour.DoWidelkiDefDnia))
            {
                return null;
            }
            Lista.AddRange(ListaGodzin());
            return new Soneta.Business.LookupInfo.EnumerableItem("T", Lista, new[] { "Kod" }) { ComboBox = true };
        }
        /// <summary>
        /// Lists times in 15-minute steps from OdWidelkiDefDnia to DoWidelkiDefDnia, with both ends
        /// included; for 7:00 to 8:00 it yields 7:00, 7:15, 7:30, 7:45 and 8:00.
        /// </summary>
        public List<string> ListaGodzin()
        {
            List<string> Lista = new List<string>();
            if (DayStartHour == null) return Lista;

            Time j = DayStartHour.OdWidelkiDefDnia;

            while (j < DayStartHour.DoWidelkiDefDnia)
            {

                // The first pass adds the start itself; each later pass first moves 15 minutes
                // ahead.
                if (Lista.Count == 0)
                {
                    Lista.Add(j.ToString());
                }
                else
                {
                    j = new Time(j.TotalMinutes + 15);
                    // A step that passes the end is dropped, so for 7:00 to 7:20 the list ends at
                    // 7:15, and equal or reversed bounds give an empty list.
                    if (j <= DayStartHour.DoWidelkiDefDnia)
                    {
                        Lista.Add(j.ToString());
                    }
                }

            }
            return Lista;
        }
    }
}
