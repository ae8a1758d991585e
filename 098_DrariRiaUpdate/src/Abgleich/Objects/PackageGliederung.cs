/*
 * Compares a Mandant Gliederung with an archive Gliederung and builds the position and property
 * lists a caller can review and then apply. The constructor runs its steps in a fixed order. It
 * runs the 7/8-digit checks, repairs legacy and broken archive links, builds the Gliederung
 * property list, inserts archive positions and dated Daten missing on the Mandant side, and wraps
 * every Mandant position in a PackageGliederungPosition. It then marks differing Daten properties
 * as disconnected and drops positions without an archive counterpart. The positions list, the
 * lookup dictionary and two position sets are shared state kept in step by RemovePosition.
 * AssignProperties is the later, one-time step that writes the selected differing values back and
 * logs the changes.
 */
using System;
using System.Collections.Generic;
using Vallalia;
using Vallalia.Rechnungswesen;
using DrariRia;
using Vallalia.Rechnungswesen.Xbrl;
using System.Collections.ObjectModel;
using System.Linq;

namespace DrariRia.Update.Abgleich.Objects
{
	[Serializable()]
	sealed class PackageGliederung
	{
		private readonly string laufwerk;
		private readonly Gliederung gliederung;
		private readonly Gliederung gliederungArchiv;
		private readonly Sachkonten sachkonten;
		private readonly Sachkonten sachkontenArchiv;
		private readonly List<GliederungPosBase> gliederungDeletedPositions;
		private readonly List<PropertyGliederung> properties;
		private readonly ReadOnlyCollection<PropertyGliederung> propertiesAsReadOnly;
		/// <summary>
		/// Backing list for Positionen; the read-only wrapper created in the private constructor is
		/// a view over this list, so removals here are visible through Positionen at once.
		/// </summary>
		private readonly List<PackageGliederungPosition> positionen;
		private readonly ReadOnlyCollection<PackageGliederungPosition> positionenAsReadOnly;
		/// <summary>
		/// Holds up to two keys per package entry, the Mandant position and, when present, its
		/// archive position, so FindPackagePosition resolves either side to the same entry.
		/// </summary>
		private readonly Dictionary<GliederungPosition, PackageGliederungPosition> positionenPackageDict;
		/// <summary>
		/// Used only as a set; the values are always null.
		/// </summary>
		private readonly Dictionary<GliederungPosition, object> formerlyDeletedPositions;   //Neu hinzugefügte Positionen, die in der Mandanten-Gliederung bereits einmal gelöscht wurden
		private readonly bool onlyCheckFor7und8StelligeNummern;
		private readonly Mandant mandant;
		/// <summary>
		/// Set of Mandant positions, with null values, queued by AddForSetDisconnectedProperties
		/// and processed once by SetDisconnectedProperties at the end of construction.
		/// </summary>
		private readonly Dictionary<GliederungPosition, object> checkSetDisconnectedProperties;
		private readonly ProtokollGliederung protokoll;

		/// <summary>
		/// Stays null until RefreshKontonummern has run.
		/// </summary>
		private Kontenplan kontenplanKontonummer;

		private bool hasKonten;
		private bool has7Und8StelligeNummern;
		private bool isAssignedProperties;
		private bool assignEbenen;

		internal const int MaxSimpleListCount = 4;

