// Aus den Aufrufern (Vorgang.LoadVorgaenge, VorgangManager) geschrieben.
using System;
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Zusatzangaben eines Vorgangs (Tabelle VorgInfo): Offshore, Zusatztätigkeit und die verknüpften
	/// Vorgänge für Fahrt, Übernachtung und Mitfahrer. Jede Änderung setzt <see cref="Changed"/>.
	/// </summary>
	[Serializable]
	public class VorgangInfo
	{
		private int vorgangId;
		private bool offshore;
		private string zusatztaetigkeit;
		private int vorgangFahrtId;
		private int vorgangUebernachtungId;
		private int[] vorgangMitfahrerIds = new int[0];
		private LeaErfassungBase vorgangFahrt;
		private LeaErfassungBase vorgangUebernachtung;
		private IEnumerable<LeaErfassungBase> vorgaengeMitfahrer;

		public bool Changed { get; set; }

		public int VorgangId
		{
			get { return vorgangId; }
			set { vorgangId = value; Changed = true; }
		}

		public bool Offshore
		{
			get { return offshore; }
			set { offshore = value; Changed = true; }
		}

		public string Zusatztaetigkeit
		{
			get { return zusatztaetigkeit; }
			set { zusatztaetigkeit = value; Changed = true; }
		}

		public int VorgangFahrtId
		{
			get { return vorgangFahrtId; }
			set { vorgangFahrtId = value; Changed = true; }
		}

		public int VorgangUebernachtungId
		{
			get { return vorgangUebernachtungId; }
			set { vorgangUebernachtungId = value; Changed = true; }
		}

		/// <summary>
		/// Die Nummern der Mitfahrer-Vorgänge; nie null.
		/// </summary>
		public int[] VorgangMitfahrerIds
		{
			get { return vorgangMitfahrerIds; }
			set { vorgangMitfahrerIds = value ?? new int[0]; Changed = true; }
		}

		/// <summary>
		/// Der Fahrt-Vorgang; ein angegebener Vorgang setzt auch <see cref="VorgangFahrtId"/>.
		/// </summary>
		public LeaErfassungBase VorgangFahrt
		{
			get { return vorgangFahrt; }
			set
			{
				vorgangFahrt = value;
				if (value != null)
					vorgangFahrtId = value.Id;
				Changed = true;
			}
		}

		/// <summary>
		/// Der Übernachtungs-Vorgang; ein angegebener Vorgang setzt auch <see cref="VorgangUebernachtungId"/>.
		/// </summary>
		public LeaErfassungBase VorgangUebernachtung
		{
			get { return vorgangUebernachtung; }
			set
			{
				vorgangUebernachtung = value;
				if (value != null)
					vorgangUebernachtungId = value.Id;
				Changed = true;
			}
		}

		/// <summary>
		/// Die Mitfahrer-Vorgänge; angegebene Vorgänge setzen auch <see cref="VorgangMitfahrerIds"/>.
		/// </summary>
		public IEnumerable<LeaErfassungBase> VorgaengeMitfahrer
		{
			get { return vorgaengeMitfahrer; }
			set
			{
				vorgaengeMitfahrer = value;
				if (value != null)
				{
					var ids = new List<int>();
					foreach (LeaErfassungBase vorgang in value)
						ids.Add(vorgang.Id);
					vorgangMitfahrerIds = ids.ToArray();
				}
				Changed = true;
			}
		}
	}
}
