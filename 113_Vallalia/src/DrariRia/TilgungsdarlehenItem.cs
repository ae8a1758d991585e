using System;
using Vallalia.Rechnungswesen;
using Vallalia.Util;

namespace DrariRia
{
     /// <summary>
     /// Stellt eine Zeile im Plan von den Tilgungsdarlehen dar.
     /// </summary>
     public class TilgungsdarlehenItem
     {

          private readonly DarlehenItemTyp typ;
          private readonly Erfassung erfassung;
          private readonly long konto;
          private readonly MdBestandDarlehen darlehen;
          private readonly decimal restbetrag;
          private readonly bool isPlanungsitem;
          private readonly DateTime planungDatum;
          private readonly decimal planungBetrag;

          /// <summary>
          /// Das Item wird als Erfassung instanziiert. Das Item ist zum Ausbezahlen des Darlehen, inkl. Disgaio bestimmt
          /// </summary>
          /// <param name="typ">Der Typ des Items</param>
          /// <param name="erfassung">Die Erfassung</param>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <param name="konto">Das Konto auf welchen die Buchung bebürt ist, aus der Sicht des Darlehens (HABEN)</param>
          /// <param name="restbetrag">Der neue Restbetrag, welches im Item angezeigt wird</param>
          private TilgungsdarlehenItem(DarlehenItemTyp typ, MdBestandDarlehen darlehen, Int64 konto, Erfassung erfassung, System.Decimal restbetrag)
          {
               if (darlehen == null)
                    throw new ArgumentNullException(nameof(darlehen));
               // Only loans of type Tilgungsdarlehen are allowed.
               if (darlehen.Art != Vallalia.MdBestandDarlehenart.ZinsTilgung)
                    throw new ArgumentException("Es handelt sich bei diesem Darlehen um kein Tilgungsdarlehen.");
               if (erfassung == null)
                    throw new ArgumentNullException(nameof(erfassung));
               // Booking rows need an account. Planning rows have none, and their Konto property
               // throws.
               if (konto == 0)
                    throw new ArgumentException("konto darf nicht 0 sein");
               this.typ = typ;
               this.darlehen = darlehen;
               this.konto = konto;
               this.erfassung = erfassung;
               this.restbetrag = restbetrag;
          }

          /// <summary>
          /// Das Item wird aus einer Planung instanziiert. Das Item ist zum Ausbezahlen des Darlehen, inkl. Disgaio bestimmt
          /// </summary>
          /// <param name="typ">Der Typ des Items</param>
          /// <param name="planungDatum">Piseudodatum der Planung</param>
          /// <param name="planungBetrag">Betrag der Planung</param>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <param name="restbetrag">Der neue Restbetrag, welches im Item angezeigt wird</param>
          private TilgungsdarlehenItem(DarlehenItemTyp typ, MdBestandDarlehen darlehen, DateTime planungDatum, System.Decimal planungBetrag, System.Decimal restbetrag)
          {
               if (darlehen == null)
                    throw new ArgumentNullException(nameof(darlehen));
               if (darlehen.Art != Vallalia.MdBestandDarlehenart.ZinsTilgung)
                    throw new ArgumentException("Es handelt sich bei diesem Darlehen um kein Tilgungsdarlehen.");
               // Planning rows have no booking, so every property that reads from the booking
               // throws NotSupportedException for them.
               isPlanungsitem = true;
               this.typ = typ;
               this.darlehen = darlehen;
               this.planungDatum = planungDatum;
               this.planungBetrag = planungBetrag;
               this.restbetrag = restbetrag;
          }

          /// <summary>
          /// Stellt den Typ des Items dar.
          /// </summary>
          public DarlehenItemTyp Typ => typ;
          /// <summary>
          /// true, wenn das Item eine Planung ist
          /// </summary>
          public bool IsPlanungsitem => isPlanungsitem;

          /// <summary>
          /// Stellt den Valutadatum der Erfassung oder das Datum der Planung dar.
          /// </summary>
          public DateTime Datum => IsPlanungsitem ? planungDatum : erfassung.Datum;

          /// <summary>
          /// Stellt den Betrag der Erfassung oder der Planung dar.
          /// </summary>
          public decimal Betrag => IsPlanungsitem ? planungBetrag : (erfassung.BetragHaben != decimal.Zero ? erfassung.BetragHaben : erfassung.BetragSoll);
          /// <summary>
          /// Stellt den Tilgungsprozentsatz vom Darlehen wieder.
          /// </summary>
          public decimal Tilgungsprozentsatz => darlehen.Tilgungsprozentsatz;
          /// <summary>
          /// Stellt den anfallenden Zinssatz eines Darlehens zum angebenen Datum wieder.
          /// </summary>
          public decimal Zinssatz => darlehen.Zinsintervall.FindZinsintervall(Datum)?.Prozentsatz ?? decimal.Zero;

