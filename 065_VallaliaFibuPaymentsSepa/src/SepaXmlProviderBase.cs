using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.Sepa;
using Vallalia.Fibu.Payments;
using Vallalia.Fibu.Payments.Sepa;

namespace Vallalia.Fibu.Payments.Sepa;

/// <summary>
/// Die Klasse stellt einen Basis-Provider der SepaXml-Erstellung dar.
/// </summary>
public abstract class SepaXmlProviderBase : ISepaXmlProvider
{
    /// <summary>
    /// Konstruktor. Initialisiert ein neues Objekt.
    /// </summary>
    /// <param name="settings">Die Konfiguration.</param>
    protected SepaXmlProviderBase(SepaPaymentSettings settings)
    {
        Settings = settings ?? throw new ArgumentNullException(nameof(settings));
    }

    /// <summary>
    /// Liefert die Parameter.
    /// </summary>
    protected SepaPaymentSettings Settings { get; }

    /// <summary>
    /// Erstellt eine SepaPaymentFile und schreibt die Xml-Datei.
    /// </summary>
    /// <param name="bankAccount">Das Firmenkonto, für das die Datei erstellt werden soll.</param>
    /// <param name="paymentItems">Zu erstellenden Aufstellung mit Positionen.</param>
    /// <param name="exportPath">Der Dateidestinationspfad in den die Datei geschrieben wird.</param>
    public abstract SepaPaymentTransactionFile CreateFile(ISepaPaymentMandantTransferBankAccount bankAccount, IEnumerable<IPaymentItem> paymentItems, string exportPath);

    /// <summary>
    /// Teilt die Aufzählung der DataItems nach ausführendem Datum ein und servt als Helfermethode.
    /// </summary>
    /// <param name="dataItems">Die Elemente.</param>
    protected IDictionary<DateTime, IList<IPaymentItem>> GetDataItemsByExecutionDate(IEnumerable<IPaymentItem> dataItems)
    {
        var result = new Dictionary<DateTime, IList<IPaymentItem>>();

        // die Daten der Verarbeitung+Ausführung aufteilen
        foreach (var item in dataItems)
        {
            // Items without their own execution date fall back to the global date from the
            // settings.
            var executionDate = item.CustomExecutionDate ?? Settings.ExecutionDate;
            if (!result.ContainsKey(executionDate))
            {
                result.Add(executionDate, new List<IPaymentItem>());
            }

            result[executionDate].Add(item);
        }

        return result;
    }

    /// <summary>
    /// Validiert die Parameter InstructedAmount  für die Transaktionselemente und wirft ein Fehler, falls einer der im Transaktionselemente den Betrag kleiner oder gleich null ist.
    /// </summary>
    /// <param name="items">Die Transaktionselemente.</param>
    /// <exception cref="SepaValidationException">Der Betrag muss größer als null sein.<paramref name="items" />.</exception>
    protected static void ValidateInstructedAmount(IEnumerable<SepaPaymentTransactionItem> items)
    {
        var error = new List<SepaValidationMessage>();
        // Checks the netto amount after merging and sign reversal, so credits that outweigh
        // invoices for one payee fail here.
        foreach (var item in items.Where(x => x.NettoPaymentAmount <= 0m))
        {
            error.Add(SepaValidationMessage.CreateError($"Ungültiger Betrag: {item.NettoPaymentAmount:N2} EUR, Konto: {item.ReferenceItem.Target.Number}, Beleg(e): {string.Join(", ", item.GetDataItems().Select(x => x.BelegNumber))}"));
        }

        // All invalid transactions are collected first so one exception reports every one of them.
        if (error.Count > 0)
        {
            throw new SepaValidationException(error);
        }
    }
}
