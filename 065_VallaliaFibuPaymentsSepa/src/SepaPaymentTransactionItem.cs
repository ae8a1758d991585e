using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Fibu.Payments;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Payments.Sepa;

/// <summary> 
/// Die Klasse stellt eine Sepa-Überweisung dar.
/// </summary>
public sealed class SepaPaymentTransactionItem : ISepaPaymentTransactionItem
{
    /// <summary>
    /// Das Klassenfeld gibt an, ob ein Mandat zur Überweisung  erforderlich ist.
    /// </summary>
    private readonly bool _requireSepaMandat;

    /// <summary>
    /// Konstruktor. Initialisiert ein neues Objekt.
    /// </summary>
    /// <param name="item">Das erste Element der Überweisung.</param>
    /// <param name="requireSepaMandat">Gibt an, ob ein aktives Mandat erforderlich ist.</param>
    /// <param name="negateAmount">Vorzeichenumkehrung wenn true.</param>
    /// <exception cref="ArgumentNullException"><paramref name="item"/></exception>
    public SepaPaymentTransactionItem(IPaymentItem item, bool requireSepaMandat, bool negateAmount)
    {
        ReferenceItem = item ?? throw new ArgumentNullException(nameof(item));
        _requireSepaMandat = requireSepaMandat;
        // Stored as a factor so every amount added later, and the amount written into the
        // reference text, flips sign the same way.
        _negateFactor = negateAmount ? -1 : 1;

        // The constructor item goes through Add like any other, and Validate skips it because
        // ReferenceItem is already set to it.
        Add(item);
    }

    /// <summary>
    /// Liefert oder setzt das Quellobjekt (Referenzobjekt)
    /// </summary>
    public IPaymentItem ReferenceItem { get; private set; }

    /// <summary>
    /// Liefert die Bankverbindung der aktuellen Zahlung.
    /// </summary>
    public IPaymentTransferBankAccount Bankverbindung => ReferenceItem?.TargetTransferAccount as IPaymentTransferBankAccount;

    /// <summary>
    /// Liefert das Sepa-Mandat der aktuellen Zahlung.
    /// </summary>
    public ISepaMandat SepaMandat => ReferenceItem?.SepaMandat;

    /// <summary>
    /// Liefert den Kontoinhaber.
    /// </summary>
    public string AccountOwner => string.IsNullOrWhiteSpace(Bankverbindung?.AccountOwner)
        ? ReferenceItem?.Target?.Name
        : Bankverbindung.AccountOwner;

    /// <summary>
    /// Liefert den netto Zahlungsbetrag.
    /// </summary>
    public decimal NettoPaymentAmount { get; private set; }

    /// <summary>
    /// Liefert den brutto Zahlungsbetrag.
    /// </summary>
    public decimal BruttoPaymentAmount { get; private set; }
    
    /// <summary>
    /// With negateAmount both totals are negated, so the discount keeps the same sign as the
    /// amounts.
    /// </summary>
    public decimal DiscountAmount => BruttoPaymentAmount - NettoPaymentAmount;

    /// <summary>
    /// Liefert die Zahlungsreferenz.
    /// </summary>
    public string NoteToPayee { get; private set; }

    /// <summary>
    /// Liefert ein benutzerdefiniertes Ausführungsdatum.
    /// </summary>
    public DateTime? CustomExecutionDate => ReferenceItem?.CustomExecutionDate;

    /// <summary>
    /// Liefert die einzelnen Elemente der Zahlungsgruppe.
    /// </summary>
    public IEnumerable<IPaymentItem> GetDataItems()
    {
        return _items.AsEnumerable();
    }

    /// <summary>
    /// Fügt eine weitere Position hinzu.
    /// </summary>
    /// <param name="item">Das hinzuzufügende Element</param>
    /// <exception cref="ArgumentNullException"><paramref name="item"/></exception>
    /// <exception cref="ArgumentException"><paramref name="item"/> erfüllt Bedingungen nicht.</exception>
    public void Add(IPaymentItem item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        // Only the first item skips the checks; every later item must share IBAN and, when a
        // mandate is required, the mandate reference of the reference item.
        if (!Validate(item, out var message))
        {
            throw new ArgumentException(message ?? "Das Element kann nicht der Aufzählung hinzugefügt werden.");
        }

        // ReferenceItem is already set by the constructor, so this assignment only takes effect if
        // the property was cleared.
        ReferenceItem ??= item;

        NettoPaymentAmount += item.NettoPaymentAmount * _negateFactor;
        BruttoPaymentAmount += item.BruttoPaymentAmount * _negateFactor;

        // The reference is cut to 140 characters, so a caller must ask CanAddFurtherItem first or
        // the tail of the text is lost.
        NoteToPayee = GetNoteToPayee(item, NoteToPayee).AsMaxLength(140);
        _items.Add(item);
    }

    /// <summary>
    /// Gibt zurück ob die hinzuzufügende Position weitere hinzugefügt werden kann.
    /// </summary>
    /// <param name="item">Das hinzuzufügende Element.</param>
    /// <exception cref="ArgumentNullException">item</exception>
    public bool CanAddFurtherItem(IPaymentItem item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        // No reference yet means nothing to exceed, so the first item is always accepted.
        if (NoteToPayee is null)
        {
            return true;
        }

        // The combined text is measured without truncation, e.g. a 130-character reference plus "
        // RE:4711 12.50" (14 characters) gives 144 and is refused.
        var tempReferenz = GetNoteToPayee(item, NoteToPayee);
        return tempReferenz.Length <= 140;
    }

