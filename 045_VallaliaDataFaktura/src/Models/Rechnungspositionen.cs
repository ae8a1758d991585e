using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Warenwirtschaft;

namespace Vallalia.Data.Faktura.Models
{
	/// <summary>
	/// Line items of one invoice. Removed items that are already saved stay in the list, flagged as
	/// deleted, so enumeration still returns them.
	/// </summary>
	[Serializable]
	public class Rechnungspositionen : IEnumerable<Rechnungsposition>
	{
		#region Objektvariable

		private readonly RechnungBase _rechnungBase;
		private readonly List<Rechnungsposition> _rechnungspositionen;
		#endregion

		/// <summary>
		/// Default Konstruktor, setzt die Variable.
		/// </summary>
		/// <param name="rechnungBase">Die Rechnung, die diese Rechnungsposition enthält.</param>
		public Rechnungspositionen(RechnungBase rechnungBase)
		{
			_rechnungBase = rechnungBase;
			_rechnungspositionen = new List<Rechnungsposition>();
		}

		/// <summary>
		/// Erstellt eine neue Rechnungsposition und setzt die zugehörige Rechnung.
		/// </summary>
		public Rechnungsposition CreateNew()
		{
			// New items use the invoice date as both start and end of the service period.
			// SetLeistungsdatum can then move them along when the invoice date changes.
			return new Rechnungsposition(new FakturaRechnungspositionBase { RechnungsBase = _rechnungBase.DbData, LeistungsdatumVon = _rechnungBase.Datum, LeistungsdatumBis = _rechnungBase.Datum }, _rechnungBase);
		}

		/// <summary>
		/// Gibt die Anzahl der Rechnungspositionen in der Rechnung zurück.
		/// </summary>
		public int Count
		{
			get
			{
				// Counts only items not flagged as deleted. Enumerating the collection also
				// returns deleted items.
				var count = 0;
				foreach (var rp in this)
				{
					if (!rp.DbData.Geloescht)
					{
						count++;
					}
				}

				return count;
			}
		}

		/// <summary>
		/// Fügt eine Rechnungsposition der Rechnung hinzu.
		/// </summary>
		/// <param name="rechnungsposition">Die Rechnungsposition.</param>
		public void Add(Rechnungsposition rechnungsposition)
		{
			if (rechnungsposition == null)
			{
				throw new ArgumentNullException("rechnungsposition", "Die Rechnungsposition darf nicht null sein.");
			}

			// Items linked to no invoice or to another invoice are linked to this invoice before
			// being stored.
			if (rechnungsposition.DbData.RechnungsBaseId == 0 || rechnungsposition.DbData.RechnungsBaseId != _rechnungBase.DbData.Id)
			{
				rechnungsposition.DbData.RechnungsBase = _rechnungBase.DbData;
			}

			// The item gets the next number after the highest position, counting deleted items
			// too. For example, positions 1, 2, 5 give 6. In an empty list the item keeps its own
			// position.
			if (_rechnungspositionen.Count > 0)
			{
				var maxPos = _rechnungspositionen.Max(x => x.DbData.Position);
				rechnungsposition.DbData.Position = maxPos + 1;
			}

			_rechnungspositionen.Add(rechnungsposition);
		}

		/// <summary>
		/// Entfernt eine Rechnungsposition in der Rechnung. Existiert diese position schon in der Datenbank wird sie als gelöscht markiert.
		/// Existiert sie noch nicht in der Datenbank wird sie aus der Rechnung entfernt.
		/// </summary>
		/// <param name="rechnungsposition">Die Rechnungsposition.</param>
		public bool Remove(Rechnungsposition rechnungsposition)
		{
			if (rechnungsposition == null)
			{
				throw new ArgumentNullException("rechnungsposition", "Die Rechnungsposition darf nicht null sein.");
			}

			if (!_rechnungspositionen.Contains(rechnungsposition))
			{
				return false;
			}

			// Id 0 means the item is not yet saved, so it is removed from the list. Saved items
			// are only flagged, so the deletion can reach the database.
			if (rechnungsposition.DbData.Id == 0)
			{
				return _rechnungspositionen.Remove(rechnungsposition);
			}

			rechnungsposition.DbData.Geloescht = true;
			return true;
		}

