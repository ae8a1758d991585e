using Vallalia.Data;
using Vallalia.IndexingService.Data;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Kanzlei.Laufzettel
{
	/// <summary>
	/// Sachbearbeitergruppe mit Sachbearbeitern eines <see cref="LaufzettelRow"/>.
	/// </summary>
	[Serializable]
	public class LaufzettelSbGruppe : LaufzettelSbGroup
	{
		#region Fields

		/// <summary>
		/// Sachbearbeiter deren Berechtigung gilt.
		/// </summary>
		private readonly List<DrariRia.Sachbearbeiter> sachbearbeiter;

		#endregion

		#region LaufSbGroup - Constructors

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="LaufzettelSbGruppe"/> Klasse.
		/// </summary>
		public LaufzettelSbGruppe()
		{
			// Starts empty, so ContainsSachbearbeiter is false until ResetSachbearbeiter fills the
			// list.
			this.sachbearbeiter = new List<DrariRia.Sachbearbeiter>();
		}

		#endregion

		#region LaufSbGroup - Properties

		/// <summary>
		/// Gibt alle Sachbearbeiter an, deren Berechtigung gelten soll.
		/// </summary>
		public ReadOnlyCollection<DrariRia.Sachbearbeiter> Sachbearbeiter
		{
			get { return this.sachbearbeiter.AsReadOnly(); }
		}

		#endregion

		#region LaufSbGroup - Functions

        /// <summary>
        /// Reset Sachbearbeiter.
        /// </summary>
        /// <param name="collection">Collection.</param>
        public void ResetSachbearbeiter(IEnumerable<DrariRia.Sachbearbeiter> collection)
        {
            // Null throws, while an empty collection clears every clerk out of the group.
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            this.sachbearbeiter.Clear();
            // Duplicates are kept as given; lookups only check for existence.
            this.sachbearbeiter.AddRange(collection);
        }

		/// <summary>
		/// Bestimmt, ob der gewünschte Sachbearbeiter enthalten ist.
		/// </summary>
		/// <param name="sb">Gesuchter Sachbearbeiter.</param>
		/// <returns><see langword="true"/>, wenn in Berechtigungsgruppe vorhanden.</returns>
		public bool ContainsSachbearbeiter(DrariRia.Sachbearbeiter sb)
		{
			if (sb == null)
			{
				throw new ArgumentNullException("sb");
			}

			// Matches by Id and not by reference, so a separately loaded instance of the same
			// clerk still matches.
			return this.sachbearbeiter.Exists(item => item.Id == sb.Id);
		}

		#endregion
	}
}
