/*
 * Represents a category that holds lists of sub-categories and print templates; both lists start
 * null and are replaced whole through their setters, while the constructor assigns a new
 * identifier and clears Changed.
 */
using System;
using System.Collections.Generic;
using Vallalia.Utilities;

namespace Vallalia.Kanzlei
{
	/// <inheritdoc />
	[Serializable]
	public class Kategorie : DmKategorie
	{
		#region Declarations for private fields

		private List<DruckVorlage> vorlagen;
		private List<Kategorie> kategorien;


		#endregion

		/// <inheritdoc />
		public Kategorie()
		{
			KategorieGuid = Guid.NewGuid();
			Changed = false;
		}

	#region Custom Properties

		public List<Kategorie> Kategorien { get => kategorien; set => kategorien = value; }

		public List<DruckVorlage> Vorlagen { get => vorlagen; set => vorlagen = value; }

	#endregion
	}
}
