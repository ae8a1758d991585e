/*
 * Computes result and adjustment totals for balance bookings of a fiscal year, and writes
 * automatic transfer bookings and provision bookings. LoadErgebnis adds up balances of
 * profit-and-loss accounts for the EB and SK types, with an extra ET correction under the
 * Para4Abs3 method. LoadUmbuchungen reads amount sums directly with SQL. Several loaders attach a
 * handler to BeforeLoadBuchungswerte that narrows the booking codes loaded, and detach it in
 * finally so the filter does not affect later loads. SetAutoUmbuchungen and SetRueckstellungen
 * work inside one transaction: they reuse existing bookings, pass each one through Berechnung, and
 * save them in batches.
 */
using Vallalia.Data;
using DrariRia;
using Vallalia.Steuern;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;

namespace Vallalia.Rechnungswesen
{
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, Vallalia.ComponentModel.INotifyStatusChanged
    {
		/// <summary>
		/// Returns one summed value per requested type, but only EB and SK produce entries. Any
		/// other type is skipped. An unknown fiscal year, or a cutoff date outside it, gives an
		/// empty dictionary.
		/// </summary>
		public Dictionary<BuchungBilanzTypen, decimal> LoadErgebnis(long mandantId, long wirtschaftsjahrId, DateTime bis, IEnumerable<BuchungBilanzTypen> typen, System.Threading.CancellationToken cancellationToken)
		{
			if (mandantId <= 0)
				throw new ArgumentException($"Keine oder ungültige Mandanten-Id angegeben.", nameof(mandantId));
			if (wirtschaftsjahrId <= 0)
				throw new ArgumentException($"Keine oder ungültige Wirtschaftsjahr-Id angegeben.", nameof(wirtschaftsjahrId));
			if (typen == null)
				throw new ArgumentNullException(nameof(typen));
			Dictionary<BuchungBilanzTypen, decimal> result = new Dictionary<BuchungBilanzTypen, decimal>();
			WirtschaftsjahrManager mgr = GetManager<WirtschaftsjahrManager>();
			Dictionary<long, Wirtschaftsjahr> wirtschaftsjahre = mgr.LoadList(new long[] { wirtschaftsjahrId }, cancellationToken);
			if (wirtschaftsjahre.TryGetValue(wirtschaftsjahrId, out Wirtschaftsjahr wj) == false)
				return result;
			// DateTime.MinValue means "no cutoff". Any other date must lie between Beginndatum and
			// Endedatum inclusive.
			if (bis != DateTime.MinValue)
			{
				if ((wj.Beginndatum <= bis && wj.Endedatum >= bis) == false)
					return result; // "bis"-Datum eines Stichtages ausserhalb des Zeitraums
			}
			// bis-Datum ignorieren wenn bis gleich Endedatum
			DateTime da = wj.Endedatum;
			bool ueberschussRechnung = wj.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3;
			// Loaded lazily on the first EB or SK type, then shared by both, so the account query
			// runs at most once per call.
			List<long> kontoIdsGuv = null;
			foreach (BuchungBilanzTypen typ in typen)
			{
				cancellationToken.ThrowIfCancellationRequested();
				if (typ == BuchungBilanzTypen.EB
					|| typ == BuchungBilanzTypen.SK)
				{
					// A type listed twice is computed only once. Without this check, the second
					// Add would throw.
					if (result.ContainsKey(typ) == false)
					{
						if (kontoIdsGuv == null)
						{
							kontoIdsGuv = this.LoadGuVKonten(mandantId, da, ueberschussRechnung, cancellationToken);
							cancellationToken.ThrowIfCancellationRequested();
							// Applies only when the account list comes within 50 of the SQL id
							// limit. The list is then cut down to the ids that LoadBebuchteKonten
							// returns for this fiscal year.
							if (kontoIdsGuv.Count > 0
								&& kontoIdsGuv.Count > BuchungBilanzBaseManager.GetKontenwerSqlMaxCountKontenIds - 50)
							{
								// tritt auf wenn ebenfalls viele Konten für den bis datum ben. wurden.
								Dictionary<long, object> checkKto = new Dictionary<long, object>();
								// The dictionary acts as a set. It removes duplicate ids so Add
								// cannot throw.
								foreach (long kontoId in this.LoadBebuchteKonten(mandantId, wirtschaftsjahrId, KontenTypen.Sachkonto, BuchungSearchDates.OnlyBelegdatum, cancellationToken))
								{
									if (checkKto.ContainsKey(kontoId) == false)
										checkKto.Add(kontoId, null);
								}
								kontoIdsGuv.RemoveAll(x => checkKto.ContainsKey(x) == false);
							}
						}
						cancellationToken.ThrowIfCancellationRequested();
						decimal wert = 0;
						if (kontoIdsGuv.Count > 0)
						{
							IEnumerable<Kontenfunktionen> kontenfunktionen = Array.Empty<Kontenfunktionen>();
							Dictionary<long, BuchungBilanzKontenwert> dict;
							// The whole-year load is used when there is no cutoff or the cutoff
							// equals the end date. Otherwise the range runs from Beginndatum to
							// bis. Because Endedatum.Date is compared with bis, a bis that carries
							// a time of day takes the range path.
							if (bis == DateTime.MinValue || wj.Endedatum.Date == bis)
							{
								dict = LoadKontenwerte(kontoIdsGuv, mandantId, wirtschaftsjahrId, typ, KontenTypen.Sachkonto, kontenfunktionen, cancellationToken);
							}
							else
							{
								dict = this.LoadKontenwerte(kontoIdsGuv, mandantId, wj.Beginndatum, bis, typ, KontenTypen.Sachkonto, kontenfunktionen, cancellationToken);
							}
							foreach (BuchungBilanzKontenwert v in dict.Values)
							{
								wert += v.Saldo;
							}

							cancellationToken.ThrowIfCancellationRequested();
							// Under the surplus method, the EB share of the P&L accounts can be
							// taken out of the result. This depends on Ergebnis43MitEb and on how
							// the ET totals compare.
							if (ueberschussRechnung == true)
							{
								decimal etsumme = 0;
								decimal etsummeGuv = 0;
								// The chart's Nummer is needed for the ET lookup, so the chart is
								// loaded on demand. If it stays null, 0 is passed.
								if (wj.Kontenplan == null && wj.KontenplanId > 0)
									this.GetManager<WirtschaftsjahrManager>().LoadKontenplan(wj, true, cancellationToken);

								// in Summe alle 'ET' ermitteln
								List<long> etkonten = this.GetManager<SachkontenManager>().FindKontoIdWithFunction(mandantId, Kontenfunktionen.ET, wj.Kontenplan?.Nummer ?? 0, ArchivKennzeichnen.Kanzlei, cancellationToken);
								if (etkonten.Count > 0)
								{
									Dictionary<long, BuchungBilanzKontenwert> dictEt;
									if (bis == DateTime.MinValue || wj.Endedatum.Date == bis)
									{
										dictEt = LoadKontenwerte(etkonten, mandantId, wirtschaftsjahrId, typ, KontenTypen.Sachkonto, kontenfunktionen, cancellationToken);
									}
									else
									{
										dictEt = this.LoadKontenwerte(etkonten, mandantId, wj.Beginndatum, bis, typ, KontenTypen.Sachkonto, kontenfunktionen, cancellationToken);
									}
									foreach (BuchungBilanzKontenwert v in dictEt.Values)
									{
										// Only the EB part of the ET accounts is summed, not their
										// Saldo.
										etsumme += v.EB;
									}
								}

								// ET der Konten der Guv ermitteln
								foreach (BuchungBilanzKontenwert v in dict.Values)
								{
									etsummeGuv += v.EB;
								}

								// ET Summe gleich (Korrekturbuchungen auf verschiedenen Konten, nicht Ü-Konten) oder '0'
								if (wj.Ergebnis43MitEb == BooleanDefaultable.True
									|| (wj.Ergebnis43MitEb == BooleanDefaultable.Default && (Math.Abs(etsumme) == Math.Abs(etsummeGuv))))
								{
									wert = wert - etsummeGuv;
								}
							}
						}
						// The sign is flipped before storing. A saldo sum of -5000 is returned as
						// 5000. When there are no accounts, 0 is stored.
						wert = -wert;
						result.Add(typ, wert);
					}
				}
			}
			return result;
		}

		public Dictionary<BuchungBilanzTypen, decimal> LoadUmbuchungen(long mandantId, long wirtschaftsjahrId, IEnumerable<BuchungBilanzTypen> typen, IEnumerable<BuchungswertKennzeichen> arten)
		{
			return LoadUmbuchungen(mandantId, wirtschaftsjahrId, typen, arten, System.Threading.CancellationToken.None);
		}

		/// <summary>
		/// Sums Betrag per type over bookings that are not deleted and have no main booking, for
		/// the given client, fiscal year and amount kinds. Undefiniert and repeated types are
		/// skipped. Each type costs one query.
		/// </summary>
		public Dictionary<BuchungBilanzTypen, decimal> LoadUmbuchungen(long mandantId, long wirtschaftsjahrId, IEnumerable<BuchungBilanzTypen> typen, IEnumerable<BuchungswertKennzeichen> arten, System.Threading.CancellationToken cancellationToken)
		{
			try
			{
				if (mandantId <= 0)
					throw new ArgumentException($"Keine oder ungültige Mandanten-Id angegeben.", nameof(mandantId));
				if (wirtschaftsjahrId <= 0)
					throw new ArgumentException($"Keine oder ungültige Wirtschaftsjahr-Id angegeben.", nameof(wirtschaftsjahrId));
				if (typen == null)
					throw new ArgumentNullException(nameof(typen));
				if (arten == null)
					throw new ArgumentNullException(nameof(arten));
				// The enum values are turned into ints for the SQL IN list. An empty list is
				// rejected, because the IN clause would be empty.
				List<int> artenIds = new List<int>();
				foreach (BuchungswertKennzeichen a in arten)
				{
					artenIds.Add((int)a);
				}
				if (artenIds.Count == 0)
					throw new ArgumentException($"Keine Betragstypen/-arten angegeben.", nameof(arten));
				Dictionary<BuchungBilanzTypen, decimal> result = new Dictionary<BuchungBilanzTypen, decimal>();
				foreach (BuchungBilanzTypen typ in typen)
				{
					cancellationToken.ThrowIfCancellationRequested();
					if (typ == BuchungBilanzTypen.Undefiniert)
						continue;
					if (result.ContainsKey(typ))
						continue;
					decimal wert = 0;
					// Only numeric ids and enum integers are interpolated into the statement.
					string sql = "SELECT SUM(Betrag) FROM buchungbilanzbase " +
							$" WHERE geloescht = FALSE AND hauptbuchungid IS NULL AND mandantid ={mandantId} AND wirtschaftsjahrid = {wirtschaftsjahrId} AND typ = {(int)typ}" +
							$" AND betragtyp IN({VallaliaDbUtils.JoinCollection(artenIds)}) ";
					using (DbCommand cmd = CreateCommand(sql, cancellationToken))
					{
						using (var dr = cmd.ExecuteReader())
						{
							// If no row is read, wert stays 0.
							if (dr.Read())
							{
								wert = VallaliaSQLValues.GetDecimal(dr, 0);
							}
						}
					}
					result.Add(typ, wert);
				}
				return result;
			}
			catch (Exception) when (cancellationToken.IsCancellationRequested)
			{
				// Any failure raised while cancellation is requested surfaces as
				// OperationCanceledException, so callers see a cancellation rather than a database
				// error.
				throw new OperationCanceledException(cancellationToken);
			}
		}

		/// <summary>
		/// Adds up the balances of the accounts stored as values in the FindAutoUmbKonten map.
		/// SetAutoUmbuchungen books to those same accounts as counter accounts. Only bookings with
		/// code Automatik are counted, through the temporary handler.
		/// </summary>
		public decimal LoadAutomatischeUmbuchungSumme(long mandantId, DrariRia.Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ)
		{
			EventHandler<BeforeLoadBuchungswerteEventArgs> beforeLoadBuchungswerte = (sender, x) =>
			{
				x.Buchungscodes.Add(Buchungscodes.Automatik);
			};
			// The handler is attached only for this call. The finally block removes it even when
			// loading throws, so later loads are not filtered.
			BeforeLoadBuchungswerte += beforeLoadBuchungswerte;
			try
			{
				decimal wert = 0;
				Dictionary<long, long> subKonten = FindAutoUmbKonten(mandantId, wirtschaftsjahr.Endedatum);
				Dictionary<long, BuchungBilanzKontenwert> dictSalden = LoadKontenwerte(subKonten.Values, mandantId, wirtschaftsjahr.Id, typ, KontenTypen.Sachkonto);
				foreach (BuchungBilanzKontenwert kwert in dictSalden.Values)
				{
					wert += kwert.Saldo;
				}
				return wert;
			}
			finally
			{
				BeforeLoadBuchungswerte -= beforeLoadBuchungswerte;
			}
		}

		/// <summary>
		/// Returns the Automatik bookings of one type, keyed by Id. The handler also turns off
		/// loading of asset and multi-booking offset ids that this caller does not need.
		/// </summary>
		public Dictionary<long, BuchungBilanz> LoadBuchungenAuto(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ)
		{
			EventHandler<BeforeLoadBuchungswerteEventArgs> beforeLoadBuchungswerte = (sender, x) =>
			{
				x.Buchungscodes.Add(Buchungscodes.Automatik);
				x.LoadWirtschaftsgutIds = false;
				x.LoadMultiBuchungVerrechnungIds = false;
			};
			BeforeLoadBuchungswerte += beforeLoadBuchungswerte;
			try
			{
				Dictionary<long, BuchungBilanz> result = new Dictionary<long, BuchungBilanz>();
				foreach (BuchungBilanz bb in LoadBuchungenBilanz(mandantId, wirtschaftsjahrId, typ, null, true, false).Values)
				{
					// The result is filtered again by code, so only Automatik bookings are
					// returned whatever the handler-driven load delivers.
					if (bb.Buchungscode != Buchungscodes.Automatik)
						continue;
					result.Add(bb.Id, bb);
				}
				return result;
			}
			finally
			{
				BeforeLoadBuchungswerte -= beforeLoadBuchungswerte;
			}
		}

		/// <summary>
		/// Works like LoadBuchungenAuto, but accepts a list of codes. The same list feeds the load
		/// filter and the final Contains check.
		/// </summary>
		public Dictionary<long, BuchungBilanz> LoadBuchungenWithBuchungscode(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, List<Buchungscodes> buchungcodes)
		{
			EventHandler<BeforeLoadBuchungswerteEventArgs> beforeLoadBuchungswerte = (sender, x) =>
			{
				x.Buchungscodes.AddRange(buchungcodes);
				x.LoadWirtschaftsgutIds = false;
				x.LoadMultiBuchungVerrechnungIds = false;
			};
			BeforeLoadBuchungswerte += beforeLoadBuchungswerte;
			try
			{
				Dictionary<long, BuchungBilanz> result = new Dictionary<long, BuchungBilanz>();
				foreach (BuchungBilanz bb in LoadBuchungenBilanz(mandantId, wirtschaftsjahrId, typ, null, true, false).Values)
				{
					if (buchungcodes.Contains(bb.Buchungscode) == false)
						continue;
					result.Add(bb.Id, bb);
				}
				return result;
			}
			finally
			{
				BeforeLoadBuchungswerte -= beforeLoadBuchungswerte;
			}
		}

        /// <summary>
        /// List&lt;BuchungBilanz&gt; cannot be passed as List&lt;BuchungBilanzBase&gt; because
        /// generic lists are invariant. The items are therefore copied into a base-typed list
        /// before delegating. Numbering starts at startNr, which must be at least 1.
        /// </summary>
        public void ReOrderBuchungen(List<BuchungBilanz> buchungen, int startNr)
		{
			if (buchungen == null)
				throw new ArgumentNullException(nameof(buchungen));
			if (startNr <= 0)
				throw new ArgumentException($"Die Startnummer muss mindestens mit 1 beginnen.", nameof(startNr));
			List<BuchungBilanzBase> l = new List<BuchungBilanzBase>();
			foreach (var b in buchungen)
			{
				l.Add(b);
			}
			base.ReOrderBuchungen(l, startNr);
		}

		/// <summary>
		/// Eine eventl. bestehende automatische Umbuchung wird gelöscht und neu eingefügt.
		/// </summary>
        public void SetAutoUmbuchungen(long mandantId, DrariRia.Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ)
		{
			// Only SK and EB get automatic transfers. Any other type returns without touching the
			// database.
			if (typ != BuchungBilanzTypen.SK && typ != BuchungBilanzTypen.EB)
				return;

			// Everything below is committed together. Commit only happens when StartTransaction
			// returned an object.
			using (var trans = this.StartTransaction())
			{
				List<BuchungBilanz> toSave = new List<BuchungBilanz>();

				// The tax key with a tax lock is looked up in the Kanzlei archive first, then in
				// the Vallalia archive. If neither has one, SteuerschluesselId becomes 0.
				Steuerschluessel st = Steuerschluessel.FindSteuersperre(GetManager<SachkontenManager>().CheckLoadSteuerschluessel(ArchivKennzeichnen.Kanzlei).Values, wirtschaftsjahr.KontenplanId, wirtschaftsjahr.Endedatum)
					?? Steuerschluessel.FindSteuersperre(GetManager<SachkontenManager>().CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia).Values, wirtschaftsjahr.KontenplanId, wirtschaftsjahr.Endedatum);

				// vorh. Haupt.buchung loeschen
				List<BuchungBilanz> ab = new List<BuchungBilanz>(LoadBuchungenAuto(mandantId, wirtschaftsjahr.Id, typ).Values);
				// Existing automatic bookings are set to 0 and saved before the balances are read
				// below. An account whose new balance is 0 keeps its booking at amount 0 instead
				// of losing it.
				foreach (BuchungBilanz up in ab)
				{
					up.Betrag = 0;
					this.Berechnung(up, wirtschaftsjahr.Endedatum);
					toSave.Add(up);
				}
				if (toSave.Count > 0)
					this.SaveBuchungBilanz(toSave);
				// The list is emptied so the second save writes only the bookings built or updated
				// in the loop.
				toSave.Clear();

				Dictionary<long, long> dictAutoUmbKonten = FindAutoUmbKonten(mandantId, wirtschaftsjahr.Endedatum);
				Dictionary<long, decimal> dictAutoUmbKontenSalden = LoadAutoUmbKontenSalden(mandantId, wirtschaftsjahr, typ, new List<long>(dictAutoUmbKonten.Keys));
				foreach (KeyValuePair<long, decimal> kvp in dictAutoUmbKontenSalden)
				{
					decimal value = kvp.Value;
					// Zero balances get no new booking. Accounts missing from the map have no
					// counter account and are skipped.
					if (value == Decimal.Zero)
						continue;
					if (dictAutoUmbKonten.TryGetValue(kvp.Key, out long gkonto) == false)
						continue;
					BuchungBilanz bb = null;
					// An existing automatic booking on the same account is reused and overwritten,
					// which keeps its Id. Otherwise a new booking is created.
					bb = ab.Find(x => x.KontoId == kvp.Key);
					if (bb == null)
						bb = new BuchungBilanz();
					bb.MandantId = mandantId;
					bb.WirtschaftsjahrId = wirtschaftsjahr.Id;
					bb.Buchungscode = Buchungscodes.Automatik;
					bb.Typ = typ;
					bb.Zusatztext = ZusatztextAutomatischeUmbuchung;
					bb.SbExport = false; // Simba soll beim Stornieren einer Abgrenzungsbuchung nicht geloeschte automatische MW-Saldenbuchungen bewahren
					bb.Ueberleitungsart = BuchungUeberleitungsarten.Bestandskonten;
					bb.Belegdatum = wirtschaftsjahr.Endedatum;
					bb.BetragTyp = BuchungswertKennzeichen.Buchungsbetrag;
					bb.Quelle = Buchungsquellen.Rechnungswesen;
					bb.SteuerschluesselId = st?.Id ?? 0;
					bb.KontoId = kvp.Key;
					bb.GKontoId = gkonto;
					// A negative balance is booked on the Soll side and a positive one on the
					// Haben side, always with a positive amount. Example: -150 gives Soll 150, and
					// 80 gives Haben 80.
					if (value < Decimal.Zero)
					{
						bb.SollHaben = SollHabenKennzeichen.Soll;
					}
					else
					{
						bb.SollHaben = SollHabenKennzeichen.Haben;
					}
					bb.Betrag = Math.Abs(value);
					// Berechnung runs with the fiscal year end date after all fields are set,
					// matching the Belegdatum.
					this.Berechnung(bb, wirtschaftsjahr.Endedatum);
					if (toSave.Contains(bb) == false)
						toSave.Add(bb);
				}
				if (toSave.Count > 0)
					this.SaveBuchungBilanz(toSave);

				if (trans != null)
				{
					trans.Commit();
				}
			}
		}

