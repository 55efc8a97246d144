/*
 * Sets up a manager's working-time panel around a shared Context and decides which employee it
 * shows. The constructor puts a time mode into the context if none is there and restores the last
 * edited day. It resolves the logged-in employee from the web user's host, picks the employee to
 * show and sets the period and month. PracownikWyswietlany and Pracownik both read and write the
 * same context entry keyed by typeof(Pracownik), so changing either one changes what the panel
 * shows.
 */
using Soneta.Kalend.UI;
using System;
using System.Linq;
using Soneta.Langs;
using static Soneta.Business.LookupInfo;
using Soneta.Kalend;
using Soneta.Types;
using Soneta.Kadry;
using Soneta.Business;
using dorbenor.timetracking.Core;

namespace dorbenor.timetracking.General.PanelKierownika
{
    public class KierownikCzasPracyExt : PracownikCzasPracyBaseExtender
    {
        readonly Context _context;
        protected Pracownik PracownikZalogowany;

        /// <summary>
        /// Static, so every instance shares it: InvalidateSource copies lastEditedDate here and the
        /// next constructor reads it back, so the edited day carries over to the next panel.
        /// </summary>
        protected static Date EditedDate;

        public KierownikCzasPracyExt(Context cx)
        {
            _context = cx;
            DodawanieNieobecności = false;
            // The CzasMode getter casts this context entry directly, so the mode from the module's
            // UI config is stored whenever the context lacks one.
            if (!_context.Contains(typeof(CzasModes)))
            {
                _context.Set(KalendModule.GetInstance(_context).Config.UI.CzasMode);
            }
            lastEditedDate = EditedDate;
            var kadryModule = KadryModule.GetInstance(_context);
            PracownikZalogowany = kadryModule.Pracownicy[_context.Login.WebUserOperatingInstance.Host.ID];
            // The restored day is used only if the context already holds a FromTo and the date is
            // valid and not null; otherwise today is used. The month comes from whichever day is
            // chosen.
            FromTo okres = (_context.Contains<FromTo>() && lastEditedDate.IsValid && !lastEditedDate.IsNull) ? FromTo.Day(lastEditedDate) : FromTo.Day(Date.Today);
            YearMonth miesiąc = okres.ToYearMonth();
            PracownikWyswietlany = PracownikZalogowany;
            // A previously saved choice of displayed employee, if one loads, replaces the default
            // of the logged-in employee.
            Pracownik pracownik = (Pracownik)ContextPropertyExtender.LoadProperty(_context, this, "PracownikWyswietlany", "KadryNet.Podwladni");
            if (pracownik != null) PracownikWyswietlany = pracownik;
            var zapisDanychKierownikaWStrukturze = kadryModule.Config.KadryNET.Pracownicy.ListaPracowników.DaneKierownika;
            // Storing manager data in the structure is turned off when the operating web user
            // differs from the logged-in one.
            if (zapisDanychKierownikaWStrukturze && _context.Login.WebUserOperating != _context.Login.WebUser) zapisDanychKierownikaWStrukturze = false;
            // With that option off and the panel still showing the manager, it switches to the
            // first subordinate returned, if there is one.
            if (!zapisDanychKierownikaWStrukturze && PracownikWyswietlany == PracownikZalogowany)
            {
                pracownik = StrukturaWniosek.GetPodwładniKierWidoki(PracownikZalogowany).FirstOrDefault();
                if (pracownik != null) PracownikWyswietlany = pracownik;
            }
            Okres = okres;
            WidocznyOkres = miesiąc;
            // Saves the employee chosen above so the next panel loads it.
            Save();
        }

        [TranslateIgnore]
        public virtual Item GetListPracownik()
        {
            System.Collections.Generic.List<Pracownik> pracownikList = new System.Collections.Generic.List<Pracownik>();
            Pracownik host = (Pracownik)Session.Login.WebUserInstance.Host;
            Pracownik p = KadryModule.GetInstance(Session).Pracownicy[host.ID];
            pracownikList.AddRange(StrukturaWniosek.GetPodwładniKierWidoki(p));

            return new EnumerableItem("T", pracownikList, new string[] { "Kod" }) { ComboBox = false };
        }
        protected override void InvalidateSource()
        {
            EditedDate = lastEditedDate;
            base.InvalidateSource();
        }
        public override bool IsReadOnlyDniPracy()
        {
            return false;
        }
        void Save()
        {
            ContextPropertyExtender.SaveProperty(_context, this, "PracownikWyswietlany", "KadryNet.Podwladni");
        }
        public Pracownik PracownikWyswietlany
        {
            get
            {
                return (Pracownik)_context[typeof(Pracownik)];
            }
            set
            {
                // Null is ignored, so the context entry always keeps its last non-null employee.
                if (value != null)
                    _context[typeof(Pracownik)] = value;
            }
        }

        public override CzasModes CzasMode
        {
            get
            {
                return (CzasModes)_context[typeof(CzasModes)];
            }
            set
            {
                _context[typeof(CzasModes)] = value;
                base.CzasMode = value;
            }
        }

        public override Pracownik Pracownik
        {
            get
            {
                return (Pracownik)_context[typeof(Pracownik)];
            }
            set
            {
                // Setting the same employee or null does nothing; otherwise the new employee is
                // stored, saved and the view is invalidated.
                if (pracownik == value || value == null) return;
                _context[typeof(Pracownik)] = value;
                pracownik = value;
                Save();
                base.invalidate(true);
            }
        }
    }
}
