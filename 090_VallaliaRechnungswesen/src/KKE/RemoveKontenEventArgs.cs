using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen.KKE
{
	/// <summary>
	/// Event args that describe an attempt to remove accounts from KKE account lists.
	/// </summary>
	[Serializable]
	public class RemoveKontenEventArgs : EventArgs
	{
		private readonly KKEMandant mandant;
		private readonly KKEWertKapitalBase kapital;
		private readonly ReadOnlyCollection<Sachkonto> konten;
		/// <summary>
		/// Starts from the constructor argument and is then only changed through Removed.
		/// </summary>
		private bool removed;

		/// <summary>
		/// Initializes a new instance of the RemoveKontenEventArgs class.
		/// </summary>
		/// <param name="mandant">The current mandant.</param>
		/// <param name="kapital">The account list that
		///		<paramref name="konten" /> are removed from.</param>
		/// <param name="konten">The <see cref="Sachkonto" />s to be
		///		removed from <paramref name="kapital" />.</param>
		/// <param name="removed">Indicates whether the accounts have been
		///		successfully removed.</param>
		/// <exception cref="ArgumentNullException"><paramref name="mandant" />,
		///		<paramref name="kapital" /> or <paramref name="konten" /> is
		///		<b>null</b>.</exception>
		public RemoveKontenEventArgs(KKEMandant mandant,
			KKEWertKapitalBase kapital, IEnumerable<Sachkonto> konten,
			bool removed)
		{
			// All three references are checked before any field is assigned, so a failed
			// construction never leaves a partly built instance.
			if (mandant == null)
				throw new ArgumentNullException("mandant");
			if (kapital == null)
				throw new ArgumentNullException("kapital");
			if (konten == null)
				throw new ArgumentNullException("konten");

			this.mandant = mandant;
			this.kapital = kapital;
			// The list is copied before wrapping, so later changes to the caller's sequence do not
			// show through Konten; an empty sequence yields an empty collection, and null entries
			// are kept as given.
			this.konten = new List<Sachkonto>(konten).AsReadOnly();
			this.removed = removed;
		}

		/// <summary>
		/// The current mandant.
		/// </summary>
		public KKEMandant Mandant
		{
			get { return this.mandant; }
		}

		/// <summary>
		/// The account list that <see cref="Konten" /> are removed from.
		/// </summary>
		public KKEWertKapitalBase Kapital
		{
			get { return this.kapital; }
		}

		/// <summary>
		/// The <see cref="Sachkonto" />s to be removed from <see cref="Kapital" />.
		/// </summary>
		public ReadOnlyCollection<Sachkonto> Konten
		{
			get { return this.konten; }
		}

		/// <summary>
		/// Determines whether the accounts have been successfully removed.
		/// </summary>
		public bool Removed
		{
			get { return this.removed; }
			// Removed is the only mutable member, so handlers can report the outcome back to the
			// raiser; with several handlers, the last one to set it wins.
			set { this.removed = value; }
		}
	}
}