          /// <summary>
          /// Stellt den Restbetrag, welches bleibt nach Ausgleich all aller Belastungen, im Datum eines Items dar.
          /// </summary>
          public decimal Restbetrag => restbetrag;
          /// <summary>
          /// Stellt die Erfassungsnummer eines Eintrags dar.
          /// </summary>
          public int Erfassungsnummer
          {
               get
               {
                    if (IsPlanungsitem)
                         throw new NotSupportedException("Diese Eigenschaft wird als Planungsitem nicht unterstützt.");
                    return (int)erfassung.Nummer;
               }
          }
          /// <summary>
          /// Stellt das Gegenkonto des Eintrags bzw. des Bankverbindungskontos dar, falls das Darlehen ausbezahlt wird.
          /// </summary>
          public long Gegenkonto
          {
               get
               {
                    if (IsPlanungsitem)
                         throw new NotSupportedException("Diese Eigenschaft wird als Planungsitem nicht unterstützt.");
                    return (long)erfassung.Gegenkonto;
               }
          }

          /// <summary>
          /// Stellt das AKtivkonto, welches in Darlehensmaske im Tilgungsdarlehen als Darlehen- bzw. Disagiokonto bezeichnet wird, dar.
          /// </summary>
          public long Konto
          {
               get
               {
                    if (IsPlanungsitem)
                         throw new NotSupportedException("Diese Eigenschaft wird als Planungsitem nicht unterstützt.");
                    return konto;
               }
          }

          /// <summary>
          /// Stellt den Erfassungstext der Erfassung dar.
          /// </summary>
          public string Erfassungstext
          {
               get
               {
                    if (IsPlanungsitem)
                         throw new NotSupportedException("Diese Eigenschaft wird als Planungsitem nicht unterstützt.");
                    return erfassung.Text;
               }
          }

          /// <summary>
          /// Stellt die Zeitraumsnummer der Erfassung dar.
          /// </summary>
          public int ErfassungsZeitraumsnummer
          {
               get
               {
                    if (IsPlanungsitem)
                         throw new NotSupportedException("Diese Eigenschaft wird als Planungsitem nicht unterstützt.");
                    return (int)erfassung.Zeitraumsnummer;
               }
          }

          /// <summary>
          /// Erstellt ein Item, welches für Darlehensauszahlungen genutzt wird.
          /// </summary>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <param name="konto">Das Konto auf welchen die Buchung bebürt ist, aus der Sicht des Darlehens (HABEN)</param>
          /// <param name="erfassung">Die Erfassung</param>
          /// <param name="restbetrag">Der neue Restbetrag, welches im Item angezeigt wird</param>
          /// <returns>Instanz des erstellten TilgungsdarlehenItem</returns>
          internal static TilgungsdarlehenItem CreateDarlehen(MdBestandDarlehen darlehen, Int64 konto, Erfassung erfassung, decimal restbetrag)
          {
               return new TilgungsdarlehenItem(DarlehenItemTyp.Darlehen, darlehen, konto, erfassung, restbetrag);
          }

          /// <summary>
          /// Erstellt ein Item, welches für Disagioauszahlungen genutzt wird.
          /// </summary>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <param name="konto">Das Konto auf welchen die Buchung bebürt ist, aus der Sicht des Darlehens (HABEN)</param>
          /// <param name="erfassung">Die Erfassung</param>
          /// <param name="restbetrag">Der neue Restbetrag, welches im Item angezeigt wird</param>
          /// <returns>Instanz des erstellten TilgungsdarlehenItem</returns>
          internal static TilgungsdarlehenItem CreateDisagio(MdBestandDarlehen darlehen, Int64 konto, Erfassung erfassung, decimal restbetrag)
          {
               return new TilgungsdarlehenItem(DarlehenItemTyp.Disagio, darlehen, konto, erfassung, restbetrag);
          }

          /// <summary>
          /// Erstellt ein Item, welches für Zinserträge genutzt wird.
          /// </summary>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <param name="konto">Das Konto auf welchen die Buchung bebürt ist, aus der Sicht des Darlehens (SOLL)</param>
          /// <param name="erfassung">Die Erfassung</param>
          /// <param name="restbetrag">Der neue Restbetrag, welches im Item angezeigt wird</param>
          /// <returns>Instanz des erstellten TilgungsdarlehenItem</returns>
          internal static TilgungsdarlehenItem CreateZins(MdBestandDarlehen darlehen, Int64 konto, Erfassung erfassung, Decimal restbetrag)
          {
               return new TilgungsdarlehenItem(DarlehenItemTyp.Zins, darlehen, konto, erfassung, restbetrag);
          }

