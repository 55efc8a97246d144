/*
 * Binds an absence-registration workflow form to its RejestracjaNieobecnosci row and to a second
 * registration that the same workflow may be cancelling. The absence definition, visibility flags
 * and balance all read through the registration found by the WgWFWorkflow index. The cancellation
 * side works through the WgAnulowanieWFWorkflow index: GetListAnulowanieNieobecnosci offers
 * candidates, and the AnulowanieNieobecnosci setter moves the cancellation link and request
 * statuses inside one transaction. IsVisibleTimeOffInLieu and IsReadOnlyAnulowanieWniosek then
 * depend on whether a cancelled registration is linked.
 */
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Workflow;
using dorbenor.timetracking.Helper;
using dorbenor.timetracking.Model;
using dorbenor.timetracking.Enums;
using dorbenor.kalendext.Model;

namespace dorbenor.timetracking.Extender
{
    public class WorkflowRejestracjaNieobecnosciExtender
    {
        [Context]
        public Context Context { get; set; }
        [Context]
        public WFWorkflow Workflow { get; set; }

        /// <summary>
        /// Most other members go through this index lookup, so every access reads the current row
        /// again rather than a cached one.
        /// </summary>
        public RejestracjaNieobecnosci RejestracjaNieobecnosci
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).RejNieob.WgWFWorkflow[Workflow];
            }
        }

        public DefinicjaNieobecnosci Definicja
        {
            get
            {
                return RejestracjaNieobecnosci.DefinicjaNieobecnosci;
            }
            set
            {
                RejestracjaNieobecnosci.DefinicjaNieobecnosci = value;
            }
        }

        /// <summary>
        /// Day balance that Bilans.BilansDni computes for the registration's employee in this
        /// session.
        /// </summary>
        public int OvertimeDaysTimeOffInLieu
        {
            get
            {
                return Bilans.BilansDni(Context.Session, RejestracjaNieobecnosci.Pracownik);
            }
        }

        /// <summary>
        /// Shown only when no registration lists this workflow as its cancellation workflow.
        /// </summary>
        public bool IsVisibleTimeOffInLieu
        {
            get
            {
                return AnulowanieNieobecnosci == null;
            }
        }

        /// <summary>
        /// Choices for Definicja: all absence definitions from KalendModule whose WniosekUrlopowy
        /// flag is true.
        /// </summary>
        public View GetListDefinicja()
        {
            RowCondition conditionWniosekUrlopowy = new FieldCondition.Equal(nameof(DefinicjaNieobecnosci.WniosekUrlopowy), true);

            View view = KalendModule.GetInstance(Workflow.Session).DefNieobecnosci.CreateView();
            view.Condition = conditionWniosekUrlopowy;

            return view;
        }

        //WNIOSKI
        public bool VisibleWniosek
        {
            get
            {
                return RejestracjaNieobecnosci.WnisekNieobecnosc != null;
            }
        }
        /// <summary>
        /// False when no definition is chosen or the definition has no extension row; otherwise the
        /// extension's WyswietlacOpisNaWniosku flag decides.
        /// </summary>
        public bool VisibleOpisNieobecnosci
        {
            get
            {
                if(RejestracjaNieobecnosci.DefinicjaNieobecnosci == null)
                {
                    return false;
                }
                DefNieobecnoscExt defNieobecnoscExt = StaticsKalendExtModule.GetKalendExt(Workflow.Session).DefNieobecnosciExt.WgHost[RejestracjaNieobecnosci.DefinicjaNieobecnosci];
                if (defNieobecnoscExt == null)
                {
                    return false;
                }
                return defNieobecnoscExt.WyswietlacOpisNaWniosku;
            }
        }

        public bool VisibleOsoba
        {
            get
            {
                if (RejestracjaNieobecnosci.WnisekNieobecnosc == null)
                {
                    return false;
                }
                // The exact definition name is compared as text, so a renamed definition no longer
                // shows this field.
                return RejestracjaNieobecnosci.WnisekNieobecnosc.Definicja.Nazwa == "Urlop opiekuńczy niepł. (art 173.1 kp)";
            }
        }

        public bool VisibleWniosekAnuluj
        {
            get
            {
                // The null-conditional yields false both when nothing is being cancelled and when
                // the cancelled registration has no request.
                return AnulowanieNieobecnosci?.WnisekNieobecnosc != null;
            }
        }

        /// <summary>
        /// The registration this workflow cancels: the first one whose AnulowanieWFWorkflow points
        /// here, or null.
        /// </summary>
        public RejestracjaNieobecnosci AnulowanieNieobecnosci
        {
            get
            {
                return TimeTrackingModule.GetInstance(Context).RejNieob.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();
            }
            set
            {
                // Releasing the old link and setting the new one happen in one committed
                // transaction.
                using (ITransaction t = Workflow.Session.Logout(true))
                {
                    RejestracjaNieobecnosci anulowanieNieobec = TimeTrackingModule.GetInstance(Context).RejNieob.WgAnulowanieWFWorkflow[Workflow].FirstOrDefault();

                    // A previously linked registration goes back to Zatwierdzony with both
                    // cancellation links cleared; switching from A to B leaves A approved and B
                    // DoAnulowania.
                    if (anulowanieNieobec != null)
                    {
                        anulowanieNieobec.AnulowanieWFWorkflow = null;
                        anulowanieNieobec.AnulowanieKierownik = null;
                        anulowanieNieobec.StatusWniosku = StatusWniosku.Zatwierdzony;

                        // Every pending verifier of that session is removed, not only those of
                        // this row; ToArray takes a snapshot so the collection is not changed
                        // while it is being enumerated.
                        foreach (var v in anulowanieNieobec.Session.Verifiers.ToArray())
                        {
                            anulowanieNieobec.Session.Verifiers.Remove(v);
                        }
                    }

                    // Assigning null only releases the previous link without marking a new one.
                    if (value != null)
                    {
                        value.StatusWniosku = StatusWniosku.DoAnulowania;
                        value.AnulowanieWFWorkflow = Workflow;
                        value.AnulowanieKierownik = KierownikHelper.GetKierownik(value.Pracownik, false);
                    }
                    t.Commit();
                }
            }
        }
        /// <summary>
        /// Candidates for cancellation: the logged-in employee's registrations, minus any whose
        /// workflow definition symbol is RW.
        /// </summary>
        public View GetListAnulowanieNieobecnosci()
        {
            Pracownik prac = KierownikHelper.PracownikZalogowany(Workflow.Session);

            TimeTrackingModule module = TimeTrackingModule.GetInstance(Context);

            // The conditions are joined with AND, so a row is listed only if its status is none of
            // the eight excluded ones.
            RowCondition rc = new FieldCondition.NotEqual(nameof(RejestracjaNieobecnosci.StatusWniosku), StatusWniosku.Anulowany);
            rc &= new FieldCondition.NotEqual(nameof(RejestracjaNieobecnosci.StatusWniosku), StatusWniosku.Wycofany);
            rc &= new FieldCondition.NotEqual(nameof(RejestracjaNieobecnosci.StatusWniosku), StatusWniosku.NieAnulowany);
            rc &= new FieldCondition.NotEqual(nameof(RejestracjaNieobecnosci.StatusWniosku), StatusWniosku.Nieakceptowany);
            rc &= new FieldCondition.NotEqual(nameof(RejestracjaNieobecnosci.StatusWniosku), StatusWniosku.Odrzucony);
            rc &= new FieldCondition.NotEqual(nameof(RejestracjaNieobecnosci.StatusWniosku), StatusWniosku.Nowy);
            rc &= new FieldCondition.NotEqual(nameof(RejestracjaNieobecnosci.StatusWniosku), StatusWniosku.DoAnulowania);
            rc &= new FieldCondition.NotEqual(nameof(RejestracjaNieobecnosci.StatusWniosku), StatusWniosku.WOprocowaniu);
            rc &= new FieldCondition.NotEqual("WFWorkflow.WorkflowDefinition.Symbol", "RW");
            
            if (prac != null)
            {
                return TimeTrackingModule.GetInstance(Workflow.Session).RejNieob.WgPracownik[prac][rc].CreateView();
            }

            // Without a logged-in employee an empty view over the same table is returned instead
            // of null.
            List<RejestracjaNieobecnosci> lista = new List<RejestracjaNieobecnosci>();

            return new View(module.RejNieob.WgWFWorkflow, lista);
        }
        /// <summary>
        /// Editable while nothing is linked or while the linked request is still DoAnulowania.
        /// </summary>
        public bool IsReadOnlyAnulowanieWniosek
        {
            get
            {
                if (AnulowanieNieobecnosci == null)
                {
                    return false;
                }
                return !(AnulowanieNieobecnosci.StatusWniosku == StatusWniosku.DoAnulowania);
            }
        }
    }
}
