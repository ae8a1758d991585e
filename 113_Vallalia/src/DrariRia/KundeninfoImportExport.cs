/*
 * Imports and exports a customer info (ZIS) main group, with its subgroups and values, as a JSON
 * file. Export recursively converts a KundeninfoGruppe tree into ZisGroup/ZisValue objects and
 * writes them with Newtonsoft.Json after a save dialog. Import shows an open dialog and
 * deserializes the file into a ZisGroup tree. It then rebuilds a KundeninfoGruppe tree with parent
 * links and saves it, unless a main group with the same name already exists. Both dialogs start in
 * a zis folder under the central drive, which is created when missing.
 */
using Vallalia;
using Vallalia.Config;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DrariRia
{
	public static class KundeninfoImportExport
	{
		#region Import
		public static KundeninfoGruppe Import(string laufwerk, IWin32Window owner)
		{
			// An empty drive path is rejected like a null one; a cancelled file dialog returns
			// null without opening the database.
			if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentNullException(nameof(laufwerk));
			if (!FileSelector(owner, "Auswahl der ZIS-Importdatei", out string filepath))
				return null;

			// The file is read and converted before the pool is opened, so a read or parse
			// exception happens before any database work.
			KundeninfoGruppe importGroup = ConvertToImportObjects(ReadJsonFile(filepath));
			using (ManagerPool pool = new ManagerPool(laufwerk))
			{
				// maingroup : maingroupBez Exists? true=LeaveImport false=Import
				// takeover the group to database direct here
				if (pool.GetManager<KundeninfoGruppeManager>().Exists(importGroup.Bezeichnung))
				{
					// The existing group stays unchanged, and the caller gets null just as for a
					// cancelled dialog.
					MessageBox.Show(owner,
						$"Die zu importierende ZIS-Hauptgruppe mit der Bezeichnung '{importGroup.Bezeichnung}' existiert bereits. Benennen Sie die existierende ZIS-Hauptgruppe um oder löschen diese.",
						"Hauptgruppe existiert bereits", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}

				// The whole tree built above is passed to Save in one call.
				pool.GetManager<KundeninfoGruppeManager>().Save(importGroup);
			}

			return importGroup;
		}
		private static KundeninfoGruppe ConvertToImportObjects(ZisGroup import)
		{
			return CreateGroup(import);
		}
		private static KundeninfoGruppe CreateGroup(ZisGroup group)
		{
			return CreateKundeninfoGruppe(group);
		}
		/// <summary>
		/// Child groups are converted depth-first and get Parent set to this group, and each value
		/// gets its KundeninfoGruppe back-reference, so the tree is fully linked before Save. The
		/// file carries no ids.
		/// </summary>
		private static KundeninfoGruppe CreateKundeninfoGruppe(ZisGroup group)
		{
			KundeninfoGruppe kundeninfoGruppe = new KundeninfoGruppe
			{
				Bezeichnung = group.Description,
				Sortindex = group.SortIdx,
				Summieren = group.Sum,
				FormatSummierung = group.SumFormat
			};
			// A file without the Child or Values array keeps the empty collections from the
			// ZisGroup constructor and yields a group without children or values.
			foreach (ZisGroup child in group.Child)
			{
				KundeninfoGruppe childGroup = CreateKundeninfoGruppe(child);
				childGroup.Parent = kundeninfoGruppe;
				kundeninfoGruppe.Childs.Add(childGroup);
			}

			foreach (ZisValue value in group.Values)
			{
				KundeninfoWert wert = CreateKundeninfoWert(value);
				wert.KundeninfoGruppe = kundeninfoGruppe;
				kundeninfoGruppe.Values.Add(wert);
			}

			return kundeninfoGruppe;
		}
		private static KundeninfoWert CreateKundeninfoWert(ZisValue value)
		{
			KundeninfoWert wert = new KundeninfoWert
			{
				Bezeichnung = value.Description,
				Datentyp = value.Type,
				Sortindex = value.SortIdx,
				Format = value.Format,
				AuswahlAngaben = value.SelectionDetails,
				Formel = value.Formular,
				DefaultAktiv = value.DefaultActiv,
				DefaultWertText = value.DefaultText,
				DefaultWertNumerisch = value.DefaultNumeric,
				DefaultWertDatum = value.DefaultDate,
				DefaultWertPsqlId = value.DefaultPsqlId
			};

			return wert;
		}
		#endregion

		#region Export
		public static bool Export(KundeninfoGruppe maingroup, IWin32Window owner)
		{
			// Only a main group, one with ParentId 0 or less, may be exported; returns false if
			// the save dialog is cancelled.
			if (maingroup.ParentId > 0) throw new NotSupportedException("Nur Hauptgruppen können exportiert werden.");

			if (!SaveFileSelector(owner, "ZIS-Export", maingroup.Bezeichnung, out string filepath))
				return false;

			Export(maingroup, filepath);

			return true;
		}
		private static void Export(KundeninfoGruppe maingroup, string filepath)
		{
			if (maingroup.ParentId > 0) throw new NotSupportedException("Nur Hauptgruppen können exportiert werden.");

			// write all objects to export struktur
			ExportToJsonFile(ConvertToExportObjects(maingroup), filepath);
		}
		private static ZisGroup ConvertToExportObjects(KundeninfoGruppe group)
		{
			return CreateGroup(group);
		}
		/// <summary>
		/// SumFormat is written only when Summieren is set, so a group without summing exports null
		/// whatever format it stores.
		/// </summary>
		private static ZisGroup CreateGroup(KundeninfoGruppe group)
		{
			// export group
			ZisGroup exportGroup = new ZisGroup
			{
				Description = group.Bezeichnung,
				SortIdx = group.Sortindex,
				Sum = group.Summieren,
				SumFormat = group.Summieren ? group.FormatSummierung : null
			};

			foreach (KundeninfoWert wert in group.Values)
			{
				// export value
				exportGroup.Values.Add(CreateZisValue(wert));
			}

			foreach (KundeninfoGruppe child in group.Childs)
			{
				exportGroup.Child.Add(CreateGroup(child));
			}

			return exportGroup;
		}
		/// <summary>
		/// Maps the same fields that CreateKundeninfoWert reads back, so these fields survive an
		/// export/import round trip.
		/// </summary>
		private static ZisValue CreateZisValue(KundeninfoWert value)
		{
			return new ZisValue
			{
				Description = value.Bezeichnung,
				Type = value.Datentyp,
				SortIdx = value.Sortindex,
				Format = value.Format,
				SelectionDetails = value.AuswahlAngaben,
				Formular = value.Formel,
				DefaultActiv = value.DefaultAktiv,
				DefaultText = value.DefaultWertText,
				DefaultNumeric = value.DefaultWertNumerisch,
				DefaultDate = value.DefaultWertDatum,
				DefaultPsqlId = value.DefaultWertPsqlId
			};
		}
		#endregion

		#region Json persistence
		private static void ExportToJsonFile(ZisGroup export, string filepath)
		{
			// Compact JSON with default settings: keys are the ZisGroup/ZisValue property names,
			// and the Type enum is written as its number.
			string jsonexport = JsonConvert.SerializeObject(export, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings());
			// Encoding.UTF8 makes WriteAllText write a byte order mark; the StreamReader in
			// ReadJsonFile detects and skips it.
			File.WriteAllText(filepath, jsonexport, Encoding.UTF8);
		}
		private static ZisGroup ReadJsonFile(string filepath)
		{
			ZisGroup import;

			using (StreamReader reader = new StreamReader(filepath, Encoding.UTF8))
			{
				import = JsonConvert.DeserializeObject<ZisGroup>(reader.ReadToEnd());
			}

			return import;
		}
		#endregion

		#region Helpers
		private static bool FileSelector(IWin32Window owner, string title, out string filepath)
		{
			filepath = null;
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = title;
				dialog.AddExtension = true;
				dialog.DefaultExt = ".json";
				// The filter restricts the dialog to .json files.
				dialog.Filter = "Json (*.json)|*.json";
				// RestoreDirectory puts the current working directory back after the dialog
				// closes.
				dialog.InitialDirectory = GetVallaliaZisDirectory();
				dialog.RestoreDirectory = true;

				if (dialog.ShowDialog(owner) != DialogResult.OK)
					return false;

				filepath = dialog.FileName;
			}
			return true;
		}
		private static bool SaveFileSelector(IWin32Window owner, string title, string filename, out string filepath)
		{
			filepath = null;
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Title = title;
				dialog.AddExtension = true;
				dialog.DefaultExt = ".json";
				dialog.Filter = "Json (*.json)|*.json";
				dialog.InitialDirectory = GetVallaliaZisDirectory();
				dialog.RestoreDirectory = true;
				// The group name is proposed as the file name; AddExtension appends .json when the
				// user types no extension.
				dialog.FileName = filename;

				if (dialog.ShowDialog(owner) != DialogResult.OK)
					return false;

				filepath = dialog.FileName;
			}
			return true;
		}
		private static string GetVallaliaZisDirectory()
		{
			// The path is built by plain string concatenation onto the central drive, and the
			// folder is created if missing so the dialogs can open there.
			string zisDirectory = Winmenue.ZentralesLaufwerk + @"\winhmd\daten\zis";
			if (!Directory.Exists(zisDirectory))
				Directory.CreateDirectory(zisDirectory);

			return Path.GetFullPath(zisDirectory);
		}
		#endregion

		#region Classes
		/// <summary>
		/// Shape of the JSON file: these property names are the JSON keys, so renaming one stops
		/// existing files from mapping onto it.
		/// </summary>
		[DebuggerDisplay("Zis-Gruppe: {Description}")]
		internal class ZisGroup
		{
			public string Description { get; set; }
			public int SortIdx { get; set; }
			public bool Sum { get; set; }
			public string SumFormat { get; set; }
			public Collection<ZisGroup> Child { get; set; }
			public Collection<ZisValue> Values { get; set; }

			public ZisGroup()
			{
				Child = new Collection<ZisGroup>();
				Values = new Collection<ZisValue>();
			}
		}
		[DebuggerDisplay("Zis-Wert: {Description} Typ: {Type}")]
		internal class ZisValue
		{
			public string Description { get; set; }
			/// <summary>
			/// Stored as the enum's number, so changing the numeric values of KundeninfoDatentyp
			/// changes what existing files mean.
			/// </summary>
			public KundeninfoDatentyp Type { get; set; }
			public int SortIdx { get; set; }
			public string Format { get; set; }
			public string SelectionDetails { get; set; }
			public string Formular { get; set; }
			public bool DefaultActiv { get; set; }
			public string DefaultText { get; set; }
			public decimal DefaultNumeric { get; set; }
			public DateTime DefaultDate { get; set; }
			public long DefaultPsqlId { get; set; }
		}
		#endregion
	}
}