		/// <summary>
		/// Creates the collections and the read-only views over them; the Protokoll receives this
		/// instance before any other field is set.
		/// </summary>
		private PackageGliederung()
		{
			this.properties = new List<PropertyGliederung>();
			this.propertiesAsReadOnly = new ReadOnlyCollection<PropertyGliederung>(this.properties);
			this.positionen = new List<PackageGliederungPosition>();
			this.positionenAsReadOnly = new ReadOnlyCollection<PackageGliederungPosition>(this.positionen);
			this.positionenPackageDict = new Dictionary<GliederungPosition, PackageGliederungPosition>();
			this.formerlyDeletedPositions = new Dictionary<GliederungPosition, object>();
			this.checkSetDisconnectedProperties = new Dictionary<GliederungPosition, object>();
			this.protokoll = new ProtokollGliederung(this);
		}
		/// <summary>
		/// The call order matters. CheckArchivabgleichV2 must precede CheckArchivPositionId because
		/// the latter returns unless ArchivabgleichV2 is true, which the former sets. New positions
		/// must be added before CreatePositionlist so they get package entries.
		/// SetDisconnectedProperties needs those entries through FindPackagePosition. laufwerk and
		/// mandant are not checked for null.
		/// </summary>
		internal PackageGliederung(string laufwerk, Gliederung gliederung, Gliederung gliederungArchiv, Sachkonten sachkonten, Sachkonten sachkontenArchiv, List<GliederungPosBase> gliederungDeletedPositions, bool onlyCheckFor7und8StelligeNummern, Mandant mandant)
			: this()
		{
			if (gliederung == null)
				throw new ArgumentNullException("gliederung");
			if (gliederungArchiv == null)
				throw new ArgumentNullException("gliederungArchiv");
			if (sachkonten == null)
				throw new ArgumentNullException("sachkonten");
			if (sachkontenArchiv == null)
				throw new ArgumentNullException("sachkontenArchiv");
			if (gliederungDeletedPositions == null)
				throw new ArgumentNullException("gliederungDeletedPositions");

			this.laufwerk = laufwerk;
			this.gliederung = gliederung;
			this.gliederungArchiv = gliederungArchiv;
			this.sachkonten = sachkonten;
			this.sachkontenArchiv = sachkontenArchiv;
			this.gliederungDeletedPositions = gliederungDeletedPositions;
			this.onlyCheckFor7und8StelligeNummern = onlyCheckFor7und8StelligeNummern;
			this.mandant = mandant;

			// Only in this mode is the check result stored in Has7Und8StelligeNummern; otherwise
			// the check still runs but its return value is discarded.
			if (onlyCheckFor7und8StelligeNummern)
			{
				this.Has7Und8StelligeNummern = AbgleichGliederungEBilanzen.Check7Und8Stellig(this, true);
			}
			else
			{
				AbgleichGliederungEBilanzen.Check7Und8Stellig(this, false);
			}
			AbgleichGliederungEBilanzen.Check7Stellig(this);

			CheckArchivabgleichV2();
			CheckArchivPositionId();

			CreatePropertieslist();
			CheckNewPositionOrPositiondaten();
			CreatePositionlist();

			SetDisconnectedProperties();

			AbgleichGliederungEBilanzen.RemovePositionWithoutArchiv(this);
		}

		internal string Laufwerk
		{
			get { return this.laufwerk; }
		}
		internal Mandant Mandant
		{
			get { return this.mandant; }
		}

		public Gliederung Gliederung
		{
			get { return this.gliederung; }
		}
		public Gliederung GliederungArchiv
		{
			get { return this.gliederungArchiv; }
		}
		public Sachkonten Sachkonten
		{
			get { return this.sachkonten; }
		}
		public Sachkonten SachkontenArchiv
		{
			get { return this.sachkontenArchiv; }
		}
		public ReadOnlyCollection<PropertyGliederung> Properties
		{
			get { return this.propertiesAsReadOnly; }
		}
		public ReadOnlyCollection<PackageGliederungPosition> Positionen
		{
			get { return this.positionenAsReadOnly; }
		}
		public bool AssignEbenen
		{
			get { return this.assignEbenen; }
			set { this.assignEbenen = value; }
		}
		public bool HasKonten
		{
			get { return this.hasKonten; }
			internal set { this.hasKonten = value; }
		}
		public bool Has7Und8StelligeNummern
		{
			get { return this.has7Und8StelligeNummern; }
			private set { this.has7Und8StelligeNummern = value; }
		}
		public bool OnlyCheckFor7und8StelligeNummern
		{
			get { return this.onlyCheckFor7und8StelligeNummern; }
		}
		public bool IsAssignedProperties
		{
			get { return this.isAssignedProperties; }
			private set { this.isAssignedProperties = value; }
		}
		public Kontenplan KontenplanKontonummer
		{
			get { return this.kontenplanKontonummer; }
		}
		internal ProtokollGliederung Protokoll
		{
			get { return this.protokoll; }
		}

		/// <summary>
		/// Führt Aktionen aus, die nur für "alte" Archivabgleiche durchgeführt werden müssen.
		/// Diese Archivabgleiche können daran erkannt werden, dass ArchivabgleichV2 FALSE ist.
		/// </summary>
		private void CheckArchivabgleichV2()
		{
			// Legacy pass that runs once per Gliederung: it links Mandant positions to archive
			// positions by Nummer alone and sets ArchivPositionId for each match.
			if (this.gliederung.ArchivabgleichV2)
				return;

			// Position caches are cleared before reading and again after ArchivPositionId values
			// have been changed by the loop.
			this.gliederung.ClearPositionCaches();
			foreach (GliederungPosition posMandant in this.gliederung.GetPositionen())
			{
				GliederungPosition posArchiv = this.gliederungArchiv.FindPosition(posMandant.Nummer);
				if (posArchiv == null)
					continue;

				posMandant.ArchivPositionId = posArchiv.Id;
				// A position with VbId 0 that still carries a TextId gets the Gliederungstext flag
				// added to its disconnected properties.
				if (posMandant.VbId == 0 && !string.IsNullOrEmpty(posMandant.TextId))
					posMandant.DisconnectedProperties |= DisconnectedGliederungPositionProperties.Gliederungstext;
				foreach (GliederungPositionDaten datMandant in posMandant.Daten)
				{
					// One user-edited Daten entry is enough to queue the position; the break stops
					// the scan, although AddForSetDisconnectedProperties would ignore a duplicate
					// anyway.
					if (datMandant.UserEdit)
					{
						this.AddForSetDisconnectedProperties(posMandant);
						break;
					}
				}
			}

			//ArchivabgleichV2 wieder garantiert auf TRUE setzen, damit die obigen Schritte nur einmal ausgeführt werden...
			this.gliederung.ArchivabgleichV2 = true;
			this.gliederung.ClearPositionCaches();
		}