        /// <summary>
        /// Builds provision and receivable bookings from the given amounts per provision type.
        /// Types that cannot be booked are reported in errorNotGenerated with a reason. Only a
        /// mandantId of 0 is rejected here.
        /// </summary>
        public void SetRueckstellungen(long mandantId, DrariRia.Wirtschaftsjahr wirtschaftsjahr, Dictionary<RueckstellungTyp, decimal> valueDictionary, out Dictionary<RueckstellungTyp, String> errorNotGenerated)
		{
			if (mandantId == 0)
				throw new ArgumentNullException(nameof(mandantId));
			if (wirtschaftsjahr == null)
				throw new ArgumentNullException(nameof(wirtschaftsjahr));

			var mandantMgr = Pool.GetManager<MandantManager>();

            errorNotGenerated = new Dictionary<RueckstellungTyp, string>();

			// With no amounts passed in, they are loaded externally for the linked Vb client. The
			// method returns silently when no such client exists or when running in WebUser mode.
			if(valueDictionary == null)
            {
                var vbMandantId = mandantMgr.FindVbMandant(mandantId);
				if (vbMandantId == 0)
					return;

                if (Vallalia.Security.AuthContext.Mode == Vallalia.Security.AuthenticationMode.WebUser)
				{
					Trace.TraceInformation($"BuchungBilanzManager.SetRueckstellungen: mit WebUser nicht möglich");
					return;
				}

				valueDictionary = Vallalia.Steuern.SolmeRexAnlagManager.LoadRueckstellungenBetrag(this.Laufwerk, (uint)vbMandantId, wirtschaftsjahr.Endedatum);
			}

			// If the client cannot be loaded, every requested type is reported with the same
			// reason and nothing is booked.
			if (mandantMgr.LoadMandantDict<Mandant>(new long[] { mandantId }).TryGetValue(mandantId, out Mandant mandant) == false)
			{
				foreach (var item in valueDictionary.Keys)
				{
                    errorNotGenerated.Add(item, "Mandant konnte nicht geladen werden.");
				}
				return;
			}
			// Provisions are refused for Para4Abs3 fiscal years, and every requested type is
			// reported.
			if (wirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3)
			{
				foreach (var item in valueDictionary.Keys)
				{
                    errorNotGenerated.Add(item, "Bei 4/3 Rechner keine Rückstellungsbuchungen möglich.");
				}
				return;
			}
			// Bilanz books into SK. Every other method reaching this point books into EB.
			BuchungBilanzTypen typ = wirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Bilanz ? BuchungBilanzTypen.SK : BuchungBilanzTypen.EB;

			if (mandant.MandantRechtsformLoaded == false)
			{
				mandantMgr.LoadRechtsform(mandant);
			}
            // wirtschaftsjahr was checked for null above, so the legal form valid at the fiscal
            // year end is used.
            MandantRechtsform rechtsform = wirtschaftsjahr != null ? mandant.FindRechtsform(wirtschaftsjahr.Endedatum) : mandant.Rechtsform;
			if (rechtsform != null && rechtsform.RechtsformLoaded == false)
			{
				Pool.GetManager<MandantRechtsformManager>().LoadRechtsform(rechtsform, false);
			}
			using (var trans = this.StartTransaction())
			{
				List<BuchungBilanz> toSave = new List<BuchungBilanz>();
				// The trade tax provision is booked for any legal form. The following types are
				// booked only for KonzernUS, Kapitalgesellschaft and NurStiftung.
				if (valueDictionary.TryGetValue(RueckstellungTyp.Gewerbesteuer, out decimal gwkRstWert))
				{
					var bb = SetRueckstellungenGSt(mandantId, wirtschaftsjahr, gwkRstWert, typ, out string err);
					if (bb != null)
					{
						toSave.Add(bb);
					}
					else
					{
						errorNotGenerated.Add(RueckstellungTyp.Gewerbesteuer, err);
					}
				}
				if (rechtsform != null)
				{
					if (rechtsform.Rechtsform.Art == RechtsformArten.KonzernUS
						|| rechtsform.Rechtsform.Art == RechtsformArten.Kapitalgesellschaft
						|| rechtsform.Rechtsform.Art == RechtsformArten.NurStiftung)
					{
						if (valueDictionary.TryGetValue(RueckstellungTyp.Körperschaftsteuer, out decimal solmerexRstWert))
						{
							var bb = SetRueckstellungenSolmeRex(mandantId, wirtschaftsjahr, solmerexRstWert, typ, out string err);
							if (bb != null)
							{
								toSave.Add(bb);
							}
							else
							{
								errorNotGenerated.Add(RueckstellungTyp.Körperschaftsteuer, err);
							}
						}
						if (valueDictionary.TryGetValue(RueckstellungTyp.Soli, out decimal soliRstWert))
						{
							var bb = SetRueckstellungenSoli(mandantId, wirtschaftsjahr, soliRstWert, typ, out string err);
							if (bb != null)
							{
								toSave.Add(bb);
							}
							else
							{
								errorNotGenerated.Add(RueckstellungTyp.Soli, err);
							}
						}
						// Tantieme is booked only when its amount is not zero. The other types are
						// passed on even when zero, so an existing booking can be set back to 0.
						if (valueDictionary.TryGetValue(RueckstellungTyp.Tantieme, out decimal vorstandsTantiemeRstWert) && vorstandsTantiemeRstWert != Decimal.Zero)
						{
							var bb = SetRueckstellungTantieme(mandantId, wirtschaftsjahr, vorstandsTantiemeRstWert, typ, out string err);
							if (bb != null)
							{
								toSave.Add(bb);
							}
							else
							{
								errorNotGenerated.Add(RueckstellungTyp.Tantieme, err);
							}
						}
						// PM-1794: Forderungen
						if (valueDictionary.TryGetValue(RueckstellungTyp.KoerperschaftsteuerForderung, out decimal kStfoWert))
						{
							var bb = SetRueckstellungSolmeRexForderung(mandantId, wirtschaftsjahr, kStfoWert, typ, out string err);
							if (bb != null)
							{
								toSave.Add(bb);
							}
							else
							{
								errorNotGenerated.Add(RueckstellungTyp.KoerperschaftsteuerForderung, err);
							}
						}
						if (valueDictionary.TryGetValue(RueckstellungTyp.SolidaritaetszuschlagForderung, out decimal solZfoWert))
						{
							var bb = SetRueckstellungSolzForderung(mandantId, wirtschaftsjahr, solZfoWert, typ, out string err);
							if (bb != null)
							{
								toSave.Add(bb);
							}
							else
							{
								errorNotGenerated.Add(RueckstellungTyp.SolidaritaetszuschlagForderung, err);
							}
						}
					}
				}
				
				if (toSave.Count > 0)
				{
					// New bookings (Id 0) with amount 0 are dropped so they are never inserted.
					// Existing bookings with amount 0 are still saved. Example: a new Soli booking
					// with 0 is removed, while a stored one set to 0 is updated.
					toSave.RemoveAll( x => x.Id == 0 && x.Betrag == decimal.Zero);
				}
				if (toSave.Count > 0)
				{
					this.SaveBuchungBilanz(toSave);
				}

				if (trans != null)
				{
					trans.Commit();
				}
			}

		}

