/*
 * Supplies the UStVA generator with data and checks taken from a BuchungManagement and its
 * FibuService. It also provides two helper variants, first and second, that each work on a
 * dictionary mapping a booking to whether it is an original plus its original booking. Each helper
 * is created on first access and kept until its dispose method runs. In a helper, CheckUStVA
 * records that dictionary, asks the service which UStVA additions each booking carries, zeroes 13b
 * markers the service did not confirm and may show a dialog. The later steps (pool deletion,
 * updates before and after saving) read the state CheckUStVA left, and CheckUStVA_Clear or Dispose
 * resets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.UStVA;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Every data access is forwarded to the management's FibuService or DataFactory, so the
	/// management must stay alive as long as this generator is used.
	/// </summary>
	sealed class UStVAGeneratorInternal : Vallalia.Rechnungswesen.UStVA.UStVAGenerator
	{
		internal UStVAGeneratorInternal(BuchungManagement management, long mandantId)
			: base(mandantId)
		{
			// A null management is rejected here, so every forwarding member below can dereference
			// it without a check until Dispose sets it to null.
			this.Management = management ?? throw new ArgumentNullException("management");
		}

		/// <summary>
		/// After Dispose the management is null, so reading this property then throws a
		/// NullReferenceException.
		/// </summary>
		public override Vallalia.Data.IDataFactory DataFactory => this.Management.DataFactory;

		private BuchungManagement Management { get; set; }

		protected internal override bool LoadIsActiveUStVASecond(short year)
		{
			return this.Management.FibuService.IsActiveUStVASecond(this.MandantId, year);
		}

		protected internal override bool LoadIsUStVASecondActivationRunning(long mandantid, out string text)
		{
			return this.Management.FibuService.IsUStVASecondActivationRunning(mandantid, out text);
		}

		protected internal override DateTime GetLetzteUStVAAbgabeDateTime(long mandantId, int year)
		{
			return this.Management.FibuService.GetLetzteUStVAAbgabeDateTime(mandantId, year);
		}

		protected internal override List<long> LoadIsMigrationAltePgUStVA(IEnumerable<long> buchungIds)
		{
			return this.Management.FibuService.UStVASecond_IsMigrationAltePgUStVA(buchungIds);
		}

		protected override List<Steuerschluessel> LoadSteuerschluessel(ArchivKennzeichnen archivKz)
		{
			return this.Management.FibuService.GetSteuerschluessels(archivKz).ToList();
		}

		protected override Dictionary<long, Konto> LoadKonten(IEnumerable<long> kontenIds)
		{
			// The null check happens before the call so a missing id list fails with an
			// ArgumentNullException naming the parameter.
			if (kontenIds == null)
				throw new ArgumentNullException("kontenIds");

			return this.Management.CheckLoadKonten(kontenIds, false);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// The reference is dropped after the base dispose so the base can still use the
			// management while it disposes.
			this.Management = null;
		}

		#region UStVAHelperFirst

		private UStVAHelper uStVAFirst;

		protected override UStVAHelper UStVAFirst
		{
			get
			{
				// Built on first access and reused afterwards; DisposeUStVAFirst resets the field
				// so the next access builds a fresh helper with empty check state.
				return this.uStVAFirst ?? (this.uStVAFirst = new UStVAHelperFirst(this));
			}
		}

		protected override void DisposeUStVAFirst()
		{
			if (this.uStVAFirst != null)
			{
				this.uStVAFirst.Dispose();
				this.uStVAFirst = null;
			}
		}

		/// <summary>
		/// Holds the result of the last CheckUStVA call between the separate workflow steps, so one
		/// instance serves one check at a time.
		/// </summary>
		private sealed class UStVAHelperFirst : UStVAHelper
		{
			/// <summary>
			/// Filled by the dialog in CheckUStVA; its pool periods drive CheckUStVA_CheckDelPool
			/// and its corrections, keyed by booking guid, drive the two update steps.
			/// </summary>
			private UStVAFirst_ContainerDoIt checkUStVA_ContainerDoIt;
			private Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> checkUStVA_BuchungenMitOriginal;

			internal UStVAHelperFirst(UStVAGeneratorInternal generator)
			{
				this.Generator = generator ?? throw new ArgumentNullException("generator");
			}

			private UStVAGeneratorInternal Generator { get; set; }

			/// <inheritdoc/>
			protected internal override bool CheckZM(System.Windows.Forms.IWin32Window owner, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal, bool showMsgBox)
			{
				return UStVAHandler.CheckZM(owner, buchungenMitOriginal, showMsgBox);
			}

			/// <inheritdoc/>
			protected internal override bool Check13B(System.Windows.Forms.IWin32Window owner, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal, bool showMsgBox)
			{
				return UStVAHandler.Check13B(owner, buchungenMitOriginal, showMsgBox);
			}

			protected internal override bool IsUStVAInPool(IEnumerable<long> buchungIds, bool isRemoving)
			{
				if (buchungIds == null)
					throw new ArgumentNullException("buchungIds");

				// An empty id list answers false without a service call.
				if (!buchungIds.Any())
					return false;

				return this.Generator.Management.FibuService.UStVAFirst_CheckUStVAInPool(buchungIds, isRemoving);
			}

			protected internal override bool CheckUStVA(System.Windows.Forms.IWin32Window owner, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal)
			{
				this.checkUStVA_ContainerDoIt = null;
				// Stored so CheckUStVA_DoFirstUpdates and CheckUStVA_DoLastUpdates can match
				// corrections to bookings later.
				this.checkUStVA_BuchungenMitOriginal = buchungenMitOriginal;

				UStVAFirst_ContainerCheck checkDialoge = this.Generator.Management.FibuService.UStVAFirst_CheckUStVA(buchungenMitOriginal);
				// The 13b check runs only when the service returned a container; without one, all
				// 13b markers are kept as they are.
				if (checkDialoge != null)
				{
					foreach (var buchung in from x in buchungenMitOriginal where !x.Value.isOriginal select x.Key)
					{
						// Only non-original bookings that already have a nonzero id and a set 13b
						// marker are considered. A marker is kept only if the service's entry for
						// the booking's guid includes the UStVA13b flag; otherwise it is zeroed
						// and the preferred date is worked out again, with its three out values
						// discarded.
						if (buchung.GetBuchungId() != 0L && buchung.UStVA13B != 0)
						{
							if (!(checkDialoge.Ustvadialoge.TryGetValue(buchung.TemporaryGuid, out var zusatz) && (zusatz & UStVABuchungsZusatz.UStVA13b) == UStVABuchungsZusatz.UStVA13b))
							{
								buchung.UStVA13B = 0;// es muß vom Nutzer eingerückt werden (Der Handler hat geprüft/nachgefragt, ob der Benutzer MÜNuten will (ggf. automatisch))
								BuchungBilanz.InvestigateUStVAPreferredDate(buchung, out var _, out var _, out var _);
							}
						}
					}
				}

				// A fresh container is created before the dialog and passed by ref so the dialog
				// can fill or replace it. When no dialog is needed, the later steps see an empty,
				// non-null container.
				this.checkUStVA_ContainerDoIt = new UStVAFirst_ContainerDoIt();
				{
					if (checkDialoge?.Ustvadialoge?.Any() == true)
					{
						// Cancelling the dialog makes the whole check return false; the stored
						// dictionary and container stay set until CheckUStVA_Clear.
						if (!UStVAFirst_Handler.ShowDialog(owner, this.Generator.Management, buchungenMitOriginal.Select(x => (x.Key, x.Value.isOriginal)), checkDialoge, ref this.checkUStVA_ContainerDoIt))
							return false;
					}
				}
				return true;
			}

			protected internal override bool CheckUStVA_CheckDelPool(System.Windows.Forms.IWin32Window owner)
			{
				if (this.checkUStVA_ContainerDoIt != null && this.checkUStVA_ContainerDoIt.LoeschenPoolUStVAZeitraeume?.Any() == true)
				{
					// Periods are removed one after another; a failed deletion stops at once and
					// returns false, leaving periods handled earlier already deleted.
					foreach (var zeitraum in this.checkUStVA_ContainerDoIt.LoeschenPoolUStVAZeitraeume.Keys)
					{
						if (!this.LoeschenUStVAAbgabeMitStornoBuchung(this.Generator.MandantId, zeitraum, UStVAFormularArt.Normal, out var stornoFehler))
							return false;

						// Storno errors after a successful deletion are only shown to the user,
						// and the loop goes on with the next period.
						if (stornoFehler.Count > 0)
							System.Windows.Forms.MessageBox.Show(owner, "Die Verbuchung der Anmeldung konnte aus folgendem Grund nicht in der Buchhaltung storniert werden:\n\n" + string.Join("\r\n", stornoFehler), "Storno Anmeldungswerte aus Fibu", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
					}
				}
				return true;
			}

			protected internal override void CheckUStVA_DoFirstUpdates()
			{
				if (this.checkUStVA_ContainerDoIt != null && this.checkUStVA_ContainerDoIt.Korrekturen?.Any() == true)
				{
					foreach (var kvp in this.checkUStVA_BuchungenMitOriginal)
					{
						// Only bookings that have an original are handled before saving; the
						// correction written for each matched guid is removed so
						// CheckUStVA_DoLastUpdates does not write it again.
						if (kvp.Value.originalBuch != null)
						{
							foreach (var original in GetBuchungenByGuids(new[] { kvp.Key }, this.checkUStVA_ContainerDoIt.Korrekturen.Keys.ToList()))
							{
								var buchungOrigModifiedOrRemoved = kvp.Key;
								BuchungBilanzBase buchungOrigOriginal;
								// The matched guid names either the original booking itself or one
								// of its Teilbuchungen. If it matches neither, the correction is
								// left for the step after saving.
								if (original.Key == kvp.Value.originalBuch.TemporaryGuid)
									buchungOrigOriginal = kvp.Value.originalBuch;
								else
									buchungOrigOriginal = kvp.Value.originalBuch.Teilbuchungen.FirstOrDefault(x => x.TemporaryGuid == original.Key);

								if (buchungOrigOriginal != null)
								{
									this.WriteUSTVAKorrektur(buchungOrigModifiedOrRemoved, buchungOrigOriginal, this.checkUStVA_ContainerDoIt.Korrekturen[original.Key]);
									this.checkUStVA_ContainerDoIt.Korrekturen.Remove(original.Key);
								}
							}
						}
					}
				}
			}

			protected internal override void CheckUStVA_DoLastUpdates(IEnumerable<BuchungBilanz> savedBuchungen)
			{
				if (this.checkUStVA_ContainerDoIt != null && this.checkUStVA_ContainerDoIt.Korrekturen?.Any() == true)
				{
					// Update Keys
					foreach (var buchungBilanzOrigOld in this.checkUStVA_BuchungenMitOriginal.Keys.ToList())
					{
						// With no saved bookings the keys stay unchanged.
						var buchungBilanzOrigToRemove = savedBuchungen == null ? null : savedBuchungen.FirstOrDefault(x => x.TemporaryGuid == buchungBilanzOrigOld.TemporaryGuid);
						if (buchungBilanzOrigToRemove != null)
						{
							this.checkUStVA_BuchungenMitOriginal.Add(buchungBilanzOrigToRemove, this.checkUStVA_BuchungenMitOriginal[buchungBilanzOrigOld]);
							this.checkUStVA_BuchungenMitOriginal.Remove(buchungBilanzOrigOld);
						}
					}

					// Every correction still left is written here, including those for bookings
					// without an original, where the original passed on is null.
					foreach (var kvp in this.checkUStVA_BuchungenMitOriginal)
					{
						foreach (var br in GetBuchungenByGuids(new[] { kvp.Key }, this.checkUStVA_ContainerDoIt.Korrekturen.Keys.ToList()))
						{
							var buchungOrigModifiedOrRemoved = kvp.Key;
							BuchungBilanzBase buchungOrigOriginal = null;
							if (kvp.Value.originalBuch != null)
							{
								if (br.Key == kvp.Value.originalBuch.TemporaryGuid)
									buchungOrigOriginal = kvp.Value.originalBuch;
								else
									buchungOrigOriginal = kvp.Value.originalBuch.Teilbuchungen.FirstOrDefault(x => x.TemporaryGuid == br.Key);
							}
							this.WriteUSTVAKorrektur(buchungOrigModifiedOrRemoved, buchungOrigOriginal, this.checkUStVA_ContainerDoIt.Korrekturen[br.Key]);
							this.checkUStVA_ContainerDoIt.Korrekturen.Remove(br.Key);
						}
					}
				}
			}

			protected internal override void CheckUStVA_Clear()
			{
				this.checkUStVA_ContainerDoIt = null;
				this.checkUStVA_BuchungenMitOriginal = null;
			}

			private void WriteUSTVAKorrektur(BuchungBilanzBase buchungBilanzsavedOrRemoved, BuchungBilanzBase buchungBilanzOriginal, UStVAKorrektur korrekturstatus)
			{
				if (buchungBilanzsavedOrRemoved == null)
					throw new ArgumentNullException("buchungBilanzsavedOrRemoved");

				this.Generator.Management.FibuService.UStVAFirst_WriteUSTVAKorrektur(buchungBilanzsavedOrRemoved, buchungBilanzOriginal, korrekturstatus);
			}

			/// <summary>
			/// The out list holds storno errors, which the caller shows separately from the boolean
			/// result.
			/// </summary>
			private bool LoeschenUStVAAbgabeMitStornoBuchung(long mandantId, int zeitraum, UStVAFormularArt art, out List<string> stornoFehler)
			{
				return this.Generator.Management.FibuService.UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(mandantId, zeitraum, art, out stornoFehler);
			}

			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);

				// Clearing the check state before dropping the generator frees the stored
				// dictionary and container.
				this.CheckUStVA_Clear();

				this.Generator = null;
			}
		}

		#endregion

		#region UStVAHelperSecond

		private UStVAHelper uStVASecond;

		protected override UStVAHelper UStVASecond
		{
			get
			{
				// Same lazy creation and reset as UStVAFirst, but with the second helper.
				return this.uStVASecond ?? (this.uStVASecond = new UStVAHelperSecond(this));
			}
		}

		protected override void DisposeUStVASecond()
		{
			if (this.uStVASecond != null)
			{
				this.uStVASecond.Dispose();
				this.uStVASecond = null;
			}
		}

		private sealed class UStVAHelperSecond : UStVAHelper
		{
			/// <summary>
			/// Meldungen the dialog chose to remove from the pool, as pairs of original and new
			/// Meldung; consumed by CheckUStVA_CheckDelPool.
			/// </summary>
			private IEnumerable<(UStVASecondMeldung original, UStVASecondMeldung newMeldung)> loeschenMeldungenImPool;
			private Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> checkUStVA_BuchungenMitOriginal;

			internal UStVAHelperSecond(UStVAGeneratorInternal generator)
			{
				this.Generator = generator ?? throw new ArgumentNullException("generator");
			}

			private UStVAGeneratorInternal Generator { get; set; }

			/// <inheritdoc/>
			protected internal override bool CheckZM(System.Windows.Forms.IWin32Window owner, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal, bool showMsgBox)
			{
				return UStVAHandler.CheckZM(owner, buchungenMitOriginal, showMsgBox);
			}

			/// <inheritdoc/>
			protected internal override bool Check13B(System.Windows.Forms.IWin32Window owner, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal, bool showMsgBox)
			{
				return UStVAHandler.Check13B(owner, buchungenMitOriginal, showMsgBox);
			}

			protected internal override bool IsUStVAInPool(IEnumerable<long> buchungIds, bool isRemoving)
			{
				if (buchungIds == null)
					throw new ArgumentNullException("buchungIds");

				if (!buchungIds.Any())
					return false;

				// Unlike the first variant, the mandant id is passed along and isRemoving is not
				// forwarded.
				return this.Generator.Management.FibuService.UStVASecond_IsUStVAInPool(this.Generator.MandantId, buchungIds);
			}

			protected internal override bool CheckUStVA(System.Windows.Forms.IWin32Window owner, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal)
			{
				this.loeschenMeldungenImPool = null;
				this.checkUStVA_BuchungenMitOriginal = buchungenMitOriginal;

				// The service returns the UStVA additions keyed by booking or Teilbuchung guid,
				// and it is queried for every pair, original or not.
				var korrekturDialoge = this.Generator.Management.FibuService.UStVASecond_CheckUStVADialoge(buchungenMitOriginal.Select(x => (x.Key, x.Value.isOriginal)));
				foreach (var buchung in from x in buchungenMitOriginal where !x.Value.isOriginal select x.Key)
				{
					// The main booking and each of its Teilbuchungen are checked, skipping deleted
					// ones. There is no id requirement here, so unsaved bookings are included.
					foreach (BuchungBilanzBase br in new BuchungBilanzBase[] { buchung }.Union(buchung.Teilbuchungen))
					{
						if (br.UStVA13B != 0)
						{
							if (!br.Geloescht)
							{
								if (!(korrekturDialoge.TryGetValue(br is BuchungBilanz bh ? bh.TemporaryGuid : ((BuchungBilanzTeil)br).TemporaryGuid, out var zusatz) && (zusatz & UStVABuchungsZusatz.UStVA13b) == UStVABuchungsZusatz.UStVA13b))
								{
									br.UStVA13B = 0;// es muß vom Nutzer eingerückt werden (Der Handler hat geprüft/nachgefragt, ob der Benutzer MÜNuten will (ggf. automatisch))
									BuchungBilanz.InvestigateUStVAPreferredDate(br, out var _, out var _, out var _);
								}
							}
						}
					}
				}

				if (korrekturDialoge.Count > 0)
				{
					// Each entry counts as deleted when it belongs to an original or is marked
					// Geloescht, and it carries the addition the service reported for its guid.
					var buchungUStVAs = new List<(BuchungBilanzBase br, bool deleted, UStVABuchungsZusatz zusatz)>();
					foreach (var buchungOrig in buchungenMitOriginal)
					{
						foreach (var br in GetBuchungenByGuids(new[] { buchungOrig.Key }, korrekturDialoge.Keys.ToList()))
							buchungUStVAs.Add((br.Value, buchungOrig.Value.isOriginal || br.Value.Geloescht, korrekturDialoge[br.Key]));
					}

					var letzte13bEinstellung = this.Generator.Management.MaskeSettings?.Letzte13BEinstellung ?? 0;
					// The stored setting is turned into a flag: 0, or no settings at all, gives
					// true, and any other value gives false. After the dialog it is written back
					// the other way, so true becomes 0 and false becomes 1.
					var letzteUStVAKorrektur = (this.Generator.Management.MaskeSettings?.LetzteUStVAKorrektur ?? 0) == 0;
					// On cancel the method returns before writing back, so the user's previous 13b
					// choice and correction choice stay stored.
					if (!UStVASecond_Handler.ShowDialog(owner, this.Generator, buchungUStVAs, this.Generator.Management.Wirtschaftsjahr.KontenplanId, ref letzte13bEinstellung, ref letzteUStVAKorrektur, out this.loeschenMeldungenImPool))
						return false;

					if (this.Generator.Management.MaskeSettings != null)
					{
						this.Generator.Management.MaskeSettings.Letzte13BEinstellung = letzte13bEinstellung;
						this.Generator.Management.MaskeSettings.LetzteUStVAKorrektur = letzteUStVAKorrektur == false ? 1 : 0;
					}
				}
				return true;
			}

			protected internal override bool CheckUStVA_CheckDelPool(System.Windows.Forms.IWin32Window owner)
			{
				if (this.loeschenMeldungenImPool != null && this.loeschenMeldungenImPool.Any())
				{
					// The new Meldung's id is used when present, otherwise the original's, and
					// duplicates are removed. Unlike the first variant, a failed reset shows the
					// errors and returns false.
					if (!this.Generator.Management.FibuService.UStVASecond_ResetMeldungMitStornoBuchung(this.loeschenMeldungenImPool.Select(x => x.newMeldung?.Id ?? x.original.Id).Distinct(), out var stornoFehler))
					{
						System.Windows.Forms.MessageBox.Show(owner, "Die Verbuchung der Anmeldung konnte aus folgendem Grund nicht in der Buchhaltung storniert werden:\n\n" + string.Join("\r\n", stornoFehler), "Storno Anmeldungswerte aus Fibu", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
						return false;
					}

					if (this.checkUStVA_BuchungenMitOriginal != null)
					{
						// Main bookings and their Teilbuchungen are gathered into one list so each
						// is reloaded by id.
						var allBuchungen = this.checkUStVA_BuchungenMitOriginal.Keys.Select(x => (BuchungBilanzBase)x).Union(this.checkUStVA_BuchungenMitOriginal.Keys.SelectMany(x => x.Teilbuchungen).Select(x => x)).ToList();
						if (allBuchungen.Count > 0)
						{
							var dictBr = this.Generator.Management.FibuService.LoadBuchungen(allBuchungen.Select(x => x.Id), false, false);
							foreach (var br in allBuchungen)
							{
								// Bookings the service does not return keep their current
								// UStVAZeitraum.
								if (dictBr.TryGetValue(br.Id, out var brSaved))
									br.UStVAZeitraum = brSaved.UStVAZeitraum;// nach dem Löschen des Pools muss der Wert nachgesetzt werden !!!
							}
						}
					}
				}
				return true;
			}

			/// <summary>
			/// This variant does no work before or after saving, so both update steps are empty.
			/// </summary>
			protected internal override void CheckUStVA_DoFirstUpdates()
			{
			}

			protected internal override void CheckUStVA_DoLastUpdates(IEnumerable<BuchungBilanz> savedBuchungen)
			{
			}

			protected internal override void CheckUStVA_Clear()
			{
				this.loeschenMeldungenImPool = null;
				this.checkUStVA_BuchungenMitOriginal = null;
			}

			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);

				this.CheckUStVA_Clear();

				this.Generator = null;
			}
		}

		#endregion
	}
}
