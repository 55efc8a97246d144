/*
 * Builds the manager's read-only list of absence limits, filtered by limit definition, period and
 * employee. An optional Ostatni mode keeps one limit covering a chosen day for each employee and
 * definition. WParams keeps definition, period and employee in the Context, and the mode flag and
 * day in its own fields. It saves all five under one key on every change. InitContext adds WParams
 * and CreateView builds the view from it. Without a chosen employee, rows are limited to the
 * logged-in employee's subordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry.UI.KadryNet.ViewInfo;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using Soneta.Tools;

namespace dorbenor.timetracking.General.PanelKierownika
{
	public class KierownikLimityNieobecnosciViewInfo : KadryNetViewInfo
	{
		public KierownikLimityNieobecnosciViewInfo()
		{
			ResourceName = "KierownikLimityNieobecnosci";
		}

		/// <summary>
		/// Filters are AND-ed in order; the Ostatni step comes last because it reads the rows
		/// already narrowed by the others.
		/// </summary>
		protected View createView(WParams pars)
		{
			View view = KalendModule.GetInstance(pars.Context.Session).LimNieobecnosci.WgPracownik.CreateView();

			if (pars.Definicja != null)
			{
                view.Condition &= new FieldCondition.Equal("Definicja", pars.Definicja);
			}

			if (pars.Okres != FromTo.All && pars.Okres != FromTo.Empty)
			{
				// Keeps limits whose Okres overlaps the chosen period; FromTo.All and FromTo.Empty
				// both skip the date limit.
				view.Condition &= RowCondition.IsIntersected("Okres", pars.Okres);
			}

			if (pars.Pracownik == null)
			{
				// The host is cast to Pracownik and re-read by ID from this session before the
				// helper lists the subordinates.
				var pracownik = (Pracownik)pars.Session.Login.WebUserInstance.Host;
				var podwładni = dorbenor.timetracking.Helper.KierownikHelper.GetPodwładniLista(KadryModule.GetInstance(pars.Session).Pracownicy[pracownik.ID]);
				view.Condition &= new FieldCondition.In("Pracownik.Kod", podwładni.Select(x => x.Kod).ToArray());
			}
			else
			{
				view.Condition &= new FieldCondition.Equal("Pracownik.Kod", pars.Pracownik.Kod);
			}


			if (pars.Ostatni)
			{
				// In Ostatni mode only limits whose Okres contains Dzien are kept.
				view.Condition &= RowCondition.Contains("Okres", pars.Dzien);

				// When no row matches, the ID step is skipped and the view stays as filtered.
				if (view.Count != 0)
				{
					var rekordy = new Dictionary<Rekord, object>();

					foreach (LimitNieobecnosci row in view)
					{
						// Rekord compares by definition and employee, so a later row of the same pair
						// overwrites the earlier ID and the last row read wins.
						rekordy[new Rekord(row.Definicja, row.Pracownik)] = row.ID;
					}

					// The final ID list has one entry per definition-and-employee pair: for
					// example, two matching rows for one pair and one row for another give two
					// IDs.
					view.Condition &= new FieldCondition.In("ID", rekordy.Values.ToArray());
				}
			}

			return view;


		}

		protected override void KadryNetViewInfo_CreateView(object sender, CreateViewEventArgs args)
		{
			base.KadryNetViewInfo_CreateView(sender, args);
			WParams pars;

			if (args.Context.Get(out pars))
			{
				args.View = createView(pars);
				args.View.AllowNew = false;
			}
		}
        protected override void KadryNetViewInfo_InitContext(object sender, ContextEventArgs args)
        {
            base.KadryNetViewInfo_InitContext(sender, args);
            args.Context.TryAdd(() => new WParams(args.Context));
        }

		private record Rekord
		{
			public DefinicjaLimitu Definicja;
			public Pracownik Pracownik;

			public Rekord(DefinicjaLimitu definicja, Pracownik pracownik)
			{
				this.Definicja = definicja;
				this.Pracownik = pracownik;
			}
		}

		public class WParams : ContextBase
		{
			private bool ostatni;
			private Date dzien;

			public WParams(Context context)
							: base(context)
			{
				// These defaults match the fallbacks Load uses, and Load overwrites them right
				// away with any saved values.
				ostatni = true;
				dzien = Date.Today;
				Load();
			}

			[Caption("Okres")]
			public FromTo Okres
			{
				get
				{
					return Context.Contains(typeof(FromTo)) ? (FromTo)Context[typeof(FromTo)] : FromTo.Empty;
				}
				set
				{
					Context[typeof(FromTo)] = value;
					Save();
				}
			}

			[Caption("Pracownik")]
			public Pracownik Pracownik
			{
				get
				{
					return Context.Contains(typeof(Pracownik)) ? (Pracownik)Context[typeof(Pracownik)] : null;
				}
				set
				{
					Context[typeof(Pracownik)] = value;
					Save();
				}
			}

			public object GetListPracownik()
			{

				var listaP = new List<Pracownik>();
				var pracownik = (Pracownik)Session.Login.WebUserInstance.Host;
				
				var kierownik = KadryModule.GetInstance(Session).Pracownicy[pracownik.ID];
				listaP.AddRange(dorbenor.timetracking.Helper.KierownikHelper.GetPodwładniLista(kierownik));
				

				LookupInfo.EnumerableItem pl = new LookupInfo.EnumerableItem("T", listaP, "Kod");
				pl.ComboBox = false;
				return pl;

			}

			public object GetListDefinicja()
			{
				var pd = KalendModule.GetInstance(Context).DefinicjeLimitow.CreateView();
				pd.Condition &= new FieldCondition.Equal("Blokada", false);
				return pd;
			}

			/// <summary>
			/// Returns true when Ostatni is off; IsReadOnlyOkres returns the opposite, so at any
			/// time exactly one of the two reports read-only.
			/// </summary>
			public bool IsReadOnlyDzien()
			{
				return !ostatni;
			}

			public bool IsReadOnlyOkres()
			{
				return ostatni;
			}

			protected void Load()
			{
				SetContext(typeof(DefinicjaLimitu), LoadProperty("Definicja", key));
				object obj = LoadProperty("Okres", key);
				Context[typeof(FromTo)] = obj == null ? FromTo.Year(Date.Today.Year) : (FromTo)obj;
				// Ostatni defaults to true when nothing was saved; a missing day falls back to
				// today.
				ostatni = LoadProperty("Ostatni", key, true);
				obj = LoadProperty("Dzien", key);
				dzien = obj == null ? Date.Today : (Date)obj;
				obj = LoadProperty("Pracownik", key);
				// The Pracownik setter calls Save, so loading writes all five values back.
				Pracownik = (Pracownik)obj;
			}
			protected void Save()
			{
				SaveProperty("Definicja", key);
				SaveProperty("Okres", key);
				SaveProperty("Ostatni", key);
				SaveProperty("Dzien", key);
				SaveProperty("Pracownik", key);
			}

			[Caption("Definicja")]
			public DefinicjaLimitu Definicja
			{
				get
				{
					return Context.Contains(typeof(DefinicjaLimitu)) ? (DefinicjaLimitu)Context[typeof(DefinicjaLimitu)] : null;
				}
				set
				{
					// Re-read by Guid from this session's limit definitions; null clears the
					// filter.
					Context[typeof(DefinicjaLimitu)] = value != null ? KalendModule.GetInstance(Session).DefinicjeLimitow[value.Guid] : null;
                  Save();
				}
			}

			[Soneta.Langs.Translate]
			public bool Ostatni
			{
				get
				{
					return ostatni;
				}
				set
				{
					ostatni = value;
					// Turning Ostatni on sets the period to the whole year of Dzien through the
					// Okres setter, which saves once before the final Save.
					if (ostatni) Okres = FromTo.Year(dzien);
					Save();
				}
			}

			[Soneta.Langs.Translate]
			public Date Dzien
			{
				get
				{
					return dzien;
				}
				set
				{
					// An empty date becomes today. Any new day also resets Okres to that day's
					// whole year, whatever the value of Ostatni.
					if (value == Date.Empty)
						value = Date.Today;
					dzien = value;
					Okres = FromTo.Year(dzien);
					Save();
				}
			}

			/// <summary>
			/// Storage key for all five saved values.
			/// </summary>
			private static readonly string key = CoreTools.TranslateIgnore("KadryNet.LimityNieobecnosciSDC");
		}
	}
}
