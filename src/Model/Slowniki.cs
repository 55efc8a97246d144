using System;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using dorbenor.timetracking.Enums;

namespace dorbenor.timetracking.Model
{
    /// <summary>The add-on's settings: one row per database.</summary>
    public class TimeTrackingConfig : Row
    {
        public bool WidocznaZakladkaCzasPracyRcp { get; set; }
        public RodzajStruktury RodzajStruktury { get; set; } = StrukturaWniosek.RodzajStruktury;
        public StrukturaOrganizacyjna StrukturaBackup { get; set; }

        /// <summary>
        /// The settings row; when there is none yet, one is created with the defaults and committed
        /// in its own transaction, so every later read gives that same row.
        /// </summary>
        public static TimeTrackingConfig GetTimeTrackingConfig(Session session)
        {
            return Core.StaticsTimeTrackingCoreModule.SettingsRow(session, TimeTrackingModule.GetInstance(session).TimeTracConfig);
        }
    }

    /// <summary>A UI settings row.</summary>
    public class KonfiguracjaUI : Row
    {
    }

    /// <summary>The schedule settings of the session, shown on the schedule settings page.</summary>
    public class TimeTrackinGrafikConfig
    {
        public TimeTrackinGrafikConfig(Session session)
        {
            Session = session;
        }

        public Session Session { get; }
    }

    /// <summary>An automatic task, by its symbol (e.g. SHG, SHC), and its run log.</summary>
    public class AutoTask : Row
    {
        public string Symbol { get; set; }
    }

    public class AutoTaskLog : Row
    {
        public AutoTask AutoTask { get; set; }
        public Date Data { get; set; }
    }

    /// <summary>A request definition of the module, by symbol, with its reasons and calendar filters.</summary>
    public class DefWniosku : Row
    {
        public string Symbol { get; set; }
    }

    public class DefPrzyczyna : Row
    {
        public DefWniosku Definicja { get; set; }
    }

    public class DefWnioskuKal : Row
    {
        public DefWniosku DefWniosku { get; set; }
    }

    public class Dzial : Row
    {
    }

    public class DzialPracownik : Row
    {
        public Dzial Dzial { get; set; }
        public Pracownik Pracownik { get; set; }
    }

    /// <summary>A schedule calendar; ExtraDaysOff turns its extra days off on.</summary>
    public class GrafikKalendarz : Row
    {
        public bool ExtraDaysOff { get; set; }
    }

    public class ExtraDay : Row
    {
        public GrafikKalendarz GrafikKalendarz { get; set; }
        public Date Data { get; set; }
    }

    /// <summary>An absence limit shown on the absences tile.</summary>
    public class LimitKafla : Row
    {
        public DefinicjaLimitu DefLimituNieob { get; set; }
    }

    /// <summary>A notification sent (or not) about a request.</summary>
    public class LogPowiadomien : Row
    {
        public DateTime Czas { get; set; }
        public bool Utworzone { get; set; }
        public CzyPowiadomienie CzyPowiadomienie { get; set; }
        public Pracownik Pracownik { get; set; }
        public Pracownik Adresat { get; set; }
        public string Wniosek { get; set; }
    }

    /// <summary>An operator that uses time registration (RCP).</summary>
    public class OperatorRCP : Row
    {
        public Operator Operator { get; set; }
    }

    public class PoziomStruktury : Row
    {
    }

    /// <summary>A work-zone request: the zone and day it concerns and the request it comes from.</summary>
    public class WniosekStrefa : Row
    {
        public Pracownik Pracownik { get; set; }
        public StrefaPracy StrefaPracy { get; set; }
        public DzienPracy DzienPracy { get; set; }
        public RejestracjaNadgodzin RejestracjeNadgodzin { get; set; }
        public OdbiorNadgodzin OdbiorNadgodzin { get; set; }
        public OdbiorNadgodzinKierownik OdbiorNadgodzinKierownik { get; set; }
        public WyjsciePrywatne WyjsciePrywatne { get; set; }
        public OdpracowanieWyjsciaPrywatnego OdpracowanieWyjsciaPrywatnego { get; set; }
        public WorkTimeIntern WorkTimeIntern { get; set; }
        public PrzeniesienieNadg PrzeniesienieNadg { get; set; }
        public WolnePodrozSluzb WolnePodrozSluzb { get; set; }
    }

    public class ZamianaStref : Row
    {
        public TypZamiany TypZamiany { get; set; }
    }

    /// <summary>Time of a zone request moved for the employee on DataOkres; ZamianaStref gives the kind of move.</summary>
    public class PozycjaPrzeniesStref : Row
    {
        public WniosekStrefa Strefa { get; set; }
        public ZamianaStref ZamianaStref { get; set; }
        public Pracownik Pracownik { get; set; }
        public Date DataOkres { get; set; }
        public Time PrzeniesionyCzas { get; set; }
    }

    /// <summary>How a zone request was settled: hours, days and hours turned into paid time.</summary>
    public class PozycjaZamianaStref : Row
    {
        public WniosekStrefa Strefa { get; set; }
        public Time RozliczonyCzas { get; set; }
        public int RozliczoneDni { get; set; }
        public Time ZamienionePlatne { get; set; }
    }

    /// <summary>The add-on's extension of a host work day.</summary>
    public class DzienPracyExt : Row
    {
        public DzienPracy DzienPracy { get; set; }
        public bool PracaZdalna { get; set; }
        public Time NadgodzinyDoLimituRocznego { get; set; }

        /// <summary>The work day's extension row, or null when it has none.</summary>
        public static DzienPracyExt GetDzienPracyExt(DzienPracy dzienPracy)
        {
            if (dzienPracy == null)
                return null;
            return TimeTrackingModule.GetInstance(dzienPracy).DniPracyExt.WgDzienPracy[dzienPracy];
        }
    }
}