		/// <summary>
		/// Reuses the first existing booking with code BerechnungenRueckstellungGwSolmeRex, or
		/// creates a new one, and fills it in. The sign of value picks the side and the account
		/// function. Negative values use GWRST, otherwise GWERST, and both use an ST counter
		/// account. On failure it returns null with an error text, but a reused booking keeps the
		/// fields already set.
		/// </summary>
		BuchungBilanz SetRueckstellungenGSt(long mandantId, DrariRia.Wirtschaftsjahr wirtschaftsjahr, decimal value, BuchungBilanzTypen bilanzTyp, out string errorText)
		{
			List<BuchungBilanz> temp = new List<BuchungBilanz>(LoadBuchungenWithBuchungscode(mandantId, wirtschaftsjahr.Id, bilanzTyp, new List<Buchungscodes>() { Buchungscodes.BerechnungenRueckstellungGwSolmeRex }).Values);
			BuchungBilanz bb = null;
			if (temp.Count > 0)
				bb = temp[0];
			if (bb == null)
				bb = new BuchungBilanz();

			bb.MandantId = mandantId;
			bb.WirtschaftsjahrId = wirtschaftsjahr.Id;
			bb.Buchungscode = Buchungscodes.BerechnungenRueckstellungGwSolmeRex;
			bb.Typ = bilanzTyp;
			bb.Zusatztext = "Gewerbesteuerrückstellung";
			// SbExport is false for SK bookings and true for EB bookings.
			bb.SbExport = bilanzTyp != BuchungBilanzTypen.SK;
			bb.Ueberleitungsart = BuchungUeberleitungsarten.Bestandskonten;
			bb.Belegdatum = wirtschaftsjahr.Endedatum;
			bb.BetragTyp = BuchungswertKennzeichen.Buchungsbetrag;

			var mgr = this.Pool.GetManager<SachkontenManager>();
			long kontoId;
			long gKontoId;
			if (value < decimal.Zero)
			{
				bb.SollHaben = SollHabenKennzeichen.Soll;

                // Accounts missing in the client's chart are imported from the Kanzlei archive
                // before giving up.
                var kontenSachkonto = mgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.ST, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.Kanzlei);
                if (kontenSachkonto.Count == 0)
                {
                    kontenSachkonto = mgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.ST, wirtschaftsjahr.Kontenplan.Nummer);
                }

