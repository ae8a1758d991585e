/*
 * Converts depreciation bookings between the tax-balance type AfaBuchungEStG and the commercial
 * type AfaBuchung, and turns balance bookings into AfaAccessFibuBuchung records. The two
 * ConvertToAfaBuchung overloads copy non-public instance fields that have the same name, using
 * reflection, and mark the copy as changed. The two AfaAccessFibuBuchung converters follow the
 * same steps. They resolve the debit and credit accounts, build and parse the account numbers,
 * flag asset accounts, map the balance type to a Buchungsart and set the Soll/Haben code. One
 * converter looks accounts up by id on an AfaMandant, and the other takes accounts already
 * attached to an AfaBuchungBilanz.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Vallalia.Framework.Common;
using Vallalia.Framework.Common.Utils;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.Framework.Exception;

namespace Vallalia.Anlag.Lib
{
	/// <summary>
	/// Holds no state; each method builds and returns a new object per call, though the
	/// AfaAccessFibuBuchung converters also write the resolved accounts back onto their input.
	/// </summary>
	public static class AfABuchungenConverter
	{
 
		/// <summary>
		/// Diese Routine kopiert die gemeinsamen Attribute von der AfaBuchungEStg in das AfaBuchung Object
		/// Die weiteren Attribute werden nicht behandelt, da Sie nur handelsrechtlich gelten
		/// </summary>
		/// <param name="steuerBilanzBuchung"></param>
		/// <returns></returns>
		public static AfaBuchung ConvertToAfaBuchung(AfaBuchungEStG steuerBilanzBuchung)
		{
			AfaBuchung myHandelsBilanzBuchung = new AfaBuchung();
			Type eStGtyp = typeof (AfaBuchungEStG);
			Type afaBuchungType = typeof (AfaBuchung);
			// GetFields with NonPublic | Instance does not return private fields declared in base
			// classes, so such fields are not copied and keep their defaults in the new object.
			FieldInfo[] sourceBuchungFields = eStGtyp.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
			FieldInfo[] destBuchungFields = afaBuchungType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (FieldInfo destField in destBuchungFields)
			{
				foreach (FieldInfo sourceField in sourceBuchungFields)
				{
					if (sourceField.Name == destField.Name)
					{
						// A destination field is set only when a source field has the same name;
						// fields with no counterpart keep their constructor values, and SetValue
						// throws if two same-named fields have incompatible types.
						destField.SetValue(myHandelsBilanzBuchung, sourceField.GetValue(steuerBilanzBuchung));
					}
				}
			}
			// Id is reset to 0 after the copy, so the copied tax booking id does not carry over;
			// Changed is set last so the copy counts as modified.
			myHandelsBilanzBuchung.Id = 0;
			myHandelsBilanzBuchung.Changed = true;
			return myHandelsBilanzBuchung;
		}

		/// <summary>
		/// Diese Routine kopiert die gemeinsamen Attribute von der AfaBuchung in das AfaBuchungEStg Object
		/// </summary>
		/// <param name="handelsBilanzBuchung"></param>
		/// <returns></returns>
		public static AfaBuchungEStG ConvertToAfaBuchung(AfaBuchung handelsBilanzBuchung)
		{
			AfaBuchungEStG myEStGBilanzBuchung = new AfaBuchungEStG();
			Type eStGtyp = typeof (AfaBuchungEStG);
			Type afaBuchungType = typeof (AfaBuchung);
			FieldInfo[] destBuchungFields = eStGtyp.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
			FieldInfo[] sourceBuchungFields = afaBuchungType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (FieldInfo destField in destBuchungFields)
			{
				foreach (FieldInfo sourceField in sourceBuchungFields)
				{
					if (destField.Name == sourceField.Name)
					{
						destField.SetValue(myEStGBilanzBuchung, sourceField.GetValue(handelsBilanzBuchung));
					}
				}
			}
			// Unlike the other overload, Id is not reset here, so a copied id field keeps the
			// source value.
			myEStGBilanzBuchung.Changed = true;
			return myEStGBilanzBuchung;
		}

		/// <summary>
		/// Konvertiert eine Afa Buchunge (ENUM) in eine AfbAceesFibubuchung -> Datenbankdarsteller
		/// </summary>
		/// <param name="bilanzBuchung"></param>
		/// <param name="mandant"></param>
		/// <param name="zusatzbetraege"></param>
		/// <returns></returns>
		public static AfaAccessFibuBuchung ConvertToAfaAccessFibuBuchung(
			AfaBuchungBilanzBase bilanzBuchung, AfaMandant mandant, 
			Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr> zusatzbetraege = null)
		{
			if (bilanzBuchung == null)
				throw new ArgumentNullException("bilanzbuchung");
			if(mandant == null)
				throw new ArgumentNullException("mandant");
			// An empty Sachkonten collection is rejected before any lookup, even though debit and
			// credit accounts could still be found among the Personenkonten.
			if (mandant.Sachkonten.Count == 0)
				throw new ArgumentNullException("Keine Sachkonten des Mandanten geladen oder vorhanden");
			
			long kontoNr;
			long gegenKtoNr;
			// Both periods are found by Belegdatum and may be null; KontenplanId and ZrNr below
			// cope with that by falling back to 0 or leaving ZrNr unset.
			AfaZeitraum currZeitraum = mandant.ZeitraumCollection.GetZeitraumByDate(bilanzBuchung.Belegdatum);
			AfaZeitraum vbZeitraum = mandant.ZeitraumCollection.GetVbZeitraumByDate(bilanzBuchung.Belegdatum);
			Konto sollKonto = null;
			Konto habenKonto = null;
			AfaAccessFibuBuchung returnAfaBuchung = new AfaAccessFibuBuchung();
			// The deletion flag comes from the main booking when one is attached, otherwise from
			// this booking.
			returnAfaBuchung.InFibuGeloescht = bilanzBuchung.HauptBuchung != null ? bilanzBuchung.HauptBuchung.Geloescht : bilanzBuchung.Geloescht;
			returnAfaBuchung.KeineAnlagVerknuepfung = bilanzBuchung.KeinAnlag;
			// Each account is looked up in Sachkonten first and then in NecessaryPersonenkonten;
			// if neither has the id, an exception naming the id and the mandant number is thrown.
			sollKonto = mandant.Sachkonten.FindKontoById(bilanzBuchung.KontoId);
			if (sollKonto == null)
			{
				sollKonto = mandant.NecessaryPersonenkonten.FindKontoById(bilanzBuchung.KontoId);
			}
			if (sollKonto == null)
				throw new Exception(string.Format("KontoId {0} konnte nicht bei Mandant {1} gefunden werden", bilanzBuchung.KontoId, mandant.Nummer));
			habenKonto = mandant.Sachkonten.FindKontoById(bilanzBuchung.GKontoId);
			if (habenKonto == null)
			{
				habenKonto = mandant.NecessaryPersonenkonten.FindKontoById(bilanzBuchung.GKontoId);
			}
			if (habenKonto == null)
				throw new Exception(string.Format("GegenKontoId {0} konnte nicht bei Mandant {1} gefunden werden", bilanzBuchung.GKontoId, mandant.Nummer));
			// The resolved accounts are written back onto the caller's booking and its Changed
			// flag is cleared, so the input object is modified as a side effect.
			bilanzBuchung.Konto = sollKonto;
			bilanzBuchung.GKonto = habenKonto;
			bilanzBuchung.Changed = false;
			returnAfaBuchung.BilanzBuchung = bilanzBuchung;
			returnAfaBuchung.KontenplanId = currZeitraum != null && currZeitraum.BasisWirtschaftsjahr != null ? 
											currZeitraum.BasisWirtschaftsjahr.KontenplanId : 0L;
			returnAfaBuchung.Betrag = bilanzBuchung.Betrag;
			returnAfaBuchung.Belegnummer = bilanzBuchung.Belegnummer;
			// Leistungsdatum is used only when it is later than the OLE base date of 30 Dec 1899;
			// for example, an unset DateTime.MinValue falls back to Belegdatum.
			returnAfaBuchung.Datum = bilanzBuchung.Leistungsdatum > DateTime.FromOADate(0) ? 
										bilanzBuchung.Leistungsdatum : bilanzBuchung.Belegdatum;
			returnAfaBuchung.Erfassungsnummer = bilanzBuchung.Nummer;
			if (vbZeitraum != null)
				returnAfaBuchung.ZrNr = vbZeitraum.Nummer;
			// Sachkonto numbers are built with the Kontenplan of the mandant's current business
			// year, not the period found by Belegdatum; other account kinds use their Nummer
			// directly.
			if (sollKonto is Sachkonto)
			{
				returnAfaBuchung.StrKontoNummer = ((Sachkonto) (object) sollKonto).GetKontonummer(
					mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Kontenplan.Nummer);
			}
			else
			{
				returnAfaBuchung.StrKontoNummer = sollKonto.Nummer;
			}
			if (habenKonto is Sachkonto)
			{
				returnAfaBuchung.StrGegenKontoNummer = ((Sachkonto) (object) habenKonto).GetKontonummer(
					mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Kontenplan.Nummer);
			}
			else
			{
				returnAfaBuchung.StrGegenKontoNummer = habenKonto.Nummer;
			}
			// Both number strings must parse as long. For example, "4830" becomes 4830, while a
			// string with letters throws.
			if (!long.TryParse(returnAfaBuchung.StrKontoNummer, out kontoNr))
				throw new Exception(string.Format("Kontonummer {0} konnte nicht nach long geparsed werden", returnAfaBuchung.StrKontoNummer));
			returnAfaBuchung.KontoNummer = kontoNr;
			if (!long.TryParse(returnAfaBuchung.StrGegenKontoNummer, out gegenKtoNr))
				throw new Exception(string.Format("Gegenkontonummer {0} konnte nicht nach long geparsed werden", returnAfaBuchung.StrGegenKontoNummer));
			returnAfaBuchung.GegenKontoNummer = gegenKtoNr;
			// If the credit account has the asset function, both asset flags are set and the debit
			// account is not checked; otherwise only HasAnlageKonto can be set, from the debit
			// account.
			if (habenKonto is Sachkonto)
			{
				// Bei einem Gegenkonto = Anlagekonto muss ein Anlagekonto gebucht werden
				if (((Sachkonto) habenKonto).Funktion == Kontenfunktionen.Anlagevermoegen ||
				    ((Sachkonto) habenKonto).Funktion == Kontenfunktionen.Anlage_Koerperschaft)
				{
					returnAfaBuchung.AnlageKontoImGegenkonto = true;
					returnAfaBuchung.HasAnlageKonto = true;
				}
			}

			if (!returnAfaBuchung.AnlageKontoImGegenkonto)
			{
				// Because | binds more tightly than &&, this reads as "is Sachkonto && (either
				// asset function)", so the casts only run on a Sachkonto.
				if (sollKonto is Sachkonto &&
				    ((Sachkonto) sollKonto).Funktion == Kontenfunktionen.Anlagevermoegen | ((Sachkonto) sollKonto).Funktion == Kontenfunktionen.Anlage_Koerperschaft)
				{
					returnAfaBuchung.HasAnlageKonto = true;
				}
			}
			returnAfaBuchung.ErfText = bilanzBuchung.Zusatztext;
			// A Steuerbilanz booking becomes Buchung_SonBil when the current AfA period's
			// Gewinnermittlung is NichtDeklarationspflichtig, and Buchung_Stb otherwise; any type
			// other than the three listed throws.
			if (bilanzBuchung.Typ == BuchungBilanzTypen.Steuerbilanz)
			{
				returnAfaBuchung.BuchungsArt = mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Gewinnermittlung ==
				                               RechtsformGewinnermittlung.NichtDeklarationspflichtig ?
				                               Buchungsarten.Buchung_SonBil : Buchungsarten.Buchung_Stb;
			}
			else if (bilanzBuchung.Typ == BuchungBilanzTypen.BuchungsSonderbilanz)
			{
				returnAfaBuchung.BuchungsArt = Buchungsarten.Buchung_SonBil;
			}
			
			else if (bilanzBuchung.Typ == BuchungBilanzTypen.Handelsbilanz)
			{
				returnAfaBuchung.BuchungsArt = Buchungsarten.Buchung_Bil;
			}
			else
			{
				throw new Exception("Buchungsart konnte nicht zugeordnet werden");
			}
			// KzSollHaben is set only for Soll or Haben; any other marker leaves it at its
			// default.
			if (bilanzBuchung.SollHaben == SollHabenKennzeichen.Soll)
				returnAfaBuchung.KzSollHaben = "S";
			if (bilanzBuchung.SollHaben == SollHabenKennzeichen.Haben)
				returnAfaBuchung.KzSollHaben = "H";

			returnAfaBuchung.GegenkontoBetrag = bilanzBuchung.BetragGegenkonto;
			returnAfaBuchung.KontoBetrag = bilanzBuchung.BetragKonto;
			// Cost centre and cost unit are resolved on the mandant by the booking's ids.
			returnAfaBuchung.AfaKostenstelle = mandant.FindKostenstelle(bilanzBuchung.KostenstelleId);
			returnAfaBuchung.AfaKostentraeger = mandant.FindKostenTraeger(bilanzBuchung.KostentraegerId);
			if (sollKonto is Sachkonto)
				returnAfaBuchung.Konto.PgSachkonto = (Sachkonto) sollKonto;
			if (habenKonto is Sachkonto)
				returnAfaBuchung.Gegenkonto.PgSachkonto = (Sachkonto) habenKonto;
			// The optional extra amounts are passed through as given, including null when the
			// caller omits them.
			returnAfaBuchung.SetBuchungBilanzZusatzBetraege(zusatzbetraege);
			return returnAfaBuchung;
		}

		/// <summary>
		/// Builds the record from an AfaBuchungBilanz whose accounts are already resolved, and uses
		/// the given business year's Kontenplan for Sachkonto numbers. It also sets the asset
		/// booking kind, net amount, residual book value on disposal and the correction flag. It
		/// takes Datum only from Belegdatum, and sets no cost centre, cost unit or extra amounts.
		/// </summary>
		public static AfaAccessFibuBuchung ConvertAfaBuchungBilanzToAfaAccessFibuBuchung(AfaBuchungBilanz bilanzbuchung, Wirtschaftsjahr wirtschaftsjahr)
		{
			if (bilanzbuchung == null)
				throw new ArgumentNullException("bilanzbuchung");
			if (wirtschaftsjahr == null)
				throw new ArgumentNullException("wirtschaftsjahr");
			// The Kontenplan is checked up front because Sachkonto numbers below are built from
			// currWj.Kontenplan.Nummer.
			if (wirtschaftsjahr.Kontenplan == null)
				throw new ArgumentNullException("wirtschaftsjahr.Kontenplan");
			Konto sollKonto = null;
			Konto habenKonto = null;
			Wirtschaftsjahr currWj = wirtschaftsjahr;
			long kontoNr;
			long gegenKtoNr;
			AfaAccessFibuBuchung returnAfaBuchung = new AfaAccessFibuBuchung();
			returnAfaBuchung.InFibuGeloescht = bilanzbuchung.BasisBuchung.Geloescht;
			returnAfaBuchung.KeineAnlagVerknuepfung = bilanzbuchung.KeineAnlagVerknuepfung;
			returnAfaBuchung.AfaWgBuchungsart = bilanzbuchung.SelectedBuchungsart;
			sollKonto = bilanzbuchung.Konto;
			if (sollKonto == null)
				throw new Exception(string.Format("KontoId {0} konnte nicht gefunden werden",bilanzbuchung.BasisBuchung.KontoId));
			habenKonto = bilanzbuchung.GegenKonto;
			if (habenKonto == null)
				throw new Exception(string.Format("GegenKontoId {0} konnte nicht gefunden werden", bilanzbuchung.BasisBuchung.GKontoId));
			// The accounts are attached to BasisBuchung before it is converted, so the converted
			// BilanzBuchung carries them.
			bilanzbuchung.BasisBuchung.Konto = sollKonto;
			bilanzbuchung.BasisBuchung.GKonto = habenKonto;
			returnAfaBuchung.BilanzBuchung = AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(bilanzbuchung.BasisBuchung);
			returnAfaBuchung.InclusiveAbgangsMonat = bilanzbuchung.InclusiveAbgangsMonat;
			// For a disposal without sale, a positive manual amount replaces the account amount;
			// for example, ManBetrag 500 gives KontoBetrag 500, while ManBetrag 0 or any other
			// booking kind uses KontoBetrag.
			if (returnAfaBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang_kein_Verkauf && bilanzbuchung.ManBetrag > 0)
			{
				returnAfaBuchung.KontoBetrag = bilanzbuchung.ManBetrag;
			}
			else
			{
				returnAfaBuchung.KontoBetrag = bilanzbuchung.KontoBetrag;
			}
			returnAfaBuchung.Betrag = bilanzbuchung.Betrag;
			returnAfaBuchung.NettoBetrag = bilanzbuchung.GetNettobetrag();
			returnAfaBuchung.GegenkontoBetrag = bilanzbuchung.GegenkontoBetrag;
			returnAfaBuchung.AbgangRestbuchwert = bilanzbuchung.AbgangRbw;
			returnAfaBuchung.Belegnummer = bilanzbuchung.Belegnummer;
			returnAfaBuchung.Datum = bilanzbuchung.BasisBuchung.Belegdatum;
			returnAfaBuchung.Erfassungsnummer = bilanzbuchung.Erfassungsnummer;
			if (sollKonto is Sachkonto)
			{
				returnAfaBuchung.StrKontoNummer = ((Sachkonto) (object) sollKonto).GetKontonummer(
					currWj.Kontenplan.Nummer);
			}
			else
			{
				returnAfaBuchung.StrKontoNummer = sollKonto.Nummer;
			}
			if (habenKonto is Sachkonto)
			{
				returnAfaBuchung.StrGegenKontoNummer = ((Sachkonto)(object)habenKonto).GetKontonummer(
					currWj.Kontenplan.Nummer);
			}
			else
			{
				returnAfaBuchung.StrGegenKontoNummer = habenKonto.Nummer;
			}
			if (!long.TryParse(returnAfaBuchung.StrKontoNummer, out kontoNr))
				throw new Exception(string.Format("Kontonummer {0} konnte nicht nach long geparsed werden", returnAfaBuchung.StrKontoNummer));
			returnAfaBuchung.KontoNummer = kontoNr;
			// IsKorrektur is copied between the two parse checks, so it is already set on the
			// partly built record if the credit number fails to parse.
			returnAfaBuchung.IsKorrektur = bilanzbuchung.IsKorrektur;
			if (!long.TryParse(returnAfaBuchung.StrGegenKontoNummer, out gegenKtoNr))
				throw new Exception(string.Format("Gegenkontonummer {0} konnte nicht nach long geparsed werden", returnAfaBuchung.StrGegenKontoNummer));
			returnAfaBuchung.GegenKontoNummer = gegenKtoNr;
			if (habenKonto is Sachkonto)
			{
				// Bei einem Gegenkonto = Anlagekonto muss ein Anlagekonto gebucht werden
				if (((Sachkonto)habenKonto).Funktion == Kontenfunktionen.Anlagevermoegen ||
					((Sachkonto)habenKonto).Funktion == Kontenfunktionen.Anlage_Koerperschaft)
				{
					returnAfaBuchung.AnlageKontoImGegenkonto = true;
					returnAfaBuchung.HasAnlageKonto = true;
				}
			}

			if (!returnAfaBuchung.AnlageKontoImGegenkonto)
			{
				// The same precedence applies here: | groups the two function tests, and && guards
				// both casts.
				if (sollKonto is Sachkonto && 
					((Sachkonto)sollKonto).Funktion == Kontenfunktionen.Anlagevermoegen | ((Sachkonto)sollKonto).Funktion == Kontenfunktionen.Anlage_Koerperschaft)
				{
					returnAfaBuchung.HasAnlageKonto = true;
				}
			}
			returnAfaBuchung.ErfText = bilanzbuchung.BasisBuchung.Zusatztext;
			// Here a Steuerbilanz booking always maps to Buchung_Stb; there is no Gewinnermittlung
			// check as in the mandant-based converter.
			if (bilanzbuchung.BasisBuchung.Typ == BuchungBilanzTypen.Steuerbilanz)
			{
				returnAfaBuchung.BuchungsArt = Buchungsarten.Buchung_Stb;
			}
			else if (bilanzbuchung.BasisBuchung.Typ == BuchungBilanzTypen.BuchungsSonderbilanz)
			{
				returnAfaBuchung.BuchungsArt = Buchungsarten.Buchung_SonBil;
			}

			else if (bilanzbuchung.BasisBuchung.Typ == BuchungBilanzTypen.Handelsbilanz)
			{
				returnAfaBuchung.BuchungsArt = Buchungsarten.Buchung_Bil;
			}
			else
			{
				throw new Exception("Buchungsart konnte nicht zugeordnet werden");
			}
			if (bilanzbuchung.BasisBuchung.SollHaben == SollHabenKennzeichen.Soll)
				returnAfaBuchung.KzSollHaben = "S";
			if (bilanzbuchung.BasisBuchung.SollHaben == SollHabenKennzeichen.Haben)
				returnAfaBuchung.KzSollHaben = "H";
			// Only Sachkonto accounts are attached as PgSachkonto; other account kinds leave these
			// references unchanged.
			if (sollKonto is Sachkonto)
				returnAfaBuchung.Konto.PgSachkonto = (Sachkonto)sollKonto;
			if (habenKonto is Sachkonto)
				returnAfaBuchung.Gegenkonto.PgSachkonto = (Sachkonto)habenKonto;
			return returnAfaBuchung;
		}
	}
}