		/// <summary>
		/// Gibt an, ob die Rechnungsposition in der Rechnung enthalten ist.
		/// </summary>
		/// <param name="rechnungsposition">Die Rechnungsposition.</param>
		public bool Contains(Rechnungsposition rechnungsposition)
		{
			if (rechnungsposition == null)
			{
				throw new ArgumentNullException("rechnungsposition", "Die Rechnungsposition darf nicht null sein.");
			}

			return _rechnungspositionen.Contains(rechnungsposition);
		}

		/// <summary>
		/// Gibt einen Enumerator zurück, der die Rechnungspositionen durchläuft.
		/// </summary>
		/// <returns>
		/// Eine IEnumerator-Instanz, die zum wiederholten Durchlaufen der Auflistung verwendet werden kann.
		/// </returns>
		/// <filterpriority>1</filterpriority>
		public IEnumerator<Rechnungsposition> GetEnumerator()
		{
			return _rechnungspositionen.GetEnumerator();
		}

		/// <summary>
		/// Verschiebt die Position der angegebenen Rechnungsposition nach oben oder nach unten.
		/// </summary>
		/// <param name="rechnungsposition">Die Rechnungsposition die verschoben werden soll.</param>
		/// <param name="moveUp">True wenn sie um eine Position nach oben oder false wenn sie eine nach unten verschoben wird.</param>
		public void Move(Rechnungsposition rechnungsposition, bool moveUp)
		{
			var from = _rechnungspositionen.Count > 0 ? _rechnungspositionen.Count - 1 : 0;

			for (var i = 0; i < _rechnungspositionen.Count; i++)
			{
				if (ReferenceEquals(_rechnungspositionen[i], rechnungsposition))
				{
					from = i;
					break;
				}
			}
			_rechnungspositionen.RemoveAt(from);

			// Moving up from index 0 stays at 0. Moving down from the last index appends the item
			// at the end. For example, index 2 of 3 moved up ends at index 1.
			if (moveUp)
			{
				from = from <= 0 ? 0 : from - 1;
			}
			else
			{
				from++;
			}

			if (from >= 0 && from <= _rechnungspositionen.Count)
			{
				_rechnungspositionen.Insert(from, rechnungsposition);
			}
			else
			{
				_rechnungspositionen.Add(rechnungsposition);
			}

			// Positions are renumbered 1 to n in list order after every move, deleted items
			// included.
			for (var i = 0; i < _rechnungspositionen.Count; i++)
			{
				_rechnungspositionen[i].DbData.Position = i + 1;
			}
		}

		/// <summary>
		/// Setzt alle Leistungsdaten von Rechnungspositionen, die das alte Datum haben, mit dem neuen Datum.
		/// Es wird nur das Datum ausgetauscht, Uhrzeiten werden nicht geändert.
		/// </summary>
		/// <param name="altesDatum">Das alte Datum.</param>
		/// <param name="neuesDatum">Das neue Datum.</param>
		public void SetLeistungsdatum(DateTime altesDatum, DateTime neuesDatum)
		{
			foreach (var rp in _rechnungspositionen)
			{
				// Only items whose start and end both equal the old value exactly, time of day
				// included, get the new value.
				if (rp.LeistungsdatumVon == altesDatum && rp.LeistungsdatumBis == altesDatum)
				{
					rp.LeistungsdatumVon = neuesDatum;
					rp.LeistungsdatumBis = neuesDatum;
				}
			}
		}

		#region IEnumerable Member

		/// <summary>
		/// Gibt einen Enumerator zurück, der eine Listenauflistung durchläuft.
		/// </summary>
		/// <returns>
		/// Ein System.Collections.IEnumerator-Objekt, das verwendet werden kann, um die Auflistung zu durchlaufen.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _rechnungspositionen.GetEnumerator();
		}

		#endregion
	}
}