                var kontenGKonto = mgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.GWRST, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.Kanzlei);
                if (kontenGKonto.Count == 0)
                {
                    kontenGKonto = mgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.GWRST, wirtschaftsjahr.Kontenplan.Nummer);
                }

                // When several accounts carry a function, the first one found is used. A count of
                // 0 leaves the id at 0, which the check below rejects.
                gKontoId = kontenSachkonto.Count > 0 ? kontenSachkonto[0] : 0;
                kontoId = kontenGKonto.Count > 0 ? kontenGKonto[0] : 0;
            }
			else
			{
				bb.SollHaben = SollHabenKennzeichen.Haben;

                var kontenSachkonto = mgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.ST, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.Kanzlei);
                if (kontenSachkonto.Count == 0)
                {
                    kontenSachkonto = mgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.ST, wirtschaftsjahr.Kontenplan.Nummer);
                }

                var kontenGKonto = mgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.GWERST, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.Kanzlei);
                if (kontenGKonto.Count == 0)
                {
                    kontenGKonto = mgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.GWERST, wirtschaftsjahr.Kontenplan.Nummer);
                }

                gKontoId = kontenSachkonto.Count > 0 ? kontenSachkonto[0] : 0;
                kontoId = kontenGKonto.Count > 0 ? kontenGKonto[0] : 0;

            }
			if (kontoId == 0 || gKontoId == 0)
			{
				errorText = "Konto oder Gegenkonto konnte nicht ermittelt werden.";
				return null;
			}
			bb.GKontoId = gKontoId;
			bb.KontoId = kontoId;
			bb.Betrag = Math.Abs(value);
			// Berechnung runs only after both accounts and the absolute amount are set.
			this.Berechnung(bb, wirtschaftsjahr.Endedatum);
			errorText = null;
			return bb;
		}
	}
}
