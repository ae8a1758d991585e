using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// The members the report calculator (025 ReportDataManager) reads in another form than this calculator offers,
	/// computed from what the calculator already holds. Written from those callers.
	/// </summary>
	public partial class GliederungCalculator
	{
		/// <summary>
		/// GetPositionswerte with the group (Verbund) connection beside the pool, as the reports call it. This calculator
		/// loads through the manager pool alone, so the second connection is not needed (guess).
		/// </summary>
		public Gliederungswerte GetPositionswerte(ManagerPool managerPool, VallaliaConnectionPool poolVb, DateTime stichtag, List<CalcZeitraum> zeitraeume, long kontenplan, GliederungswerteListenTypen listenTyp = GliederungswerteListenTypen.Default)
		{
			return GetPositionswerte(managerPool, stichtag, zeitraeume, kontenplan, listenTyp);
		}

		/// <summary>
		/// The ids of the other clients of a consolidation of the main business <paramref name="mandantId"/> (without
		/// itself, as GetPositionswerte takes them). This version keeps no dated membership, so the key date is not used.
		/// </summary>
		public static List<long> LoadKonsolidierungsMandantenIds(ManagerPool managerPool, long mandantId, DateTime stichtag)
		{
			return managerPool.GetManager<MandantManager>().LoadKonsolidierungsMandantenIds(mandantId).Where(id => id != mandantId).ToList();
		}

		/// <summary>
		/// The clients of a consolidation of the main business <paramref name="mandantId"/> by id, itself included.
		/// </summary>
		public static Dictionary<long, Mandant> LoadKonsolidierungsMandanten(ManagerPool managerPool, long mandantId, DateTime stichtag)
		{
			var manager = managerPool.GetManager<MandantManager>();
			return manager.LoadList(manager.LoadKonsolidierungsMandantenIds(mandantId));
		}

		public abstract partial class WertBase
		{
			/// <summary>Depth of a position in the outline: 1 for a top position (guess: counting from 1).</summary>
			public int Ebene
			{
				get
				{
					int ebene = 1;
					for (var parent = (this as IPositionwert)?.Parent; parent != null; parent = parent.Parent)
						ebene++;
					return ebene;
				}
			}

			/// <summary>A position that is shown even when all its values are zero (this calculator: VisibleAlways).</summary>
			public bool IsForceWithTotalZero => this is Positionwert positionwert && positionwert.VisibleAlways;

			/// <summary>
			/// Whether the line may be shown at all when zero lines are shown: all but a position the outline hides
			/// explicitly (Visible false).
			/// </summary>
			public bool IsIncludedInNavigationZeroValues => !(this is Positionwert positionwert && positionwert.Visible == false);

			/// <summary>
			/// True when every value of the periods ending on <paramref name="stichtag"/> is zero; when no period ends
			/// that day, every value counts.
			/// </summary>
			public bool IsValueZero(DateTime stichtag)
			{
				var keys = Werte.Keys.Where(k => WerteListe.GetZeitraum(k).Ende.Date == stichtag.Date).ToList();
				if (keys.Count == 0)
					keys = Werte.Keys.ToList();
				return keys.All(k => Werte[k] == 0m);
			}
		}
	}
}
