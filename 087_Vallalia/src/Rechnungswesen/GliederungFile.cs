/*
 * Writes a Gliederung to a compressed binary file and reads it back, with the VallaliaBinaryFile
 * base class providing the header and content stream. WriteFile first builds an exportable copy
 * and then serializes it with BinaryFormatter. That copy has its client, archive and
 * creator-company links reset and its deleted positions and data removed. ReadFile opens an
 * existing file read-only and deserializes with an AllowedTypesBinder set as the formatter's
 * binder. The constructor is private, so instances exist only inside these static methods and are
 * disposed by their using blocks.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using Vallalia.IO;
using Vallalia.Serialization;

namespace Vallalia.Rechnungswesen
{
	public sealed class GliederungFile : VallaliaBinaryFile
	{
		//--> Variables.
		#region

		#region Constants.

		#region FileFilter

		public static readonly string FileExtension = ".abpv";

		#endregion FileFilter

		#endregion Constants.

		#endregion

		//--> Properties.
		#region

		#region CustomHeaderData

		protected override string CustomHeaderData
		{
			// Fixed value handed to the base class as this format's custom header data.
			get { return ("ABSCHLpro"); }
		}

		#endregion CustomHeaderData

		#region CompressionType

		public override CompressionTypes CompressionType
		{
			get { return (CompressionTypes.Compressed); }
		}

		#endregion CompressionType

		#endregion

		//--> Constructors.
		#region

		private GliederungFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
			: base(fileName, fileMode, fileAccess, fileShare)
		{
		}

		#endregion

		//--> Methods.
		#region

		#region CreateExportableGliederung

		public static Gliederung CreateExportableGliederung(string laufwerk, Gliederung gliederung)
		{
			if (String.IsNullOrEmpty(laufwerk)) { throw (new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk")); }
			if (gliederung == null) { throw (new ArgumentNullException("gliederung")); }

			// The resets and removals below act on the object returned by Clone(true), not on the
			// passed instance.
			Gliederung gliederungExportierbar = (Gliederung)gliederung.Clone(true);
			gliederungExportierbar.MandantId = 0;
			gliederungExportierbar.Mandant = null;
			gliederungExportierbar.ArchivGliederungId = 0;
			gliederungExportierbar.ArchivGliederung = null;
			gliederungExportierbar.ErstelltVonFirmaId = 0;
			// Together with the assignments above, this detaches the copy from its client, archive
			// and group links, keeping only ids of 0 and null references.
			gliederungExportierbar.ClearVerbund();

			// The loop runs over a new list copied from PositionenAll, so RemovePosition can
			// change the underlying collection during the loop.
			foreach (GliederungPosition position in new System.Collections.Generic.List<GliederungPosition>(gliederungExportierbar.PositionenAll))
			{
				position.ArchivPositionId = 0;
				position.ArchivPosition = null;
				position.ErstelltVonFirmaId = 0;

				// A deleted position still has its ids reset first, but it is then dropped, and
				// its data are never visited.
				if (position.Geloescht)
				{
					gliederungExportierbar.RemovePosition(position);
					continue;
				}

				// The loop runs over a copy for the same reason, because RemoveDaten can change
				// DatenAll during the loop.
				foreach (GliederungPositionDaten daten in new System.Collections.Generic.List<GliederungPositionDaten>(position.DatenAll))
				{
					daten.ErstelltVonFirmaId = 0;
					if (daten.Geloescht)
					{
						position.RemoveDaten(daten);
						continue;
					}

					// These collections are looped over directly because nothing is removed from
					// them.
					foreach (GliederungKonto konto in daten.KontenzuordnungenAll)
					{
						konto.ErstelltVonFirmaId = 0;
					}

					foreach (GliederungBericht bericht in daten.BerichteAll)
					{
						bericht.ErstelltVonFirmaId = 0;
						// Bericht may be null, so the linked report's creator id is reset only
						// when one is attached.
						if (bericht.Bericht != null) { bericht.Bericht.ErstelltVonFirmaId = 0; }
					}

					foreach (GliederungPruefAufgabe pruefAufgabe in daten.PruefAufgaben)
					{
						pruefAufgabe.ErstelltVonFirmaId = 0;
					}

					foreach (GliederungExternVorlage pruefVorlagen in daten.PruefVorlagen)
					{
						pruefVorlagen.ErstelltVonFirmaId = 0;
					}
				}
			}

			return (gliederungExportierbar);
		}

		#endregion CreateExportableGliederung

		#region WriteFile

		public static void WriteFile(string laufwerk, string fileName, Gliederung gliederung)
		{
			if (String.IsNullOrEmpty(fileName)) { throw (new ArgumentException("Keine Datei angegeben.")); }
			if (gliederung == null) { throw (new ArgumentNullException("gliederung")); }

			Gliederung gliederungExportierbar = CreateExportableGliederung(laufwerk, gliederung);
			// OpenOrCreate also accepts an existing file. FileShare.Read | FileShare.Delete lets
			// other handles read or delete the file while it is open.
			using (GliederungFile gliFile = new GliederungFile(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read | FileShare.Delete))
			{
				gliFile.Save(gliederungExportierbar);
			}
		}

		private void Save(Gliederung gliederung)
		{
			using (Stream stream = this.GetContentStream(true))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(stream, gliederung);
                // Flushes the serialized bytes into the content stream before the using block
                // disposes it.
                stream.Flush();
			}
		}

		#endregion WriteFile

		#region ReadFile

		public static Gliederung ReadFile(string fileName)
		{
			if (String.IsNullOrEmpty(fileName)) { throw (new ArgumentException("Keine Datei angegeben.")); }
			// Checked first so that a missing path fails with FileNotFoundException before the
			// base class tries to open it.
			if (!File.Exists(fileName)) { throw (new FileNotFoundException("Datei existiert nicht.", fileName)); }

			using (GliederungFile gliFile = new GliederungFile(fileName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
			{
				return (gliFile.GetContentData());
			}
		}

		private Gliederung GetContentData()
		{
			using (Stream stream = this.GetContentStream(false))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				// Die Positionsdaten tragen ihre Ereignis-Abonnements mit.
				formatter.Binder = new AllowedTypesBinder(AllowedTypesBinder.DelegateTypes);
				// The cast throws InvalidCastException if the root object in the file is not a
				// Gliederung.
				return ((Gliederung)formatter.Deserialize(stream));
			}
		}

		#endregion ReadFile

		#endregion
	}
}
