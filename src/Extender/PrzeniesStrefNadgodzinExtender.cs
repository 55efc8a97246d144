/*
 * Exposes an employee's overtime zone transfer positions of type PrzeniosNadgodzinyNaDlugie in two
 * ways: a list view filtered by a period, and a total of transferred time. The view reads its
 * employee and a Params filter from the UI context. The total uses the injected PracHistoria and
 * the period that OkresRozliczeniowyPracownika computes for NaDzien. NaDzien feeds
 * OkresRozliczeniowy, which feeds PrzeniesioneGodzinyNaDzien. Those last two stay empty until
 * _naDzien has been set or NaDzien read once.
 */
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Helper;
using static dorbenor.timetracking.Model.TimeTrackingModule;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;
using static Soneta.Kadry.KadryModule;
using Soneta.Tools;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender
{
    public class PrzeniesStrefNadgodzinExtender
    {
        [Context]
        public Session Session { get; set; }
        [Context]
        public PracHistoria PracHistoria { get; set; }

        /// <summary>
        /// Empty until NaDzien is set or first read; the getter then stores today, and later reads
        /// keep that day.
        /// </summary>
        private Date _naDzien;

        #region Przenies Strefy Nadgodzin

        public ViewInfo PrzeniesStrefyNadgodzin
        {
            get
            {
                var result = new ViewInfo();

                result.InitContext += (_, args) =>
                {
                    // TryAdd registers a Params filter only when the context has none, so one
                    // already there is kept.
                    args.Context.TryAdd(() => new Params(args.Context));
                };

                result.CreateView += (_, args) =>
                {
                    Params p = (Params)args.Context[typeof(Params)];
                    // The context must hold a Pracownik; the module comes from that employee's
                    // session, not the injected one.
                    Pracownik pracownik = (Pracownik)args.Context[typeof(Pracownik)];
                    
                    var module = TimeTrackingModule.GetInstance(pracownik.Session);
           
                    // Lists only positions whose parent ZamianaStref has this TypZamiany and which
                    // belong to the context employee.
                    RowCondition condition = new FieldCondition.Equal("ZamianaStref.TypZamiany", TypZamiany.PrzeniosNadgodzinyNaDlugie);
                        
                    condition &= new FieldCondition.Equal("Pracownik", pracownik);

                    View<PozycjaPrzeniesStref> view = module.PozPrzeniesStref.WgStrefa[condition].CreateView();

                    // Okres starts as the current month; FromTo.All, which a cleared filter
                    // becomes, skips the date condition.
                    if (p.Okres != FromTo.All)
                    {
                        // Narrows the list by DataOkres against the chosen period.
                        view.Condition &= RowCondition.ContainsIn("DataOkres", p.Okres);
                    }

                    args.View = view;
                };

                return result;
            }
        }

        public Date NaDzien
        {
            get
            {
                // Reading NaDzien while it is empty returns today and also stores it, so
                // OkresRozliczeniowy and the total stop being empty from then on.
                if (this._naDzien != Date.Empty)
                {
                    return this._naDzien;
                }
                else
                {
                    return _naDzien = Date.Today;
                }
            }
            set
            {
                this._naDzien = value;
            }
        }

        public Time PrzeniesioneGodzinyNaDzien
        {
            get
            {
                // Tests the field instead of NaDzien, so reading the total never defaults the day
                // to today.
                if (this._naDzien == Date.Empty)
                {
                    return Time.Zero;
                }
                
                RowCondition condition = new FieldCondition.Contain("DataOkres", this.OkresRozliczeniowy);

                condition &= new FieldCondition.Equal("Pracownik", this.PracHistoria.Pracownik);

                condition &= new FieldCondition.Equal("ZamianaStref.TypZamiany", TypZamiany.PrzeniosNadgodzinyNaDlugie);
                

                 var pozycje = TimeTrackingModule.GetInstance(this.Session).PozPrzeniesStref.WgStrefa[condition];

                // Sums PrzeniesionyCzas starting from Time.Zero, so no matching rows gives zero.
                // For example, positions of 1:30 and 2:00 give 3:30.
                return pozycje.Aggregate(Time.Zero, (current, pozycja) => current + pozycja.PrzeniesionyCzas);
            }
        }

        public FromTo OkresRozliczeniowy
        {
            get
            {
                // The field is tested directly for the same reason as in the total.
                if (this._naDzien == Date.Empty)
                {
                    return FromTo.Empty;
                }

                // The period is computed for the history record's employee and the stored day.
                return  OkresRozliczeniowyPracownika.WyliczOkresRozliczeniowy(this.PracHistoria.Pracownik, this._naDzien);
            }
        }

        #endregion

        /// <summary>
        /// Filter object kept in the view context; every set of Okres raises OnChanged.
        /// </summary>
        public class Params : ContextBase
        {
            /// <summary>
            /// Defaults to the month containing today.
            /// </summary>
            private FromTo _okres = Date.Today.ToYearMonth();

            public Params(Context context) : base(context)
            {
            }

            [Caption("Okres")]
            public FromTo Okres
            {
                get
                {
                    return this._okres;
                }
                set
                {
                    // A cleared period is stored as All, so the view drops its date condition
                    // instead of filtering by an empty period.
                    this._okres = value == FromTo.Empty ? FromTo.All : value;
                    this.OnChanged(EventArgs.Empty);
                }
            }
        }

    }
}
