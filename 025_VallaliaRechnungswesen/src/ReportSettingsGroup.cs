/*
 * Holds the stored settings entries of one settings group and indexes them for lookup, either by
 * report (ReportId, BilanzTyp and an additional key string) or by report file (ReportFileId). The
 * public CreateItem and FindItem overloads first derive the key from the report or file and its
 * settings via GetItemKeysReport or GetItemKeysReportFile, then search the dictionaries that
 * AddItem fills. CreateItem refuses to add an entry whose key already resolves to one. The
 * additional key string also carries a runtime view type, which HasRuntimeViewType can read back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

using Vallalia.Rechnungswesen.Design;


namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Gruppe für Einstellungen.
	/// </summary>
	[Serializable]
	public class ReportSettingsGroup : ReportSettingsGroupBase
	{
		/// <summary>
		/// All entries in insertion order, including those with neither a ReportId nor a
		/// ReportFileId, which are not indexed.
		/// </summary>
		private readonly List<ReportSettingsGroupItem> items;
		/// <summary>
		/// Wrapper over the same list that Items hands out, so later additions are visible through
		/// it.
		/// </summary>
		private readonly ReadOnlyCollection<ReportSettingsGroupItem> itemsAsReadOnly;
		/// <summary>
		/// Entries keyed by ReportId; each key holds a list because one report can have entries for
		/// several BilanzTyp and ZusatzKrit combinations.
		/// </summary>
		private readonly Dictionary<long, List<ReportSettingsGroupItem>> settingsByReportId;
		/// <summary>
		/// Entries keyed by ReportFileId; a key with more than one entry makes FindItemReportFile
		/// return null.
		/// </summary>
		private readonly Dictionary<long, List<ReportSettingsGroupItem>> settingsByReportFileId;


		/// <summary>
		/// Initialisiert die Gruppe Einstellungen.
		/// </summary>
		public ReportSettingsGroup()
		{
			this.items = new List<ReportSettingsGroupItem>();
			this.itemsAsReadOnly = new ReadOnlyCollection<ReportSettingsGroupItem>(this.items);
			this.settingsByReportId = new Dictionary<long, List<ReportSettingsGroupItem>>();
			this.settingsByReportFileId = new Dictionary<long, List<ReportSettingsGroupItem>>();
		}


		/// <summary>
		/// Gibt die Änderungen zurück.
		/// </summary>
		public bool ChangedDatas
		{
			get
			{
				if (this.Changed)
					return true;
				foreach (ReportSettingsGroupItem item in this.items)
				{
					// An entry with Id 0 counts as a pending change even when its Changed flag is
					// false.
					if (item.Id == 0 || item.Changed)
						return true;
				}
				return false;
			}
		}


		/// <summary>
		/// Gibt die Gruppeninhalte zurück.
		/// </summary>
		public ReadOnlyCollection<ReportSettingsGroupItem> Items
		{
			get
			{
				return this.itemsAsReadOnly;
			}
		}


		/// <summary>
		/// Erstellt einen neuen Gruppeninhalt für den angegebenen Bericht.
		/// </summary>
		public ReportSettingsGroupItem CreateItem(ReportBaseEx report, ReportSettingsBase settings)
		{
			if (report == null)
				throw new ArgumentNullException("report");
			if (settings == null)
				throw new ArgumentNullException("settings");
			long reportId;
			BuchungBilanzTypen bilanzTyp;
			string zusatzKrit;
			GetItemKeysReport(report, settings, out reportId, out bilanzTyp, out zusatzKrit);
			// Uses the same key lookup as FindItem, so an existing entry for the key raises
			// InvalidOperationException instead of a second entry being created.
			if (FindItemReport(reportId, bilanzTyp, zusatzKrit) != null)
				throw new InvalidOperationException("Es existiert bereits ein Speichereintrag laut Angaben.");
			ReportSettingsGroupItem result = new ReportSettingsGroupItem(this);
			result.ReportId = reportId;
			result.BilanzTyp = bilanzTyp;
			result.ZusatzKrit = zusatzKrit;
			// Copies the settings' base and inherited settings into the entry;
			// ReportSettingsCustom, for example, contributes an empty inherited part.
			result.BaseSettings = settings.CreateBaseSettings(true, true, true);
			result.InheritedSettings = settings.CreateInheritedSettings();
			AddItem(result);
			return result;
		}


		/// <summary>
		/// Erstellt einen neuen Gruppeninhalt für den angegebenen Bericht.
		/// </summary>
		public ReportSettingsGroupItem CreateItem(ReportFileSimple reportFile, ReportFileSettings settings)
		{
			if (reportFile == null)
				throw new ArgumentNullException("reportFile");
			if (settings == null)
				throw new ArgumentNullException("settings");
			long reportFileId;
			GetItemKeysReportFile(reportFile, settings, out reportFileId);
			if (FindItemReportFile(reportFileId) != null)
				throw new InvalidOperationException("Es existiert bereits ein Speichereintrag laut Angaben.");
			ReportSettingsGroupItem result = new ReportSettingsGroupItem(this);
			result.ReportFileId = reportFileId;
			result.BaseSettings = settings.CreateBaseSettings();
			AddItem(result);
			return result;
		}


		/// <summary>
		/// Ermittelt, ob für die angegebenen Daten ein Eintrag vorhanden ist.
		/// </summary>
		public ReportSettingsGroupItem FindItem(ReportBaseEx report, ReportSettingsBase settings)
		{
			if (report == null)
				throw new ArgumentNullException("report");
			if (settings == null)
				throw new ArgumentNullException("settings");
			long reportId;
			BuchungBilanzTypen bilanzTyp;
			string zusatzKrit;
			GetItemKeysReport(report, settings, out reportId, out bilanzTyp, out zusatzKrit);
			return FindItemReport(reportId, bilanzTyp, zusatzKrit);
		}


		/// <summary>
		/// Ermittelt, ob für die angegebenen Daten ein Eintrag vorhanden ist.
		/// </summary>
		public ReportSettingsGroupItem FindItem(ReportFileSimple reportFile, ReportFileSettings settings)
		{
			if (reportFile == null)
				throw new ArgumentNullException("reportFile");
			if (settings == null)
				throw new ArgumentNullException("settings");
			long reportFileId;
			GetItemKeysReportFile(reportFile, settings, out reportFileId);
			return FindItemReportFile(reportFileId);
		}


		private ReportSettingsGroupItem FindItemReport(long reportId, BuchungBilanzTypen bilanzTyp, string zusatzKrit)
		{
			if (!this.settingsByReportId.TryGetValue(reportId, out List<ReportSettingsGroupItem> results))
				return null;
			// With no ZusatzKrit the first item of the matching BilanzTyp without a ZusatzKrit is
			// returned even if several exist; with a ZusatzKrit exactly one case-insensitive match is required.
			results = results.FindAll(item => item.BilanzTyp == bilanzTyp);
			// With a ZusatzKrit, two entries that differ only in letter case both match, and the
			// count check below then returns null rather than choosing one.
			if (!string.IsNullOrEmpty(zusatzKrit))
			{
				results = results.FindAll(item => string.Equals(item.ZusatzKrit, zusatzKrit, StringComparison.OrdinalIgnoreCase));
			}
			else
			{
				return results.FirstOrDefault(item => string.IsNullOrEmpty(item.ZusatzKrit));
			}
			if (results.Count != 1)
				return null;
			return results[0];
		}


		private ReportSettingsGroupItem FindItemReportFile(long reportFileId)
		{
			if (!this.settingsByReportFileId.TryGetValue(reportFileId, out List<ReportSettingsGroupItem> results))
				return null;
			// If the same ReportFileId was added twice, no entry is returned.
			if (results.Count != 1)
				return null;
			return results[0];
		}


		/// <summary>
		/// Internal zum Fällen von Berichten aus der Datenbank.
		/// </summary>
		[Obsolete("Nicht direkt verwenden, für DB öffentlich")]
		internal void AddItem(ReportSettingsGroupItem item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			this.items.Add(item);
			// An entry is indexed by ReportId when that is positive, otherwise by ReportFileId
			// when that is positive; one with both set appears only in the report index, and one
			// with neither appears only in items.
			if (item.ReportId > 0)
			{
				if (!this.settingsByReportId.TryGetValue(item.ReportId, out List<ReportSettingsGroupItem> results))
				{
					results = new List<ReportSettingsGroupItem>();
					this.settingsByReportId.Add(item.ReportId, results);
				}
				results.Add(item);
			}
			else if (item.ReportFileId > 0)
			{
				if (!this.settingsByReportFileId.TryGetValue(item.ReportFileId, out List<ReportSettingsGroupItem> results))
				{
					results = new List<ReportSettingsGroupItem>();
					this.settingsByReportFileId.Add(item.ReportFileId, results);
				}
				results.Add(item);
			}
		}


		/// <summary>
		/// Prefix of the ZusatzKrit part that carries a runtime view type; e.g. ReportTypes value 3
		/// is stored as "RunViewType3".
		/// </summary>
		private const string KeyRunViewType = "RunViewType";

		/// <summary>
		/// Ermittelt über eine statische <see cref="ReportSettingsBase"/> ob dort eine RunViewType definiert ist.
		/// </summary>
		/// <param name="item">Eintrag (statisch) vom typ <see cref="ReportSettingsBase"/>.</param>
		/// <param name="runtimeViewType">Die RunViewType der statischen <see cref="ReportSettingsBase"/>.</param>
		/// <returns>Gibt True zurück, wenn die Statische Einstellung eine RunViewType enthält, andernfalls false.</returns>
		public static bool HasRuntimeViewType(ReportSettingsGroupItem item, out Vallalia.ReportTypes runtimeViewType)
		{
			if (item == null)
				throw new ArgumentNullException(nameof(item));
			if (item.ReportId == 0)
			{
				runtimeViewType = ReportTypes.None;
				return false;
			}
			if (string.IsNullOrEmpty(item.ZusatzKrit))
			{
				runtimeViewType = ReportTypes.None;
				return false;
			}
			// Anchored only at the start, so "RunViewType3" followed by appended text that does
			// not begin with a digit still yields 3.
			var args = Regex.Match(item.ZusatzKrit, $"^{KeyRunViewType}(?'RT'[0-9]+)");
			int type = 0;
			var success = args.Success && args.Groups["RT"].Success ? int.TryParse(args.Groups["RT"].Value, out type) : false;
			// A number that overflows int or is not a defined ReportTypes value gives false with
			// ReportTypes.None.
			var enumExists = success && Enum.IsDefined(typeof(ReportTypes), type);
			if (success && enumExists)
			{
				runtimeViewType = (ReportTypes)type;
				return true;
			}
			else
			{
				runtimeViewType = ReportTypes.None;
				return false;
			}
		}


		private static void GetItemKeysReport(ReportBaseEx report, ReportSettingsBase settings, out long reportId, out BuchungBilanzTypen bilanzTyp, out string zusatzKrit)
		{
			if (report == null)
				throw new ArgumentNullException("report");
			if (settings == null)
				throw new ArgumentNullException("settings");
			reportId = report.Id;
			bilanzTyp = BuchungBilanzTypen.Undefiniert;
			zusatzKrit = string.Empty;
			// The runtime view type comes first in ZusatzKrit; list-specific parts are appended
			// after it.
			if (settings.AtRuntimeViewType != Vallalia.ReportTypes.None)
			{
				zusatzKrit = $"{KeyRunViewType}{(int)settings.AtRuntimeViewType}";
			}
			// Each case casts settings to the class matching its Type, so settings whose Type
			// disagrees with their class throw InvalidCastException. Type None, as returned by
			// ReportSettingsCustom, and any other unlisted type throw ArgumentException, so such
			// settings cannot be stored or found here.
			switch (settings.Type)
			{
				case ReportTypes.Fibu:
					ReportSettingsFibu settingsFibu = (ReportSettingsFibu)settings;
					// Fibu entries always use Finanzbuchhaltung. For Kontenliste and Oposliste,
					// the numeric Kontentyp of that list is appended via Strings.AppendText with
					// ReportUtils.SmallIsolator, so lists of different account types get separate
					// entries.
					bilanzTyp = BuchungBilanzTypen.Finanzbuchhaltung;
					if (settingsFibu.TypeFibu == Vallalia.Rechnungswesen.Design.ReportFibuTypes.Kontenliste)
						zusatzKrit = Vallalia.Common.Strings.AppendText(zusatzKrit, ReportUtils.SmallIsolator) + ((int)settingsFibu.ListeKto.Kontentyp).ToString();
					else if (settingsFibu.TypeFibu == Vallalia.Rechnungswesen.Design.ReportFibuTypes.Oposliste)
						zusatzKrit = Vallalia.Common.Strings.AppendText(zusatzKrit, ReportUtils.SmallIsolator) + ((int)settingsFibu.ListeOpos.Kontentyp).ToString();
					break;
				case ReportTypes.Bilanz:
					ReportSettingsBilanz settingsBilanz = (ReportSettingsBilanz)settings;
					// Bilanz, AfA, Stamm and Kostenstellen take BilanzTyp from the settings'
					// WertHerkunft; only Bilanz Kontenliste adds a Kontentyp part.
					bilanzTyp = settingsBilanz.WertHerkunft;
					if (settingsBilanz.TypeBilanz == Vallalia.Rechnungswesen.Design.ReportBilanzTypes.Kontenliste)
						zusatzKrit = Vallalia.Common.Strings.AppendText(zusatzKrit, ReportUtils.SmallIsolator) + ((int)settingsBilanz.ListeKto.Kontentyp).ToString();
					break;
				case ReportTypes.AfA:
					ReportSettingsAfA settingsAfA = (ReportSettingsAfA)settings;
					bilanzTyp = settingsAfA.WertHerkunft;
					break;
				case ReportTypes.Stamm:
					ReportSettingsStamm settingsStamm = (ReportSettingsStamm)settings;
					bilanzTyp = settingsStamm.WertHerkunft;
					break;
				case ReportTypes.Kostenstellen:
					ReportSettingsSolmerex settingsSolmerex = (ReportSettingsSolmerex)settings;
					bilanzTyp = settingsSolmerex.WertHerkunft;
					break;
				default:
					throw new ArgumentException("Unbekannter Reporttyp.");
			}
		}


		private static void GetItemKeysReportFile(ReportFileSimple reportFile, ReportFileSettings settings, out long reportFileId)
		{
			if (reportFile == null)
				throw new ArgumentNullException("reportFile");
			if (settings == null)
				throw new ArgumentNullException("settings");
			// Only the file's Id forms the key; the settings argument is checked for null but not
			// read.
			reportFileId = reportFile.Id;
		}

	}
}
