#pragma warning disable 1591

namespace Vallalia.Rewe.TORDERELFormat
{
    using System;

    /// <summary>
    /// Serializable marks the record for field-based serializers, so both the private fields below
    /// and the auto-properties are part of its serialized state. DebuggerDisplay shows only Konto,
    /// which is the one value every non-empty row supplies. No setter validates anything. Values
    /// written after construction replace what the row supplied, with no length check against
    /// MaxLength and no range check.
    /// </summary>
    [System.Serializable()]
    [System.Diagnostics.DebuggerDisplay("Konto: {Konto}")]
    public class TORDERELPersonenStamm
    {
        /// <summary>
        /// Fills the record from an already split row. Any column the row does not reach keeps its
        /// default: null for strings, 0 for the numeric types, and the type's default for the TORDEREL
        /// date fields. From index 28 onward, the columns are read in groups inside try blocks with
        /// empty catch clauses. The first exception in a group stops that group without an error,
        /// so every field after it in the same group also keeps its default. The constructor itself
        /// never throws for a short row.
        /// </summary>
        public TORDERELPersonenStamm(string[] zeile)
        {
            // A null or empty row returns before any index is touched, so the record keeps all
            // defaults, including Konto 0. The unguarded read of index 0 on the next line depends
            // on this test to have at least one element.
            if (zeile == null || zeile.Length == 0)
            {
                return;
            }
            // Column 0 sits outside every try. An exception from GetValueAsUint for this column
            // therefore leaves the constructor and no record is produced, whereas the same failure
            // from index 28 onward is absorbed.
            this._konto = TORDERELFormatManager.GetValueAsUint(zeile[0]);
            // Each column from 1 to 20 has its own test, and a test of Length > n is what makes
            // index n safe to read. For example, a row of length 5 holds indices 0 to 4, so it
            // fills Konto and NameUnternehmen through VornameNatPerson, and every later test
            // fails.
            if (zeile.Length > 1)
            {
                this._nameunternehmen = TORDERELFormatManager.GetValueAsString(zeile[1]);
            }
            if (zeile.Length > 2)
            {
                this._unternehmensgegenstand = TORDERELFormatManager.GetValueAsString(zeile[2]);
            }
            if (zeile.Length > 3)
            {
                this._namenatperson = TORDERELFormatManager.GetValueAsString(zeile[3]);
            }
            if (zeile.Length > 4)
            {
                this._vornamenatperson = TORDERELFormatManager.GetValueAsString(zeile[4]);
            }
            if (zeile.Length > 5)
            {
                // Index 5 is the name used when no addressee type is given, next to the company
                // name at 1 and the natural-person name and first name at 3 and 4. The row can
                // carry all three name variants, and the constructor stores each one without
                // choosing between them.
                this._nameadressattypohneangabe = TORDERELFormatManager.GetValueAsString(zeile[5]);
            }
            if (zeile.Length > 6)
            {
                this._adressattyp = TORDERELFormatManager.GetValueAsString(zeile[6]);
            }
            if (zeile.Length > 7)
            {
                this._kurzbezeichnung = TORDERELFormatManager.GetValueAsString(zeile[7]);
            }
            if (zeile.Length > 8)
            {
                this._euland = TORDERELFormatManager.GetValueAsString(zeile[8]);
            }
            if (zeile.Length > 9)
            {
                this._euustid = TORDERELFormatManager.GetValueAsString(zeile[9]);
            }
            if (zeile.Length > 10)
            {
                this._anrede = TORDERELFormatManager.GetValueAsString(zeile[10]);
            }
            if (zeile.Length > 11)
            {
                this._titelakadgrad = TORDERELFormatManager.GetValueAsString(zeile[11]);
            }
            if (zeile.Length > 12)
            {
                this._adelstitel = TORDERELFormatManager.GetValueAsString(zeile[12]);
            }
            if (zeile.Length > 13)
            {
                this._namensvorsatz = TORDERELFormatManager.GetValueAsString(zeile[13]);
            }
            if (zeile.Length > 14)
            {
                this._adressart = TORDERELFormatManager.GetValueAsString(zeile[14]);
            }
            if (zeile.Length > 15)
            {
                this._strasse = TORDERELFormatManager.GetValueAsString(zeile[15]);
            }
            if (zeile.Length > 16)
            {
                this._postfach = TORDERELFormatManager.GetValueAsString(zeile[16]);
            }
            if (zeile.Length > 17)
            {
                this._postleitzahl = TORDERELFormatManager.GetValueAsString(zeile[17]);
            }
            if (zeile.Length > 18)
            {
                this._ort = TORDERELFormatManager.GetValueAsString(zeile[18]);
            }
            if (zeile.Length > 19)
            {
                this._land = TORDERELFormatManager.GetValueAsString(zeile[19]);
            }
            // Indices 21 to 27 sit inside this test as well as inside their own. Each inner test
            // is stricter than Length > 20, so the outer one never changes which of these columns
            // are filled.
            if (zeile.Length > 20)
            {
                this._versandzusatz = TORDERELFormatManager.GetValueAsString(zeile[20]);
                if (zeile.Length > 21)
                {
                    this._adresszusatz = TORDERELFormatManager.GetValueAsString(zeile[21]);
                }
                if (zeile.Length > 22)
                {
                    this._abweichendeanrede = TORDERELFormatManager.GetValueAsString(zeile[22]);
                }
                if (zeile.Length > 23)
                {
                    this._abwzustellbezeichnung1 = TORDERELFormatManager.GetValueAsString(zeile[23]);
                }
                if (zeile.Length > 24)
                {
                    this._abwzustellbezeichnung2 = TORDERELFormatManager.GetValueAsString(zeile[24]);
                }
                if (zeile.Length > 25)
                {
                    // This is the first non-string conversion after Konto. Like the two dates
                    // after it, it runs outside any try, so an exception from GetValueAsShort here
                    // or from the date helper at 26 or 27 propagates out of the constructor
                    // instead of being swallowed.
                    this._kennzkorrespondenzadresse = TORDERELFormatManager.GetValueAsShort(zeile[25]);
                }
                if (zeile.Length > 26)
                {
                    // A row of exactly 27 entries sets AdresseGueltigvon from index 26 and fails
                    // the next test, so AdresseGueltigbis keeps the default of its type.
                    this._adressegueltigvon = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[26]);
                }
                if (zeile.Length > 27)
                {
                    this._adressegueltigbis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[27]);
                }
            }
            if (zeile.Length > 28)
            {
                // A single try covers all six contact pairs. One failing read, whether from a
                // missing index or from a conversion inside TORDERELFormatManager, stops the rest of
                // the contact block.
                try
                {
                    // Indices 28 and 29 are read under the single test Length > 28. A row of
                    // length 29 sets Telefon, then zeile[29] raises IndexOutOfRangeException, the
                    // catch below absorbs it, and BemerkungTelefon stays null.
                    this._telefon = TORDERELFormatManager.GetValueAsString(zeile[28]);
                    this._bemerkungtelefon = TORDERELFormatManager.GetValueAsString(zeile[29]);
                    // Each later pair tests only its first index, which is always even, so the
                    // remark in the pair's odd index is read unchecked. A row of odd length from
                    // 29 to 39 fills the first value of its last pair and loses that pair's
                    // remark. For example, length 33 sets EMail from 32 and then fails on 33.
                    if (zeile.Length > 30)
                    {
                        this._telefongl = TORDERELFormatManager.GetValueAsString(zeile[30]);
                        this._bemerkungtelefongl = TORDERELFormatManager.GetValueAsString(zeile[31]);
                    }
                    if (zeile.Length > 32)
                    {
                        this._email = TORDERELFormatManager.GetValueAsString(zeile[32]);
                        this._bemerkungemail = TORDERELFormatManager.GetValueAsString(zeile[33]);
                    }
                    if (zeile.Length > 34)
                    {
                        this._internet = TORDERELFormatManager.GetValueAsString(zeile[34]);
                        this._bemerkunginternet = TORDERELFormatManager.GetValueAsString(zeile[35]);
                    }
                    if (zeile.Length > 36)
                    {
                        this._fax = TORDERELFormatManager.GetValueAsString(zeile[36]);
                        this._bemerkungfax = TORDERELFormatManager.GetValueAsString(zeile[37]);
                    }
                    if (zeile.Length > 38)
                    {
                        this._sonstige = TORDERELFormatManager.GetValueAsString(zeile[38]);
                        this._bemerkungsonstige = TORDERELFormatManager.GetValueAsString(zeile[39]);
                    }
                }
                catch { }
            }
            // Bank link 1 takes indices 40 to 50 in this fixed order: Bankleitzahl,
            // Bankbezeichnung, Kontonummer, Laenderkennzeichen, IBAN, Leerfeld, SWIFT code,
            // AbwKontoinhaber, KennzHauptbankverb and two dates. Only index 40 is tested. With 45
            // entries, IBANNr1 at 44 is set, zeile[45] throws, and Leerfeld1 onward keep their
            // defaults.
            if (zeile.Length > 40)
            {
                try
                {
                    this._bankleitzahl1 = TORDERELFormatManager.GetValueAsString(zeile[40]);
                    this._bankbezeichnung1 = TORDERELFormatManager.GetValueAsString(zeile[41]);
                    this._bankkontonummer1 = TORDERELFormatManager.GetValueAsString(zeile[42]);
                    this._laenderkennzeichen1 = TORDERELFormatManager.GetValueAsString(zeile[43]);
                    this._ibannr1 = TORDERELFormatManager.GetValueAsString(zeile[44]);
                    // Leerfeld1 and KennzHauptbankverb1 are auto-properties, so they are assigned
                    // through the property, while the other columns of this link write private
                    // fields. A rename must touch the property here, not a field.
                    this.Leerfeld1 = TORDERELFormatManager.GetValueAsString(zeile[45]);
                    this._swiftcode1 = TORDERELFormatManager.GetValueAsString(zeile[46]);
                    this._abwkontoinhaber1 = TORDERELFormatManager.GetValueAsString(zeile[47]);
                    this.KennzHauptbankverb1 = TORDERELFormatManager.GetValueAsString(zeile[48]);
                    // The two dates close the link. If 49 fails to convert, both dates keep their
                    // default. If only 50 fails, Bankverb1Gueltigvon keeps its value. In either
                    // case, the strings read before stay set.
                    this._bankverb1Gueltigvon = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[49]);
                    this._bankverb1Gueltigbis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[50]);
                }
                catch { }
            }
            // Link 2 starts at 51, eleven columns after link 1. Links 1 to 5 all use this stride,
            // so link n starts at 40 + 11 × (n − 1): link 3 at 62, link 4 at 73, link 5 at 84.
            if (zeile.Length > 51)
            {
                try
                {
                    this._bankleitzahl2 = TORDERELFormatManager.GetValueAsString(zeile[51]);
                    this._bankbezeichnung2 = TORDERELFormatManager.GetValueAsString(zeile[52]);
                    this._bankkontonummer2 = TORDERELFormatManager.GetValueAsString(zeile[53]);
                    this._laenderkennzeichen2 = TORDERELFormatManager.GetValueAsString(zeile[54]);
                    this._ibannr2 = TORDERELFormatManager.GetValueAsString(zeile[55]);
                    this.Leerfeld2 = TORDERELFormatManager.GetValueAsString(zeile[56]);
                    this._swiftcode2 = TORDERELFormatManager.GetValueAsString(zeile[57]);
                    this._abwkontoinhaber2 = TORDERELFormatManager.GetValueAsString(zeile[58]);
                    this.KennzHauptbankverb2 = TORDERELFormatManager.GetValueAsString(zeile[59]);
                    this._bankverb2Gueltigvon = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[60]);
                    this._bankverb2Gueltigbis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[61]);
                }
                catch { }
            }

            // Each link has its own length test and its own try, so a failure inside link 2 leaves
            // link 3 free to be read in full from 62 to 72.
            if (zeile.Length > 62)
            {
                try
                {
                    this._bankleitzahl3 = TORDERELFormatManager.GetValueAsString(zeile[62]);
                    this._bankbezeichnung3 = TORDERELFormatManager.GetValueAsString(zeile[63]);
                    this._bankkontonummer3 = TORDERELFormatManager.GetValueAsString(zeile[64]);
                    this._laenderkennzeichen3 = TORDERELFormatManager.GetValueAsString(zeile[65]);
                    this._ibannr3 = TORDERELFormatManager.GetValueAsString(zeile[66]);
                    this.Leerfeld3 = TORDERELFormatManager.GetValueAsString(zeile[67]);
                    this._swiftcode3 = TORDERELFormatManager.GetValueAsString(zeile[68]);
                    this._abwkontoinhaber3 = TORDERELFormatManager.GetValueAsString(zeile[69]);
                    this.KennzHauptbankverb3 = TORDERELFormatManager.GetValueAsString(zeile[70]);
                    this._bankverb3Gueltigvon = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[71]);
                    this._bankverb3Gueltigbis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[72]);
                }
                catch { }
            }

            // Bank link 4 covers indices 73 to 83 and follows the same eleven-column layout.
            if (zeile.Length > 73)
            {
                try
                {
                    this._bankleitzahl4 = TORDERELFormatManager.GetValueAsString(zeile[73]);
                    this._bankbezeichnung4 = TORDERELFormatManager.GetValueAsString(zeile[74]);
                    this._bankkontonummer4 = TORDERELFormatManager.GetValueAsString(zeile[75]);
                    this._laenderkennzeichen4 = TORDERELFormatManager.GetValueAsString(zeile[76]);
                    this._ibannr4 = TORDERELFormatManager.GetValueAsString(zeile[77]);
                    this.Leerfeld4 = TORDERELFormatManager.GetValueAsString(zeile[78]);
                    this._swiftcode4 = TORDERELFormatManager.GetValueAsString(zeile[79]);
                    this._abwkontoinhaber4 = TORDERELFormatManager.GetValueAsString(zeile[80]);
                    this.KennzHauptbankverb4 = TORDERELFormatManager.GetValueAsString(zeile[81]);
                    this._bankverb4Gueltigvon = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[82]);
                    this._bankverb4Gueltigbis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[83]);
                }
                catch { }
            }
            // Link 5, at 84 to 94, is the last of the first five links. Index 95 starts an
            // unrelated block, so a row that ends inside this link loses nothing beyond it that
            // the blocks below would not lose anyway.
            if (zeile.Length > 84)
            {
                try
                {
                    this._bankleitzahl5 = TORDERELFormatManager.GetValueAsString(zeile[84]);
                    this._bankbezeichnung5 = TORDERELFormatManager.GetValueAsString(zeile[85]);
                    this._bankkontonummer5 = TORDERELFormatManager.GetValueAsString(zeile[86]);
                    this._laenderkennzeichen5 = TORDERELFormatManager.GetValueAsString(zeile[87]);
                    this._ibannr5 = TORDERELFormatManager.GetValueAsString(zeile[88]);
                    this.Leerfeld5 = TORDERELFormatManager.GetValueAsString(zeile[89]);
                    this._swiftcode5 = TORDERELFormatManager.GetValueAsString(zeile[90]);
                    this._abwkontoinhaber5 = TORDERELFormatManager.GetValueAsString(zeile[91]);
                    this.KennzHauptbankverb5 = TORDERELFormatManager.GetValueAsString(zeile[92]);
                    this._bankverb5Gueltigvon = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[93]);
                    this._bankverb5Gueltigbis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[94]);
                }
                catch { }
            }
            // The block from 95 to 104 opens with Leerfeld12, whose attribute declares width 3
            // instead of the width 1 used by the bank-link Leerfeld columns. Sprache at 100 and
            // DiverseKonto at 104 are its only conversions. If GetValueAsShort throws at 100,
            // Ansprechpartner, Vertreter, Sachbearbeiter and DiverseKonto keep their defaults even
            // when the row holds them.
            if (zeile.Length > 95)
            {
                try
                {
                    this.Leerfeld12 = TORDERELFormatManager.GetValueAsString(zeile[95]);
                    this._briefanrede = TORDERELFormatManager.GetValueAsString(zeile[96]);
                    this._grussformel = TORDERELFormatManager.GetValueAsString(zeile[97]);
                    this._kundennummer = TORDERELFormatManager.GetValueAsString(zeile[98]);
                    this._steuernummer = TORDERELFormatManager.GetValueAsString(zeile[99]);
                    this._sprache = TORDERELFormatManager.GetValueAsShort(zeile[100]);
                    this._ansprechpartner = TORDERELFormatManager.GetValueAsString(zeile[101]);
                    this._vertreter = TORDERELFormatManager.GetValueAsString(zeile[102]);
                    this._sachbearbeiter = TORDERELFormatManager.GetValueAsString(zeile[103]);
                    this._diversekonto = TORDERELFormatManager.GetValueAsShort(zeile[104]);
                }
                catch { }
            }
            // The columns from 105 to 119 are numeric apart from Waehrungssteuerung, and none of
            // them has a try of its own. One value that GetValueAsShort or GetValueAsDecimal
            // rejects leaves that column and every later one in the block at 0. For example, a
            // failure at 110 leaves SkontoinProzentDebitor and the Kreditoren values from 111 to
            // 119 at 0, while Ausgabeziel through FaelligkeitinTagenDebitor keep the values they
            // read.
            if (zeile.Length > 105)
            {
                try
                {
                    this._ausgabeziel = TORDERELFormatManager.GetValueAsShort(zeile[105]);
                    // Waehrungssteuerung is the one string in this block and an auto-property, so
                    // no private field for it appears among the fields below.
                    this.Waehrungssteuerung = TORDERELFormatManager.GetValueAsString(zeile[106]);
                    this._kreditlimitdebitor = TORDERELFormatManager.GetValueAsDecimal(zeile[107]);
                    this._zahlungsbedingung = TORDERELFormatManager.GetValueAsShort(zeile[108]);
                    this._faelligkeitintagendebitor = TORDERELFormatManager.GetValueAsShort(zeile[109]);
                    this._skontoinprozentdebitor = TORDERELFormatManager.GetValueAsDecimal(zeile[110]);
                    this._kreditorenziel1Tg = TORDERELFormatManager.GetValueAsShort(zeile[111]);
                    this._kreditorenskonto1Proz = TORDERELFormatManager.GetValueAsDecimal(zeile[112]);
                    this._kreditorenziel2Tg = TORDERELFormatManager.GetValueAsShort(zeile[113]);
                    this._kreditorenskonto2Proz = TORDERELFormatManager.GetValueAsDecimal(zeile[114]);
                    this._kreditorenziel3Bruttotg = TORDERELFormatManager.GetValueAsShort(zeile[115]);
                    this._kreditorenziel4Tg = TORDERELFormatManager.GetValueAsShort(zeile[116]);
                    this._kreditorenskonto4Proz = TORDERELFormatManager.GetValueAsDecimal(zeile[117]);
                    this._kreditorenziel5Tg = TORDERELFormatManager.GetValueAsShort(zeile[118]);
                    this._kreditorenskonto5Proz = TORDERELFormatManager.GetValueAsDecimal(zeile[119]);
                }
                catch { }
            }
            // Indices 120 to 135 hold dunning, statement, interest and direct-debit settings. Each
            // converted value has its own try, so one that cannot be converted leaves only that
            // field at its default.
            if (zeile.Length > 120)
            {
                // The outer try exists for the three reads that have no inner try: Lastschrift at
                // 132, Leerfeld11 at 133 and Zahlungstraeger at 135. An inner try also absorbs an
                // out-of-range index, not only a failed conversion. A row of 125 entries fills 120
                // to 124, passes 125 to 131 with each inner catch firing, and reaches the outer
                // catch at 132.
                try
                {
                    try { this._mahnung = TORDERELFormatManager.GetValueAsShort(zeile[120]); } catch { }
                    try { this._kontoauszug = TORDERELFormatManager.GetValueAsShort(zeile[121]); } catch { }
                    try { this._mahntext1 = TORDERELFormatManager.GetValueAsShort(zeile[122]); } catch { }
                    try { this._mahntext2 = TORDERELFormatManager.GetValueAsShort(zeile[123]); } catch { }
                    try { this._mahntext3 = TORDERELFormatManager.GetValueAsShort(zeile[124]); } catch { }
                    try { this._kontoauszugstext = TORDERELFormatManager.GetValueAsShort(zeile[125]); } catch { }
                    try { this._mahnlimitbetrag = TORDERELFormatManager.GetValueAsDecimal(zeile[126]); } catch { }
                    try { this._mahnlimitproz = TORDERELFormatManager.GetValueAsDecimal(zeile[127]); } catch { }
                    try { this._zinsberechnung = TORDERELFormatManager.GetValueAsShort(zeile[128]); } catch { }
                    try { this._mahnzinssatz1 = TORDERELFormatManager.GetValueAsDecimal(zeile[129]); } catch { }
                    try { this._mahnzinssatz2 = TORDERELFormatManager.GetValueAsDecimal(zeile[130]); } catch { }
                    try { this._mahnzinssatz3 = TORDERELFormatManager.GetValueAsDecimal(zeile[131]); } catch { }
                    // If this read and the one for 133 succeed, a failure at 134 is absorbed
                    // locally and 135 is still attempted. A failure at 132 or 133 skips
                    // Mandantenbank and Zahlungstraeger entirely.
                    this._lastschrift = TORDERELFormatManager.GetValueAsString(zeile[132]);
                    this.Leerfeld11 = TORDERELFormatManager.GetValueAsString(zeile[133]);
                    try { this._mandantenbank = TORDERELFormatManager.GetValueAsShort(zeile[134]); } catch { }
                    this._zahlungstraeger = TORDERELFormatManager.GetValueAsString(zeile[135]);
                }
                catch { }
            }
            // The fifteen columns from 136 to 150 are plain strings, and any exception ends the
            // block. A row of 140 entries holds indices up to 139, so it fills IndivFeld1 to
            // IndivFeld4 and leaves IndivFeld5 to IndivFeld15 null.
            if (zeile.Length > 136)
            {
                try
                {
                    this._indivfeld1 = TORDERELFormatManager.GetValueAsString(zeile[136]);
                    this._indivfeld2 = TORDERELFormatManager.GetValueAsString(zeile[137]);
                    this._indivfeld3 = TORDERELFormatManager.GetValueAsString(zeile[138]);
                    this._indivfeld4 = TORDERELFormatManager.GetValueAsString(zeile[139]);
                    this._indivfeld5 = TORDERELFormatManager.GetValueAsString(zeile[140]);
                    this._indivfeld6 = TORDERELFormatManager.GetValueAsString(zeile[141]);
                    this._indivfeld7 = TORDERELFormatManager.GetValueAsString(zeile[142]);
                    this._indivfeld8 = TORDERELFormatManager.GetValueAsString(zeile[143]);
                    this._indivfeld9 = TORDERELFormatManager.GetValueAsString(zeile[144]);
                    this._indivfeld10 = TORDERELFormatManager.GetValueAsString(zeile[145]);
                    this._indivfeld11 = TORDERELFormatManager.GetValueAsString(zeile[146]);
                    this._indivfeld12 = TORDERELFormatManager.GetValueAsString(zeile[147]);
                    this._indivfeld13 = TORDERELFormatManager.GetValueAsString(zeile[148]);
                    this._indivfeld14 = TORDERELFormatManager.GetValueAsString(zeile[149]);
                    this._indivfeld15 = TORDERELFormatManager.GetValueAsString(zeile[150]);
                }
                catch { }
            }
            // Indices 151 to 161 hold the second address, whose properties carry the
            // Rechnungsadresse suffix. Its order follows the first address at 14 to 24, except
            // that AbweichendeAnrede comes first here instead of after Adresszusatz. No column in
            // this address matches KennzKorrespondenzadresse at 25, so its dates follow directly
            // at 162 and 163.
            if (zeile.Length > 151)
            {
                try
                {
                    this._abweichendeanrederechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[151]);
                    this._adressartrechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[152]);
                    this._strasserechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[153]);
                    this._postfachrechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[154]);
                    this._postleitzahlrechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[155]);
                    this._ortrechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[156]);
                    this._landrechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[157]);
                    this._versandzusatzrechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[158]);
                    this._adresszusatzrechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[159]);
                    this._abwzustellbezeichnung1Rechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[160]);
                    this._abwzustellbezeichnung2Rechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[161]);
                }
                catch { }
            }
            // This try has no outer length test, because each date carries its own. Only an
            // exception from GetValueAsDatevdatetimettmmjjjj can reach the catch, and a failure at
            // 162 also skips 163 even when that column is present.
            try
            {
                if (zeile.Length > 162)
                {
                    this._adressegueltigvonrechnungsadresse = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[162]);
                }
                if (zeile.Length > 163)
                {
                    this._adressegueltigbisrechnungsadresse = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[163]);
                }
            }
            catch { }
            // Bank links 6 to 10 at indices 164 to 218 each have their own try, like links 1 to 5.
            // A last try covers indices 219 to 253: the external number, SEPA references, blocks,
            // fees and deadlines. A row needs 254 entries to fill LetzteFrist. Inside that last
            // try each converted value has its own try, so a value that cannot be converted leaves
            // only that field at its default.
            if (zeile.Length > 164)
            {
                // Links 6 to 10 assign auto-properties directly. Several of their names are
                // spelled differently from links 1 to 5: Iban6, SwiftCode6, Bankkontonummer6,
                // KennzHauptBankverb6, AbwKotnoinhaber6 and the GueltigVon and GueltigBis dates.
                // Code that builds a property name from a link number must handle both spellings.
                try
                {
                    this.Bankleitzahl6 = TORDERELFormatManager.GetValueAsString(zeile[164]);
                    this.Bankbezeichnung6 = TORDERELFormatManager.GetValueAsString(zeile[165]);
                    this.Bankkontonummer6 = TORDERELFormatManager.GetValueAsString(zeile[166]);
                    this.Laenderkennzeichen6 = TORDERELFormatManager.GetValueAsString(zeile[167]);
                    this.Iban6 = TORDERELFormatManager.GetValueAsString(zeile[168]);
                    this.Leerfeld6 = TORDERELFormatManager.GetValueAsString(zeile[169]);
                    this.SwiftCode6 = TORDERELFormatManager.GetValueAsString(zeile[170]);
                    this.AbwKotnoinhaber6 = TORDERELFormatManager.GetValueAsString(zeile[171]);
                    this.KennzHauptBankverb6 = TORDERELFormatManager.GetValueAsString(zeile[172]);
                    this.Bankverb6GueltigVon = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[173]);
                    this.Bankverb6GueltigBis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[174]);
                }
                catch { }
            }
            // Link 7 spans 175 to 185, eleven columns after link 6 at 164. The same stride gives
            // link 8 at 186, link 9 at 197 and link 10 at 208.
            if (zeile.Length > 175)
            {
                try
                {
                    this.Bankleitzahl7 = TORDERELFormatManager.GetValueAsString(zeile[175]);
                    this.Bankbezeichnung7 = TORDERELFormatManager.GetValueAsString(zeile[176]);
                    this.Bankkontonummer7 = TORDERELFormatManager.GetValueAsString(zeile[177]);
                    this.Laenderkennzeichen7 = TORDERELFormatManager.GetValueAsString(zeile[178]);
                    this.Iban7 = TORDERELFormatManager.GetValueAsString(zeile[179]);
                    this.Leerfeld7 = TORDERELFormatManager.GetValueAsString(zeile[180]);
                    this.SwiftCode7 = TORDERELFormatManager.GetValueAsString(zeile[181]);
                    this.AbwKotnoinhaber7 = TORDERELFormatManager.GetValueAsString(zeile[182]);
                    this.KennzHauptBankverb7 = TORDERELFormatManager.GetValueAsString(zeile[183]);
                    this.Bankverb7GueltigVon = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[184]);
                    this.Bankverb7GueltigBis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[185]);
                }
                catch { }
            }
            // As with every link, only the first index is tested. A row of 190 entries fills
            // Bankleitzahl8 to Laenderkennzeichen8 from 186 to 189 and then fails on 190.
            if (zeile.Length > 186)
            {
                try
                {
                    this.Bankleitzahl8 = TORDERELFormatManager.GetValueAsString(zeile[186]);
                    this.Bankbezeichnung8 = TORDERELFormatManager.GetValueAsString(zeile[187]);
                    this.Bankkontonummer8 = TORDERELFormatManager.GetValueAsString(zeile[188]);
                    this.Laenderkennzeichen8 = TORDERELFormatManager.GetValueAsString(zeile[189]);
                    this.Iban8 = TORDERELFormatManager.GetValueAsString(zeile[190]);
                    this.Leerfeld8 = TORDERELFormatManager.GetValueAsString(zeile[191]);
                    this.SwiftCode8 = TORDERELFormatManager.GetValueAsString(zeile[192]);
                    this.AbwKotnoinhaber8 = TORDERELFormatManager.GetValueAsString(zeile[193]);
                    this.KennzHauptBankverb8 = TORDERELFormatManager.GetValueAsString(zeile[194]);
                    this.Bankverb8GueltigVon = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[195]);
                    this.Bankverb8GueltigBis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[196]);
                }
                catch { }
            }
            // Link 9 is read independently of link 8, so a conversion failure in one of link 8's
            // dates does not stop this block.
            if (zeile.Length > 197)
            {
                try
                {
                    this.Bankleitzahl9 = TORDERELFormatManager.GetValueAsString(zeile[197]);
                    this.Bankbezeichnung9 = TORDERELFormatManager.GetValueAsString(zeile[198]);
                    this.Bankkontonummer9 = TORDERELFormatManager.GetValueAsString(zeile[199]);
                    this.Laenderkennzeichen9 = TORDERELFormatManager.GetValueAsString(zeile[200]);
                    this.Iban9 = TORDERELFormatManager.GetValueAsString(zeile[201]);
                    this.Leerfeld9 = TORDERELFormatManager.GetValueAsString(zeile[202]);
                    this.SwiftCode9 = TORDERELFormatManager.GetValueAsString(zeile[203]);
                    this.AbwKotnoinhaber9 = TORDERELFormatManager.GetValueAsString(zeile[204]);
                    this.KennzHauptBankverb9 = TORDERELFormatManager.GetValueAsString(zeile[205]);
                    this.Bankverb9GueltigVon = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[206]);
                    this.Bankverb9GueltigBis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[207]);
                }
                catch { }
            }
            // Link 10 ends at 218, the column just before the block that starts at 219.
            if (zeile.Length > 208)
            {
                try
                {
                    this.Bankleitzahl10 = TORDERELFormatManager.GetValueAsString(zeile[208]);
                    this.Bankbezeichnung10 = TORDERELFormatManager.GetValueAsString(zeile[209]);
                    this.Bankkontonummer10 = TORDERELFormatManager.GetValueAsString(zeile[210]);
                    this.Laenderkennzeichen10 = TORDERELFormatManager.GetValueAsString(zeile[211]);
                    this.Iban10 = TORDERELFormatManager.GetValueAsString(zeile[212]);
                    this.Leerfeld10 = TORDERELFormatManager.GetValueAsString(zeile[213]);
                    this.SwiftCode10 = TORDERELFormatManager.GetValueAsString(zeile[214]);
                    this.AbwKotnoinhaber10 = TORDERELFormatManager.GetValueAsString(zeile[215]);
                    this.KennzHauptBankverb10 = TORDERELFormatManager.GetValueAsString(zeile[216]);
                    this.Bankverb10GueltigVon = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[217]);
                    this.Bankverb10GueltigBis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[218]);
                }
                catch { }
            }
            if (zeile.Length > 219)
            {
                try
                {
                    // NummerFremdsystem at 219 has no inner try, so a failure here skips the whole
                    // tail. A row of 220 entries sets NummerFremdsystem, lets the inner catch
                    // absorb the missing 220, and then leaves through the outer catch at the
                    // unguarded read of 221.
                    this.NummerFremdsystem = TORDERELFormatManager.GetValueAsString(zeile[219]);
                    try { this.Insolvent = TORDERELFormatManager.GetValueAsByte(zeile[220]); } catch { }
                    // The ten SEPA references from 221 to 230 are unguarded strings. A row that
                    // ends within them keeps the references up to its end and skips every later
                    // column. For example, 225 entries set SepaMandatsreferenz1 to
                    // SepaMandatsreferenz4 from 221 to 224.
                    this.SepaMandatsreferenz1 = TORDERELFormatManager.GetValueAsString(zeile[221]);
                    this.SepaMandatsreferenz2 = TORDERELFormatManager.GetValueAsString(zeile[222]);
                    this.SepaMandatsreferenz3 = TORDERELFormatManager.GetValueAsString(zeile[223]);
                    this.SepaMandatsreferenz4 = TORDERELFormatManager.GetValueAsString(zeile[224]);
                    this.SepaMandatsreferenz5 = TORDERELFormatManager.GetValueAsString(zeile[225]);
                    this.SepaMandatsreferenz6 = TORDERELFormatManager.GetValueAsString(zeile[226]);
                    this.SepaMandatsreferenz7 = TORDERELFormatManager.GetValueAsString(zeile[227]);
                    this.SepaMandatsreferenz8 = TORDERELFormatManager.GetValueAsString(zeile[228]);
                    this.SepaMandatsreferenz9 = TORDERELFormatManager.GetValueAsString(zeile[229]);
                    this.SepaMandatsreferenz10 = TORDERELFormatManager.GetValueAsString(zeile[230]);
                    // From 231 onward, each converted value has its own inner try. A row of 235
                    // entries fills through ZahlungssperreBis at 234, lets the inner catches
                    // absorb 235 to 242, and ends at the unguarded AlternativerSuchname read at
                    // 243.
                    try { this.VerknuepftesOposKonto = TORDERELFormatManager.GetValueAsUint(zeile[231]); } catch { }
                    try { this.MahnsperreBis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[232]); } catch { }
                    try { this.LastschriftsperreBis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[233]); } catch { }
                    try { this.ZahlungssperreBis = TORDERELFormatManager.GetValueAsDatevdatetimettmmjjjj(zeile[234]); } catch { }
                    try { this.Gebuehrenberechnung = TORDERELFormatManager.GetValueAsByte(zeile[235]); } catch { }
                    try { this.Mahngebuehr1 = TORDERELFormatManager.GetValueAsDecimal(zeile[236]); } catch { }
                    try { this.Mahngebuehr2 = TORDERELFormatManager.GetValueAsDecimal(zeile[237]); } catch { }
                    try { this.Mahngebuehr3 = TORDERELFormatManager.GetValueAsDecimal(zeile[238]); } catch { }
                    try { this.Pauschalenberechnung = TORDERELFormatManager.GetValueAsByte(zeile[239]); } catch { }
                    try { this.Verzugspauschale1 = TORDERELFormatManager.GetValueAsDecimal(zeile[240]); } catch { }
                    try { this.Verzugspauschale2 = TORDERELFormatManager.GetValueAsDecimal(zeile[241]); } catch { }
                    try { this.Verzugspauschale3 = TORDERELFormatManager.GetValueAsDecimal(zeile[242]); } catch { }
                    // AlternativerSuchname here, AnschriftIndividuellKorrespondenzadresse at 246
                    // and AnschriftIndividuellRechnungsadresse at 248 are the only reads after 230
                    // with no inner try. An exception from any of them skips every later column,
                    // including Mahnfrist1 to Mahnfrist3 and LetzteFrist.
                    this.AlternativerSuchname = TORDERELFormatManager.GetValueAsString(zeile[243]);
                    try { this.Status = TORDERELFormatManager.GetValueAsByte(zeile[244]); } catch { }
                    try { this.AnschriftManuelGeaendertKorrespondenzadresse = TORDERELFormatManager.GetValueAsByte(zeile[245]); } catch { }
                    // A row of 246 entries reaches this line after Status and the flag at 245.
                    // Index 246 is missing, so the outer catch fires and all columns from here to
                    // 253 keep their defaults.
                    this.AnschriftIndividuellKorrespondenzadresse = TORDERELFormatManager.GetValueAsString(zeile[246]);
                    try { this.AnschriftManuelGeaendertRechnungsadresse = TORDERELFormatManager.GetValueAsByte(zeile[247]); } catch { }
                    this.AnschriftIndividuellRechnungsadresse = TORDERELFormatManager.GetValueAsString(zeile[248]);
                    try { this.FristberechnungBeiDebitor = TORDERELFormatManager.GetValueAsByte(zeile[249]); } catch { }
                    try { this.Mahnfrist1 = TORDERELFormatManager.GetValueAsShort(zeile[250]); } catch { }
                    try { this.Mahnfrist2 = TORDERELFormatManager.GetValueAsShort(zeile[251]); } catch { }
                    try { this.Mahnfrist3 = TORDERELFormatManager.GetValueAsShort(zeile[252]); } catch { }
                    // LetzteFrist at 253 is the highest index the constructor reads. Entries
                    // beyond 253 in a longer row are ignored without error.
                    try { this.LetzteFrist = TORDERELFormatManager.GetValueAsShort(zeile[253]); } catch { }
                }
                catch { }
            }
        }

        /// <summary>
        /// Private fields back the properties with FieldOrder 1 to 164, except the Leerfeld,
        /// KennzHauptbankverb and Waehrungssteuerung columns, which are auto-properties. Each field
        /// is written only by the constructor and by its property's setter.
        /// </summary>
        private uint _konto;

        /// <summary>
        /// Strings that the row never reaches stay null rather than empty. Code that reads this
        /// record must treat null as "column absent" alongside whatever GetValueAsString returns
        /// for a blank entry.
        /// </summary>
        private string _nameunternehmen;

        private string _unternehmensgegenstand;

        private string _namenatperson;

        private string _vornamenatperson;

        private string _nameadressattypohneangabe;

        private string _adressattyp;

        private string _kurzbezeichnung;

        private string _euland;

        private string _euustid;

        private string _anrede;

        private string _titelakadgrad;

        private string _adelstitel;

        private string _namensvorsatz;

        private string _adressart;

        private string _strasse;

        private string _postfach;

        private string _postleitzahl;

        private string _ort;

        private string _land;

        private string _versandzusatz;

        private string _adresszusatz;

        private string _abweichendeanrede;

        private string _abwzustellbezeichnung1;

        private string _abwzustellbezeichnung2;

        /// <summary>
        /// Although its attribute declares width 1, this column is held as a short and converted by
        /// GetValueAsShort. It is the first numeric field after _konto.
        /// </summary>
        private short _kennzkorrespondenzadresse;

        /// <summary>
        /// Until a row supplies the column, a date field holds default(TORDERELDateTimeTTMMJJJJ).
        /// That is null if the type is a class and its zero value if the type is a struct.
        /// </summary>
        private TORDERELDateTimeTTMMJJJJ _adressegueltigvon;

        private TORDERELDateTimeTTMMJJJJ _adressegueltigbis;

        /// <summary>
        /// The twelve contact fields from _telefon to _bemerkungsonstige form six value and remark
        /// pairs at indices 28 to 39. All of them are filled under the single contact try.
        /// </summary>
        private string _telefon;

        private string _bemerkungtelefon;

        private string _telefongl;

        private string _bemerkungtelefongl;

        private string _email;

        private string _bemerkungemail;

        private string _internet;

        private string _bemerkunginternet;

        private string _fax;

        private string _bemerkungfax;

        private string _sonstige;

        private string _bemerkungsonstige;

        /// <summary>
        /// Links 1 to 5 each own seven string fields and two date fields here. The Leerfeld and
        /// KennzHauptbankverb columns of each link have no field and live in auto-properties.
        /// </summary>
        private string _bankleitzahl1;

        private string _bankbezeichnung1;

        private string _bankkontonummer1;

        private string _laenderkennzeichen1;

        private string _ibannr1;

        private string _swiftcode1;

        private string _abwkontoinhaber1;

        private TORDERELDateTimeTTMMJJJJ _bankverb1Gueltigvon;

        private TORDERELDateTimeTTMMJJJJ _bankverb1Gueltigbis;

        /// <summary>
        /// The link 2 fields mirror link 1 one for one. They are filled from 51 to 61, skipping 56
        /// and 59, which go to Leerfeld2 and KennzHauptbankverb2.
        /// </summary>
        private string _bankleitzahl2;

        private string _bankbezeichnung2;

        private string _bankkontonummer2;

        private string _laenderkennzeichen2;

        private string _ibannr2;

        private string _swiftcode2;

        private string _abwkontoinhaber2;

        private TORDERELDateTimeTTMMJJJJ _bankverb2Gueltigvon;

        private TORDERELDateTimeTTMMJJJJ _bankverb2Gueltigbis;

        private string _bankleitzahl3;

        private string _bankbezeichnung3;

        private string _bankkontonummer3;

        private string _laenderkennzeichen3;

        private string _ibannr3;

        private string _swiftcode3;

        private string _abwkontoinhaber3;

        private TORDERELDateTimeTTMMJJJJ _bankverb3Gueltigvon;

        private TORDERELDateTimeTTMMJJJJ _bankverb3Gueltigbis;

        /// <summary>
        /// The link 4 fields are filled from 73 to 83 by the block that carries the existing
        /// comment about bank link 4.
        /// </summary>
        private string _bankleitzahl4;

        private string _bankbezeichnung4;

        private string _bankkontonummer4;

        private string _laenderkennzeichen4;

        private string _ibannr4;

        private string _swiftcode4;

        private string _abwkontoinhaber4;

        private TORDERELDateTimeTTMMJJJJ _bankverb4Gueltigvon;

        private TORDERELDateTimeTTMMJJJJ _bankverb4Gueltigbis;

        private string _bankleitzahl5;

        private string _bankbezeichnung5;

        private string _bankkontonummer5;

        private string _laenderkennzeichen5;

        private string _ibannr5;

        private string _swiftcode5;

        private string _abwkontoinhaber5;

        private TORDERELDateTimeTTMMJJJJ _bankverb5Gueltigvon;

        private TORDERELDateTimeTTMMJJJJ _bankverb5Gueltigbis;

        /// <summary>
        /// The fields from _briefanrede to _diversekonto belong to the block at 95 to 104.
        /// Leerfeld12 at 95 opens that block but has no field here.
        /// </summary>
        private string _briefanrede;

        private string _grussformel;

        private string _kundennummer;

        private string _steuernummer;

        private short _sprache;

        private string _ansprechpartner;

        private string _vertreter;

        private string _sachbearbeiter;

        private short _diversekonto;

        /// <summary>
        /// The short and decimal fields from _ausgabeziel to _kreditorenskonto5Proz start at 0 and
        /// stay 0 for any column the block at 105 fails to reach. A 0 here can therefore come from
        /// the row or from a read that never happened.
        /// </summary>
        private short _ausgabeziel;

        private decimal _kreditlimitdebitor;

        private short _zahlungsbedingung;

        private short _faelligkeitintagendebitor;

        private decimal _skontoinprozentdebitor;

        private short _kreditorenziel1Tg;

        private decimal _kreditorenskonto1Proz;

        private short _kreditorenziel2Tg;

        private decimal _kreditorenskonto2Proz;

        private short _kreditorenziel3Bruttotg;

        private short _kreditorenziel4Tg;

        private decimal _kreditorenskonto4Proz;

        private short _kreditorenziel5Tg;

        private decimal _kreditorenskonto5Proz;

        /// <summary>
        /// The fields from _mahnung to _mahnzinssatz3 belong to indices 120 to 131. Each has its
        /// own try, so one unreadable value leaves only its own field at 0.
        /// </summary>
        private short _mahnung;

        private short _kontoauszug;

        private short _mahntext1;

        private short _mahntext2;

        private short _mahntext3;

        private short _kontoauszugstext;

        private decimal _mahnlimitbetrag;

        private decimal _mahnlimitproz;

        private short _zinsberechnung;

        private decimal _mahnzinssatz1;

        private decimal _mahnzinssatz2;

        private decimal _mahnzinssatz3;

        /// <summary>
        /// _lastschrift and _zahlungstraeger are strings with no inner try, so they are the reads
        /// in the block at 120 that can end it early.
        /// </summary>
        private string _lastschrift;

        /// <summary>
        /// _mandantenbank, at index 134, has its own try and sits between the two unguarded string
        /// reads, so it is set only if the read of 133 succeeds.
        /// </summary>
        private short _mandantenbank;

        private string _zahlungstraeger;

        /// <summary>
        /// The fifteen individual-field strings receive indices 136 to 150 in numeric order:
        /// _indivfeldN comes from zeile[135 + N].
        /// </summary>
        private string _indivfeld1;

        private string _indivfeld2;

        private string _indivfeld3;

        private string _indivfeld4;

        private string _indivfeld5;

        private string _indivfeld6;

        private string _indivfeld7;

        private string _indivfeld8;

        private string _indivfeld9;

        private string _indivfeld10;

        private string _indivfeld11;

        private string _indivfeld12;

        private string _indivfeld13;

        private string _indivfeld14;

        private string _indivfeld15;

        /// <summary>
        /// The second-address fields from _abweichendeanrederechnungsadresse to
        /// _abwzustellbezeichnung2Rechnungsadresse are filled under one try from 151 to 161.
        /// </summary>
        private string _abweichendeanrederechnungsadresse;

        private string _adressartrechnungsadresse;

        private string _strasserechnungsadresse;

        private string _postfachrechnungsadresse;

        private string _postleitzahlrechnungsadresse;

        private string _ortrechnungsadresse;

        private string _landrechnungsadresse;

        private string _versandzusatzrechnungsadresse;

        private string _adresszusatzrechnungsadresse;

        private string _abwzustellbezeichnung1Rechnungsadresse;

        private string _abwzustellbezeichnung2Rechnungsadresse;

        /// <summary>
        /// The second address's dates have their own try and no outer length test, so a failure in
        /// the block from 151 to 161 does not stop them.
        /// </summary>
        private TORDERELDateTimeTTMMJJJJ _adressegueltigvonrechnungsadresse;

        private TORDERELDateTimeTTMMJJJJ _adressegueltigbisrechnungsadresse;

        /// <summary>
        /// Konto is the only column marked Required(true). A uint holds up to 4,294,967,295, so the
        /// largest value of its declared 9-digit width, 999,999,999, fits.
        /// </summary>
        [MaxLength(9), Required(true)]
        [HeaderDescription("Konto")]
        [FieldOrder(1)]
        public uint Konto
        {
            get
            {
                return this._konto;
            }
            set
            {
                this._konto = value;
            }
        }

        /// <summary>
        /// HeaderDescription carries the German column caption. FieldOrder is the zero-based row
        /// index plus one, so FieldOrder 2 here matches zeile[1] in the constructor. A column moved
        /// in the constructor needs its FieldOrder changed as well to keep that relation.
        /// </summary>
        [MaxLength(50)]
        [HeaderDescription("Name (Adressattyp Unternehmen)")]
        [FieldOrder(2)]
        public string NameUnternehmen
        {
            get
            {
                return this._nameunternehmen;
            }
            set
            {
                this._nameunternehmen = value;
            }
        }

        [MaxLength(50)]
        [HeaderDescription("Unternehmensgegenstand")]
        [FieldOrder(3)]
        public string Unternehmensgegenstand
        {
            get
            {
                return this._unternehmensgegenstand;
            }
            set
            {
                this._unternehmensgegenstand = value;
            }
        }

        /// <summary>
        /// The natural-person name and first name declare width 30, while the company name and the
        /// name without addressee type declare 50. The width depends on which name variant the
        /// column holds.
        /// </summary>
        [MaxLength(30)]
        [HeaderDescription("Name (Adressattyp natürl. Person)")]
        [FieldOrder(4)]
        public string NameNatPerson
        {
            get
            {
                return this._namenatperson;
            }
            set
            {
                this._namenatperson = value;
            }
        }

        [MaxLength(30)]
        [HeaderDescription("Vorname (Adressattyp natürl. Person)")]
        [FieldOrder(5)]
        public string VornameNatPerson
        {
            get
            {
                return this._vornamenatperson;
            }
            set
            {
                this._vornamenatperson = value;
            }
        }

        [MaxLength(50)]
        [HeaderDescription("Name (Adressattyp keine Angabe)")]
        [FieldOrder(6)]
        public string NameAdressattypOhneAngabe
        {
            get
            {
                return this._nameadressattypohneangabe;
            }
            set
            {
                this._nameadressattypohneangabe = value;
            }
        }

        /// <summary>
        /// The addressee type is held as a one-character string, with no conversion to a number or
        /// enum.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Adressattyp")]
        [FieldOrder(7)]
        public string Adressattyp
        {
            get
            {
                return this._adressattyp;
            }
            set
            {
                this._adressattyp = value;
            }
        }

        [MaxLength(15)]
        [HeaderDescription("Kurzbezeichnung")]
        [FieldOrder(8)]
        public string Kurzbezeichnung
        {
            get
            {
                return this._kurzbezeichnung;
            }
            set
            {
                this._kurzbezeichnung = value;
            }
        }

        /// <summary>
        /// EULand declares width 2 and EUUStID width 13, in neighbouring columns 8 and 9. Both are
        /// stored as read, with no check that they belong together.
        /// </summary>
        [MaxLength(2)]
        [HeaderDescription("EU-Land")]
        [FieldOrder(9)]
        public string EULand
        {
            get
            {
                return this._euland;
            }
            set
            {
                this._euland = value;
            }
        }

        [MaxLength(13)]
        [HeaderDescription("EU-UStID")]
        [FieldOrder(10)]
        public string EUUStID
        {
            get
            {
                return this._euustid;
            }
            set
            {
                this._euustid = value;
            }
        }

        [MaxLength(30)]
        [HeaderDescription("Anrede")]
        [FieldOrder(11)]
        public string Anrede
        {
            get
            {
                return this._anrede;
            }
            set
            {
                this._anrede = value;
            }
        }

        [MaxLength(25)]
        [HeaderDescription("Titel/Akad. Grad")]
        [FieldOrder(12)]
        public string TitelAkadGrad
        {
            get
            {
                return this._titelakadgrad;
            }
            set
            {
                this._titelakadgrad = value;
            }
        }

        [MaxLength(15)]
        [HeaderDescription("Adelstitel")]
        [FieldOrder(13)]
        public string Adelstitel
        {
            get
            {
                return this._adelstitel;
            }
            set
            {
                this._adelstitel = value;
            }
        }

        [MaxLength(14)]
        [HeaderDescription("Namensvorsatz")]
        [FieldOrder(14)]
        public string Namensvorsatz
        {
            get
            {
                return this._namensvorsatz;
            }
            set
            {
                this._namensvorsatz = value;
            }
        }

        /// <summary>
        /// Adressart declares width 3, and the second address's Adressart at FieldOrder 153
        /// declares the same width.
        /// </summary>
        [MaxLength(3)]
        [HeaderDescription("Adressart")]
        [FieldOrder(15)]
        public string Adressart
        {
            get
            {
                return this._adressart;
            }
            set
            {
                this._adressart = value;
            }
        }

        /// <summary>
        /// Strasse, Postfach, Postleitzahl, Ort and Land follow at indices 15 to 19. All five are
        /// strings, so a numeric-looking postal code keeps any leading zeros as GetValueAsString
        /// returns them.
        /// </summary>
        [MaxLength(36)]
        [HeaderDescription("Straße")]
        [FieldOrder(16)]
        public string Strasse
        {
            get
            {
                return this._strasse;
            }
            set
            {
                this._strasse = value;
            }
        }

        [MaxLength(10)]
        [HeaderDescription("Postfach")]
        [FieldOrder(17)]
        public string Postfach
        {
            get
            {
                return this._postfach;
            }
            set
            {
                this._postfach = value;
            }
        }

        [MaxLength(10)]
        [HeaderDescription("Postleitzahl")]
        [FieldOrder(18)]
        public string Postleitzahl
        {
            get
            {
                return this._postleitzahl;
            }
            set
            {
                this._postleitzahl = value;
            }
        }

        [MaxLength(30)]
        [HeaderDescription("Ort")]
        [FieldOrder(19)]
        public string Ort
        {
            get
            {
                return this._ort;
            }
            set
            {
                this._ort = value;
            }
        }

        [MaxLength(2)]
        [HeaderDescription("Land")]
        [FieldOrder(20)]
        public string Land
        {
            get
            {
                return this._land;
            }
            set
            {
                this._land = value;
            }
        }

        /// <summary>
        /// Versandzusatz at index 20 is the last column outside the Length &gt; 20 block. The
        /// columns after it are read only inside that test.
        /// </summary>
        [MaxLength(50)]
        [HeaderDescription("Versandzusatz")]
        [FieldOrder(21)]
        public string Versandzusatz
        {
            get
            {
                return this._versandzusatz;
            }
            set
            {
                this._versandzusatz = value;
            }
        }

        [MaxLength(36)]
        [HeaderDescription("Adresszusatz")]
        [FieldOrder(22)]
        public string Adresszusatz
        {
            get
            {
                return this._adresszusatz;
            }
            set
            {
                this._adresszusatz = value;
            }
        }

        [MaxLength(30)]
        [HeaderDescription("Abweichende Anrede")]
        [FieldOrder(23)]
        public string AbweichendeAnrede
        {
            get
            {
                return this._abweichendeanrede;
            }
            set
            {
                this._abweichendeanrede = value;
            }
        }

        [MaxLength(50)]
        [HeaderDescription("Abw. Zustellbezeichnung 1")]
        [FieldOrder(24)]
        public string AbwZustellbezeichnung1
        {
            get
            {
                return this._abwzustellbezeichnung1;
            }
            set
            {
                this._abwzustellbezeichnung1 = value;
            }
        }

        /// <summary>
        /// This column declares width 36, while its counterpart in the second address declares 50.
        /// Copying one into the other can exceed the target's declared width.
        /// </summary>
        [MaxLength(36)]
        [HeaderDescription("Abw. Zustellbezeichnung 2")]
        [FieldOrder(25)]
        public string AbwZustellbezeichnung2
        {
            get
            {
                return this._abwzustellbezeichnung2;
            }
            set
            {
                this._abwzustellbezeichnung2 = value;
            }
        }

        /// <summary>
        /// The row supplies this column as text, but it is held as a short. Its declared width of 1
        /// allows only 0 to 9, well inside the short range.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Kennz. Korrespondenzadresse")]
        [FieldOrder(26)]
        public short KennzKorrespondenzadresse
        {
            get
            {
                return this._kennzkorrespondenzadresse;
            }
            set
            {
                this._kennzkorrespondenzadresse = value;
            }
        }

        /// <summary>
        /// Dates use the TORDERELDateTimeTTMMJJJJ type with a column width of 8, the day, month and
        /// four-digit year without separators.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Adresse Gültig von")]
        [FieldOrder(27)]
        public TORDERELDateTimeTTMMJJJJ AdresseGueltigvon
        {
            get
            {
                return this._adressegueltigvon;
            }
            set
            {
                this._adressegueltigvon = value;
            }
        }

        /// <summary>
        /// AdresseGueltigbis is read from index 27, the last column covered by the Length &gt; 20
        /// block and the last read outside any try.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Adresse Gültig bis")]
        [FieldOrder(28)]
        public TORDERELDateTimeTTMMJJJJ AdresseGueltigbis
        {
            get
            {
                return this._adressegueltigbis;
            }
            set
            {
                this._adressegueltigbis = value;
            }
        }

        /// <summary>
        /// Each contact value declares width 60 and each remark width 40. This pattern repeats for
        /// all six pairs from FieldOrder 29 to 40.
        /// </summary>
        [MaxLength(60)]
        [HeaderDescription("Telefon")]
        [FieldOrder(29)]
        public string Telefon
        {
            get
            {
                return this._telefon;
            }
            set
            {
                this._telefon = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Bemerkung (Telefon)")]
        [FieldOrder(30)]
        public string BemerkungTelefon
        {
            get
            {
                return this._bemerkungtelefon;
            }
            set
            {
                this._bemerkungtelefon = value;
            }
        }

        /// <summary>
        /// TelefonGL and its remark are the second pair, at indices 30 and 31. They are filled only
        /// if Telefon and its remark at 28 and 29 were read without an exception.
        /// </summary>
        [MaxLength(60)]
        [HeaderDescription("Telefon GL")]
        [FieldOrder(31)]
        public string TelefonGL
        {
            get
            {
                return this._telefongl;
            }
            set
            {
                this._telefongl = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Bemerkung (Telefon GL)")]
        [FieldOrder(32)]
        public string BemerkungTelefonGL
        {
            get
            {
                return this._bemerkungtelefongl;
            }
            set
            {
                this._bemerkungtelefongl = value;
            }
        }


        /// <summary>
        /// EMail and its remark at 32 and 33 form the third pair. A row of 33 entries sets EMail
        /// and leaves BemerkungEMail null.
        /// </summary>
        [MaxLength(60)]
        [HeaderDescription("E-Mail")]
        [FieldOrder(33)]
        public string EMail
        {
            get
            {
                return this._email;
            }
            set
            {
                this._email = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Bemerkung (E-Mail)")]
        [FieldOrder(34)]
        public string BemerkungEMail
        {
            get
            {
                return this._bemerkungemail;
            }
            set
            {
                this._bemerkungemail = value;
            }
        }

        [MaxLength(60)]
        [HeaderDescription("Internet")]
        [FieldOrder(35)]
        public string Internet
        {
            get
            {
                return this._internet;
            }
            set
            {
                this._internet = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Bemerkung (Internet)")]
        [FieldOrder(36)]
        public string BemerkungInternet
        {
            get
            {
                return this._bemerkunginternet;
            }
            set
            {
                this._bemerkunginternet = value;
            }
        }

        [MaxLength(60)]
        [HeaderDescription("Fax")]
        [FieldOrder(37)]
        public string Fax
        {
            get
            {
                return this._fax;
            }
            set
            {
                this._fax = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Bemerkung (Fax)")]
        [FieldOrder(38)]
        public string BemerkungFax
        {
            get
            {
                return this._bemerkungfax;
            }
            set
            {
                this._bemerkungfax = value;
            }
        }

        /// <summary>
        /// Sonstige and its remark at 38 and 39 close the contact block. A row needs 40 entries to
        /// fill BemerkungSonstige.
        /// </summary>
        [MaxLength(60)]
        [HeaderDescription("Sonstige")]
        [FieldOrder(39)]
        public string Sonstige
        {
            get
            {
                return this._sonstige;
            }
            set
            {
                this._sonstige = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Bemerkung (Sonstige)")]
        [FieldOrder(40)]
        public string BemerkungSonstige
        {
            get
            {
                return this._bemerkungsonstige;
            }
            set
            {
                this._bemerkungsonstige = value;
            }
        }

        /// <summary>
        /// Within a link, the declared widths are Bankleitzahl 8, Bankbezeichnung 30, Kontonummer
        /// 10, Laenderkennzeichen 2, IBAN 34, Leerfeld 1, SWIFT 11, AbwKontoinhaber 70,
        /// KennzHauptbankverb 1 and the dates 8. Links 2 to 10 repeat these widths.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Bankleitzahl 1")]
        [FieldOrder(41)]
        public string Bankleitzahl1
        {
            get
            {
                return this._bankleitzahl1;
            }
            set
            {
                this._bankleitzahl1 = value;
            }
        }

        [MaxLength(30)]
        [HeaderDescription("Bankbezeichnung 1")]
        [FieldOrder(42)]
        public string Bankbezeichnung1
        {
            get
            {
                return this._bankbezeichnung1;
            }
            set
            {
                this._bankbezeichnung1 = value;
            }
        }

        [MaxLength(10)]
        [HeaderDescription("Bank-Kontonummer 1")]
        [FieldOrder(43)]
        public string BankKontonummer1
        {
            get
            {
                return this._bankkontonummer1;
            }
            set
            {
                this._bankkontonummer1 = value;
            }
        }

        [MaxLength(2)]
        [HeaderDescription("Länderkennzeichen 1")]
        [FieldOrder(44)]
        public string Laenderkennzeichen1
        {
            get
            {
                return this._laenderkennzeichen1;
            }
            set
            {
                this._laenderkennzeichen1 = value;
            }
        }

        [MaxLength(34)]
        [HeaderDescription("IBAN-Nr. 1")]
        [FieldOrder(45)]
        public string IBANNr1
        {
            get
            {
                return this._ibannr1;
            }
            set
            {
                this._ibannr1 = value;
            }
        }

        /// <summary>
        /// Leerfeld1 keeps whatever text the row holds at index 45. Nothing here checks that the
        /// column is empty.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(46)]
        public string Leerfeld1
        {
            get; set;
        }

        [MaxLength(11)]
        [HeaderDescription("SWIFT-Code 1")]
        [FieldOrder(47)]
        public string SWIFTCode1
        {
            get
            {
                return this._swiftcode1;
            }
            set
            {
                this._swiftcode1 = value;
            }
        }

        [MaxLength(70)]
        [HeaderDescription("Abw. Kontoinhaber 1")]
        [FieldOrder(48)]
        public string AbwKontoinhaber1
        {
            get
            {
                return this._abwkontoinhaber1;
            }
            set
            {
                this._abwkontoinhaber1 = value;
            }
        }

        /// <summary>
        /// The main-link flag is a one-character string, unlike KennzKorrespondenzadresse, which
        /// the constructor converts to a short.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Kennz. Hauptbankverb. 1")]
        [FieldOrder(49)]
        public string KennzHauptbankverb1
        {
            get;
            set;
        }

        /// <summary>
        /// The valid-from and valid-to dates close each link. Bankverb1Gueltigvon at FieldOrder 50
        /// is read from zeile[49].
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Bankverb 1 Gültig von")]
        [FieldOrder(50)]
        public TORDERELDateTimeTTMMJJJJ Bankverb1Gueltigvon
        {
            get
            {
                return this._bankverb1Gueltigvon;
            }
            set
            {
                this._bankverb1Gueltigvon = value;
            }
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb 1 Gültig bis")]
        [FieldOrder(51)]
        public TORDERELDateTimeTTMMJJJJ Bankverb1Gueltigbis
        {
            get
            {
                return this._bankverb1Gueltigbis;
            }
            set
            {
                this._bankverb1Gueltigbis = value;
            }
        }

        /// <summary>
        /// The link 2 properties repeat link 1's types and widths with FieldOrder shifted by 11,
        /// from 52 to 62.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Bankleitzahl 2")]
        [FieldOrder(52)]
        public string Bankleitzahl2
        {
            get
            {
                return this._bankleitzahl2;
            }
            set
            {
                this._bankleitzahl2 = value;
            }
        }

        [MaxLength(30)]
        [HeaderDescription("Bankbezeichnung 2")]
        [FieldOrder(53)]
        public string Bankbezeichnung2
        {
            get
            {
                return this._bankbezeichnung2;
            }
            set
            {
                this._bankbezeichnung2 = value;
            }
        }

        [MaxLength(10)]
        [HeaderDescription("Bank-Kontonummer 2")]
        [FieldOrder(54)]
        public string BankKontonummer2
        {
            get
            {
                return this._bankkontonummer2;
            }
            set
            {
                this._bankkontonummer2 = value;
            }
        }

        [MaxLength(2)]
        [HeaderDescription("Länderkennzeichen 2")]
        [FieldOrder(55)]
        public string Laenderkennzeichen2
        {
            get
            {
                return this._laenderkennzeichen2;
            }
            set
            {
                this._laenderkennzeichen2 = value;
            }
        }

        [MaxLength(34)]
        [HeaderDescription("IBAN-Nr. 2")]
        [FieldOrder(56)]
        public string IBANNr2
        {
            get
            {
                return this._ibannr2;
            }
            set
            {
                this._ibannr2 = value;
            }
        }

        /// <summary>
        /// Leerfeld2 is written at index 56, the sixth column of link 2, matching Leerfeld1's
        /// position inside link 1.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(57)]
        public string Leerfeld2
        {
            get; set;
        }

        [MaxLength(11)]
        [HeaderDescription("SWIFT-Code 2")]
        [FieldOrder(58)]
        public string SWIFTCode2
        {
            get
            {
                return this._swiftcode2;
            }
            set
            {
                this._swiftcode2 = value;
            }
        }

        [MaxLength(70)]
        [HeaderDescription("Abw. Kontoinhaber 2")]
        [FieldOrder(59)]
        public string AbwKontoinhaber2
        {
            get
            {
                return this._abwkontoinhaber2;
            }
            set
            {
                this._abwkontoinhaber2 = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Kennz. Hauptbankverb. 2")]
        [FieldOrder(60)]
        public string KennzHauptbankverb2
        {
            get;
            set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb 2 Gültig von")]
        [FieldOrder(61)]
        public TORDERELDateTimeTTMMJJJJ Bankverb2Gueltigvon
        {
            get
            {
                return this._bankverb2Gueltigvon;
            }
            set
            {
                this._bankverb2Gueltigvon = value;
            }
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb 2 Gültig bis")]
        [FieldOrder(62)]
        public TORDERELDateTimeTTMMJJJJ Bankverb2Gueltigbis
        {
            get
            {
                return this._bankverb2Gueltigbis;
            }
            set
            {
                this._bankverb2Gueltigbis = value;
            }
        }

        /// <summary>
        /// The link 3 properties take FieldOrder 63 to 73 and are read from indices 62 to 72.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Bankleitzahl 3")]
        [FieldOrder(63)]
        public string Bankleitzahl3
        {
            get
            {
                return this._bankleitzahl3;
            }
            set
            {
                this._bankleitzahl3 = value;
            }
        }

        [MaxLength(30)]
        [HeaderDescription("Bankbezeichnung 3")]
        [FieldOrder(64)]
        public string Bankbezeichnung3
        {
            get
            {
                return this._bankbezeichnung3;
            }
            set
            {
                this._bankbezeichnung3 = value;
            }
        }

        [MaxLength(10)]
        [HeaderDescription("Bank-Kontonummer 3")]
        [FieldOrder(65)]
        public string BankKontonummer3
        {
            get
            {
                return this._bankkontonummer3;
            }
            set
            {
                this._bankkontonummer3 = value;
            }
        }

        [MaxLength(2)]
        [HeaderDescription("Länderkennzeichen 3")]
        [FieldOrder(66)]
        public string Laenderkennzeichen3
        {
            get
            {
                return this._laenderkennzeichen3;
            }
            set
            {
                this._laenderkennzeichen3 = value;
            }
        }

        [MaxLength(34)]
        [HeaderDescription("IBAN-Nr. 3")]
        [FieldOrder(67)]
        public string IBANNr3
        {
            get
            {
                return this._ibannr3;
            }
            set
            {
                this._ibannr3 = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(68)]
        public string Leerfeld3
        {
            get; set;
        }

        [MaxLength(11)]
        [HeaderDescription("SWIFT-Code 3")]
        [FieldOrder(69)]
        public string SWIFTCode3
        {
            get
            {
                return this._swiftcode3;
            }
            set
            {
                this._swiftcode3 = value;
            }
        }

        [MaxLength(70)]
        [HeaderDescription("Abw. Kontoinhaber 3")]
        [FieldOrder(70)]
        public string AbwKontoinhaber3
        {
            get
            {
                return this._abwkontoinhaber3;
            }
            set
            {
                this._abwkontoinhaber3 = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Kennz. Hauptbankverb. 3")]
        [FieldOrder(71)]
        public string KennzHauptbankverb3
        {
            get;
            set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb 3 Gültig von")]
        [FieldOrder(72)]
        public TORDERELDateTimeTTMMJJJJ Bankverb3Gueltigvon
        {
            get
            {
                return this._bankverb3Gueltigvon;
            }
            set
            {
                this._bankverb3Gueltigvon = value;
            }
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb 3 Gültig bis")]
        [FieldOrder(73)]
        public TORDERELDateTimeTTMMJJJJ Bankverb3Gueltigbis
        {
            get
            {
                return this._bankverb3Gueltigbis;
            }
            set
            {
                this._bankverb3Gueltigbis = value;
            }
        }

        /// <summary>
        /// The link 4 properties take FieldOrder 74 to 84 and are read from indices 73 to 83.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Bankleitzahl 4")]
        [FieldOrder(74)]
        public string Bankleitzahl4
        {
            get
            {
                return this._bankleitzahl4;
            }
            set
            {
                this._bankleitzahl4 = value;
            }
        }

        [MaxLength(30)]
        [HeaderDescription("Bankbezeichnung 4")]
        [FieldOrder(75)]
        public string Bankbezeichnung4
        {
            get
            {
                return this._bankbezeichnung4;
            }
            set
            {
                this._bankbezeichnung4 = value;
            }
        }

        [MaxLength(10)]
        [HeaderDescription("Bank-Kontonummer 4")]
        [FieldOrder(76)]
        public string BankKontonummer4
        {
            get
            {
                return this._bankkontonummer4;
            }
            set
            {
                this._bankkontonummer4 = value;
            }
        }

        [MaxLength(2)]
        [HeaderDescription("Länderkennzeichen 4")]
        [FieldOrder(77)]
        public string Laenderkennzeichen4
        {
            get
            {
                return this._laenderkennzeichen4;
            }
            set
            {
                this._laenderkennzeichen4 = value;
            }
        }

        [MaxLength(34)]
        [HeaderDescription("IBAN-Nr. 4")]
        [FieldOrder(78)]
        public string IBANNr4
        {
            get
            {
                return this._ibannr4;
            }
            set
            {
                this._ibannr4 = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(79)]
        public string Leerfeld4
        {
            get; set;
        }

        [MaxLength(11)]
        [HeaderDescription("SWIFT-Code 4")]
        [FieldOrder(80)]
        public string SWIFTCode4
        {
            get
            {
                return this._swiftcode4;
            }
            set
            {
                this._swiftcode4 = value;
            }
        }

        [MaxLength(70)]
        [HeaderDescription("Abw. Kontoinhaber 4")]
        [FieldOrder(81)]
        public string AbwKontoinhaber4
        {
            get
            {
                return this._abwkontoinhaber4;
            }
            set
            {
                this._abwkontoinhaber4 = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Kennz. Hauptbankverb. 4")]
        [FieldOrder(82)]
        public string KennzHauptbankverb4
        {
            get;
            set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb 4 Gültig von")]
        [FieldOrder(83)]
        public TORDERELDateTimeTTMMJJJJ Bankverb4Gueltigvon
        {
            get
            {
                return this._bankverb4Gueltigvon;
            }
            set
            {
                this._bankverb4Gueltigvon = value;
            }
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb 4 Gültig bis")]
        [FieldOrder(84)]
        public TORDERELDateTimeTTMMJJJJ Bankverb4Gueltigbis
        {
            get
            {
                return this._bankverb4Gueltigbis;
            }
            set
            {
                this._bankverb4Gueltigbis = value;
            }
        }


        /// <summary>
        /// The link 5 properties take FieldOrder 85 to 95 and are read from indices 84 to 94.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Bankleitzahl 5")]
        [FieldOrder(85)]
        public string Bankleitzahl5
        {
            get
            {
                return this._bankleitzahl5;
            }
            set
            {
                this._bankleitzahl5 = value;
            }
        }

        [MaxLength(30)]
        [HeaderDescription("Bankbezeichnung 5")]
        [FieldOrder(86)]
        public string Bankbezeichnung5
        {
            get
            {
                return this._bankbezeichnung5;
            }
            set
            {
                this._bankbezeichnung5 = value;
            }
        }

        [MaxLength(10)]
        [HeaderDescription("Bank-Kontonummer 5")]
        [FieldOrder(87)]
        public string BankKontonummer5
        {
            get
            {
                return this._bankkontonummer5;
            }
            set
            {
                this._bankkontonummer5 = value;
            }
        }

        [MaxLength(2)]
        [HeaderDescription("Länderkennzeichen 5")]
        [FieldOrder(88)]
        public string Laenderkennzeichen5
        {
            get
            {
                return this._laenderkennzeichen5;
            }
            set
            {
                this._laenderkennzeichen5 = value;
            }
        }

        [MaxLength(34)]
        [HeaderDescription("IBAN-Nr. 5")]
        [FieldOrder(89)]
        public string IBANNr5
        {
            get
            {
                return this._ibannr5;
            }
            set
            {
                this._ibannr5 = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(90)]
        public string Leerfeld5
        {
            get; set;
        }

        [MaxLength(11)]
        [HeaderDescription("SWIFT-Code 5")]
        [FieldOrder(91)]
        public string SWIFTCode5
        {
            get
            {
                return this._swiftcode5;
            }
            set
            {
                this._swiftcode5 = value;
            }
        }

        [MaxLength(70)]
        [HeaderDescription("Abw. Kontoinhaber 5")]
        [FieldOrder(92)]
        public string AbwKontoinhaber5
        {
            get
            {
                return this._abwkontoinhaber5;
            }
            set
            {
                this._abwkontoinhaber5 = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Kennz. Hauptbankverb. 5")]
        [FieldOrder(93)]
        public string KennzHauptbankverb5
        {
            get;
            set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb 5 Gültig von")]
        [FieldOrder(94)]
        public TORDERELDateTimeTTMMJJJJ Bankverb5Gueltigvon
        {
            get
            {
                return this._bankverb5Gueltigvon;
            }
            set
            {
                this._bankverb5Gueltigvon = value;
            }
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb 5 Gültig bis")]
        [FieldOrder(95)]
        public TORDERELDateTimeTTMMJJJJ Bankverb5Gueltigbis
        {
            get
            {
                return this._bankverb5Gueltigbis;
            }
            set
            {
                this._bankverb5Gueltigbis = value;
            }
        }

        /// <summary>
        /// Leerfeld12 declares width 3 and is numbered after Leerfeld11, although it comes earlier
        /// in the row, at FieldOrder 96 against Leerfeld11's 134.
        /// </summary>
        [MaxLength(3)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(96)]
        public string Leerfeld12
        {
            get; set;
        }

        /// <summary>
        /// Briefanrede declares width 100, the widest column in the record apart from the two
        /// individual address texts.
        /// </summary>
        [MaxLength(100)]
        [HeaderDescription("Briefanrede")]
        [FieldOrder(97)]
        public string Briefanrede
        {
            get
            {
                return this._briefanrede;
            }
            set
            {
                this._briefanrede = value;
            }
        }

        [MaxLength(50)]
        [HeaderDescription("Grußformel")]
        [FieldOrder(98)]
        public string Grussformel
        {
            get
            {
                return this._grussformel;
            }
            set
            {
                this._grussformel = value;
            }
        }

        [MaxLength(15)]
        [HeaderDescription("Kundennummer")]
        [FieldOrder(99)]
        public string Kundennummer
        {
            get
            {
                return this._kundennummer;
            }
            set
            {
                this._kundennummer = value;
            }
        }

        [MaxLength(20)]
        [HeaderDescription("Steuernummer")]
        [FieldOrder(100)]
        public string Steuernummer
        {
            get
            {
                return this._steuernummer;
            }
            set
            {
                this._steuernummer = value;
            }
        }

        /// <summary>
        /// Sprache is held as a short with declared width 2, so the widest value its width allows
        /// is 99.
        /// </summary>
        [MaxLength(2)]
        [HeaderDescription("Sprache")]
        [FieldOrder(101)]
        public short Sprache
        {
            get
            {
                return this._sprache;
            }
            set
            {
                this._sprache = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Ansprechpartner")]
        [FieldOrder(102)]
        public string Ansprechpartner
        {
            get
            {
                return this._ansprechpartner;
            }
            set
            {
                this._ansprechpartner = value;
            }
        }


        [MaxLength(40)]
        [HeaderDescription("Vertreter")]
        [FieldOrder(103)]
        public string Vertreter
        {
            get
            {
                return this._vertreter;
            }
            set
            {
                this._vertreter = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Sachbearbeiter")]
        [FieldOrder(104)]
        public string Sachbearbeiter
        {
            get
            {
                return this._sachbearbeiter;
            }
            set
            {
                this._sachbearbeiter = value;
            }
        }

        /// <summary>
        /// DiverseKonto is a one-digit short at index 104 and the last column of its block. A
        /// failure at Sprache skips it.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Diverse-Konto")]
        [FieldOrder(105)]
        public short DiverseKonto
        {
            get
            {
                return this._diversekonto;
            }
            set
            {
                this._diversekonto = value;
            }
        }

        /// <summary>
        /// Ausgabeziel at index 105 is the first read of the block that has no per-field try. If it
        /// fails, the whole block up to 119 keeps its defaults.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Ausgabeziel")]
        [FieldOrder(106)]
        public short Ausgabeziel
        {
            get
            {
                return this._ausgabeziel;
            }
            set
            {
                this._ausgabeziel = value;
            }
        }

        /// <summary>
        /// Waehrungssteuerung is a one-character string and an auto-property. It sits between two
        /// numeric columns.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Währungssteuerung")]
        [FieldOrder(107)]
        public string Waehrungssteuerung
        {
            get;
            set;
        }


        /// <summary>
        /// KreditlimitDebitor is a decimal with declared width 16. Any separator or sign handling
        /// depends on GetValueAsDecimal.
        /// </summary>
        [MaxLength(16)]
        [HeaderDescription("Kreditlimit (Debitor)")]
        [FieldOrder(108)]
        public decimal KreditlimitDebitor
        {
            get
            {
                return this._kreditlimitdebitor;
            }
            set
            {
                this._kreditlimitdebitor = value;
            }
        }

        [MaxLength(3)]
        [HeaderDescription("Zahlungsbedingung")]
        [FieldOrder(109)]
        public short Zahlungsbedingung
        {
            get
            {
                return this._zahlungsbedingung;
            }
            set
            {
                this._zahlungsbedingung = value;
            }
        }

        [MaxLength(3)]
        [HeaderDescription("Fälligkeit in Tagen (Debitor)")]
        [FieldOrder(110)]
        public short FaelligkeitinTagenDebitor
        {
            get
            {
                return this._faelligkeitintagendebitor;
            }
            set
            {
                this._faelligkeitintagendebitor = value;
            }
        }

        /// <summary>
        /// SkontoinProzentDebitor declares width 5, the same width as every Kreditoren-Skonto
        /// percentage below.
        /// </summary>
        [MaxLength(5)]
        [HeaderDescription("Skonto in Prozent (Debitor)")]
        [FieldOrder(111)]
        public decimal SkontoinProzentDebitor
        {
            get
            {
                return this._skontoinprozentdebitor;
            }
            set
            {
                this._skontoinprozentdebitor = value;
            }
        }

        /// <summary>
        /// The Kreditoren-Ziel day counts declare width 2, except Ziel 3 Brutto, which declares 3.
        /// The row carries Ziel 1 to 5 but only Skonto 1, 2, 4 and 5, so there is no Skonto 3
        /// column.
        /// </summary>
        [MaxLength(2)]
        [HeaderDescription("Kreditoren-Ziel 1 Tg.")]
        [FieldOrder(112)]
        public short KreditorenZiel1Tg
        {
            get
            {
                return this._kreditorenziel1Tg;
            }
            set
            {
                this._kreditorenziel1Tg = value;
            }
        }

        [MaxLength(5)]
        [HeaderDescription("Kreditoren-Skonto 1 %")]
        [FieldOrder(113)]
        public decimal KreditorenSkonto1Proz
        {
            get
            {
                return this._kreditorenskonto1Proz;
            }
            set
            {
                this._kreditorenskonto1Proz = value;
            }
        }

        [MaxLength(2)]
        [HeaderDescription("Kreditoren-Ziel 2 Tg.")]
        [FieldOrder(114)]
        public short KreditorenZiel2Tg
        {
            get
            {
                return this._kreditorenziel2Tg;
            }
            set
            {
                this._kreditorenziel2Tg = value;
            }
        }

        [MaxLength(5)]
        [HeaderDescription("Kreditoren-Skonto 2 %")]
        [FieldOrder(115)]
        public decimal KreditorenSkonto2Proz
        {
            get
            {
                return this._kreditorenskonto2Proz;
            }
            set
            {
                this._kreditorenskonto2Proz = value;
            }
        }

        /// <summary>
        /// KreditorenZiel3BruttoTg declares width 3, so its largest value is 999. That fits in a
        /// short, which tops out at 32,767.
        /// </summary>
        [MaxLength(3)]
        [HeaderDescription("Kreditoren-Ziel 3 Brutto Tg.")]
        [FieldOrder(116)]
        public short KreditorenZiel3BruttoTg
        {
            get
            {
                return this._kreditorenziel3Bruttotg;
            }
            set
            {
                this._kreditorenziel3Bruttotg = value;
            }
        }

        [MaxLength(2)]
        [HeaderDescription("Kreditoren-Ziel 4 Tg.")]
        [FieldOrder(117)]
        public short KreditorenZiel4Tg
        {
            get
            {
                return this._kreditorenziel4Tg;
            }
            set
            {
                this._kreditorenziel4Tg = value;
            }
        }

        [MaxLength(5)]
        [HeaderDescription("Kreditoren-Skonto 4 %")]
        [FieldOrder(118)]
        public decimal KreditorenSkonto4Proz
        {
            get
            {
                return this._kreditorenskonto4Proz;
            }
            set
            {
                this._kreditorenskonto4Proz = value;
            }
        }

        [MaxLength(2)]
        [HeaderDescription("Kreditoren-Ziel 5 Tg.")]
        [FieldOrder(119)]
        public short KreditorenZiel5Tg
        {
            get
            {
                return this._kreditorenziel5Tg;
            }
            set
            {
                this._kreditorenziel5Tg = value;
            }
        }

        [MaxLength(5)]
        [HeaderDescription("Kreditoren-Skonto 5 %")]
        [FieldOrder(120)]
        public decimal KreditorenSkonto5Proz
        {
            get
            {
                return this._kreditorenskonto5Proz;
            }
            set
            {
                this._kreditorenskonto5Proz = value;
            }
        }

        /// <summary>
        /// Mahnung is read at index 120 inside its own try. A value that GetValueAsShort rejects
        /// leaves it at 0 without affecting Kontoauszug.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Mahnung")]
        [FieldOrder(121)]
        public short Mahnung
        {
            get
            {
                return this._mahnung;
            }
            set
            {
                this._mahnung = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Kontoauszug")]
        [FieldOrder(122)]
        public short Kontoauszug
        {
            get
            {
                return this._kontoauszug;
            }
            set
            {
                this._kontoauszug = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Mahntext 1")]
        [FieldOrder(123)]
        public short Mahntext1
        {
            get
            {
                return this._mahntext1;
            }
            set
            {
                this._mahntext1 = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Mahntext 2")]
        [FieldOrder(124)]
        public short Mahntext2
        {
            get
            {
                return this._mahntext2;
            }
            set
            {
                this._mahntext2 = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Mahntext 3")]
        [FieldOrder(125)]
        public short Mahntext3
        {
            get
            {
                return this._mahntext3;
            }
            set
            {
                this._mahntext3 = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Kontoauszugstext")]
        [FieldOrder(126)]
        public short Kontoauszugstext
        {
            get
            {
                return this._kontoauszugstext;
            }
            set
            {
                this._kontoauszugstext = value;
            }
        }

        /// <summary>
        /// MahnlimitBetrag declares width 9 and MahnlimitProz width 5. Both are decimals filled
        /// independently of each other.
        /// </summary>
        [MaxLength(9)]
        [HeaderDescription("Mahnlimit Betrag")]
        [FieldOrder(127)]
        public decimal MahnlimitBetrag
        {
            get
            {
                return this._mahnlimitbetrag;
            }
            set
            {
                this._mahnlimitbetrag = value;
            }
        }

        [MaxLength(5)]
        [HeaderDescription("Mahnlimit %")]
        [FieldOrder(128)]
        public decimal MahnlimitProz
        {
            get
            {
                return this._mahnlimitproz;
            }
            set
            {
                this._mahnlimitproz = value;
            }
        }

        [MaxLength(1)]
        [HeaderDescription("Zinsberechnung")]
        [FieldOrder(129)]
        public short Zinsberechnung
        {
            get
            {
                return this._zinsberechnung;
            }
            set
            {
                this._zinsberechnung = value;
            }
        }

        /// <summary>
        /// Mahnzinssatz1 to Mahnzinssatz3, at indices 129 to 131, are the last converted columns
        /// before the unguarded Lastschrift read.
        /// </summary>
        [MaxLength(5)]
        [HeaderDescription("Mahnzinssatz 1")]
        [FieldOrder(130)]
        public decimal Mahnzinssatz1
        {
            get
            {
                return this._mahnzinssatz1;
            }
            set
            {
                this._mahnzinssatz1 = value;
            }
        }

        [MaxLength(5)]
        [HeaderDescription("Mahnzinssatz 2")]
        [FieldOrder(131)]
        public decimal Mahnzinssatz2
        {
            get
            {
                return this._mahnzinssatz2;
            }
            set
            {
                this._mahnzinssatz2 = value;
            }
        }

        [MaxLength(5)]
        [HeaderDescription("Mahnzinssatz 3")]
        [FieldOrder(132)]
        public decimal Mahnzinssatz3
        {
            get
            {
                return this._mahnzinssatz3;
            }
            set
            {
                this._mahnzinssatz3 = value;
            }
        }

        /// <summary>
        /// Lastschrift is a one-character string read without an inner try. A row that ends at 132
        /// or earlier therefore ends the block here, after the inner tries have run.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Lastschrift")]
        [FieldOrder(133)]
        public string Lastschrift
        {
            get
            {
                return this._lastschrift;
            }
            set
            {
                this._lastschrift = value;
            }
        }

        /// <summary>
        /// Leerfeld11 at index 133 has no inner try either. If it fails, Mandantenbank and
        /// Zahlungstraeger are skipped.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(134)]
        public string Leerfeld11
        {
            get; set;
        }

        /// <summary>
        /// Mandantenbank declares width 4, so its largest value is 9,999. That fits in a short.
        /// </summary>
        [MaxLength(4)]
        [HeaderDescription("Mandantenbank")]
        [FieldOrder(135)]
        public short Mandantenbank
        {
            get
            {
                return this._mandantenbank;
            }
            set
            {
                this._mandantenbank = value;
            }
        }

        /// <summary>
        /// Zahlungstraeger at index 135 is the last column of the block at 120. It is read without
        /// an inner try.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Zahlungsträger")]
        [FieldOrder(136)]
        public string Zahlungstraeger
        {
            get
            {
                return this._zahlungstraeger;
            }
            set
            {
                this._zahlungstraeger = value;
            }
        }

        /// <summary>
        /// Each of the fifteen individual fields declares width 40. IndivFeldN is read from
        /// zeile[135 + N].
        /// </summary>
        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 1")]
        [FieldOrder(137)]
        public string IndivFeld1
        {
            get
            {
                return this._indivfeld1;
            }
            set
            {
                this._indivfeld1 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 2")]
        [FieldOrder(138)]
        public string IndivFeld2
        {
            get
            {
                return this._indivfeld2;
            }
            set
            {
                this._indivfeld2 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 3")]
        [FieldOrder(139)]
        public string IndivFeld3
        {
            get
            {
                return this._indivfeld3;
            }
            set
            {
                this._indivfeld3 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 4")]
        [FieldOrder(140)]
        public string IndivFeld4
        {
            get
            {
                return this._indivfeld4;
            }
            set
            {
                this._indivfeld4 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 5")]
        [FieldOrder(141)]
        public string IndivFeld5
        {
            get
            {
                return this._indivfeld5;
            }
            set
            {
                this._indivfeld5 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 6")]
        [FieldOrder(142)]
        public string IndivFeld6
        {
            get
            {
                return this._indivfeld6;
            }
            set
            {
                this._indivfeld6 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 7")]
        [FieldOrder(143)]
        public string IndivFeld7
        {
            get
            {
                return this._indivfeld7;
            }
            set
            {
                this._indivfeld7 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 8")]
        [FieldOrder(144)]
        public string IndivFeld8
        {
            get
            {
                return this._indivfeld8;
            }
            set
            {
                this._indivfeld8 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 9")]
        [FieldOrder(145)]
        public string IndivFeld9
        {
            get
            {
                return this._indivfeld9;
            }
            set
            {
                this._indivfeld9 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 10")]
        [FieldOrder(146)]
        public string IndivFeld10
        {
            get
            {
                return this._indivfeld10;
            }
            set
            {
                this._indivfeld10 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 11")]
        [FieldOrder(147)]
        public string IndivFeld11
        {
            get
            {
                return this._indivfeld11;
            }
            set
            {
                this._indivfeld11 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 12")]
        [FieldOrder(148)]
        public string IndivFeld12
        {
            get
            {
                return this._indivfeld12;
            }
            set
            {
                this._indivfeld12 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 13")]
        [FieldOrder(149)]
        public string IndivFeld13
        {
            get
            {
                return this._indivfeld13;
            }
            set
            {
                this._indivfeld13 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 14")]
        [FieldOrder(150)]
        public string IndivFeld14
        {
            get
            {
                return this._indivfeld14;
            }
            set
            {
                this._indivfeld14 = value;
            }
        }

        [MaxLength(40)]
        [HeaderDescription("Indiv. Feld 15")]
        [FieldOrder(151)]
        public string IndivFeld15
        {
            get
            {
                return this._indivfeld15;
            }
            set
            {
                this._indivfeld15 = value;
            }
        }

        /// <summary>
        /// The second address begins here at FieldOrder 152. Its caption and width match
        /// AbweichendeAnrede of the first address.
        /// </summary>
        [MaxLength(30)]
        [HeaderDescription("Abweichende Anrede (Rechnungsadresse)")]
        [FieldOrder(152)]
        public string AbweichendeAnredeRechnungsadresse
        {
            get
            {
                return this._abweichendeanrederechnungsadresse;
            }
            set
            {
                this._abweichendeanrederechnungsadresse = value;
            }
        }

        [MaxLength(3)]
        [HeaderDescription("Adressart (Rechnungsadresse)")]
        [FieldOrder(153)]
        public string AdressartRechnungsadresse
        {
            get
            {
                return this._adressartrechnungsadresse;
            }
            set
            {
                this._adressartrechnungsadresse = value;
            }
        }

        [MaxLength(36)]
        [HeaderDescription("Straße (Rechnungsadresse)")]
        [FieldOrder(154)]
        public string StrasseRechnungsadresse
        {
            get
            {
                return this._strasserechnungsadresse;
            }
            set
            {
                this._strasserechnungsadresse = value;
            }
        }

        [MaxLength(10)]
        [HeaderDescription("Postfach (Rechnungsadresse)")]
        [FieldOrder(155)]
        public string PostfachRechnungsadresse
        {
            get
            {
                return this._postfachrechnungsadresse;
            }
            set
            {
                this._postfachrechnungsadresse = value;
            }
        }

        [MaxLength(10)]
        [HeaderDescription("Postleitzahl (Rechnungsadresse)")]
        [FieldOrder(156)]
        public string PostleitzahlRechnungsadresse
        {
            get
            {
                return this._postleitzahlrechnungsadresse;
            }
            set
            {
                this._postleitzahlrechnungsadresse = value;
            }
        }

        [MaxLength(30)]
        [HeaderDescription("Ort (Rechnungsadresse)")]
        [FieldOrder(157)]
        public string OrtRechnungsadresse
        {
            get
            {
                return this._ortrechnungsadresse;
            }
            set
            {
                this._ortrechnungsadresse = value;
            }
        }

        [MaxLength(2)]
        [HeaderDescription("Land (Rechnungsadresse)")]
        [FieldOrder(158)]
        public string LandRechnungsadresse
        {
            get
            {
                return this._landrechnungsadresse;
            }
            set
            {
                this._landrechnungsadresse = value;
            }
        }

        [MaxLength(50)]
        [HeaderDescription("Versandzusatz (Rechnungsadresse)")]
        [FieldOrder(159)]
        public string VersandzusatzRechnungsadresse
        {
            get
            {
                return this._versandzusatzrechnungsadresse;
            }
            set
            {
                this._versandzusatzrechnungsadresse = value;
            }
        }

        [MaxLength(36)]
        [HeaderDescription("Adresszusatz (Rechnungsadresse)")]
        [FieldOrder(160)]
        public string AdresszusatzRechnungsadresse
        {
            get
            {
                return this._adresszusatzrechnungsadresse;
            }
            set
            {
                this._adresszusatzrechnungsadresse = value;
            }
        }

        [MaxLength(50)]
        [HeaderDescription("Abw. Zustellbezeichnung 1 (Rechnungsadresse)")]
        [FieldOrder(161)]
        public string AbwZustellbezeichnung1Rechnungsadresse
        {
            get
            {
                return this._abwzustellbezeichnung1Rechnungsadresse;
            }
            set
            {
                this._abwzustellbezeichnung1Rechnungsadresse = value;
            }
        }

        /// <summary>
        /// This column declares width 50, while AbwZustellbezeichnung2 of the first address
        /// declares 36.
        /// </summary>
        [MaxLength(50)]
        [HeaderDescription("Abw. Zustellbezeichnung 2 (Rechnungsadresse)")]
        [FieldOrder(162)]
        public string AbwZustellbezeichnung2Rechnungsadresse
        {
            get
            {
                return this._abwzustellbezeichnung2Rechnungsadresse;
            }
            set
            {
                this._abwzustellbezeichnung2Rechnungsadresse = value;
            }
        }

        /// <summary>
        /// The second address's dates are read in their own try with separate length tests. A row
        /// of 163 entries sets this one and leaves AdresseGueltigbisRechnungsadresse at its
        /// default.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Adresse Gültig von (Rechnungsadresse)")]
        [FieldOrder(163)]
        public TORDERELDateTimeTTMMJJJJ AdresseGueltigvonRechnungsadresse
        {
            get
            {
                return this._adressegueltigvonrechnungsadresse;
            }
            set
            {
                this._adressegueltigvonrechnungsadresse = value;
            }
        }

        [MaxLength(8)]
        [HeaderDescription("Adresse Gültig bis (Rechnungsadresse)")]
        [FieldOrder(164)]
        public TORDERELDateTimeTTMMJJJJ AdresseGueltigbisRechnungsadresse
        {
            get
            {
                return this._adressegueltigbisrechnungsadresse;
            }
            set
            {
                this._adressegueltigbisrechnungsadresse = value;
            }
        }

        /// <summary>
        /// From FieldOrder 165 to 254, every property is an auto-property with no private field.
        /// Links 6 to 10 start here and repeat the widths of links 1 to 5.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Bankleitzahl 6")]
        [FieldOrder(165)]
        public string Bankleitzahl6
        {
            get; set;
        }

        [MaxLength(30)]
        [HeaderDescription("Bankbezeichnung 6")]
        [FieldOrder(166)]
        public string Bankbezeichnung6
        {
            get; set;
        }

        [MaxLength(10)]
        [HeaderDescription("Bankkontonummer 6")]
        [FieldOrder(167)]
        public string Bankkontonummer6
        {
            get; set;
        }

        [MaxLength(2)]
        [HeaderDescription("Länderkennzeichen 6")]
        [FieldOrder(168)]
        public string Laenderkennzeichen6
        {
            get; set;
        }

        [MaxLength(34)]
        [HeaderDescription("IBAN 6")]
        [FieldOrder(169)]
        public string Iban6
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(170)]
        public string Leerfeld6
        {
            get; set;
        }

        [MaxLength(11)]
        [HeaderDescription("SWIFT-Code 6")]
        [FieldOrder(171)]
        public string SwiftCode6
        {
            get; set;
        }

        /// <summary>
        /// The property name and caption here are written AbwKotnoinhaber6 and Abw. Kotnoinhaber 6.
        /// The same spelling runs through links 7 to 10, so lookups by name must use it as it
        /// stands.
        /// </summary>
        [MaxLength(70)]
        [HeaderDescription("Abw. Kotnoinhaber 6")]
        [FieldOrder(172)]
        public string AbwKotnoinhaber6
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Kennz. Haupt- Bankverb. 6")]
        [FieldOrder(173)]
        public string KennzHauptBankverb6
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb. 6 Gültig von")]
        [FieldOrder(174)]
        public TORDERELDateTimeTTMMJJJJ Bankverb6GueltigVon
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb. 6 Gültig bis")]
        [FieldOrder(175)]
        public TORDERELDateTimeTTMMJJJJ Bankverb6GueltigBis
        {
            get; set;
        }

        /// <summary>
        /// The link 7 properties take FieldOrder 176 to 186 and are read from indices 175 to 185.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Bankleitzahl 7")]
        [FieldOrder(176)]
        public string Bankleitzahl7
        {
            get; set;
        }

        [MaxLength(30)]
        [HeaderDescription("Bankbezeichnung 7")]
        [FieldOrder(177)]
        public string Bankbezeichnung7
        {
            get; set;
        }

        [MaxLength(10)]
        [HeaderDescription("Bankkontonummer 7")]
        [FieldOrder(178)]
        public string Bankkontonummer7
        {
            get; set;
        }

        [MaxLength(2)]
        [HeaderDescription("Länderkennzeichen 7")]
        [FieldOrder(179)]
        public string Laenderkennzeichen7
        {
            get; set;
        }

        [MaxLength(34)]
        [HeaderDescription("IBAN 7")]
        [FieldOrder(180)]
        public string Iban7
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(181)]
        public string Leerfeld7
        {
            get; set;
        }

        [MaxLength(11)]
        [HeaderDescription("SWIFT-Code 7")]
        [FieldOrder(182)]
        public string SwiftCode7
        {
            get; set;
        }

        [MaxLength(70)]
        [HeaderDescription("Abw. Kotnoinhaber 7")]
        [FieldOrder(183)]
        public string AbwKotnoinhaber7
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Kennz. Haupt- Bankverb. 7")]
        [FieldOrder(184)]
        public string KennzHauptBankverb7
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb. 7 Gültig von")]
        [FieldOrder(185)]
        public TORDERELDateTimeTTMMJJJJ Bankverb7GueltigVon
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb. 7 Gültig bis")]
        [FieldOrder(186)]
        public TORDERELDateTimeTTMMJJJJ Bankverb7GueltigBis
        {
            get; set;
        }

        /// <summary>
        /// The link 8 properties take FieldOrder 187 to 197 and are read from indices 186 to 196.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Bankleitzahl 8")]
        [FieldOrder(187)]
        public string Bankleitzahl8
        {
            get; set;
        }

        [MaxLength(30)]
        [HeaderDescription("Bankbezeichnung 8")]
        [FieldOrder(188)]
        public string Bankbezeichnung8
        {
            get; set;
        }

        [MaxLength(10)]
        [HeaderDescription("Bankkontonummer 8")]
        [FieldOrder(189)]
        public string Bankkontonummer8
        {
            get; set;
        }

        [MaxLength(2)]
        [HeaderDescription("Länderkennzeichen 8")]
        [FieldOrder(190)]
        public string Laenderkennzeichen8
        {
            get; set;
        }

        [MaxLength(34)]
        [HeaderDescription("IBAN 8")]
        [FieldOrder(191)]
        public string Iban8
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(192)]
        public string Leerfeld8
        {
            get; set;
        }

        [MaxLength(11)]
        [HeaderDescription("SWIFT-Code 8")]
        [FieldOrder(193)]
        public string SwiftCode8
        {
            get; set;
        }

        [MaxLength(70)]
        [HeaderDescription("Abw. Kotnoinhaber 8")]
        [FieldOrder(194)]
        public string AbwKotnoinhaber8
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Kennz. Haupt- Bankverb. 8")]
        [FieldOrder(195)]
        public string KennzHauptBankverb8
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb. 8 Gültig von")]
        [FieldOrder(196)]
        public TORDERELDateTimeTTMMJJJJ Bankverb8GueltigVon
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb. 8 Gültig bis")]
        [FieldOrder(197)]
        public TORDERELDateTimeTTMMJJJJ Bankverb8GueltigBis
        {
            get; set;
        }

        /// <summary>
        /// The link 9 properties take FieldOrder 198 to 208 and are read from indices 197 to 207.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Bankleitzahl 9")]
        [FieldOrder(198)]
        public string Bankleitzahl9
        {
            get; set;
        }

        [MaxLength(30)]
        [HeaderDescription("Bankbezeichnung 9")]
        [FieldOrder(199)]
        public string Bankbezeichnung9
        {
            get; set;
        }

        [MaxLength(10)]
        [HeaderDescription("Bankkontonummer 9")]
        [FieldOrder(200)]
        public string Bankkontonummer9
        {
            get; set;
        }

        [MaxLength(2)]
        [HeaderDescription("Länderkennzeichen 9")]
        [FieldOrder(201)]
        public string Laenderkennzeichen9
        {
            get; set;
        }

        [MaxLength(34)]
        [HeaderDescription("IBAN 9")]
        [FieldOrder(202)]
        public string Iban9
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(203)]
        public string Leerfeld9
        {
            get; set;
        }

        [MaxLength(11)]
        [HeaderDescription("SWIFT-Code 9")]
        [FieldOrder(204)]
        public string SwiftCode9
        {
            get; set;
        }

        [MaxLength(70)]
        [HeaderDescription("Abw. Kotnoinhaber 9")]
        [FieldOrder(205)]
        public string AbwKotnoinhaber9
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Kennz. Haupt- Bankverb. 9")]
        [FieldOrder(206)]
        public string KennzHauptBankverb9
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb. 9 Gültig von")]
        [FieldOrder(207)]
        public TORDERELDateTimeTTMMJJJJ Bankverb9GueltigVon
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb. 9 Gültig bis")]
        [FieldOrder(208)]
        public TORDERELDateTimeTTMMJJJJ Bankverb9GueltigBis
        {
            get; set;
        }

        /// <summary>
        /// The link 10 properties take FieldOrder 209 to 219 and are read from indices 208 to 218.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Bankleitzahl 10")]
        [FieldOrder(209)]
        public string Bankleitzahl10
        {
            get; set;
        }

        [MaxLength(30)]
        [HeaderDescription("Bankbezeichnung 10")]
        [FieldOrder(210)]
        public string Bankbezeichnung10
        {
            get; set;
        }

        [MaxLength(10)]
        [HeaderDescription("Bankkontonummer 10")]
        [FieldOrder(211)]
        public string Bankkontonummer10
        {
            get; set;
        }

        [MaxLength(2)]
        [HeaderDescription("Länderkennzeichen 10")]
        [FieldOrder(212)]
        public string Laenderkennzeichen10
        {
            get; set;
        }

        [MaxLength(34)]
        [HeaderDescription("IBAN 10")]
        [FieldOrder(213)]
        public string Iban10
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Leerfeld")]
        [FieldOrder(214)]
        public string Leerfeld10
        {
            get; set;
        }

        [MaxLength(11)]
        [HeaderDescription("SWIFT-Code 10")]
        [FieldOrder(215)]
        public string SwiftCode10
        {
            get; set;
        }

        [MaxLength(70)]
        [HeaderDescription("Abw. Kotnoinhaber 10")]
        [FieldOrder(216)]
        public string AbwKotnoinhaber10
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Kennz. Haupt- Bankverb. 10")]
        [FieldOrder(217)]
        public string KennzHauptBankverb10
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb. 10 Gültig von")]
        [FieldOrder(218)]
        public TORDERELDateTimeTTMMJJJJ Bankverb10GueltigVon
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Bankverb. 10 Gültig bis")]
        [FieldOrder(219)]
        public TORDERELDateTimeTTMMJJJJ Bankverb10GueltigBis
        {
            get; set;
        }

        /// <summary>
        /// NummerFremdsystem opens the last block at index 219 and declares width 15. It is read
        /// without an inner try.
        /// </summary>
        [MaxLength(15)]
        [HeaderDescription("Nummer Fremdsystem")]
        [FieldOrder(220)]
        public string NummerFremdsystem
        {
            get; set;
        }

        /// <summary>
        /// Insolvent is a byte with declared width 1, so a one-digit value of 0 to 9 fits the byte
        /// range of 0 to 255. An unreadable value leaves 0 and reading goes on with the next
        /// column.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Insolvent")]
        [FieldOrder(221)]
        public byte Insolvent
        {
            get; set;
        }

        /// <summary>
        /// Each of the ten SEPA references declares width 35. They are unguarded strings, so the
        /// first exception among them ends the block.
        /// </summary>
        [MaxLength(35)]
        [HeaderDescription("SEPA-Mandatsreferenz 1")]
        [FieldOrder(222)]
        public string SepaMandatsreferenz1
        {
            get; set;
        }

        [MaxLength(35)]
        [HeaderDescription("SEPA-Mandatsreferenz 2")]
        [FieldOrder(223)]
        public string SepaMandatsreferenz2
        {
            get; set;
        }

        [MaxLength(35)]
        [HeaderDescription("SEPA-Mandatsreferenz 3")]
        [FieldOrder(224)]
        public string SepaMandatsreferenz3
        {
            get; set;
        }

        [MaxLength(35)]
        [HeaderDescription("SEPA-Mandatsreferenz 4")]
        [FieldOrder(225)]
        public string SepaMandatsreferenz4
        {
            get; set;
        }

        [MaxLength(35)]
        [HeaderDescription("SEPA-Mandatsreferenz 5")]
        [FieldOrder(226)]
        public string SepaMandatsreferenz5
        {
            get; set;
        }

        [MaxLength(35)]
        [HeaderDescription("SEPA-Mandatsreferenz 6")]
        [FieldOrder(227)]
        public string SepaMandatsreferenz6
        {
            get; set;
        }

        [MaxLength(35)]
        [HeaderDescription("SEPA-Mandatsreferenz 7")]
        [FieldOrder(228)]
        public string SepaMandatsreferenz7
        {
            get; set;
        }

        [MaxLength(35)]
        [HeaderDescription("SEPA-Mandatsreferenz 8")]
        [FieldOrder(229)]
        public string SepaMandatsreferenz8
        {
            get; set;
        }

        [MaxLength(35)]
        [HeaderDescription("SEPA-Mandatsreferenz 9")]
        [FieldOrder(230)]
        public string SepaMandatsreferenz9
        {
            get; set;
        }

        [MaxLength(35)]
        [HeaderDescription("SEPA-Mandatsreferenz 10")]
        [FieldOrder(231)]
        public string SepaMandatsreferenz10
        {
            get; set;
        }

        /// <summary>
        /// VerknuepftesOposKonto has the same uint type and width 9 as Konto but is not marked
        /// Required. It is read inside its own try.
        /// </summary>
        [MaxLength(9)]
        [HeaderDescription("Verknüpftes OPOS-Konto")]
        [FieldOrder(232)]
        public uint VerknuepftesOposKonto
        {
            get; set;
        }

        /// <summary>
        /// The three blocking dates for Mahnsperre, Lastschriftsperre and Zahlungssperre each have
        /// their own try. An unreadable date leaves only that property at its default.
        /// </summary>
        [MaxLength(8)]
        [HeaderDescription("Mahnsperre bis")]
        [FieldOrder(233)]
        public TORDERELDateTimeTTMMJJJJ MahnsperreBis
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Lastschriftsperre bis")]
        [FieldOrder(234)]
        public TORDERELDateTimeTTMMJJJJ LastschriftsperreBis
        {
            get; set;
        }

        [MaxLength(8)]
        [HeaderDescription("Zahlungssperre bis")]
        [FieldOrder(235)]
        public TORDERELDateTimeTTMMJJJJ ZahlungssperreBis
        {
            get; set;
        }

        /// <summary>
        /// Gebuehrenberechnung and Pauschalenberechnung are single-digit bytes. Each is followed by
        /// three decimal amounts of width 5, all read with separate tries.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Gebührenberechnung")]
        [FieldOrder(236)]
        public byte Gebuehrenberechnung
        {
            get; set;
        }

        [MaxLength(5)]
        [HeaderDescription("Mahngebühr 1")]
        [FieldOrder(237)]
        public decimal Mahngebuehr1
        {
            get; set;
        }

        [MaxLength(5)]
        [HeaderDescription("Mahngebühr 2")]
        [FieldOrder(238)]
        public decimal Mahngebuehr2
        {
            get; set;
        }

        [MaxLength(5)]
        [HeaderDescription("Mahngebühr 3")]
        [FieldOrder(239)]
        public decimal Mahngebuehr3
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Pauschalenberechnung")]
        [FieldOrder(240)]
        public byte Pauschalenberechnung
        {
            get; set;
        }

        [MaxLength(5)]
        [HeaderDescription("Verzugspauschale 1")]
        [FieldOrder(241)]
        public decimal Verzugspauschale1
        {
            get; set;
        }

        [MaxLength(5)]
        [HeaderDescription("Verzugspauschale 2")]
        [FieldOrder(242)]
        public decimal Verzugspauschale2
        {
            get; set;
        }

        [MaxLength(5)]
        [HeaderDescription("Verzugspauschale 3")]
        [FieldOrder(243)]
        public decimal Verzugspauschale3
        {
            get; set;
        }

        /// <summary>
        /// AlternativerSuchname at index 243 is the first unguarded read after the SEPA references.
        /// A row of 243 entries or fewer past 230 stops here.
        /// </summary>
        [MaxLength(50)]
        [HeaderDescription("Alternativer Suchname")]
        [FieldOrder(244)]
        public string AlternativerSuchname
        {
            get; set;
        }

        /// <summary>
        /// Status is a one-digit byte in its own try, read after AlternativerSuchname has
        /// succeeded.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Status")]
        [FieldOrder(245)]
        public byte Status
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Anschrift manuell geändert (Korrespondenzadresse)")]
        [FieldOrder(246)]
        public byte AnschriftManuelGeaendertKorrespondenzadresse
        {
            get; set;
        }

        /// <summary>
        /// The two AnschriftIndividuell columns declare width 306, the widest in the record.
        /// Neither has an inner try.
        /// </summary>
        [MaxLength(306)]
        [HeaderDescription("Anschrift individuell (Korrespondenzadresse)")]
        [FieldOrder(247)]
        public string AnschriftIndividuellKorrespondenzadresse
        {
            get; set;
        }

        [MaxLength(1)]
        [HeaderDescription("Anschrift manuell geändert (Rechnungsadresse)")]
        [FieldOrder(248)]
        public byte AnschriftManuelGeaendertRechnungsadresse
        {
            get; set;
        }

        [MaxLength(306)]
        [HeaderDescription("Anschrift individuell (Rechnungsadresse)")]
        [FieldOrder(249)]
        public string AnschriftIndividuellRechnungsadresse
        {
            get; set;
        }

        /// <summary>
        /// FristberechnungBeiDebitor is a byte, and the four Frist columns after it are shorts of
        /// width 3. All five are read with separate tries.
        /// </summary>
        [MaxLength(1)]
        [HeaderDescription("Fristberechnung bei Debitor")]
        [FieldOrder(250)]
        public byte FristberechnungBeiDebitor
        {
            get; set;
        }

        [MaxLength(3)]
        [HeaderDescription("Mahnfrist 1")]
        [FieldOrder(251)]
        public short Mahnfrist1
        {
            get; set;
        }

        [MaxLength(3)]
        [HeaderDescription("Mahnfrist 2")]
        [FieldOrder(252)]
        public short Mahnfrist2
        {
            get; set;
        }

        [MaxLength(3)]
        [HeaderDescription("Mahnfrist 3")]
        [FieldOrder(253)]
        public short Mahnfrist3
        {
            get; set;
        }

        /// <summary>
        /// LetzteFrist carries FieldOrder 254, the highest in the class. It matches index 253, the
        /// last column the constructor reads.
        /// </summary>
        [MaxLength(3)]
        [HeaderDescription("Letzte Frist")]
        [FieldOrder(254)]
        public short LetzteFrist
        {
            get; set;
        }
    }
}
