using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Interne Klasse. Kapselt die einzelnen Zeilen der bescheide.csv
    /// </summary>
    [Serializable, Obsolete("BescheidDefinition verwenden.")]
    public class BescheidTyp
    {

        private int id;
        private string bezeichnung;
        private string kurzbezeichnung;
        private bool hasNachzahlungErstattung;
        private bool hasVorausZahlung;
        private bool hasNvz;
        private bool hasSteuer;
        private bool hasKirchenSteuer;
        private bool hasSoli;
        private bool hasSparZulage;
        private bool hasZinsen;
        private bool hasEigenheimZulage;
        private bool hasInvestitionsZulage;
        private bool hasVerspaetungsZuschlag;
        private VorauszahlungIntervalle[] vorauszahlungsIntervall;
        private int vorauszahlungNochIn;
        private bool hasFlurNummer;
        private bool hasGemeinde;

        /// <summary>
        /// Ctor von BescheidTyp
        /// </summary>
        /// <param name="row">Die Spalten einer Zeile der bescheide.csv</param>
        internal BescheidTyp(string[] row)
        {
            // Every line needs at least 30 columns, because row[29] is read below. A shorter or
            // empty line throws IndexOutOfRangeException, and a non-numeric id throws
            // FormatException.
            this.id = System.Convert.ToInt32(row[0]);
            this.bezeichnung = row[1];
            // ConvertBool treats any non-empty cell as true, so "0" or "N" also set the flag.
            this.hasNachzahlungErstattung = ConvertBool(row[2]); // 99 -> Haben immer
            this.hasVorausZahlung = ConvertBool(row[3]);
            this.hasNvz = ConvertBool(row[4]);
            this.hasSteuer = ConvertBool(row[5]);
            this.hasKirchenSteuer = ConvertBool(row[6]);
            this.hasSoli = ConvertBool(row[7]);
            this.hasSparZulage = ConvertBool(row[8]);
            this.hasZinsen = ConvertBool(row[9]);
            this.hasEigenheimZulage = ConvertBool(row[10]);
            this.hasInvestitionsZulage = ConvertBool(row[11]);
            this.hasVerspaetungsZuschlag = ConvertBool(row[12]);
            this.hasGemeinde = ConvertBool(row[14]);

            //Vorauszahlungsintervalle
            //tempPart für VJ-Param. Falls leer aktuelles VJ übergeben
            if (string.IsNullOrEmpty(row[25]))
            {
                this.vorauszahlungsIntervall = new VorauszahlungIntervalle[1];
                this.vorauszahlungsIntervall[0] = VorauszahlungIntervalle.Vierteljaehrlich;
            }
            else // Ansonsten die vorhandenen Angaben. Weitere Vorauszahlungsintervalle sind mit Komma getrennt.
            {
                // Each comma-separated part must parse as an integer, or Convert.ToInt32 throws.
                // The cast does not check that the value is a defined VorauszahlungIntervalle
                // member.
                string[] tempPart = row[25].Split(',');

                // Vierteljaehrlich is always at index 0 and the file's values follow it. For
                // example, "2,3" gives three entries: Vierteljaehrlich,
                // (VorauszahlungIntervalle)2, (VorauszahlungIntervalle)3.
                this.vorauszahlungsIntervall = new VorauszahlungIntervalle[tempPart.Length + 1];
                this.vorauszahlungsIntervall[0] = VorauszahlungIntervalle.Vierteljaehrlich;

                for (int i = 0; i < tempPart.Length; i++)
                    this.vorauszahlungsIntervall[i + 1] = (VorauszahlungIntervalle)Convert.ToInt32(tempPart[i]);
            }

            // An empty cell means 0.
            if (string.IsNullOrEmpty(row[26]))
                this.vorauszahlungNochIn = 0;
            else
                this.vorauszahlungNochIn = System.Convert.ToInt32(row[26]);

            // Neues Feld ab 2008
            this.kurzbezeichnung = row[28];
            // Neues Feld ab 2011 
            this.hasFlurNummer = ConvertBool(row[29]);
        }

        /// <summary>
        /// Die ID des Bescheids. Kompatibilität zu WinVallalia.
        /// </summary>
        public int Id { get { return this.id; } }

        /// <summary>
        /// Gibt die Bezeichnung des Bescheidstyps aus.
        /// </summary>
        public string Bezeichnung { get { return this.bezeichnung; } }

        /// <summary>
        /// Gibt die KurzBezeichnung des Bescheidstyps aus.
        /// </summary>
        public string Kurzbezeichnung {
            get { return this.kurzbezeichnung; }
        }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp sich auf eine Nachzahlung/Erstattung bezieht.
        /// </summary>
        public bool HasNachzahlungErstattung { get { return this.hasNachzahlungErstattung; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp sich auf eine VZA bezieht.
        /// </summary>
        public bool HasVorausZahlung { get { return this.hasVorausZahlung; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp sich auf Nachzahlungen bezieht.
        /// </summary>
        public bool HasNvz { get { return this.hasNvz; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp sich auf Steuern bezieht.
        /// </summary>
        public bool HasSteuer { get { return this.hasSteuer; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp sich auf Kirchensteuer bezieht.
        /// </summary>
        public bool HasKirchenSteuer { get { return this.hasKirchenSteuer; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp sich auf Solidaritätszuschlag bezieht.
        /// </summary>
        public bool HasSolidaritaetsZuschlag { get { return this.hasSoli; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp sich auf eine Sparzulage bezieht.
        /// </summary>
        public bool HasSparZulage { get { return this.hasSparZulage; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp sich auf Zinsen bezieht.
        /// </summary>
        public bool HasZinsen { get { return this.hasZinsen; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp sich auf eine Eigenheimzulage bezieht.
        /// </summary>
        public bool HasEigenheimZulage { get { return this.hasEigenheimZulage; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp sich auf eine Investitiionszulage bezieht.
        /// </summary>
        public bool HasInvestitionsZulage { get { return this.hasInvestitionsZulage; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp sich auf einen Verspätungszuschlag bezieht.
        /// </summary>
        public bool HasVerspaetungsZuschlag { get { return this.hasVerspaetungsZuschlag; } }

        [Obsolete("HasVerspaetungsZuschlag verwenden.", true)]
        public bool HasVerspaetungsZulage { get { return this.hasVerspaetungsZuschlag; } }

        /// <summary>
        /// Gibt aus, welche Vorauszahlungsintervale zulässig sind.
        /// </summary>
        public VorauszahlungIntervalle[] VorauszahlungsIntervall { get { return this.vorauszahlungsIntervall; } }

        /// <summary>
        /// Gibt aus, nach Ablauf der wievielen Monate Vorauszahlungen vorgeschlagen werden sollen.
        /// </summary>
        public int VorauszahlungNochIn { get { return this.vorauszahlungNochIn; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp eine Flurnummer hat.
        /// </summary>
        public bool HasFlurnummer { get { return this.hasFlurNummer; } }

        /// <summary>
        /// Gibt aus, ob der Bescheidtyp eine Gemeinde hat.
        /// </summary>
        public bool HasGemeinde { get { return this.hasGemeinde; } }

        /// <summary>
        /// Die ToString Methode gibt immer die Bezeichnung des Bescheidtyps aus.
        /// </summary>
        public override string ToString()
        {
            return this.bezeichnung;
        }

        /// <summary>
        /// Wandelt einen String in eine Boolean um.
        /// </summary>
        /// <param name="s">Der zu wandelnde String mit Winhmd Syntax</param>
        /// <returns>ist der String leer -> false, sonst true</returns>
        static private bool ConvertBool(string s)
        {
            if (string.IsNullOrEmpty(s) == true)
                return false;
            else
                return true;
        }
    }

    /// <summary>
    /// Interne Klasse. Kapselt die bescheide.csv
    /// </summary>
    [Obsolete("BescheidDefinitions verwenden.")]
    public sealed class BescheidTypen : List<BescheidTyp>
    {

        /// <summary>
        /// This is a relative path; the constructor prefixes it with the drive passed in.
        /// </summary>
        private string csvPath = "WINHMD\\DATEN\\kan\\bescheide.csv";
        private Dictionary<int, int> dict = new Dictionary<int, int>();

        /// <summary>
        /// Die Ctor von BescheidTypen. Hier wird die Datei ausgelesen.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk auf dem WinVallalia installiert ist.</param>
        public BescheidTypen(string laufwerk)
        {
            // Path.Combine discards laufwerk if the second part is rooted; this one is not, so the
            // drive always comes first.
            this.csvPath = Path.Combine(laufwerk, this.csvPath);

            if (File.Exists(this.csvPath))
            {
                // Die .csv-Datei hat eine ungewöhnliche Kopfzeile, daher diese Kontrollvariable

                bool isFirstLine = true;

                // Encoding.Default is the system ANSI code page on .NET Framework, so umlauts
                // decode correctly only if the file was written in that code page. All lines are
                // read into memory at once.
                foreach (string s in File.ReadAllLines(this.csvPath, System.Text.Encoding.Default))
                {
                    // Only the first line is skipped. Every later line, including empty ones, is
                    // parsed and throws if it lacks the expected columns.
                    if (!isFirstLine)
                    {
                        BescheidTyp typ = new BescheidTyp(s.Split(';'));
                        this.Add(typ);
                    }
                    isFirstLine = false;
                }
            }
            else
                throw new ApplicationException("Winhmd Installation nicht vollständig!");
        }

        /// <summary>
        /// This hides List.Add, so it runs only when called through a BescheidTypen reference;
        /// adding through a List&lt;BescheidTyp&gt; reference skips the id index. A duplicate Id
        /// throws after base.Add, leaving the entry in the list without a dict mapping.
        /// </summary>
        public new void Add(BescheidTyp typ)
        {
            base.Add(typ);
            // Maps the id to the list position. Positions stay valid only while items are appended
            // at the end; Insert, Remove or Sort through the base class would make them point at
            // the wrong entries.
            dict.Add(typ.Id, this.Count - 1);
        }

        /// <summary>
        /// Takes a bescheid id, not a list position. An unknown id throws KeyNotFoundException; use
        /// TryGetBescheidTyp when the id may be absent.
        /// </summary>
        public new BescheidTyp this[int typenId]
        {
            get
            {
                return base[dict[typenId]];
            }
        }

        public bool TryGetBescheidTyp(int typeID, out BescheidTyp bescheidTyp)
        {
            bescheidTyp = null;

            if (dict.TryGetValue(typeID, out int index))
            {
                bescheidTyp = base[index];
                return true;
            }

            return false;
        }

        /// <summary>
        /// Die Funktion GetVorauszahlungsTypen() gibt wie ihr Name schon verrät, die jeweils für die Vorauszahlung gültigen Typen aus.
        /// </summary>
        public List<BescheidTyp> GetVorauszahlungsTypen()
        {
            // Returns a new list sized to the full count, so changing it does not change this
            // collection. It keeps file order.
            List<BescheidTyp> temp = new List<BescheidTyp>(this.Count);

            foreach (BescheidTyp s in this)
            {
                if (s.HasVorausZahlung)
                    temp.Add(s);
            }

            return temp;
        }
    }
}