    /// <summary>
    /// Holt die Zahlungseferenz mit dem zusätzlich angegebenen <paramref name="existingPart"/>.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="existingPart">Der existierende Teil der Ref.</param>
    private string GetNoteToPayee(IPaymentItem item, string existingPart)
    {
        // Only the first item supplies the prefix: the customer number from Kundennummer, else the
        // target number when the target is a Kunde, else none.
        var reference = string.IsNullOrWhiteSpace(existingPart)
            ? !string.IsNullOrWhiteSpace(item.Target.Kundennummer)
                ? "KD:" + item.Target.Kundennummer
                : item.Target.Type == PaymentTargetType.Debitor
                    ? "KD:" + item.Target.Number
                    : string.Empty
            : existingPart;

        // Despite the name, this is the netto amount with the sign factor applied, so the
        // reference shows the amount actually paid per document.
        var bruttoReference = item.NettoPaymentAmount * _negateFactor;

        // Each item appends its document number and amount, e.g. "KD:100 RE:4711 12.50 RE:4712
        // 30.00".
        reference += $" RE:{item.BelegNumber} {bruttoReference:F2}";
        if (!string.IsNullOrWhiteSpace(item.CustomNoteToPayee))
        {
            reference += " " + item.CustomNoteToPayee.Trim();
        }

        // Trim removes the leading space left when no customer prefix was written.
        return reference.Trim();
    }

    /// <summary>
    /// Valdiert die Eignung der hinzuzufügenden Position.
    /// </summary>
    /// <param name="item">Das hinzuzufügende Element.</param>
    /// <param name="message">Eine Meldung die beschreibt warum die Validierung fehlgeschlagen ist.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentException">item - Kein Bankkonto zugeordnet.</exception>
    private bool Validate(IPaymentItem item, out string message)
    {
        // The message is built before any check so every failure reason is appended to the same
        // item description.
        message = $"{item.Target.FullName}, Beleg: {item.BelegNumber}, Betrag: {item.NettoPaymentAmount:N2}";
        if (ReferenceItem == item)
        {
            // Beim ersten Element wird die Validierung übersprungen.
            return true;
        }

        // A missing bank account throws instead of returning false, so it is reported as an
        // argument error, not as a validation message.
        if (!(item.TargetTransferAccount is IPaymentTransferBankAccount target))
        {
            throw new ArgumentException(@"Kein Bankkonto zugeordnet.", nameof(item));
        }

        if (_requireSepaMandat)
        {
            if (item.SepaMandat == null)
            {
                message += "\nDie verwendete Bankverbindung hat kein zugeordnetes Sepamandat.";
                return false;
            }

            // Mandate references are compared ignoring case and surrounding spaces.
            if (SepaMandat.MandatsReferenz.ToLowerInvariant().Trim() != item.SepaMandat.MandatsReferenz.ToLowerInvariant().Trim())
            {
                message += "\nDas in der Transaktion verwendete Mandatsreferenz weicht von der Mandatsreferenz des hinzufügenden Belegs ab.";
                return false;
            }
        }

        // IBANs are compared ignoring case and surrounding spaces, so one transaction only ever
        // pays one payee account.
        if (Bankverbindung.InternationalBankAccountNumber.ToLowerInvariant().Trim() != target.InternationalBankAccountNumber.ToLowerInvariant().Trim())
        {
            message += "\nDie in der Transaktion verwendete Bankverbindung weicht von der Bankverbindung des hinzuzufügenden Belegs ab.";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Fügt in die aktuelle SepaPaymentTransaktion die Oposinformation hinzu.
    /// </summary>
    /// <param name="buchung"></param>
    public void AddOposBuchung(OposBuchung buchung)
    {
        _oposBuchungen.Add(buchung);
    }

    /// <summary>
    /// Liefert die Oposinformationen der aktuellen SepaPaymentTransaktion.
    /// </summary>
    public IEnumerable<OposBuchung> GetOposBuchungen()
    {
        return _oposBuchungen;
    }

    /// <summary>
    /// Das Klassenfeld besteht aus einer Aufzählung ungleicher Belege.
    /// Die Belegzuordnung dient dazu bei Rücklasten die ursprünglichen Belege wiedererkennen zu können.
    /// </summary>
    private readonly IList<IPaymentItem> _items = new List<IPaymentItem>();

    /// <summary>
    /// Das Klassenfeld beinhaltet das Vorzeichenumkehrungsfaktor.
    /// </summary>
    private readonly decimal _negateFactor;

    /// <summary>
    /// Das Klassenfeld beinhaltet eine Aufzählung von Oposinformationen.
    /// </summary>
    private readonly IList<OposBuchung> _oposBuchungen = new List<OposBuchung>();
    
}

internal static class SepaPaymentTransactionItemExtensions
{
    public static void AddOposBuchung(this ISepaPaymentTransactionItem item, OposBuchung buchung)
    {
        // The booking lists exist only on the concrete class, so any other implementation of the
        // interface is refused.
        if (item is not SepaPaymentTransactionItem sepaPaymentTransactionItem)
        {
            throw new SepaPaymentException($"{nameof(ISepaPaymentTransactionItem)} muss vom Typ {nameof(SepaPaymentTransactionItem)} sein.");
        }

        sepaPaymentTransactionItem.AddOposBuchung(buchung);
    }

    public static IEnumerable<OposBuchung> GetOposBuchungen(this ISepaPaymentTransactionItem item)
    {
        if (item is not SepaPaymentTransactionItem sepaPaymentTransactionItem)
        {
            throw new SepaPaymentException($"{nameof(ISepaPaymentTransactionItem)} muss vom Typ {nameof(SepaPaymentTransactionItem)} sein.");
        }

        return sepaPaymentTransactionItem.GetOposBuchungen();
    }
}
