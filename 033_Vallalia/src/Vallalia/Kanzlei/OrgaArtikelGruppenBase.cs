/*
 * Adds validation and linked-account handling to an article group built on OrgaArtikelGruppeBase.
 * Nummer and Bezeichnung are required: their setters raise a change notice for HasErrors, and
 * GetColumnError reports each one that is missing. Each of the six account-number overrides acts
 * as a fallback for its linked object. Its getter returns null while a positive Id or a loaded
 * object exists, and setting a positive number outside initialization drops the loaded object.
 */
using System;
using System.ComponentModel;
using Vallalia.Exceptions;
using DrariRia;
using Vallalia.FibuErf;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class OrgaArtikelGruppe : OrgaArtikelGruppeBase, IFirmenbezogen, INotifyPropertyChanged
	{
		public OrgaArtikelGruppe()
		{
		}

		#region CTor
		/// <summary>
		/// Sets Bezeichnung inside a BeginInit/EndInit pair, so the base class treats the object as
		/// initializing during the assignment.
		/// </summary>
		public OrgaArtikelGruppe(String bezeichnung)
			: base()
		{
			((ISupportInitialize)this).BeginInit();

			Bezeichnung = bezeichnung;

			((ISupportInitialize)this).EndInit();
		}
		#endregion CTor

		#region Properties

		public override string Nummer
		{
			get
			{
				return base.Nummer;
			}
			set
			{
				if (base.Nummer == value)
					return;
				base.Nummer = value;
				// HasErrors is computed from Nummer and Bezeichnung, so a change to either must
				// tell bound views to read it again.
				OnPropertyChanged("HasErrors");
			}
		}

		public override string Bezeichnung
		{
			get
			{
				return base.Bezeichnung;
			}
			set
			{
				if (base.Bezeichnung == value)
					return;
				base.Bezeichnung = value;
				OnPropertyChanged("HasErrors");
			}
		}

		public override long? ErlKtoNr
		{
			get
			{
				// The number only shows while no account is linked. With ErlKtoId = 5 the getter
				// returns null even if a number is stored.
				if (ErlKtoId > 0 || ErlKto != null)
					return null;
				return base.ErlKtoNr;
			}
			set
			{
				base.ErlKtoNr = value;
				// A positive number replaces the linked account, while null or 0 leaves it in
				// place. During initialization both can be set without the object being cleared.
				if (value > 0 && !Initializing)
					ErlKto = null;
			}
		}
		
		public override long? ErlKtoNrEG
		{
			get
			{
				if (ErlKtoEGId > 0 || ErlKtoEG != null)
					return null;
				return base.ErlKtoNrEG;
			}
			set
			{
				base.ErlKtoNrEG = value;
				if (value > 0 && !Initializing)
					ErlKtoEG = null;
			}
		}

		public override long? ErlKtoNrAusland
		{
			get
			{
				if (ErlKtoAuslandId > 0 || ErlKtoAusland != null)
					return null;
				return base.ErlKtoNrAusland;
			}
			set
			{
				base.ErlKtoNrAusland = value;
				if (value > 0 && !Initializing)
					ErlKtoAusland = null;
			}
		}

		public override long? ErlKtoNr13b
		{
			get
			{
				if (ErlKto13bId > 0 || ErlKto13b != null)
					return null;
				return base.ErlKtoNr13b;
			}
			set
			{
				base.ErlKtoNr13b = value;
				if (value > 0 && !Initializing)
					ErlKto13b = null;
			}
		}

		public override long? SolmeRexNr
		{
			get
			{
				if (SolmeRexId > 0 || SolmeRex != null)
					return null;
				return base.SolmeRexNr;
			}
			set
			{
				base.SolmeRexNr = value;
				if (value > 0 && !Initializing)
					SolmeRex = null;
			}
		}

		public override long? KTrNr
		{
			get
			{
				if (KTrId > 0 || KTr != null)
					return null;
				return base.KTrNr;
			}
			set
			{
				base.KTrNr = value;
				if (value > 0 && !Initializing)
					KTr = null;
			}
		}

		#endregion Properties

		#region Methods
		#region Validation

		public bool HasErrors
		{
			get
			{
				// Null and empty strings both count as missing.
				if (String.IsNullOrEmpty(Nummer) || String.IsNullOrEmpty(Bezeichnung))
					return true;
				
				return false;
			}
		}

		protected override string GetColumnError(String columnName)
		{
			switch (columnName)
			{
				case "Nummer":
					if (String.IsNullOrEmpty(Nummer))
						return "Die Nummer muss angegeben werden.";
					break;
				case "Bezeichnung":
					if (String.IsNullOrEmpty(Bezeichnung))
						return "Die Bezeichnung muss angegeben werden.";
					break;
			}
			// Columns other than these two, and columns that pass these checks, are checked by the
			// base class.
			return base.GetColumnError(columnName);
		}
		#endregion Validation
		#endregion Methods

	}
	class OrgaArtikelGruppeCollection
	{
	}
}
