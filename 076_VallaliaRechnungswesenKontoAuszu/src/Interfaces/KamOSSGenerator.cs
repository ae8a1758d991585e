namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces
{
	using Vallalia.Data;
	using Vallalia.Data.Rechnungswesen.Repositories;
	using Vallalia.Data.Stammdaten.Repositories;
	using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
	using Vallalia.Rechnungswesen.Sondermeldungen;
	using DrariRia;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>Stellt die Klasse KamOSSGenerator bereit.</summary>
	public sealed class KamOSSGenerator : OSSGenerator
	{
		/// <summary>Gibt das Datenmodell an, in Abhängigkeit der erstellt wird.</summary>
		private IDataModel dataModel;
		/// <summary>Gibt die einmalig zu ladenden RevT-Länder an.</summary>
		///
		/// <remarks>Falls hier ein Wert vorliegt, so werden die Länder nur einmalig geladen.</remarks>
		private IList<Land> loadedLaender;

		/// <summary>Gibt den zu verwendenden IFibuStammRepository an.</summary>
		private IFibuStammRepository fibuStammRepository;
		/// <summary>Gibt den zu verwendenden IFibuStammRepository an.</summary>
		private IFibuStammRepository FibuStammRepository => this.fibuStammRepository ?? (this.fibuStammRepository = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>());
		/// <summary>Gibt den zu verwendenden IFibuDatenRepository an.</summary>
		private IFibuDatenRepository fibuDatenRepository;
		/// <summary>Gibt den zu verwendenden IFibuDatenRepository an.</summary>
		private IFibuDatenRepository FibuDatenRepository => this.fibuDatenRepository ?? (this.fibuDatenRepository = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>());
		/// <summary>Gibt den zu verwendenden ISteuerschluesselRepository an.</summary>
		private ISteuerschluesselRepository steuerschluesselRepository;
		/// <summary>Gibt den zu verwendenden ISteuerschluesselRepository an.</summary>
		private ISteuerschluesselRepository SteuerschluesselRepository => this.steuerschluesselRepository ?? (this.steuerschluesselRepository = DataFactoryRegistrar.ResolveRepository<ISteuerschluesselRepository>());
		/// <summary>Gibt den zu verwendenden ILandRepository an.</summary>
		private ILandRepository landRepository;
		/// <summary>Gibt den zu verwendenden ILandRepository an.</summary>
		private ILandRepository LandRepository => this.landRepository ?? (this.landRepository = DataFactoryRegistrar.ResolveRepository<ILandRepository>());
		/// <summary>Gibt den zu verwendenden IMandantRepository an.</summary>
		private IMandantRepository mandantRepository;
		/// <summary>Gibt den zu verwendenden IMandantRepository an.</summary>
		private IMandantRepository MandantRepository => this.mandantRepository ?? (this.mandantRepository = DataFactoryRegistrar.ResolveRepository<IMandantRepository>());


		/// <summary>Initialisiert eine neue Instanz der Klasse <see cref="KamOSSGenerator"/>.</summary>
		public KamOSSGenerator(IDataModel dataModel)
			: base()
		{
			// The data model is required, since loading the Mandant, Konten and Wirtschaftsjahre
			// reads from it.
			if (dataModel is null)
			{
				throw new ArgumentNullException(nameof(dataModel));
			}
			this.dataModel = dataModel;
		}


		/// <summary>Stellt das interne Laden des Mandanten für die Generierung sicher.</summary>
		protected override Mandant LoadMandant(long mandantId)
		{
			// The Mandant of the data model is returned as is when the ids match, so callers share
			// that instance rather than getting a fresh copy from the repository.
			if (mandantId == this.dataModel.Mandant.Id)
			{
				return this.dataModel.Mandant;
			}
			return this.MandantRepository.GetMandant(mandantId);
		}
		/// <summary>Stellt das interne Laden der Konten für die Generierung sicher.</summary>
		protected override Dictionary<long, Konto> LoadKonten(IEnumerable<long> kontenIds)
		{
			// ToDictionary throws if the data model yields two entries with the same Id.
			return this.dataModel.Konten(kontenIds).ToDictionary(i => i.Id, i => i.Konto);
		}
		/// <summary>Stellt das interne Laden der Steuerschlüssel für die Generierung sicher.</summary>
		protected override List<Steuerschluessel> LoadSteuerschluessel(ArchivKennzeichnen archivKz)
		{
			return this.SteuerschluesselRepository.GetSteuerschluessels(archivKz).ToList();
		}
		/// <summary>Stellt das Laden des Wirtschaftsjahres für die Generierung sicher.</summary>
		protected override Wirtschaftsjahr LoadWirtschaftsjahrByDate(long mandantId, DateTime date, bool loadKontenplan)
		{
			// Wirtschaftsjahre already held by the data model are reused only for the model's own
			// Mandant and only once they have been loaded; in every other case the repository is
			// asked.
			if (mandantId == this.dataModel.Mandant.Id
				&& this.dataModel.Mandant.WirtschaftsjahreLoaded)
			{
				Wirtschaftsjahr retVal = this.dataModel.Mandant.FindWirtschaftsjahr(date);
				if (retVal is not null)
				{
					// A fiscal year cached without its Kontenplan is not enough when one is
					// requested, so the lookup then goes to the repository instead of returning a
					// partial object.
					if (!loadKontenplan || retVal.KontenplanLoaded)
					{

						return retVal;
					}
				}
			}
			return this.FibuStammRepository.GetWirtschaftsjahrByDate(mandantId, date, loadKontenplan);
		}
		/// <summary>Stellt das interne Laden der letzten OSS Sondermeldung sicher.</summary>
		protected override Dictionary<long, BuchungSondermeldungOSS> LoadLastSondermeldungOSS(IEnumerable<long> buchungIds)
		{
			return this.FibuDatenRepository.LoadLastSondermeldungOSS(buchungIds);
		}
		/// <summary>Lädt Länder.</summary>
		protected override Dictionary<long, Land> LoadLaenderRewe(IEnumerable<long> laenderIds)
		{
			if (laenderIds is null)
			{
				throw new ArgumentNullException(nameof(laenderIds));
			}
			// An empty list is rejected instead of returning an empty dictionary, and the check
			// comes before the countries are loaded, so a bad call never triggers the load.
			if (!laenderIds.Any())
			{
				throw new ArgumentException("Leere Auflistung übergeben.", nameof(laenderIds));
			}
			// The RevT countries are fetched once per instance and filtered in memory on every
			// later call; the cache is only cleared by Dispose.
			this.loadedLaender = this.loadedLaender ?? this.LandRepository.GetLaenderRewe();
			// The ids are turned into a set so each country costs one lookup, and duplicate ids
			// collapse, so ToDictionary never meets the same key twice.
			var laenderIdsHash = laenderIds.ToHashSet();
			return this.loadedLaender.Where(x => laenderIdsHash.Contains(x.Id)).ToDictionary(x => x.Id, x => x);
		}
		/// <summary>Lädt OSS Sondermeldungen.</summary>
		protected override Dictionary<long, OssNiederlWarenl> LoadSondermeldungOSSMandantNiederlWarenl(IEnumerable<long> ossNiederlWarenIds)
		{
			return this.FibuDatenRepository.LoadSondermeldungOSSMandantNiederlWarenl(ossNiederlWarenIds);
		}


		/// <summary>Berechent den übergebenen Buchungssatz.</summary>
		public override bool CalcBuchung(ref BuchungBilanzBase buchung, out List<string> errors)
		{
			// Buchung is passed by reference and may be replaced by the calculation; the third
			// result of the repository is discarded.
			return this.FibuDatenRepository.CalculateBuchung(ref buchung, out errors, out _);
		}


		/// <summary> Gibt die verwendeten Ressourcen frei.</summary>
		protected override void Dispose(bool disposing)
		{
			// Only repositories that were actually resolved are disposed, because the lazy
			// properties leave unused fields null; the fields are then cleared so a later access
			// would resolve a new repository.
			base.Dispose(disposing);
			this.dataModel = null;
			this.loadedLaender = null;
			this.fibuStammRepository?.Dispose();
			this.fibuStammRepository = null;
			this.fibuDatenRepository?.Dispose();
			this.fibuDatenRepository = null;
			this.steuerschluesselRepository?.Dispose();
			this.steuerschluesselRepository = null;
			this.landRepository?.Dispose();
			this.landRepository = null;
			this.mandantRepository?.Dispose();
			this.mandantRepository = null;
		}
	}
}