		/// <summary>
		/// Returns false without changing anything when the position is missing from the Mandant
		/// Gliederung or from Positionen, or when Gliederung.RemovePosition refuses. On success it
		/// removes both the Mandant and the archive keys from all three maps and then removes the
		/// list entry. Removing a missing key from a Dictionary is a no-op.
		/// </summary>
		internal bool RemovePosition(PackageGliederungPosition position)
		{
			if (position == null)
				throw new ArgumentNullException("position");

			if (!this.Gliederung.GetPositionen().Contains(position.Position))
				return false;
			if (!this.Positionen.Contains(position))
				return false;

			if (this.Gliederung.RemovePosition(position.Position))
			{
				this.positionenPackageDict.Remove(position.Position);
				this.formerlyDeletedPositions.Remove(position.Position);
				this.checkSetDisconnectedProperties.Remove(position.Position);
				if (position.PositionArchiv != null)
				{
					this.positionenPackageDict.Remove(position.PositionArchiv);
					this.formerlyDeletedPositions.Remove(position.PositionArchiv);
					this.checkSetDisconnectedProperties.Remove(position.PositionArchiv);
				}
				this.positionen.Remove(position);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Korrigiert ArchivPosIds in der Mandanten-Gliederung, die im Archiv nicht vorhanden sind.
		/// </summary>
		private void CheckArchivPositionId()
		{
			if (!this.gliederung.ArchivabgleichV2)
				return;
			// Returns only when neither the Mandant nor the archive Gliederung has one of the
			// three listed Nummer values; a match on either side is enough to continue.
			if ((gliederung.Nummer != 90100 && gliederung.Nummer != 90300 && gliederung.Nummer != 90500) && (this.gliederungArchiv.Nummer != 90100 && this.gliederungArchiv.Nummer != 90300 && this.gliederungArchiv.Nummer != 90500))
				return;

			this.gliederung.ClearPositionCaches();
			foreach (GliederungPosition posMandant in this.gliederung.GetPositionen())
			{
				//Es muss nur geprüft werden, bei Positionen mit der ArchivPosId != 0
				if (posMandant.ArchivPositionId == 0)
					continue;
				//Wenn die PosId im Archiv vorhanden ist, ist der Abgleich ok
				if (this.gliederungArchiv.FindPosition(posMandant.ArchivPositionId) != null)
					continue;

				GliederungPosition posArchiv = this.gliederungArchiv.FindPosition(posMandant.Nummer);
				//Es gibt keine Position im Archiv, also ist wohl in der Vergangenheit etwas schief gelaufen. Der Fehler wird behoben, indem die ArchivPosId in der Mandantengliederung auf 0 gesetzt wird. Diese wird im weiteren Ablauf zumindest über die Nummer gefunden!
				if (posArchiv == null)
				{
					posMandant.ArchivPositionId = 0;
					continue;
				}

				//Es muss sichergestellt werden, dass die ArchivPosId der gefundenen Position, nicht bereits in der Gliederung zugeordnet ist. Wenn unsere Position noch keiner Archiv PosId in der Mandanten Gliederung zugeordnet ist, ist das Problem behoben in dem nun die ArchivPosId direkt gesetzt wird
				if (this.gliederung.FindPositionByArchiv(posArchiv.Id) != null)
					continue;

				// The relinked position has all its Daten marked UserEdit and is queued for
				// SetDisconnectedProperties.
				posMandant.ArchivPositionId = posArchiv.Id;
				foreach (GliederungPositionDaten datMandant in posMandant.Daten)
					datMandant.UserEdit = true;
				this.AddForSetDisconnectedProperties(posMandant);
				// Clearing inside the loop lets the FindPositionByArchiv check of later iterations
				// see this new link, so a second position cannot claim the same archive Id.
				this.gliederung.ClearPositionCaches();
			}
			this.gliederung.ClearPositionCaches();
		}

		/// <summary>
		/// Walks the archive positions in order. For linked Mandant positions it collects archive
		/// Daten whose GueltigAb is missing. For archive positions with no link and no Mandant
		/// position of the same Nummer, it inserts a new position, copies Ebene and the
		/// disconnected position values, and queues all archive Daten. All queued Daten are created
		/// at the end.
		/// </summary>
		private void CheckNewPositionOrPositiondaten()
		{
			Dictionary<GliederungPosition, List<GliederungPositionDaten>> newPositionWithDatenAndDataForExistingPosition = new Dictionary<GliederungPosition, List<GliederungPositionDaten>>();
			var orderedPos = this.gliederungArchiv.GetPositionen();
			foreach (GliederungPosition posArchiv in orderedPos)
			{
				var posMandant = this.gliederung.FindPositionByArchiv(posArchiv.Id);
				if (posMandant != null)
				{
					foreach (GliederungPositionDaten datArchiv in posArchiv.Daten)
					{
						if (posMandant.ExistsDaten(datArchiv.GueltigAb))
							continue;

						if (!newPositionWithDatenAndDataForExistingPosition.ContainsKey(posMandant))
							newPositionWithDatenAndDataForExistingPosition.Add(posMandant, new List<GliederungPositionDaten>());

						newPositionWithDatenAndDataForExistingPosition[posMandant].Add(datArchiv);
					}
					continue;
				}

				posMandant = this.gliederung.FindPosition(posArchiv.Nummer);
				//Ist die Position mit gleicher Nummer in der Mandantengliederung bereits vorhanden, wird diese in der Vergleichsgliederung nicht berücksichtigt, da ggf. sonderpositionen in diesem Mandanten anders angelegt sind, als die Position im Archiv
				if (posMandant != null)
					continue;

				// A new position counts as formerly deleted when any deleted position matches
				// either its Nummer or its archive Id.
				bool formerlyDeleted = this.gliederungDeletedPositions.Exists(x => x.Nummer == posArchiv.Nummer || x.ArchivPositionId == posArchiv.Id);

				// The insert index comes from the nearest earlier archive position that exists on
				// the Mandant side, matched by archive Id first and then by Nummer. Example:
				// archive order A, B, C with C missing and B at Mandant index 4 gives newIdx = 4 +
				// 2 = 6. The first archive position always gets newIdx 0.
				int newIdx = -1;
				int idx = orderedPos.IndexOf(posArchiv);

				if (idx == 0)
				{
					newIdx = 0;
				}
				else
				{
					var orderdPosInMandant = this.gliederung.GetPositionen();

					for (int i = (idx - 1); i >= 0; i--)
					{
						var posItemMand = this.gliederung.FindPositionByArchiv(orderedPos[i].Id);
						if (posItemMand == null)
							posItemMand = this.gliederung.FindPosition(orderedPos[i].Nummer);

						if (posItemMand != null)
						{
							newIdx = orderdPosInMandant.IndexOf(posItemMand) + 2;
							break;
						}
					}
				}

				// Fallback when no earlier neighbour exists: the archive SortIdx is used when it
				// is positive or the Mandant Gliederung has sort indices. If SortIdx is 0 but the
				// Mandant has sort indices, the 1-based archive order is used instead (archive
				// index 3 gives 4). Otherwise newIdx stays -1 and the position is added without an
				// index.
				if (newIdx == -1)
				{
					if (posArchiv.SortIdx > 0 || this.gliederung.HasSortIdx())
					{
						newIdx = posArchiv.SortIdx;
						if (newIdx == 0 && this.gliederung.HasSortIdx())
							newIdx = orderedPos.IndexOf(posArchiv) + 1;
					}
				}

				GliederungPosition posAdded = null;
				if (newIdx > -1)
				{
					posAdded = this.gliederung.AddPosition(posArchiv.Nummer, newIdx);
				}
				else
				{
					posAdded = this.gliederung.AddPosition(posArchiv.Nummer);
				}

				if (posAdded != null)
				{
					posAdded.Ebene = posArchiv.Ebene;
					posAdded.ArchivPositionId = posArchiv.Id;
					this.gliederung.ClearPositionCaches();

					// Copies each disconnected position property value from the archive position,
					// skipping None and any flag already set on the new position; a value is
					// written only when GetDisconnectedPropertyValue reports success.
					foreach (DisconnectedGliederungPositionProperties val in Enum.GetValues(typeof(DisconnectedGliederungPositionProperties)))
					{
						if (val == DisconnectedGliederungPositionProperties.None)
							continue;
						if ((posAdded.DisconnectedProperties & val) == DisconnectedGliederungPositionProperties.None)
						{
							object val2;
							if (posArchiv.GetDisconnectedPropertyValue(val, true, out val2))
								posAdded.SetDisconnectedPropertyValue(val, val2);
						}
					}
					foreach (GliederungPositionDaten datArchiv in posArchiv.Daten)
					{
						if (!newPositionWithDatenAndDataForExistingPosition.ContainsKey(posAdded))
							newPositionWithDatenAndDataForExistingPosition.Add(posAdded, new List<GliederungPositionDaten>());
						newPositionWithDatenAndDataForExistingPosition[posAdded].Add(datArchiv);
					}
					// The flag is recorded so that CreatePositionlist can pass it to new, unsaved
					// positions (Id 0).
					if (formerlyDeleted)
						this.formerlyDeletedPositions.Add(posAdded, null);
				}
				this.gliederung.ClearPositionCaches();
			}
			this.gliederung.ClearPositionCaches();

			// The grouping by Id == 0 keeps groups in order of first appearance. Positions of
			// whichever kind comes first are processed together, then the others, each group in
			// insertion order.
			foreach (var item in from x in newPositionWithDatenAndDataForExistingPosition.Keys group x by x.Id == 0 into grpx from x in grpx select x)
			{
				foreach (GliederungPositionDaten datArchiv in newPositionWithDatenAndDataForExistingPosition[item])
				{
					// Existing positions skip dates that are already present; CreatePositiondaten
					// repeats this check itself.
					if (item.Id != 0 && item.ExistsDaten(datArchiv.GueltigAb))
						continue;
					this.CreatePositiondaten(item, datArchiv);
				}
			}
			this.gliederung.ClearPositionCaches();
		}

		/// <summary>
		/// Handles three cases. An existing position with a taxonomy on either side copies the
		/// archive Daten with flag false. An existing position without a taxonomy derives new Daten
		/// from its own CurrentDaten at the archive date. A new position (Id 0) takes the archive
		/// Daten with flag true.
		/// </summary>
		private void CreatePositiondaten(GliederungPosition pos, GliederungPositionDaten posDatArchiv)
		{
			if (pos.Id > 0 && pos.ExistsDaten(posDatArchiv.GueltigAb))
				return;

			if (pos.Id > 0)
			{
				if (pos.Gliederung.TaxonomieTyp != TaxonomieTypes.None || posDatArchiv.Gliederung.TaxonomieTyp != TaxonomieTypes.None)
				{
					pos.AddDaten(this.Laufwerk, posDatArchiv, this.Sachkonten, false);
				}
				else
				{
					// Auswertungsdatum is switched to the archive GueltigAb while pos.CurrentDaten
					// is read and the Daten are added, then restored to the saved value.
					DateTime oldAuswertungsdatum = this.gliederung.Auswertungsdatum;
					this.gliederung.Auswertungsdatum = posDatArchiv.GueltigAb;
					pos.AddDaten(this.Laufwerk, posDatArchiv.GueltigAb, pos.CurrentDaten, this.Sachkonten, true);
					this.gliederung.Auswertungsdatum = oldAuswertungsdatum;
				}
				return;
			}

			if (pos.Id == 0)
			{
				// For a new position, any existing MinValue-dated Daten entry is removed first, so
				// the archive entry with the same MinValue date is not added beside it.
				if (posDatArchiv.GueltigAb == DateTime.MinValue && pos.ExistsDaten(posDatArchiv.GueltigAb))
					pos.RemoveDaten(pos.FindDaten(DateTime.MinValue));
				pos.AddDaten(this.Laufwerk, posDatArchiv, this.Sachkonten, true);
			}
		}

		/// <summary>
		/// Adds one PropertyGliederung per non-None enum value, leaving out those whose selection
		/// is disabled.
		/// </summary>
		private void CreatePropertieslist()
		{
			this.properties.Clear();
			foreach (DisconnectedGliederungProperties val in Enum.GetValues(typeof(DisconnectedGliederungProperties)))
			{
				if (val == DisconnectedGliederungProperties.None)
					continue;

				PropertyGliederung prop = new PropertyGliederung(this, this.gliederung, this.gliederungArchiv, val);
				if (!prop.SelectedDisabled)
					this.properties.Add(prop);
			}
		}

		/// <summary>
		/// Wraps each Mandant position together with its archive position, looked up only when
		/// ArchivPositionId is positive. The formerly-deleted flag is passed only for unsaved
		/// positions. Errors from all positions are gathered and thrown together afterwards as one
		/// ArgumentException whose inner exception joins the messages line by line.
		/// </summary>
		private void CreatePositionlist()
		{
			this.positionen.Clear();
			List<string> errorMessageList = new List<string>();

			foreach (GliederungPosition posMandant in this.gliederung.GetPositionen())
			{
				GliederungPosition posArchiv = posMandant.ArchivPositionId > 0 ? this.gliederungArchiv.FindPosition(posMandant.ArchivPositionId) : null;

				PackageGliederungPosition posPackage = new PackageGliederungPosition(this, posMandant, posArchiv, posMandant.Id == 0 && formerlyDeletedPositions.ContainsKey(posMandant), out List<string> errorsPos);
				this.positionen.Add(posPackage);
				errorMessageList.AddRange(errorsPos);
				// Dictionary.Add throws if two Mandant positions resolve to the same archive
				// position, because that archive key would be added twice.
				this.positionenPackageDict.Add(posPackage.Position, posPackage);
				if (posPackage.PositionArchiv != null)
					this.positionenPackageDict.Add(posPackage.PositionArchiv, posPackage);
			}

			if (errorMessageList.Any())
				throw new ArgumentException("Fehler beim Abgleich der Positionen", new Exception(string.Join(Environment.NewLine, errorMessageList)));
		}

		/// <summary>
		/// Zeitstrahl anhand der Positionen in Mandanten- und Archiv Gliederung zusammenstellen, damit eine Toolbox für alle unterschiedlichen Zeiträume generiert werden kann!
		/// </summary>
		public List<DateTime> GetTimeLine()
		{
			var result = new List<DateTime>();
			foreach (var pos in this.Positionen)
			{
				foreach (var date in pos.GetTimeLine())
				{
					if (!result.Contains(date.Date))
						result.Add(date.Date);
				}
			}
			result.Sort();
			return result;
		}

		/// <summary>
		/// Dispatches to the HideProperty overload matching the enum type; any other enum type is
		/// not hidden.
		/// </summary>
		internal bool HidePropertyEnum(Enum propertyEnum)
		{
			if (propertyEnum is DisconnectedGliederungProperties)
				return this.HideProperty((DisconnectedGliederungProperties)propertyEnum);
			if (propertyEnum is DisconnectedGliederungPositionProperties)
				return this.HideProperty((DisconnectedGliederungPositionProperties)propertyEnum);
			if (propertyEnum is DisconnectedGliederungPositiondatenProperties)
				return this.HideProperty((DisconnectedGliederungPositiondatenProperties)propertyEnum);
			return false;
		}

		/// <summary>
		/// Only the five listed Gliederung properties are shown; every other value is hidden.
		/// </summary>
		public bool HideProperty(DisconnectedGliederungProperties property)
		{
			switch (property)
			{
				case DisconnectedGliederungProperties.GliederungString:
				case DisconnectedGliederungProperties.LongGliederungName:
				case DisconnectedGliederungProperties.KurzGliederungName:
				case DisconnectedGliederungProperties.AdditionalToFollowText:
				case DisconnectedGliederungProperties.KontonummerKontorahmen:
					return false;
			}
			return true;
		}
		public bool HideProperty(DisconnectedGliederungPositionProperties property)
		{
			return true;    //Felder werden immer ausgeblendet, da diese nicht deaktiviert werden können
		}
		/// <summary>
		/// Beschriftung is always shown. For Bil and Anh only EbilanzMuster, XbrlKeys and Zeile are
		/// shown as well. For any other type only VorzeichenInvertiert, Kontenzuordnung, Saldierung
		/// and Summenposition are shown, so for a GuV Gliederung Zeile is hidden.
		/// </summary>
		public bool HideProperty(DisconnectedGliederungPositiondatenProperties property)
		{
			if (property == DisconnectedGliederungPositiondatenProperties.Beschriftung)
				return false;

			//Liste aller DisconnectedGliederungPositionDatenProperties ausblenden, die für die jeweilige Gliederung nicht erforderlich sind...
			if (this.gliederung.Typ == Gliederungstyp.Bil || this.gliederung.Typ == Gliederungstyp.Anh)
			{
				return property != DisconnectedGliederungPositiondatenProperties.EbilanzMuster &&
						property != DisconnectedGliederungPositiondatenProperties.XbrlKeys &&
						property != DisconnectedGliederungPositiondatenProperties.Zeile;
			}
			return property != DisconnectedGliederungPositiondatenProperties.VorzeichenInvertiert &&
						property != DisconnectedGliederungPositiondatenProperties.Kontenzuordnung &&
						property != DisconnectedGliederungPositiondatenProperties.Saldierung &&
						property != DisconnectedGliederungPositiondatenProperties.Summenposition;
		}

		/// <summary>
		/// Übernimmt die aktuellen Kontonummern aus dem übergebenen Kontenplan in die Mandanten-Gliederung.
		/// </summary>
		internal void RefreshKontonummern(Kontenplan kontenplan)
		{
			// Only properties of type PropertyGliederungPositionDatenKonten are refreshed; the
			// Kontenplan is stored after all positions have been updated.
			foreach (PackageGliederungPosition pos in this.Positionen)
			{
				foreach (PropertyGliederungPositionDaten propDat in pos.GetPropertiesDatenAll())
				{
					if (propDat is PropertyGliederungPositionDatenKonten)
						((PropertyGliederungPositionDatenKonten)propDat).RefreshKontonummern(kontenplan);
				}
			}
			this.kontenplanKontonummer = kontenplan;
		}

		/// <summary>
		/// Gibt die PackageGliederungPosition für eine Gliederungsposition zurück.
		/// </summary>
		internal PackageGliederungPosition FindPackagePosition(GliederungPosition pos)
		{
			if (pos == null)
				throw new ArgumentNullException("pos");

			PackageGliederungPosition packagePos;
			this.positionenPackageDict.TryGetValue(pos, out packagePos);
			return packagePos;
		}

		/// <summary>
		/// Counts, per EBilanzVersionen value, the positions whose Daten for gueltigAb carry a
		/// non-empty key other than the internal no-E-Bilanz key. Every version starts at 0.
		/// Example: three positions, two with a key for one version, give 2 for that version.
		/// </summary>
		internal Dictionary<EBilanzVersionen, int> CountXbrlKeys(bool fromArchiv, DateTime gueltigAb)
		{
			Dictionary<EBilanzVersionen, int> result = new Dictionary<EBilanzVersionen, int>();
			List<EBilanzVersionen> keys = new List<EBilanzVersionen>();
			foreach (EBilanzVersionen key in Enum.GetValues(typeof(EBilanzVersionen)))
			{
				result.Add(key, 0);
				keys.Add(key);
			}

			foreach (PackageGliederungPosition propPos in this.Positionen)
			{
				var xPropsForFromDate = propPos.GetPropertiesDaten(gueltigAb);

				foreach (PropertyGliederungPositionDaten propDat in xPropsForFromDate) 
				{
					foreach (EBilanzVersionen key in keys)
					{
						string xbrlKey = string.Empty;
						if (!fromArchiv)
							xbrlKey = propDat.Daten.XbrlKeys[key];
						else if (propDat.DatenArchiv != null)
							xbrlKey = propDat.DatenArchiv.XbrlKeys[key];

						if (!string.IsNullOrEmpty(xbrlKey) && xbrlKey != XBRLNames.KeyVallaliaInternNoEBilanz)
							result[key]++;
					}
					// The break limits counting to the first property entry of each position, so a
					// position adds at most 1 per version.
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Can run only once per instance. It removes unselected new positions, logs added
		/// positions and new date ranges, and optionally copies Ebene. It then applies every
		/// selected, enabled property with differing values. A successful assignment also clears
		/// the matching disconnected flag.
		/// </summary>
		internal void AssignProperties()
		{
			if (this.IsAssignedProperties)
				throw new InvalidOperationException("Eigenschaften wurden bereits abgeglichen.");

			List<PropertyGliederungBase> propList = new List<PropertyGliederungBase>();
			propList.AddRange(Array.ConvertAll(new List<PropertyGliederung>(this.Properties).ToArray(), delegate (PropertyGliederung x) { return x; }));

			// A copy is iterated because RemovePosition shrinks the positionen list.
			foreach (PackageGliederungPosition pos in new List<PackageGliederungPosition>(this.Positionen))
			{
				//Neue Position löschen, falls nicht ausgewählt
				if (pos.Position.Id == 0 && !pos.Selected)
					this.RemovePosition(pos);
			}
			#region Protokoll
			foreach (PackageGliederungPosition pos in new List<PackageGliederungPosition>(this.Positionen))
			{
				if (pos.Position.Id == 0)
				{
					this.Protokoll.AddProtokoll(ProtokollGliederung.Areas.AddPosition, " - " +
																pos.Nummer +
																" (" +
																pos.GliederungstextProtokoll +
																")", false);
					continue;
				}

				//neuer Zeitraum protokollieren...
				foreach (GliederungPositionDaten dat in pos.Position.Daten)
				{
					// Daten with Id 0 have not been saved yet, so each one is logged as a new date
					// range.
					if (dat.Id == 0)
					{
						this.Protokoll.AddProtokoll(ProtokollGliederung.Areas.AddPositionZeitraum, " - " +
																	pos.Nummer +
																	" (" +
																	pos.GliederungstextProtokoll +
																	") Gültig ab: " +
																	dat.GueltigAb.ToString("dd.MM.yyyy"), false);
					}
				}
			}
			#endregion

			foreach (PackageGliederungPosition pos in this.Positionen)
			{
				#region Protokoll
				// With AssignEbenen set, the package Ebene overwrites the Mandant Ebene wherever
				// they differ, and the change is logged with both values.
				if (this.AssignEbenen)
				{
					int valMandant = pos.Position.Ebene;
					int valArchiv = pos.Ebene;
					if (valMandant != valArchiv)
					{
						pos.Position.Ebene = pos.Ebene;

						this.Protokoll.AddProtokoll(ProtokollGliederung.Areas.PositionseinstellungChangeEbene, " - " +
																		  pos.Nummer +
																		  " (" +
																		  pos.GliederungstextProtokoll +
																		  ")" +
																		  " von Ebene " + valMandant + " auf Ebene " + valArchiv + " geändert.", false);
					}
				}
				#endregion

				propList.AddRange(Array.ConvertAll(new List<PropertyGliederungPosition>(pos.Properties).ToArray(), delegate (PropertyGliederungPosition x) { return x; }));
				propList.AddRange(Array.ConvertAll(new List<PropertyGliederungPositionDaten>(pos.GetPropertiesDatenAll()).ToArray(), delegate (PropertyGliederungPositionDaten x) { return x; }));
			}
			foreach (PropertyGliederungBase prop in propList)
			{
				if (prop.SelectedDisabled)
					continue;
				if (!prop.Selected)
					continue;
				if (!prop.HasDifferentValues)
					continue;

				if (prop.AssignPropertyValue())
					prop.RemoveFromDisconnectedProperty();
			}
			// The flag is set even when some AssignPropertyValue calls returned false.
			this.IsAssignedProperties = true;
		}

		internal void AddForSetDisconnectedProperties(GliederungPosition pos)
		{
			if (pos == null)
				throw new ArgumentNullException("pos");

			// Adds the position only once, so repeated calls for the same position are harmless.
			if (!this.checkSetDisconnectedProperties.ContainsKey(pos))
				this.checkSetDisconnectedProperties.Add(pos, null);
		}

		/// <summary>
		/// Setzt und verknüpft die DisconnectedProperties in der Mandanten-Gliederung wie in der Archiv-Gliederung.
		/// </summary>
		private void SetDisconnectedProperties()
		{
			// Only positions that already exist (Id not 0) and have an archive counterpart are
			// handled. Each differing Daten property is flagged as disconnected when its case
			// condition holds. Flagged properties that are selected and enabled get deselected, so
			// AssignProperties skips them.
			foreach (GliederungPosition pos in this.checkSetDisconnectedProperties.Keys)
			{
				if (pos.Id == 0)
					continue;
				
				PackageGliederungPosition packagePos = this.FindPackagePosition(pos);
				if (packagePos == null || packagePos.PositionArchiv == null)
					continue;
				foreach (PropertyGliederungPositionDaten propDat in packagePos.GetPropertiesDatenAll())
				{
					if (!propDat.HasDifferentValues)
						continue;

					bool set = false;
					switch (propDat.Property)
					{
						// Gliederungszeitraum is never flagged, so set stays false and its
						// selection is kept.
						case DisconnectedGliederungPositiondatenProperties.Gliederungszeitraum:
							//Datum kann nicht in der Mandanten-Gliederung gesetzt werden, sondern muss aus der Archiv-Gliederung in die Mandanten-Gliederung übernommen werden....
							//(Wird beim Aufbau der Mandanten-Neu-Gliederung mit dem Datum aus der Archiv-Gliederung berücksichtigt!)
							break;
						case DisconnectedGliederungPositiondatenProperties.Beschriftung:
							if (propDat.Daten.Gliederung.Typ != Gliederungstyp.Bil && propDat.Daten.Gliederung.Typ != Gliederungstyp.Anh)
								break;
							propDat.Daten.DisconnectedProperties |= propDat.Property;
							set = true;
							break;
						case DisconnectedGliederungPositiondatenProperties.Zeile:
							if (propDat.Daten.Gliederung.Typ != Gliederungstyp.Bil)
								break;
							propDat.Daten.DisconnectedProperties |= propDat.Property;
							set = true;
							break;
						case DisconnectedGliederungPositiondatenProperties.Infotext:
							if (string.IsNullOrEmpty(propDat.Daten.Infotext))
								break;
							propDat.Daten.DisconnectedProperties |= propDat.Property;
							set = true;
							break;
						case DisconnectedGliederungPositiondatenProperties.Formel:
						case DisconnectedGliederungPositiondatenProperties.FormelErlauben:
							if (!propDat.Daten.FormelErlauben || string.IsNullOrEmpty(propDat.Daten.Formel))
								break;
							propDat.Daten.DisconnectedProperties |= propDat.Property;
							set = true;
							break;
						case DisconnectedGliederungPositiondatenProperties.WertUebernahmeKonten:
							// WertUebernahmeKonten is flagged only for GuV Daten whose own value
							// is not None, when archive Daten are missing or have None.
							if (propDat.Daten.Gliederung.Typ != Gliederungstyp.GuV || propDat.Daten.WertUebernahmeKonten == GliederungWertUebernahmeKonten.None || (propDat.DatenArchiv != null && propDat.DatenArchiv.WertUebernahmeKonten != GliederungWertUebernahmeKonten.None))
								break;
							propDat.Daten.DisconnectedProperties |= propDat.Property;
							set = true;
							break;
						case DisconnectedGliederungPositiondatenProperties.VorzeichenInvertiert:
						case DisconnectedGliederungPositiondatenProperties.Kontenzuordnung:
						case DisconnectedGliederungPositiondatenProperties.Summenposition:
						case DisconnectedGliederungPositiondatenProperties.Saldierung:
						case DisconnectedGliederungPositiondatenProperties.XbrlKeysAusgesetzt:
						case DisconnectedGliederungPositiondatenProperties.Inaktiv:
						case DisconnectedGliederungPositiondatenProperties.EbilanzMuster:
							propDat.Daten.DisconnectedProperties |= propDat.Property;
							set = true;
							break;
					}
					// Deselection happens only for flagged properties whose selection is not
					// disabled.
					if (set && propDat.Selected && !propDat.SelectedDisabled)
						propDat.Selected = false;
				}
			}
		}
	}
}
