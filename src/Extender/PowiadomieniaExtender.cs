/*
 * Exposes the request row behind a workflow task as display fields: a name, an employee, and a
 * period with its start and end as dates and as strings. The constructor resolves the row from the
 * task's workflow. Each property then matches that row against the request interfaces and classes
 * it recognises, and falls back to an empty string or FromTo.Empty. The four date properties all
 * derive from Okres, so adding a request type there extends them too.
 */
using Soneta.Business;
using Soneta.Business.Db;
using static Soneta.Business.Db.BusinessModule;
using Soneta.KadryPlace;
using Soneta.Tools;
using Soneta.Web.Business.Workers;
using Soneta.Workflow;
using System;
using Soneta.Kadry;
using Soneta.Types;
using Soneta.Types.Interfaces;
using Soneta.Types.Iterator;
using dorbenor.timetracking.Interface;
using dorbenor.timetracking.Model;
using static dorbenor.timetracking.Model.TimeTrackingModule;

namespace dorbenor.timetracking.Extender
{
    public class PowiadomieniaExtender
    {
        /// <summary>
        /// Stays null when the constructor gets a null task; the text and period properties then
        /// return their empty fallbacks.
        /// </summary>
        public IRow Wniosek;

        public PowiadomieniaExtender(Soneta.Business.Db.BusinessModule.TaskRow task)
        {
            if (task == null)
            {
                return;
            }

            // The row found for the workflow may be of any request type, so the properties below
            // test its type instead of casting it.
            Wniosek = WFWorkflowExtensions.WgWFWorkflow(task.WFWorkflow);
        }

        public string Nazwa
        {
            get
            {
                if (Wniosek is IWniosekBase wniosek)
                {
                    // The culture comes from the web user logged into the row's own session, with
                    // that user's host taken as a Pracownik.
                    var wuInfo = new PracownikWebUserInfoWorker()
                    {
                        Pracownik = ((ISessionable)this.Wniosek).Session.Login.WebUserInstance.Host as Pracownik
                    };
                    // Any UI culture other than Polish gets the English name; Polish gets the
                    // default name.
                    if (!object.Equals(CoreTools.CulturePL, wuInfo.UICulture))
                    {
                        return wniosek.NazwaEn();
                    }

                    return wniosek.Nazwa();
                }

                return "";
            }
        }

        public string Pracownik
        {
            get
            {
                // If a row implements both interfaces, the first case wins, so it shows Pracownik
                // rather than Wnioskujacy.
                switch (Wniosek)
                {
                    case IWniosekPracownik wniosek:
                        return wniosek.Pracownik.ToString();
                    case IWniosekHr wniosek:
                        return wniosek.Wnioskujacy.ToString();
                    default:
                        return "";
                }
            }
        }

        public FromTo Okres
        {
            get
            {
                // Cases are tested top to bottom, so a row matching several takes the earliest.
                // Single-day requests become a period that starts and ends on the same day: a
                // Dzien of the 5th gives From and To both the 5th.
                switch (Wniosek)
                {
                    case RejestracjaNieobecnosci wniosek:
                        return wniosek.WnisekNieobecnosc.Okres;
                    case IWniosek wniosek:
                        return new FromTo(wniosek.Dzien, wniosek.Dzien);
                    case NowyWakat wniosek:
                        return new FromTo(wniosek.OkresZatrudnieniaOd, wniosek.OkresZatrudnieniaDo);
                    case NowyEtat wniosek:
                        return new FromTo(wniosek.OkresZatrudnieniaOd, wniosek.OkresZatrudnieniaDo);
                    case ZmianaEtatUmowa wniosek:
                        return new FromTo(wniosek.OkresZatrudnieniaOd, wniosek.OkresZatrudnieniaDo);
                    case StartHour wniosek:
                        return wniosek.Okres;
                    // Uses the period of the StartHour it refers to.
                    case StartHourTakeOver wniosek:
                        return wniosek.StartHour.Okres;
                    // Uses the period of the linked OkresKarmienia.
                    case DeklaracjaKarmienie wniosek:
                        return wniosek.OkresKarmienia.Okres;
                    case OkresKarmienia wniosek:
                        return wniosek.Okres;
                    case Obiegowka wniosek:
                        return new FromTo(wniosek.Data, wniosek.Data);
                    // Unrecognised types and a null row end here.
                    default:
                        return FromTo.Empty;
                }
            }
        }

        /// <summary>
        /// Okres is recomputed on every read, so each date property repeats the type match.
        /// </summary>
        public Date DataOdPowiadomienia
        {
            get
            {
                return this.Okres.From;
            }
        }

        public Date DataDoPowiadomienia
        {
            get
            {
                return this.Okres.To;
            }
        }
        
        /// <summary>
        /// The strings come from Date's own ToString, so their format depends on that type.
        /// </summary>
        public string DataOd
        {
            get
            {
                return this.Okres.From.ToString();
            }
        }

        public string DataDo
        {
            get
            {
                return this.Okres.To.ToString();
            }
        }
    }
}
