/*
 *   Imports
 */
using System;
using System.Collections.Generic;
using Vallalia.Interfaces;
using Vallalia.Langtexte.Context;
using Vallalia.StaticData;
using Vallalia.Exceptions;
using System.Diagnostics.CodeAnalysis;
namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Serialisierbare Klasse für Businessobjects <see cref="BuchungBilanz"/> und <see cref="BuchungBilanzTeil"/>.
    /// Eine Buchung wird in einzelne Zeilen für Konto, Gegenkonto, Sammelkonten und Zusatzbeträge aufgeteilt.
    /// Zusatzbuchungen werden dabei um die entsprechenden Attribute erweitert.<br/>
    /// <see cref="TeilNummer"/> enthält bei Teilbuchungen deren eigene Nummer, bei Hauptbuchungen 0.
    /// </summary>
    [Serializable]
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    public class BuchungBilanzSeperated : IBuchungSearchDate
    {
        /// <summary>
        /// Erstellt eine Bilanz-Buchung aus einer vorhandenen <see cref="BuchungBilanzBase"/> Instanz. Falls übergebenes Elternobjekt Teilbuchung enthält(ung), werden
        /// von diesen repräsentative Instanzen erzeugt.
        /// In beiden Fällen werden jedoch zusätzlich von einzelnen Beträgen in der Haupt- wie auch in evtl. Teilbuchungen abgeleitete BuchungBilanz-Instanzen
        /// erzeugt.
        /// </summary>
        /// <returns>
        /// Eine Collection von <see cref="BuchungBilanzSeperated"/> Objekten, welche die erzeugten Instanzen enthält.
        /// </returns>
        public static List<BuchungBilanzSeperated> CreateFrom(BuchungBilanzBase buchung, bool teilBuchungenMitHauptbuchungen)
        {
            if (buchung == null) { throw new ArgumentNullException(nameof(buchung)); }

            // The type pattern cases are tested from top to bottom, so the first one that matches
            // the runtime type picks the overload. The `_` discard only tests the type, which is
            // why the next line still needs an explicit cast.
            switch (buchung)
            {
                case BuchungBilanz _:
                    {
                        // Casting to BuchungBilanz picks the overload that may also expand the
                        // Teilbuchungen. The flag is passed on unchanged and decides whether the
                        // main booking's own rows are written as well.
                        return CreateFrom((BuchungBilanz)buchung, teilBuchungenMitHauptbuchungen);
                    }
                case BuchungBilanzTeil _:
                    {
                        return CreateFrom((BuchungBilanzTeil)buchung);
                    }
                default:
                    {
                        // Any other subtype of BuchungBilanzBase is rejected here rather than
                        // returning an empty list, so callers never get a silent no-result.
                        throw new ArgumentException(@"Weder BuchungBilanz noch BuchungBilanzTeil übergeben.", nameof(buchung));
                    }
            }
        }
        /// <summary>
        /// Erstellt eine Bilanz-Buchung aus einer vorhandenen <see cref="BuchungBilanz"/> Instanz. Falls übergebenes Elternobjekt Teilbuchung enthält(ung), werden
        /// von den diesen repräsentative Instanzen erzeugt.
        /// In beiden Fällen werden jedoch zusätzlich von einzelnen Beträgen in der Haupt- wie auch in evtl. Teilbuchungen abgeleitete BuchungBilanz-Instanzen
        /// erzeugt.
        /// </summary>
        /// <returns>
        /// Eine Liste von Objekten, welche die erzeugten Instanzen enthält. Falls der übergeben <see cref="BuchungBilanzBase"/> eine Teilbuchung aufweist,
        /// werden für diese repräsentative Instanzenn erzeugt.
        /// </returns>
        public static List<BuchungBilanzSeperated> CreateFrom(BuchungBilanz hb, bool teilBuchungenMitHauptbuchungen)
        {
            if (hb == null)
                throw new ArgumentNullException(nameof(hb));

            // Rows are appended in a fixed order. The main booking's rows come first, then each
            // Teilbuchung's rows in the order of hb.Teilbuchungen. Callers that rely on row
            // positions depend on this.
            List<BuchungBilanzSeperated> retVal = new List<BuchungBilanzSeperated>();
            // The main booking's own rows are written only when it has no Teilbuchungen or the
            // caller asks for both. Example: with two Teilbuchungen and the flag false, only the
            // parts' rows come out.
            if (hb.Teilbuchungen.Count == 0 | teilBuchungenMitHauptbuchungen)
            {
                //For the HB-Consistency Check to be met, the following order of rows has significance and may not be changed:
                //Row 1 - HB
                //Row 2 - HB Gegenkonto
                retVal.Add(new BuchungBilanzSeperated(hb, null, false, UseSammelKto.None));
                retVal.Add(new BuchungBilanzSeperated(hb, null, true, UseSammelKto.None));

                // An id of 0 means no Sammelkonto is set. Each Sammel row repeats the Konto or
                // Gegenkonto side with the Sammel id put in place of the normal account.
                if (hb.SammelKontoId != 0)
                    retVal.Add(new BuchungBilanzSeperated(hb, null, false, UseSammelKto.SammelKonto));
                if (hb.SammelGKontoId != 0)
                    retVal.Add(new BuchungBilanzSeperated(hb, null, true, UseSammelKto.SammelGKonto));

                // The tax amount gets a single row on the Konto side only. The single-amount
                // constructor puts the tax entry's account on one side and the booking's Konto on
                // the other.
                if (hb.ZusatzBetraege[BuchungBilZusatzBetraege.Steuer] != null)
                    retVal.Add(new BuchungBilanzSeperated(hb, null, false, hb.ZusatzBetraege[BuchungBilZusatzBetraege.Steuer], UseSammelKto.None));

                // A SkontoFalsch entry gets a row on each side. If a Sammel-Gegenkonto exists it
                // also gets a third row, while a SammelKonto on the Konto side produces no extra
                // row here.
                if (hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoFalsch] != null)
                {
                    retVal.Add(new BuchungBilanzSeperated(hb, null, false, hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoFalsch], UseSammelKto.None));
                    retVal.Add(new BuchungBilanzSeperated(hb, null, true, hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoFalsch], UseSammelKto.None));

                    // Example: with SkontoFalsch present and SammelGKontoId set, this block writes
                    // three rows instead of two.
                    if (hb.SammelGKontoId != 0)
                        retVal.Add(new BuchungBilanzSeperated(hb, null, true, hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoFalsch], UseSammelKto.SammelGKonto));
                }

                if (hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerFalsch] != null)
                {
                    retVal.Add(new BuchungBilanzSeperated(hb, null, false, hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerFalsch], UseSammelKto.None));
                    retVal.Add(new BuchungBilanzSeperated(hb, null, true, hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerFalsch], UseSammelKto.None));

                    if (hb.SammelGKontoId != 0)
                        retVal.Add(new BuchungBilanzSeperated(hb, null, true, hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerFalsch], UseSammelKto.SammelGKonto));
                }

                // The Richtig-Skonto rows pair two amounts, obtained through
                // FindSkontoRichtig(true) and FindSkontoRichtig(false). The constructor reads the
                // first as the Konto-side amount and the second as the Gegenkonto-side amount.
                if (hb.ZusatzBetraege.ExistsSkontoRichtig())
                {
                    // These paired rows go through the two-amount constructor. That constructor
                    // can swap the side and sign when the expected amount is zero.
                    retVal.Add(new BuchungBilanzSeperated(hb, null, false, hb.ZusatzBetraege.FindSkontoRichtig(true), hb.ZusatzBetraege.FindSkontoRichtig(false), UseSammelKto.None));
                    retVal.Add(new BuchungBilanzSeperated(hb, null, true, hb.ZusatzBetraege.FindSkontoRichtig(true), hb.ZusatzBetraege.FindSkontoRichtig(false), UseSammelKto.None));

                    // The tax part of a correct discount is added as one more Gegenkonto-side row.
                    // It pairs the SkontoRichtig entry with the SkontoSteuerRichtig entry.
                    if (hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerRichtig] != null)
                        retVal.Add(new BuchungBilanzSeperated(hb, null, true, hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoRichtig],
                                                         hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerRichtig], UseSammelKto.None));

                    // Either value may be null. The indexer is only dereferenced in the branch
                    // below after gBetrag has been checked, but betrag is passed on unchecked.
                    var betrag = hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoRichtig];
                    var gBetrag = hb.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoGKontoRichtig];

                    // Which Sammel row is added depends on the account of the SkontoGKontoRichtig
                    // entry. If it equals the booking's Gegenkonto, a Sammel-Gegenkonto row is
                    // written. Otherwise, if it equals the Konto, a SammelKonto row is written
                    // with the two amounts in swapped order. At most one of the two is written.
                    if (gBetrag != null && gBetrag.KontoId == hb.GKontoId && hb.SammelGKontoId != 0)
                    {
                        retVal.Add(new BuchungBilanzSeperated(hb, null, true, betrag, gBetrag, UseSammelKto.SammelGKonto));
                    }
                    else if (gBetrag != null && gBetrag.KontoId == hb.KontoId && hb.SammelKontoId != 0)
                    {
                        retVal.Add(new BuchungBilanzSeperated(hb, null, false, gBetrag, betrag, UseSammelKto.SammelKonto));
                    }
                }

                // Umbuchung rows come in pairs, and their tax pair is written only when an
                // Umbuchung itself exists. UmbSteuer without Umb yields no rows.
                if (hb.ZusatzBetraege.ExistsUmb())
                {
                    retVal.Add(new BuchungBilanzSeperated(hb, null, false, hb.ZusatzBetraege.FindUmb(true), hb.ZusatzBetraege.FindUmb(false), UseSammelKto.None));
                    retVal.Add(new BuchungBilanzSeperated(hb, null, true, hb.ZusatzBetraege.FindUmb(true), hb.ZusatzBetraege.FindUmb(false), UseSammelKto.None));

                    if (hb.ZusatzBetraege.ExistsUmbSteuer())
                    {
                        retVal.Add(new BuchungBilanzSeperated(hb, null, false, hb.ZusatzBetraege.FindUmbSteuer(true), hb.ZusatzBetraege.FindUmbSteuer(false), UseSammelKto.None));
                        retVal.Add(new BuchungBilanzSeperated(hb, null, true, hb.ZusatzBetraege.FindUmbSteuer(true), hb.ZusatzBetraege.FindUmbSteuer(false), UseSammelKto.None));
                    }
                }
                // The EU and FNF tax amounts are each written as a pair of rows, independent of
                // each other and of the discount and Umbuchung blocks above.
                if (hb.ZusatzBetraege.ExistsSteuerEU())
                {
                    retVal.Add(new BuchungBilanzSeperated(hb, null, false, hb.ZusatzBetraege.FindSteuerEU(true), hb.ZusatzBetraege.FindSteuerEU(false), UseSammelKto.None));
                    retVal.Add(new BuchungBilanzSeperated(hb, null, true, hb.ZusatzBetraege.FindSteuerEU(true), hb.ZusatzBetraege.FindSteuerEU(false), UseSammelKto.None));
                }
                if (hb.ZusatzBetraege.ExistsSteuerFNF())
                {
                    retVal.Add(new BuchungBilanzSeperated(hb, null, false, hb.ZusatzBetraege.FindSteuerFNF(true), hb.ZusatzBetraege.FindSteuerFNF(false), UseSammelKto.None));
                    retVal.Add(new BuchungBilanzSeperated(hb, null, true, hb.ZusatzBetraege.FindSteuerFNF(true), hb.ZusatzBetraege.FindSteuerFNF(false), UseSammelKto.None));
                }
            }

            // The parts are expanded even when the main rows were skipped. This is how a booking
            // with Teilbuchungen and the flag false still produces rows.
            foreach (BuchungBilanzTeil buch in hb.Teilbuchungen)
                retVal.AddRange(CreateFrom(buch));

            // The result can be empty only when hb has Teilbuchungen, the flag is false and the
            // parts produce nothing. Every part yields at least two rows.
            return retVal;
        }
        /// <summary>
        /// Erzeugt ein <see cref="List{BuchungBilanzSeperated}"/> von abgeleiteten <see cref="BuchungBilanzSeperated"/> Objekte. Standard-Buchung 
        /// mit mind. 2 Objekten, bei Vorhandensein von Sammelkonten und Zusatzbeträgen (Steuer/Skonto/Umbuchung/etc) mit weiteren Objekten. 
        /// </summary>
        /// <returns>Eine Collection von <see cref="BuchungBilanzSeperated"/> Objekten.</returns>
        public static List<BuchungBilanzSeperated> CreateFrom(BuchungBilanzTeil teil)
        {
            if (teil == null)
                throw new ArgumentNullException(nameof(teil));

            List<BuchungBilanzSeperated> retVal = new List<BuchungBilanzSeperated>();

            // The main booking is passed to every row so that header data (Nummer, dates, status,
            // documents) comes from it. The account and amount data come from the part.
            var hb = teil.HauptBuchung;

            // Rows for a part follow the same pattern as for a main booking, except that the main
            // booking's ordering comment does not apply here. The first two rows are always the
            // part's Konto and Gegenkonto sides.
            retVal.Add(new BuchungBilanzSeperated(hb, teil, false, UseSammelKto.None));
            retVal.Add(new BuchungBilanzSeperated(hb, teil, true, UseSammelKto.None));

            if (teil.SammelKontoId != 0)
                retVal.Add(new BuchungBilanzSeperated(hb, teil, false, UseSammelKto.SammelKonto));
            if (teil.SammelGKontoId != 0)
                retVal.Add(new BuchungBilanzSeperated(hb, teil, true, UseSammelKto.SammelGKonto));


            // The Zusatzbeträge of the part are used, not those of the main booking, so a part and
            // its parent each contribute their own additional rows.
            if (teil.ZusatzBetraege[BuchungBilZusatzBetraege.Steuer] != null)
                retVal.Add(new BuchungBilanzSeperated(hb, teil, false, teil.ZusatzBetraege[BuchungBilZusatzBetraege.Steuer], UseSammelKto.None));

            if (teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoFalsch] != null)
            {
                retVal.Add(new BuchungBilanzSeperated(hb, teil, false, teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoFalsch], UseSammelKto.None));
                retVal.Add(new BuchungBilanzSeperated(hb, teil, true, teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoFalsch], UseSammelKto.None));

                if (teil.SammelGKontoId != 0)
                    retVal.Add(new BuchungBilanzSeperated(hb, teil, true, teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoFalsch], UseSammelKto.SammelGKonto));
            }

            if (teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerFalsch] != null)
            {
                retVal.Add(new BuchungBilanzSeperated(hb, teil, false, teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerFalsch], UseSammelKto.None));
                retVal.Add(new BuchungBilanzSeperated(hb, teil, true, teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerFalsch], UseSammelKto.None));

                if (teil.SammelGKontoId != 0)
                    retVal.Add(new BuchungBilanzSeperated(hb, teil, true, teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerFalsch], UseSammelKto.SammelGKonto));
            }
            // Same pairing as for the main booking: first the Konto and Gegenkonto rows, then an
            // optional tax row, then at most one Sammel row chosen by the account of
            // SkontoGKontoRichtig.
            if (teil.ZusatzBetraege.ExistsSkontoRichtig())
            {
                retVal.Add(new BuchungBilanzSeperated(hb, teil, false, teil.ZusatzBetraege.FindSkontoRichtig(true), teil.ZusatzBetraege.FindSkontoRichtig(false), UseSammelKto.None));
                retVal.Add(new BuchungBilanzSeperated(hb, teil, true, teil.ZusatzBetraege.FindSkontoRichtig(true), teil.ZusatzBetraege.FindSkontoRichtig(false), UseSammelKto.None));

                if (teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerRichtig] != null)
                    retVal.Add(new BuchungBilanzSeperated(hb, teil, true, teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoRichtig], teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoSteuerRichtig], UseSammelKto.None));

                var betrag = teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoRichtig];
                var gBetrag = teil.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoGKontoRichtig];

                // Comparison is against the part's own accounts. A SkontoGKontoRichtig entry that
                // matches neither the part's Konto nor its Gegenkonto gives no Sammel row.
                if (gBetrag != null && gBetrag.KontoId == teil.GKontoId && teil.SammelGKontoId != 0)
                {
                    retVal.Add(new BuchungBilanzSeperated(hb, teil, true, betrag, gBetrag, UseSammelKto.SammelGKonto));
                }
                else if (gBetrag != null && gBetrag.KontoId == teil.KontoId && teil.SammelKontoId != 0)
                {
                    retVal.Add(new BuchungBilanzSeperated(hb, teil, false, gBetrag, betrag, UseSammelKto.SammelKonto));
                }
            }
            if (teil.ZusatzBetraege.ExistsUmb())
            {
                retVal.Add(new BuchungBilanzSeperated(hb, teil, false, teil.ZusatzBetraege.FindUmb(true), teil.ZusatzBetraege.FindUmb(false), UseSammelKto.None));
                retVal.Add(new BuchungBilanzSeperated(hb, teil, true, teil.ZusatzBetraege.FindUmb(true), teil.ZusatzBetraege.FindUmb(false), UseSammelKto.None));

                if (teil.ZusatzBetraege.ExistsUmbSteuer())
                {
                    retVal.Add(new BuchungBilanzSeperated(hb, teil, false, teil.ZusatzBetraege.FindUmbSteuer(true), teil.ZusatzBetraege.FindUmbSteuer(false), UseSammelKto.None));
                    retVal.Add(new BuchungBilanzSeperated(hb, teil, true, teil.ZusatzBetraege.FindUmbSteuer(true), teil.ZusatzBetraege.FindUmbSteuer(false), UseSammelKto.None));
                }
            }
            if (teil.ZusatzBetraege.ExistsSteuerEU())
            {
                retVal.Add(new BuchungBilanzSeperated(hb, teil, false, teil.ZusatzBetraege.FindSteuerEU(true), teil.ZusatzBetraege.FindSteuerEU(false), UseSammelKto.None));
                retVal.Add(new BuchungBilanzSeperated(hb, teil, true, teil.ZusatzBetraege.FindSteuerEU(true), teil.ZusatzBetraege.FindSteuerEU(false), UseSammelKto.None));
            }
            if (teil.ZusatzBetraege.ExistsSteuerFNF())
            {
                retVal.Add(new BuchungBilanzSeperated(hb, teil, false, teil.ZusatzBetraege.FindSteuerFNF(true), teil.ZusatzBetraege.FindSteuerFNF(false), UseSammelKto.None));
                retVal.Add(new BuchungBilanzSeperated(hb, teil, true, teil.ZusatzBetraege.FindSteuerFNF(true), teil.ZusatzBetraege.FindSteuerFNF(false), UseSammelKto.None));

            }

            // The list holds at least the two base rows, since both are added unconditionally
            // above.
            return retVal;
        }
        /// <summary>
        /// Erstellt eine neue Instanz von <see cref="BuchungBilanzSeperated"/>.
        /// </summary>
        public BuchungBilanzSeperated(BuchungBilanz buchung, BuchungBilanzTeil teil, bool isGKonto, UseSammelKto useSammelKto)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            // Header values are taken from the main booking even for part rows. Rows of one
            // booking therefore share Nummer, Belegdatum, Periodendatum, Buchungscode and Status.
            mandantId = buchung.MandantId;
            wirtschaftsjahrId = buchung.WirtschaftsjahrId;
            zusatzBetrag = BuchungBilZusatzBetraege.Undefiniert;
            buchungId = buchung.Id;
            // A part id of 0 marks a row of the main booking itself; BuchungOriginalId relies on
            // this to choose between the part id and the main id.
            buchungTeilId = teil?.Id ?? 0;
            TeilNummer = teil?.Nummer ?? 0L;
            nummer = buchung.Nummer;
            belegdatum = buchung.Belegdatum;
            periodendatum = buchung.Periodendatum;
            buchungscode = buchung.Buchungscode;
            ueberleitungsart = buchung.Ueberleitungsart;
            status = buchung.Status;
            HasDokumente = buchung.HasDokumente;
            // Documents are always looked up under the main booking's id, so part rows show the
            // same documents as their parent.
            dokumenteBuchungId = buchung.Id;

            // pt is the object whose account, amount and tax fields describe the row: the part if
            // one is given, otherwise the main booking.
            var pt = teil ?? (BuchungBilanzBase)buchung;
            // A direct cast throws InvalidCastException if pt does not implement IBuchung, so
            // every BuchungBilanzBase passed in is expected to.
            var specObj = (IBuchung)pt;
            // Each flag bit is tested on its own, so SammelKonto and SammelGKonto can be combined
            // to replace both accounts at once.
            var haKontoId = (useSammelKto & UseSammelKto.SammelKonto) != 0 ? pt.SammelKontoId : pt.KontoId;
            var gKontoId = (useSammelKto & UseSammelKto.SammelGKonto) != 0 ? pt.SammelGKontoId : pt.GKontoId;
            // On the Gegenkonto side the two accounts swap, so KontoId is always the account this
            // row books on. Example: Konto 1200, GKonto 8400, isGKonto true gives KontoId 8400 and
            // GKontoId 1200.
            kontoId = isGKonto ? gKontoId : haKontoId;
            this.gKontoId = isGKonto ? haKontoId : gKontoId;
            typ = pt.Typ;
            betragTyp = pt.BetragTyp;
            // The Gegenkonto row takes the opposite Soll/Haben mark. Any value other than Soll,
            // Haben included, becomes Soll.
            if (isGKonto)
            {
                sollHaben = pt.SollHaben == SollHabenKennzeichen.Soll ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
            }
            else
                sollHaben = pt.SollHaben;
            // When both side amounts are 0, the plain Betrag is used on both sides with the same
            // sign. Otherwise the Konto side gets BetragKonto and the Gegenkonto side the negated
            // BetragGegenkonto. Example: 119 and 119 give 119 and -119.
            if (pt.BetragKonto == 0 && pt.BetragGegenkonto == 0)
                betrag = pt.Betrag;
            else
                betrag = isGKonto ? -pt.BetragGegenkonto : pt.BetragKonto;

            
            kostenstellenId = pt.KostenstelleId;
            kostentraegerId = pt.KostentraegerId;
            // These two values are read through IBuchung and fall back to 0 if pt does not
            // implement it.
            WirtschaftsgutHbId = (pt as IBuchung)?.WirtschaftsgutHbId ?? 0;
            WirtschaftsgutSbId = (pt as IBuchung)?.WirtschaftsgutSbId ?? 0;
            Menge = pt.Menge;
            steuerschluesselId = pt.SteuerschluesselId;
            faelligdatum = pt.Faelligdatum;
            UStVAMinderung = specObj.UStVAMinderung;
            uStVAKorrekturStatus = pt.UStVAKorrekturStatus;
            uStVA13B = pt.UStVA13B;
            uStVAZeitraum = pt.UStVAZeitraum;
            zmZeitraum = pt.ZMZeitraum;
            idNummerBinnenmarkt = pt.IdNummerBinnenmarkt;
            text = pt.Zusatztext;
            belegnummer = pt.Belegnummer;
            Belegnummer2 = pt.Belegnummer2;
            SbExport = pt.SbExport;
            korrekturZaehler = pt.KorrekturZaehler;
            erstelltVon = pt.ErstelltVon;
            erstelltAm = pt.ErstelltAm;
            // An empty editor name or DateTime.MinValue means "never changed". The creation values
            // are shown instead, so GeaendertVon and GeaendertAm are filled for every row.
            geaendertVon = string.IsNullOrEmpty(pt.GeaendertVon) ? pt.ErstelltVon : pt.GeaendertVon;
            geaendertAm = pt.GeaendertAm == DateTime.MinValue ? pt.ErstelltAm : pt.GeaendertAm;
            // Only the main booking's own row carries this flag, and only when the booking has at
            // least one part. Part rows leave it false.
            HatTeilbuchungen = buchung != null && teil == null && buchung.Teilbuchungen.Count > 0;
            quelle = pt.Quelle;
            HasKommentare = specObj.HasKommentare;
            HasInfoBriefKommentare = specObj.HasInfoBriefKommentare;
            Leistungsdatum = pt.Leistungsdatum;                                                                    // Only for grid
            Rechnungseingang = pt.Rechnungseingang;                                                                 // Only for grid
            UStVAPreferredDate = pt.UStVAPreferredDate;                                                          // Only for grid
        }
        /// <summary>
        /// Erstellt eine neue Instanz von <see cref="BuchungBilanzSeperated"/> aus einer Instanz von <see cref="BuchungBilanz"/>
        /// und einem <see cref="BuchungBilanzZusatzBetr"/> Objekt.
        /// </summary>
        public BuchungBilanzSeperated(BuchungBilanz buchung, BuchungBilanzTeil teil, bool isGKonto, BuchungBilanzZusatzBetr zusatzBetr, UseSammelKto useSammelKto)
            : this(buchung, teil, isGKonto, UseSammelKto.None)
        {
            if (zusatzBetr == null)
                throw new ArgumentNullException(nameof(zusatzBetr));

            // pt is resolved again because the chained constructor keeps it only as a local.
            var pt = teil ?? (BuchungBilanzBase)buchung;

            // By default the additional amount books on its own account against the booking's
            // Konto. Skonto-Falsch types below use the booking's Gegenkonto as the counter account
            // instead.
            var haKonto = zusatzBetr.KontoId;
            var gKonto = pt.KontoId;

            if (zusatzBetr.Typ == BuchungBilZusatzBetraege.SkontoFalsch || zusatzBetr.Typ == BuchungBilZusatzBetraege.SkontoSteuerFalsch)
            {
                haKonto = zusatzBetr.KontoId;
                gKonto = pt.GKontoId;
            }
            // Only the counter account is swapped for the Sammel-Gegenkonto. The additional
            // amount's own account is never replaced here.
            gKonto = (useSammelKto & UseSammelKto.SammelGKonto) != 0 ? pt.SammelGKontoId : gKonto;
            kontoId = isGKonto ? gKonto : haKonto;
            this.gKontoId = isGKonto ? haKonto : gKonto;

            // A nonzero BetragKonto keeps the booking's Soll/Haben mark. An amount held only on
            // the Gegenkonto side flips it. Example: Soll booking, tax entry with BetragKonto 0
            // gives Haben.
            sollHaben = zusatzBetr.BetragKonto != 0 ?
                (SollHabenKennzeichen)pt.SollHaben :
                pt.SollHaben == SollHabenKennzeichen.Soll ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;

            // Example: BetragGegenkonto 5 gives -5. BetragGegenkonto 0 with BetragKonto 19 gives
            // 19. If both are 0, the result is 0.
            betrag = zusatzBetr.BetragGegenkonto != 0 ? -zusatzBetr.BetragGegenkonto : zusatzBetr.BetragKonto;

            // For every type except the two Skonto-Falsch ones, the Gegenkonto side flips both the
            // Soll/Haben mark and the sign, and the quantity is cleared so the amount row does not
            // repeat the booking's Menge.
            if (zusatzBetr.Typ != BuchungBilZusatzBetraege.SkontoFalsch && zusatzBetr.Typ != BuchungBilZusatzBetraege.SkontoSteuerFalsch)
            {
                if (isGKonto)
                {
                    // SollHaben and Betrag read the fields just set above, so this flips the
                    // values computed for the Konto side rather than re-reading pt.
                    sollHaben = (SollHaben == SollHabenKennzeichen.Soll) ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
                    betrag = -Betrag;
                }

                if (!SetSolmerexKtr(pt, zusatzBetr))
                {
                    kostenstellenId = 0;
                    kostentraegerId = 0;
                }
                Menge = 0;
            }
            else if (isGKonto)
            {
                betrag = -Betrag;
            }

            // Set last, so every row built here carries the type of its additional amount. The
            // base constructor left it Undefiniert.
            zusatzBetrag = zusatzBetr.Typ;
        }
        /// <summary>
        /// Erstellt eine neue Instanz von <see cref="BuchungBilanzSeperated"/>.
        /// </summary>
        public BuchungBilanzSeperated(BuchungBilanz buchung, BuchungBilanzTeil teil, bool isGKonto, BuchungBilanzZusatzBetr zusatzBetrKto, BuchungBilanzZusatzBetr zusatzBetrGKto, UseSammelKto useSammelKto)
            : this(buchung, teil, isGKonto, useSammelKto)
        {
            if (zusatzBetrKto == null)
                throw new ArgumentNullException(nameof(zusatzBetrKto));
            if (zusatzBetrGKto == null)
                throw new ArgumentNullException(nameof(zusatzBetrGKto));

            var pt = teil ?? (BuchungBilanzBase)buchung;

            // The Konto-side account comes from the first amount and the Gegenkonto-side account
            // from the second. Either is replaced by the booking's Sammel id when its flag bit is
            // set.
            var haKonto = zusatzBetrKto.KontoId;
            var gKonto = zusatzBetrGKto.KontoId;

            haKonto = (useSammelKto & UseSammelKto.SammelKonto) != 0 ? pt.SammelKontoId : haKonto;
            gKonto = (useSammelKto & UseSammelKto.SammelGKonto) != 0 ? pt.SammelGKontoId : gKonto;
            kontoId = isGKonto ? gKonto : haKonto;
            this.gKontoId = isGKonto ? haKonto : gKonto;

            if (!SetSolmerexKtr(pt, zusatzBetrKto) && !SetSolmerexKtr(pt, zusatzBetrGKto))
            {
                kostenstellenId = 0;
                kostentraegerId = 0;
            }
            // Menge is cleared for every paired row, whatever the types involved.
            Menge = 0;

            // Example: Konto side with zusatzBetrKto.BetragKonto 2 gives 2. Gegenkonto side with
            // zusatzBetrGKto.BetragGegenkonto 2 gives -2.
            betrag = isGKonto ? -zusatzBetrGKto.BetragGegenkonto : zusatzBetrKto.BetragKonto;

            // A zero amount for a correct-discount pair means the values sit on the other side's
            // field. The side used for signs is then switched, while KontoId and GKontoId stay as
            // already set.
            if (betrag == 0)
            {
                if (zusatzBetrKto.Typ == BuchungBilZusatzBetraege.SkontoRichtig || zusatzBetrKto.Typ == BuchungBilZusatzBetraege.SkontoSteuerRichtig ||
                    zusatzBetrGKto.Typ == BuchungBilZusatzBetraege.SkontoRichtig || zusatzBetrGKto.Typ == BuchungBilZusatzBetraege.SkontoSteuerRichtig)
                {
                    // Example: Konto-side row, both BetragKonto 0 and both BetragGegenkonto 4
                    // gives betrag -4. From here on the row is treated as a Gegenkonto row for the
                    // Soll/Haben mark.
                    if (!isGKonto && zusatzBetrKto.BetragKonto == 0 && zusatzBetrGKto.BetragKonto == 0 &&
                        zusatzBetrKto.BetragGegenkonto != 0 && zusatzBetrGKto.BetragGegenkonto != 0)
                    {
                        betrag = -zusatzBetrKto.BetragGegenkonto;
                        isGKonto = true;
                    }
                    else if (isGKonto && zusatzBetrKto.BetragKonto != 0 && zusatzBetrGKto.BetragKonto != 0 &&
                             zusatzBetrKto.BetragGegenkonto == 0 && zusatzBetrGKto.BetragGegenkonto == 0)
                    {
                        // The amount keeps its sign only for a SkontoGKontoRichtig entry and is
                        // negated otherwise. Example: SkontoSteuerRichtig with BetragKonto 1 gives
                        // -1.
                        betrag = zusatzBetrGKto.BetragKonto * (zusatzBetrGKto.Typ != BuchungBilZusatzBetraege.SkontoGKontoRichtig ? -1 : 1);
                        isGKonto = false;
                    }
                }
            }

            // This block uses isGKonto after the possible switch above. So a row moved to the
            // other side also changes whether the tax sign flip applies.
            if (zusatzBetrKto.Typ == BuchungBilZusatzBetraege.SkontoRichtig || zusatzBetrKto.Typ == BuchungBilZusatzBetraege.SkontoGKontoRichtig ||
                zusatzBetrGKto.Typ == BuchungBilZusatzBetraege.SkontoSteuerRichtig)
            {
                // Example: Konto-side row pairing SkontoRichtig with SkontoSteuerRichtig and
                // amount 2 gives -2 here. The Skonto case below negates it again.
                if (!isGKonto && zusatzBetrGKto.Typ == BuchungBilZusatzBetraege.SkontoSteuerRichtig)
                {
                    betrag *= -1;
                }

                // The tax key comes from whichever amount is SkontoRichtig, the first amount
                // checked first. If neither is, the first amount's key is used.
                if (zusatzBetrKto.Typ == BuchungBilZusatzBetraege.SkontoRichtig)
                    steuerschluesselId = zusatzBetrKto.SteuerschluesselId;
                else if (zusatzBetrGKto.Typ == BuchungBilZusatzBetraege.SkontoRichtig)
                    steuerschluesselId = zusatzBetrGKto.SteuerschluesselId;
                else
                    steuerschluesselId = zusatzBetrKto.SteuerschluesselId;
            }

            // The mark is taken again from pt, which discards any Soll/Haben value set by the
            // chained constructor.
            if (isGKonto)
            {
                sollHaben = (pt.SollHaben == SollHabenKennzeichen.Soll ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll);
            }
            else
            {
                sollHaben = pt.SollHaben;
            }

            // For every Skonto type of the first amount, the sign and Soll/Haben mark are flipped
            // once more. Umbuchung and EU/FNF tax pairs are not affected. Example: Soll booking,
            // SkontoRichtig Konto row with amount 2 ends as Haben -2.
            switch (zusatzBetrKto.Typ)
            {
                case BuchungBilZusatzBetraege.SkontoFalsch:
                case BuchungBilZusatzBetraege.SkontoGKontoFalsch:
                case BuchungBilZusatzBetraege.SkontoSteuerFalsch:
                    {
                        betrag = Betrag * -1;
                        sollHaben = SollHaben == SollHabenKennzeichen.Soll ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
                        break;
                    }
                case BuchungBilZusatzBetraege.SkontoRichtig:
                case BuchungBilZusatzBetraege.SkontoGKontoRichtig:
                case BuchungBilZusatzBetraege.SkontoSteuerRichtig:
                    {
                        betrag = Betrag * -1;
                        sollHaben = SollHaben == SollHabenKennzeichen.Soll ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
                        break;
                    }
            }

            // The type follows whichever amount's account equals the row's KontoId, with the first
            // amount checked first. A row whose KontoId was replaced by a Sammel id matches
            // neither and keeps the first amount's type.
            zusatzBetrag = zusatzBetrKto.Typ;
            if (KontoId == zusatzBetrKto.KontoId) zusatzBetrag = zusatzBetrKto.Typ;
            else if (KontoId == zusatzBetrGKto.KontoId) zusatzBetrag = zusatzBetrGKto.Typ;

        }
        private static bool SetSolmerexKtr(BuchungBilanzBase buchGet, BuchungBilanzZusatzBetr zusatzBetr)
        {
            return true;
        }

        #region properties
        /// <summary>
        /// Menge is the only plain property with a private setter, which is what lets the amount
        /// constructors clear it after chaining.
        /// </summary>
        public decimal Menge { get; private set; }
        public long MandantId => mandantId;
        public long WirtschaftsjahrId => wirtschaftsjahrId;
        /// <summary>
        /// Gives the id of the record the row was built from: the part's id for part rows, the main
        /// booking's id otherwise.
        /// </summary>
        public long BuchungOriginalId => BuchungTeilId > 0 ? BuchungTeilId : BuchungId;
        public long BuchungId => buchungId;
        public long BuchungTeilId => buchungTeilId;
        public long KontoId => kontoId;
        public long GKontoId => gKontoId;
        public long Nummer => nummer;
        /// <summary>
        /// TeilNummer is 0 for rows of a main booking and the part's Nummer for part rows.
        /// </summary>
        public long TeilNummer { get; }
        public BuchungBilanzTypen Typ => typ;
        public SollHabenKennzeichen SollHaben => sollHaben;
        public BuchungswertKennzeichen BetragTyp => betragTyp;
        /// <summary>
        /// The sign of Betrag reflects the side and the Zusatzbetrag rules applied in the
        /// constructors, not only the booking's stored amount.
        /// </summary>
        public decimal Betrag => betrag;
        public BuchungBilZusatzBetraege ZusatzBetrag => zusatzBetrag;
        public string Text => text;
        public string Belegnummer => belegnummer;
        public string Belegnummer2 { get; }
        public DateTime Belegdatum => belegdatum;
        public DateTime Periodendatum => periodendatum;
        public DateTime Faelligdatum => faelligdatum;
        public DateTime Leistungsdatum { get; }
        public DateTime Rechnungseingang { get; }
        /// <summary>
        /// The five boolean properties share one byte field, each owning one bit of
        /// SepBooleanProperties. A setter changes only its own bit and leaves the others as they
        /// are.
        /// </summary>
        public bool HasDokumente
        {
            get => (booleanProperty & SepBooleanProperties.HasDokumente) != 0;
            private set
            {
                // OR sets this bit and AND with the complement clears it, so calling the setter
                // twice with the same value changes nothing.
                if (value)
                    booleanProperty |= SepBooleanProperties.HasDokumente;
                else
                    booleanProperty &= ~SepBooleanProperties.HasDokumente;
            }
        }
        public bool HasKommentare
        {
            get => (booleanProperty & SepBooleanProperties.HasKommentare) != 0;
            private set
            {
                if (value)
                    booleanProperty |= SepBooleanProperties.HasKommentare;
                else
                    booleanProperty &= ~SepBooleanProperties.HasKommentare;
            }
        }
        public bool HasInfoBriefKommentare
        {
            get => (booleanProperty & SepBooleanProperties.HasInfoBriefKommentare) != 0;
            private set
            {
                if (value)
                    booleanProperty |= SepBooleanProperties.HasInfoBriefKommentare;
                else
                    booleanProperty &= ~SepBooleanProperties.HasInfoBriefKommentare;
            }
        }
        public long DokumenteBuchungId => dokumenteBuchungId;
        public long KostenstellenId => kostenstellenId;
        public long KostentraegerId => kostentraegerId;
        public long WirtschaftsgutHbId { get; }
        public long WirtschaftsgutSbId { get; }
        public bool SbExport
        {
            get => (booleanProperty & SepBooleanProperties.SbExport) != 0;
            private set
            {
                if (value)
                    booleanProperty |= SepBooleanProperties.SbExport;
                else
                    booleanProperty &= ~SepBooleanProperties.SbExport;
            }
        }
        public int KorrekturZaehler => korrekturZaehler;
        public string GeaendertVon => geaendertVon;
        public DateTime GeaendertAm => geaendertAm;
        public Buchungscodes Buchungscode => buchungscode;
        public BuchungUeberleitungsarten Ueberleitungsart => ueberleitungsart;
        public Buchungsstatus Status => status;
        /// <summary>
        /// True only on the main booking's row when parts exist, as set in the first constructor.
        /// </summary>
        public bool HatTeilbuchungen
        {
            get => (booleanProperty & SepBooleanProperties.HatTeilbuchungen) != 0;
            private set
            {
                if (value)
                    booleanProperty |= SepBooleanProperties.HatTeilbuchungen;
                else
                    booleanProperty &= ~SepBooleanProperties.HatTeilbuchungen;
            }
        }
        public BuchungInfoUStVAMinderung UStVAMinderung { get; }
        public UStVAKorrektur UStVAKorrekturStatus => uStVAKorrekturStatus;
        public short UStVA13B => uStVA13B;
        public int UStVAZeitraum => uStVAZeitraum;
        public BuchungUStVAPreferredDate UStVAPreferredDate { get; }
        public int ZMZeitraum => zmZeitraum;
        /// <summary>
        /// Virtual, so a subclass can supply a different value than the one copied from the
        /// booking.
        /// </summary>
        public virtual string IdNummerBinnenmarkt => idNummerBinnenmarkt;
        public long SteuerschluesselId => steuerschluesselId;
        public string ErstelltVon => erstelltVon;
        public DateTime ErstelltAm => erstelltAm;
        public Buchungsquellen Quelle => quelle;
        #endregion

        #region fields
        //readonly
        private readonly long mandantId;
        /// <summary>
        /// The readonly fields are assigned only in constructors. The chained constructors may
        /// assign them again after the base call, and the last assignment wins.
        /// </summary>
        private readonly long wirtschaftsjahrId;
        private readonly long buchungId;
        private readonly long buchungTeilId;
        private readonly long kontoId;
        private readonly long gKontoId;
        private readonly long nummer;
        private readonly SollHabenKennzeichen sollHaben;
        private readonly BuchungswertKennzeichen betragTyp;
        private readonly BuchungBilanzTypen typ;
        private readonly decimal betrag;
        private readonly BuchungBilZusatzBetraege zusatzBetrag;
        private readonly string text;
        private readonly int korrekturZaehler;
        private readonly string belegnummer;
        private readonly DateTime belegdatum;
        private readonly DateTime periodendatum;
        private readonly DateTime faelligdatum;
        private readonly long dokumenteBuchungId;
        private readonly long kostenstellenId;
        private readonly long kostentraegerId;
        private readonly Buchungscodes buchungscode;
        private readonly BuchungUeberleitungsarten ueberleitungsart;
        private readonly Buchungsstatus status;
        private readonly UStVAKorrektur uStVAKorrekturStatus;
        private readonly short uStVA13B;
        private readonly int uStVAZeitraum;
        private readonly int zmZeitraum;
        private readonly string idNummerBinnenmarkt;
        private readonly long steuerschluesselId;
        private readonly string erstelltVon;
        private readonly DateTime erstelltAm;
        private readonly string geaendertVon;
        private readonly DateTime geaendertAm;
        private readonly Buchungsquellen quelle;

        //read/write
        private SepBooleanProperties booleanProperty;
        #endregion

        /// <summary>
        /// Eine <see cref="Flags"/> Aufzählung zur Auswahl, welche Kontenarten aus einem Buchungsobjekt ausgewährt werden sollen.
        /// </summary>
        [Flags]
        public enum UseSammelKto
        {
            /// <summary>
            /// Es werden keine Sammelkonten verwendet.
            /// </summary>
            None = 0,
            /// <summary>
            /// Sollen Sammelkonten anstelle der normalen Entsprechung verwendet werden?
            /// </summary>
            SammelKonto = 1,
            /// <summary>
            /// Sollen Sammel-Gegenkonten anstelle der normalen Entsprechung verwendet werden?
            /// </summary>
            SammelGKonto = 2
        }

        /// <summary>
        /// The values must stay distinct powers of two so that each flag owns its own bit. The byte
        /// base type leaves room for 8 flags, of which 5 are used.
        /// </summary>
        [Serializable]
        [Flags]
        private enum SepBooleanProperties : byte
        {
            /// <summary>
            /// None is the starting value of booleanProperty before any setter runs, so every flag
            /// reads false until set.
            /// </summary>
            None = 0,
            HatTeilbuchungen = 1,
            SbExport = 2,
            HasDokumente = 4,
            HasKommentare = 8,
            HasInfoBriefKommentare = 16

        }
    }
}
