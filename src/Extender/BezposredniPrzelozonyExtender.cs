/*
 * Exposes two text properties for the employee in context: the name of their manager and the type
 * of their current work calendar. The manager text comes from the GetKierownik extension and is
 * empty when there is no employee or no manager. The calendar type is read from a TypKalendarza
 * feature on the calendar when a feature definition of that name exists. Otherwise it is mapped
 * from the calendar's working-time system, and the result is passed through translation.
 */
using dorbenor.timetracking.Helper;
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Tools;
using Soneta.Types;
using System.Linq;

namespace dorbenor.timetracking.Extender
{
    public class BezposredniPrzelozonyExtender
    {
        [Context]
        public Pracownik Pracownik
        {
            get;
            set;
        }

        public string Kierownik
        {
            get
            {
                // An empty string covers both the no-employee and the no-manager case, so callers
                // cannot tell them apart.
                if (Pracownik == null)
                    return "";

                if (Pracownik.GetKierownik() == null)
                    return "";

                return Pracownik.GetKierownik().ToString();
            }
        }

        public string TypKalendara
        {
            get
            {
                RowCondition condition = new FieldCondition.Equal("Name", "TypKalendarza");
                // Looks up the feature definition by name in the business module; FirstOrDefault
                // gives null when none is defined, which selects the switch branch below.
                FeatureDefinition featureDef = BusinessModule.GetInstance(Pracownik.Session).FeatureDefs.ByName[condition].FirstOrDefault();

                string typKalendarza = "";

                // Uses the history record for today's date, so the calendar shown is the one of
                // the job in force today.
                PracHistoria historia = Pracownik[Date.Today];
                if (featureDef == null)
                {
                    switch (historia.Etat.Kalendarz.SystemCzasuPracy)
                    {
                        case Kalendarz.SystemyCzasuPracy.Ruchomy:
                            typKalendarza = "Ruchomy";
                            break;
                        case Kalendarz.SystemyCzasuPracy.Równoważny:
                            typKalendarza = "Równoważny";
                            break;
                        case Kalendarz.SystemyCzasuPracy.Standardowy:
                            typKalendarza = "Standardowy";
                            break;
                        // Any working-time system not listed above gives an empty string, which is
                        // then passed to translation.
                        default:
                            typKalendarza = "";
                            break;
                    }
                }
                else
                {
                    // The stored feature value is converted to text as is and then goes through
                    // the same translation as the mapped names.
                    typKalendarza = historia.Etat.Kalendarz.Features["TypKalendarza"].ToString();
                }

                return CoreTools.Translate(typKalendarza);
            }
        }
    }
}
