/*
 * Shows the zone transfer items (PozPrzeniesStref) for an employee and totals the transferred time
 * within the settlement period that contains a chosen day. The view lists items whose zone belongs
 * to the employee or whose own employee matches. A Params object in the context can narrow the
 * view by period. NaDzien defaults to today on its first read. PrzeniesioneGodzinyNaDzien and
 * OkresRozliczeniowy read the backing field directly, so until NaDzien is read or set they return
 * zero time and an empty period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using Soneta.KadryPlace;
using dorbenor.timetracking.Model;
using dorbenor.timetracking.Helper;

namespace dorbenor.timetracking.Extender
{
    public class PrzeniesStrefExtender
    {
        [Context()]
        public Session Session { get; set; }
        [Context()]
        public PracHistoria PracHistoria { get; set; }

		public ViewInfo PrzeniesStrefy
		{
			get 
			{
				ViewInfo vi = new ViewInfo();
				// TryAdd puts Params into the context if it is not already there, so CreateView
				// can always cast it.
				vi.InitContext += (object sender, ContextEventArgs args) =>	{
					args.Context.TryAdd(() => 
					{
						return new Params(args.Context);
					});
				};
				vi.CreateView += (object sender, CreateViewEventArgs args) => {
					var param = (Params)args.Context[typeof(Params)];
					Pracownik pracownik = (Pracownik)args.Context[typeof(Pracownik)];
					TimeTrackingModule ttm = TimeTrackingModule.GetInstance(pracownik.Session);
					// Items match when either the zone's employee or the item's employee is the
					// context employee.
					RowCondition cond = new FieldCondition.Equal("Strefa.Pracownik",pracownik);
					cond = cond | new FieldCondition.Equal("Pracownik", pracownik);
					var view = ttm.PozPrzeniesStref.WgStrefa[cond].CreateView();
					// FromTo.All skips the period filter, and the Params setter turns an empty
					// period into All, so clearing the field shows every item.
					if (param.Okres != FromTo.All){
						view.Condition &= RowCondition.ContainsIn("DataOkres", param.Okres);
					}
					args.View = view;
				};
				return vi;
			}
		}

		#region NaDzien

		Date _naDzien { get; set; }
		public Date NaDzien
        {
            get 
			{
				if (this._naDzien == Date.Empty)
				{
					this._naDzien = Date.Today;
				}
                return this._naDzien; 
            }
            set { this._naDzien = value; }
		}

		public Time PrzeniesioneGodzinyNaDzien
		{
			get 
			{
				if (this._naDzien == Date.Empty)
				{
					return Time.Zero;
				}
				Time tPrzeniesione = Time.Zero;
				// Unlike the view, the total matches only the item's own employee, not the zone's
				// employee.
				RowCondition cond = new FieldCondition.Contain("DataOkres", OkresRozliczeniowy);
				cond &= new FieldCondition.Equal("Pracownik",this.PracHistoria.Pracownik);
				foreach (PozycjaPrzeniesStref pozycja in TimeTrackingModule.GetInstance(this.Session).PozPrzeniesStref.WgStrefa[cond])
				{
					tPrzeniesione = tPrzeniesione + pozycja.PrzeniesionyCzas;
				}
				return tPrzeniesione;
			}
		}

		public FromTo OkresRozliczeniowy
		{
			get
			{
				if (this._naDzien == Date.Empty)
				{
					return FromTo.Empty;
				}
				return OkresRozliczeniowyPracownika.WyliczOkresRozliczeniowy(this.PracHistoria.Pracownik, this._naDzien);
			}
		}
		#endregion
		public class Params : ContextBase
		{
			public Params(Context context)
				: base(context)
			{
				// The default period is the month containing today.
				this.okres = Date.Today.ToYearMonth();
			}

			FromTo okres;
			[Caption("Okres")]
			public FromTo Okres
			{
				get
				{
					return this.okres;
				}
				set
				{
					if (value == FromTo.Empty)
					{
						this.okres = FromTo.All;
					}
					else
					{
						this.okres = value;
					}
					// Raises a change notification after every assignment, including when Empty is
					// turned into All.
					this.OnChanged(EventArgs.Empty);
				}
			}
		}
    }
}
