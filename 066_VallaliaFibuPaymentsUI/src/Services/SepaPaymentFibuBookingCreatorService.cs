/*
 * Turns SEPA payment transaction files into clearing bookings for the ledger, one header booking
 * per transaction item. CreateBookings walks every transaction item, fills in missing discount
 * accounts and tax keys through PrepareSkontoInformationen, and builds a header booking. It adds
 * sub-bookings for split or discount cases and attaches OPOS payment records to whichever booking
 * carries the amounts. SetSollHabenKennzeichen picks debit or credit from the payment type and the
 * amount's sign, and each finished header is validated through the ledger repository before it is
 * collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Fibu.Payments.UI.Models;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Sachkonten;
using DrariRia;

namespace Vallalia.Fibu.Payments.UI.Services
{
	internal class SepaPaymentFibuBookingCreatorService:ServiceBase
	{
		/// <summary>
		/// Source files whose transaction items are all booked in one CreateBookings call.
		/// </summary>
		private readonly IList<SepaPaymentTransactionFile> _files;
		private readonly SepaPaymentSettings _settings;
		private readonly Wirtschaftsjahr _wj;

		public SepaPaymentFibuBookingCreatorService(IList<SepaPaymentTransactionFile> files, SepaPaymentSettings settings, Wirtschaftsjahr wj)
		{
			_files = files;
			_settings = settings;
			_wj = wj;
		}

		/// <summary>
		/// Builds one validated BuchungBilanz per transaction item and throws SepaPaymentException
		/// on the first item that breaks a rule, so no partial list is ever returned.
		/// </summary>
		public IList<BuchungBilanz> CreateBookings()
		{
			var _buchungsList = new List<BuchungBilanz>();
			// Discounts carry tax for every payment type except Ausgangsrechnung.
			bool isSkontoSteuer = _settings.PaymentType != SepaPaymentType.Ausgangsrechnung;
			var vart = _wj.Versteuerungsart;
			// Any Versteuerungsart other than Kein sets this flag, which decides whether discount
			// tax keys are kept and whether several discount groups force a split.
			bool isAnlagen = vart != Versteuerungsart.Kein;
			// Tax keys go on the bookings only when the discount carries tax. That means TORDEREL
			// taxation, or a quarterly prepayer whose VersteuerungAb falls after the clearing
			// booking date.
			bool isStBuchung = isSkontoSteuer && (vart == Versteuerungsart.VersteuerungPerTorderel || (vart == Versteuerungsart.VierteljahresvorausZahler && _wj.VersteuerungAb > _settings.GetClearingBookingDate()));
			using (var fdr = ResolveRepository<IFibuDatenRepository>())
				foreach (var item in _files.SelectMany(x => x.TransactionItems))
				{
					var items = item.GetTransactionBookingItems(isSkontoSteuer);

					// One transaction may settle only one OPOS account, because the header takes
					// its account and interim account from the first booking item.
					if (items.Select(x => x.OposId).Distinct().Count() > 1)
						throw new SepaPaymentException("Eine Transaktion darf nicht mehr als ein Oposkonto enthalten :: " + item.NoteToPayee);

					// Passes isAnlagen as the tax flag, so tax keys on discount lines are cleared
					// when the Versteuerungsart is Kein.
					PrepareSkontoInformationen(items, isAnlagen);

					var headerBuchung = CreateBuchung(item, null);
					// The header stores the absolute net amount; the sign is expressed only
					// through the debit/credit flag set below from the gross amount.
					headerBuchung.Betrag = Math.Abs(item.NettoPaymentAmount);
					headerBuchung.KontoId = items.First().OposId;
					headerBuchung.GKontoId = items.First().InterimKontoId;
					headerBuchung.Zusatztext = "Clearing, RE: " + string.Join(",", items.SelectMany(x=>x.GetBookings()).Select(x=>x.DataItem.BelegNumber).Distinct());
					SetSollHabenKennzeichen(item.BruttoPaymentAmount, headerBuchung, true);

					foreach (var eb in items)
					{
						// Groups the discount-bearing lines by tax key and discount account; a
						// missing tax key is treated as 0 so such lines share one group.
						var skontoItems = eb.GetBookings().Where(x => x.DetailsItem.DiscountAmount.GetValueOrDefault() != 0).GroupBy(x => new
						                                                                                                          {
																																	SteuerschluesselId = x.DetailsItem.SteuerschluesselId.GetValueOrDefault() , 
																																	x.DetailsItem.SkontoKontoId}).Select(x=> new {Key = x.Key, Value = x.ToList()}).ToList();
						var skontoTotal = skontoItems.SelectMany(x=>x.Value).Sum(x=>x.DetailsItem.DiscountAmount.GetValueOrDefault());
						// A split is needed when several discount groups exist under taxation,
						// when any discount account is one that IsAnlagSkonto accepts, or when the
						// discount has the opposite sign to the net amount. For example, Netto 100
						// with a total discount of -3 gives a negative ratio and forces a split.
						bool needsTeilbuchung = (isAnlagen && skontoItems.Count > 1) 
												|| (skontoItems.Count > 0 && skontoItems.Any(x=>OposAusgleichService.IsAnlagSkonto(x.Key.SkontoKontoId)))
												|| (skontoTotal != 0 && eb.Netto != 0 && skontoTotal / eb.Netto < 0);
						IBuchung buchung = headerBuchung;
						// Without several items or a split, the header itself is the booking that
						// receives the tax key and discount data.
						if (items.Count > 1 || needsTeilbuchung)
						{
							var nettoBetrag = eb.Netto;

							buchung = headerBuchung.CreateTeilbuchung();
							// Keeps the header's loaded account object only when the interim
							// account matches; otherwise clears it and sets just the id.
							buchung.GKonto = eb.InterimKontoId == headerBuchung.GKontoId ? headerBuchung.GKonto : null;
							buchung.GKontoId = eb.InterimKontoId;
							buchung.Betrag = Math.Abs(nettoBetrag);
							((BuchungBilanzBase) buchung).Zusatztext = headerBuchung.Zusatztext;
							buchung.ZusatzInfo.IgnoreOpos = true;
							SetSollHabenKennzeichen(nettoBetrag, buchung, false);

							foreach (var group in eb.GetBookings().GroupBy(x => x.DataItem.OposZahlungsplanId, x => x.DetailsItem, (x, y) => new {ZahlungsplanId = x, Value = y}))
							{
								var ob = new OposBuchung
								{
									Belegdatum = _settings.GetClearingBookingDate(),
									Buchung = (BuchungBilanzBase) buchung,
									OposZahlungsplanId = group.ZahlungsplanId,
									Zahlungsbetrag = group.Value.Sum(x => x.NettoPaymentAmount),
									Skontobetrag = needsTeilbuchung ? 0 : group.Value.Sum(x => x.DiscountAmount.GetValueOrDefault()),
									Quelle = Buchungsquellen.WirtschaftsprüfungsIdb,

								};
								item.AddOposBuchung(ob);
							}
						}

						if (isStBuchung)
							buchung.SteuerschluesselId = eb.SteuerschluesselId;

						if (needsTeilbuchung)
						{
							// Each discount group becomes its own sub-booking, linked to the
							// item's booking through HauptbuchungSplitt and posted against the
							// group's discount account.
							foreach (var skontoItem in skontoItems)
							{
								var sktItem = skontoItem.Value.Sum(x => x.DetailsItem.DiscountAmount.GetValueOrDefault());
								var teilBuchung = headerBuchung.CreateTeilbuchung() as BuchungBilanzTeil;
								teilBuchung.HauptbuchungSplitt = (BuchungBilanzBase) buchung;
								teilBuchung.KostenstelleId = eb.KostenstelleId;
								teilBuchung.KostentraegerId = eb.KostentraegerId;
								teilBuchung.Betrag = Math.Abs(sktItem);
								teilBuchung.KontoId = buchung.KontoId;
								teilBuchung.GKontoId = skontoItem.Key.SkontoKontoId;
								teilBuchung.Zusatztext = "Skontobuchung zur Erfassung [HbSplittNr]";
								teilBuchung.ZusatzInfo.Kommentare.Clear();
								teilBuchung.SteuerschluesselId = skontoItem.Key.SteuerschluesselId;
								teilBuchung.ZusatzInfo.IgnoreOpos = true;
								teilBuchung.UStVA13B = eb.UstVa13B;
								this.SetSollHabenKennzeichen(sktItem, teilBuchung, false);
								foreach (var @group in skontoItem.Value.GroupBy(x => x.DataItem.OposZahlungsplanId, y => y.DetailsItem, (x, y) => new {ZahlungsplanId = x, Value = y}))
								{
									var ob = new OposBuchung
									{
										Belegdatum = _settings.GetClearingBookingDate(),
										Buchung = teilBuchung,
										OposZahlungsplanId = @group.ZahlungsplanId,
										Skontobetrag = @group.Value.Sum(x => x.DiscountAmount.GetValueOrDefault()),
										Quelle = Buchungsquellen.WirtschaftsprüfungsIdb
									};
									item.AddOposBuchung(ob);
								}
							}

							// Recomputed after each booking item, so once the loop ends the header
							// equals the sum of all sub-bookings created so far.
							headerBuchung.Betrag = headerBuchung.BetragTeilbuchungen;
						}

						else if (skontoItems.Count == 1)
						{
							var skontoItem = skontoItems.Single();
							var skontoInfos = buchung.ZusatzBetraege.GetOrCreateZusatz(BuchungBilZusatzBetraege.Skonto);
							var skontoAmount = skontoItem.Value.Sum(x => x.DetailsItem.DiscountAmount.GetValueOrDefault());
							skontoInfos.KontoId = skontoItem.Key.SkontoKontoId;
							skontoInfos.Betrag = skontoAmount;
							buchung.KostenstelleId = eb.KostenstelleId;
							buchung.KostentraegerId = eb.KostentraegerId;

							if (isAnlagen)
							{
								skontoInfos.SteuerschluesselId = skontoItem.Key.SteuerschluesselId;
								buchung.UStVA13B = eb.UstVa13B;
							}
						}
					}

					// With sub-bookings the counter accounts live on them, so the header's counter
					// account is cleared. Otherwise the OPOS records attach to the header, grouped
					// by payment plan across all booking items.
					if (headerBuchung.Teilbuchungen.Count > 0)
						headerBuchung.GKontoId = 0;
					else
						foreach (var group in items.SelectMany(x=>x.GetBookings()).GroupBy(x => x.DataItem.OposZahlungsplanId, y => y.DetailsItem, (x, y) => new {ZahlungsplanId = x, Value = y}))
						{
							var ob = new OposBuchung
							{
								Belegdatum = _settings.GetClearingBookingDate(),
								Buchung = headerBuchung,
								OposZahlungsplanId = group.ZahlungsplanId,
								Zahlungsbetrag = group.Value.Sum(x => x.NettoPaymentAmount),
								Skontobetrag = group.Value.Sum(x => x.DiscountAmount.GetValueOrDefault()),
								Quelle = Buchungsquellen.WirtschaftsprüfungsIdb
							};
							item.AddOposBuchung(ob);
						}

					// Any validation result aborts the whole run, not just this item.
					var valResults = fdr.ValidateBuchung(headerBuchung, _settings.BookingValidationSettings, out BuchungMaskeControlFields? controlFields);
					if (valResults.Count > 0)
						throw new SepaPaymentException("Die Berechnung bzw. Validierung der Buchung war fehlerhaft: " + item.ReferenceItem.OposFullName + " :: " + headerBuchung.Zusatztext);
					_buchungsList.Add(headerBuchung);
				}

			return _buchungsList;
		}

		/// <summary>
		/// Completes discount accounts for the discounted lines only, then rejects any line that
		/// still has no discount account.
		/// </summary>
		private void PrepareSkontoInformationen(IEnumerable<SepaPaymentTransactionBookingItem> items, bool isSkontoSteuer)
		{
			var bills = items.SelectMany(x => x.GetBookings()).Where(x=>x.DetailsItem.DiscountAmount.GetValueOrDefault() != 0).ToList();
			PrepareSkontoInformationen(_settings.MandantId, bills.Select(x => x.DetailsItem), isSkontoSteuer, _settings.GetClearingBookingDate());

			bills.ForEach(x =>
			              {
				              if (x.DetailsItem.SkontoKontoId == 0)
					              throw new SepaPaymentException($"Es konnte kein gültiges Skontokonto anhand des Steuerschlüssels ermittelt werden (OposId: {x.DataItem?.OposId})");

			              });
		}

		/// <summary>
		/// Resolves each line's discount account from its tax key and each tax key from its
		/// discount account, caching both lookups per run. The order matters: an account found
		/// through the tax key is not then used to overwrite that tax key. A null lookup result
		/// leaves SkontoKontoId at 0, which the caller reports as an error. When isSkontoSteuer is
		/// false, every tax key is cleared at the end.
		/// </summary>
		public static void PrepareSkontoInformationen(long mandantId, IEnumerable<IOposAufteilung> items, bool isSkontoSteuer, DateTime stichtag)
		{
			Dictionary<long, long?> skontoKontoCache = new Dictionary<long, long?>();
			Dictionary<long, long?> steuerschluesselCache = new Dictionary<long, long?>();

			using (var kdr = ServiceBase.ResolveRepository<IKontoRepository>())
				foreach (var item in items)
				{
					if (item.SteuerschluesselId > 0 && !skontoKontoCache.ContainsKey(item.SteuerschluesselId.Value))
						skontoKontoCache.Add(item.SteuerschluesselId.Value, kdr.GetSkontoKontoIdByStsId(mandantId, item.SteuerschluesselId.Value, stichtag));

					if (item.SkontoKontoId == 0 && item.SteuerschluesselId > 0)
						item.SkontoKontoId = skontoKontoCache[item.SteuerschluesselId.Value].GetValueOrDefault();

					if (item.SkontoKontoId > 0 && !steuerschluesselCache.ContainsKey(item.SkontoKontoId.Value))
						steuerschluesselCache.Add(item.SkontoKontoId.Value, (kdr.GetSachkonto(item.SkontoKontoId.Value)?.FindDaten(stichtag)?.SteuerschluesselId));
					if (item.SkontoKontoId > 0 && !(item.SteuerschluesselId > 0))
						item.SteuerschluesselId = steuerschluesselCache[item.SkontoKontoId.Value];

					if (!isSkontoSteuer)
						item.SteuerschluesselId = null;
				}
		}

		/// <summary>
		/// Maps the sign to debit or credit. For payment amounts, a positive amount is Soll for
		/// Eingangsrechnung and Ausgangsgutschrift and Haben for the other two types. For other
		/// amounts, only Ausgangsrechnung turns a positive amount into Haben; for example, a net
		/// amount of 50 under Eingangsgutschrift is booked as Soll here, but the same payment
		/// amount is booked as Haben.
		/// </summary>
		private void SetSollHabenKennzeichen(decimal betrag, IBuchung booking, bool isPaymentAmount)
		{
			if (isPaymentAmount)
				switch (_settings.PaymentType)
				{
					case SepaPaymentType.Eingangsrechnung:
					case SepaPaymentType.Ausgangsgutschrift:
						booking.SollHaben = betrag > 0 ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben;
						break;
					case SepaPaymentType.Eingangsgutschrift:
					case SepaPaymentType.Ausgangsrechnung:
						booking.SollHaben = betrag > 0 ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
						break;
					default:
						throw new InvalidOperationException("Ungültiger Zahlungstyp: " + _settings.PaymentTypeName);
				}
			else
				switch (_settings.PaymentType)
				{
					case SepaPaymentType.Eingangsrechnung:
					case SepaPaymentType.Ausgangsgutschrift:
					case SepaPaymentType.Eingangsgutschrift:
						booking.SollHaben = betrag > 0 ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben;
						break;
					case SepaPaymentType.Ausgangsrechnung:
						booking.SollHaben = betrag > 0 ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
						break;
					default:
						throw new InvalidOperationException("Ungültiger Zahlungstyp: " + _settings.PaymentTypeName);
				}
		}

		/// <summary>
		/// Creates an empty clearing booking dated on the clearing booking date, with its
		/// Belegnummer formed from that date's yyyyMMdd digits; callers set the amount and
		/// accounts.
		/// </summary>
		private BuchungBilanz CreateBuchung(SepaPaymentTransactionItem item, BuchungBilanz referenz)
		{
			var booking = new BuchungBilanz();
			booking.HauptbuchungSplitt = referenz;
			booking.MandantId = _settings.MandantId;
			booking.WirtschaftsjahrId = _wj.Id;
			booking.Belegdatum = _settings.GetClearingBookingDate();
			booking.Belegnummer = _settings.GetClearingBookingDate().ToString("yyyyMMdd");
			booking.SbExport = true;
			booking.Typ = BuchungBilanzTypen.Normal;
			booking.BetragTyp = BuchungswertKennzeichen.Statistik;
			booking.Quelle = Buchungsquellen.WirtschaftsprüfungsIdb;
			booking.Ueberleitungsart = BuchungUeberleitungsarten.Ueberleitung;
			booking.Buchungscode = Buchungscodes.SepaZahlung;
			booking.ZusatzInfo.IgnoreOpos = true;

			booking.ZusatzInfo.Kommentare.Clear();

			return booking;
		}
	}
}