          /// <summary>
          /// Erstellt ein Item, welches für Tilgungsauszahlungen genutzt wird.
          /// </summary>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <param name="konto">Das Konto auf welchen die Buchung bebürt ist, aus der Sicht des Darlehens (HABEN) d.h. das Aufnahmekonto</param>
          /// <param name="erfassung">Die Erfassung</param>
          /// <param name="restbetrag">Der neue Restbetrag, welches im Item angezeigt wird</param>
          /// <returns>Instanz des erstellten TilgungsdarlehenItem</returns>
          internal static TilgungsdarlehenItem CreateTilgung(MdBestandDarlehen darlehen, Int64 konto, Erfassung erfassung, Decimal restbetrag)
          {
               return new TilgungsdarlehenItem(DarlehenItemTyp.Tilgung, darlehen, konto, erfassung, restbetrag);
          }

          /// <summary>
          /// Erstellt ein Item, welches für Sondertilgungauszahlungen genutzt wird.
          /// </summary>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <param name="konto">Das Konto auf welchen die Buchung bebürt ist, aus der Sicht des Darlehens (HABEN)</param>
          /// <param name="erfassung">Die Erfassung</param>
          /// <param name="restbetrag">Der neue Restbetrag, welches im Item angezeigt wird</param>
          /// <returns>Instanz des erstellten TilgungsdarlehenItem</returns>
          internal static TilgungsdarlehenItem CreateSondertilgung(MdBestandDarlehen darlehen, Int64 konto, Erfassung erfassung, Decimal restbetrag)
          {
               return new TilgungsdarlehenItem(DarlehenItemTyp.Sondertilgung, darlehen, konto, erfassung, restbetrag);
          }

          /// <summary>
          /// Erstellt ein Item, welches für Darlehensauszahlungen genutzt wird, als Planung
          /// </summary>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <returns>Instanz des erstellten TilgungsdarlehenItem</returns>
          internal static TilgungsdarlehenItem CreatePlanungDarlehen(MdBestandDarlehen darlehen)
          {
               return new TilgungsdarlehenItem(DarlehenItemTyp.Darlehen, darlehen, darlehen.Beginndatum, darlehen.Darlehensumme, darlehen.Darlehensumme);
          }

          /// <summary>
          /// Erstellt ein Item, welches für Disagioauszahlungen genutzt wird, als Planung
          /// </summary>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <returns>Instanz des erstellten TilgungsdarlehenItem</returns>
          internal static TilgungsdarlehenItem CreatePlanungDisagio(MdBestandDarlehen darlehen)
          {
               // The remaining amount for the discount row is the full loan sum, so the discount
               // does not reduce it.
               return new TilgungsdarlehenItem(DarlehenItemTyp.Disagio, darlehen, darlehen.Beginndatum, darlehen.Disagio, darlehen.Darlehensumme);
          }

          /// <summary>
          /// Erstellt ein Item, welches für Zinserträge genutzt wird, als Planung
          /// </summary>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <returns>Instanz des erstellten TilgungsdarlehenItem</returns>
          internal static TilgungsdarlehenItem CreatePlanungZins(MdBestandDarlehen darlehen, DateTime datum, Decimal betrag, decimal restbetrag)
          {
               return new TilgungsdarlehenItem(DarlehenItemTyp.Zins, darlehen, datum, betrag, restbetrag);
          }

          /// <summary>
          /// Erstellt ein Item, welches für Tilgungsauszahlungen genutzt wird, als Planung
          /// </summary>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <returns>Instanz des erstellten TilgungsdarlehenItem</returns>
          internal static TilgungsdarlehenItem CreatePlanungTilgung(MdBestandDarlehen darlehen, System.DateTime datum, decimal betrag, decimal restbetrag)
          {
               return new TilgungsdarlehenItem(DarlehenItemTyp.Tilgung, darlehen, datum, betrag, restbetrag);
          }

          /// <summary>
          /// Erstellt ein Item, welches für Sondertilgungauszahlungen genutzt wird, als Planung
          /// </summary>
          /// <param name="darlehen">Das darlehen zu welches das Item angeknüpft ist</param>
          /// <returns>Instanz des erstellten TilgungsdarlehenItem</returns>
          internal static TilgungsdarlehenItem CreatePlanungSondertilgung(MdBestandDarlehen darlehen, System.DateTime datum, decimal betrag, decimal restbetrag)
          {
               return new TilgungsdarlehenItem(DarlehenItemTyp.Sondertilgung, darlehen, datum, betrag, restbetrag);
          }
     }
}
