/*
 * For an employee and a day taken from the context, exposes that day's history record and the type
 * of work calendar attached to its job. The calendar type is the TypKalendarza feature of the
 * calendar when a feature definition of that name exists. Otherwise it is a name mapped from the
 * calendar's working-time system, and either result is translated.
 */
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Kadry;
using Soneta.Tools;
using Soneta.Types;
using System.Linq;

namespace dorbenor.timetracking.Extender
{
    public class PracHistorieExtender
    {
        [Context]
        public Pracownik Pracownik
        {
            get;
            set;
        }

        [Context]
        public Date Dzien
        {
            get;
            set;
        }

        public PracHistoria Historia
        {
            get
            {
                // Computed on every read from the employee indexer, so a different Dzien yields
                // the record valid on that day.
                return Pracownik[Dzien];
            }
        }

        public string TypKalendara
        {
            get
            {
                RowCondition condition = new FieldCondition.Equal("Name", "TypKalendarza");
                // FirstOrDefault gives null when no definition named TypKalendarza exists, which
                // selects the switch branch.
                FeatureDefinition featureDef = BusinessModule.GetInstance(Pracownik.Session).FeatureDefs.ByName[condition].FirstOrDefault();

                string typKalendarza = "";

                if (featureDef == null)
                {
                    // For example, a calendar using the Ruchomy system gives "Ruchomy" before
                    // translation; a system not listed gives an empty string.
                    switch (Historia.Etat.Kalendarz.SystemCzasuPracy)
                    {
                        case Soneta.Kalend.Kalendarz.SystemyCzasuPracy.Ruchomy:
                            typKalendarza = "Ruchomy";
                            break;
                        case Soneta.Kalend.Kalendarz.SystemyCzasuPracy.Równoważny:
                            typKalendarza = "Równoważny";
                            break;
                        case Soneta.Kalend.Kalendarz.SystemyCzasuPracy.Standardowy:
                            typKalendarza = "Standardowy";
                            break;
                        default:
                            typKalendarza = "";
                            break;
                    }
                }
                else
                {
                    // The stored feature value is turned into text as is, so whatever the calendar
                    // holds is what gets translated.
                    typKalendarza = Historia.Etat.Kalendarz.Features["TypKalendarza"].ToString();
                }

                return CoreTools.Translate(typKalendarza);
            }
        }
    }
}
