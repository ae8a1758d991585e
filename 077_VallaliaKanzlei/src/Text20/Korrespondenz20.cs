using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TXTextControl;
using Vallalia.Beratung;
using Vallalia.Kanzlei.Text;
using Vallalia.Rechnungswesen;
using System.IO;
using System.Text.RegularExpressions;

using Vallalia.Kanzlei.Txt;

namespace Vallalia.Kanzlei.Text20
{
    public static class Korrespondenz20
    {

        /// <summary>
        /// Erzeugt einen Fensterdialog für die Selektion einer ReWe-World-Datei und gibt die Auswahl zurück.
        /// </summary>
        /// <param name="owner">Form, die diesen Dialog aufruft.</param>
        /// <param name="laufwerk">Das angegebene Zentrallaufwerk.</param>
        /// <param name="mandantIds">Mandantennummern, für die gesucht werden soll; bei Archiv-Selektion 0.</param>
        /// <param name="archive">Mandantennummern, für die gesucht werden soll; bei Mandanten-Selektion ohne Eigabe.</param>
        /// <param name="vorlageTyp">Suche nach diesem Typ.</param>
        /// <param name="allowKeine">Legt fest, ob auch "Keine" soll selektiert werden dürfen.</param>
        /// <returns></returns>
        public static ReweVorlagen ShowDialogSelectorReweVorlagen(
            IWin32Window owner, string laufwerk, 
            IEnumerable<Int64> mandantIds, IEnumerable<ArchivKennzeichnen> archive,
            ReweVorlagenTypen vorlageTyp, bool allowKeine)
        {
            // A central drive and a defined template type are required; mandantIds and archive are
            // passed to the form without any check.
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.","laufwerk");
            if (vorlageTyp == ReweVorlagenTypen.Unknown)
                throw new ArgumentException("Keinen Vorlagentyp angegeben.","vorlageTyp");

            using (ReweVorlagenTxtSelectionForm form = new ReweVorlagenTxtSelectionForm(laufwerk, mandantIds, archive, vorlageTyp, allowKeine))
            {
                form.ShowDialog(owner);
                return form.SelectedVorlage;
            }
        }


        /// <summary>
        /// Erzeugt ein Fensterdialog für die Manipulation einer ReWe-Vorlage bzw. dessen Parameter.
        /// </summary>
        /// <param name="laufwerk">Das angegebene Zentrallaufwerk.</param>
        /// <param name="kuerzel">BausteinKuerzelCollection auf die der Zugriff läuft.</param>
        /// <param name="mandantId">Je nach Selektionsart - Mandant-Id oder 0.</param>
        /// <param name="archiv">Je nach Selektionsart - Archiv-Wert oder 0.</param>
        /// <param name="vorlageTyp">Je nach Selektionsart - Vorlagen-Typ.</param>
        /// <param name="vorlagenExtension">Je nach Selektionsart - Vorlagen-Extension.</param>
        /// <param name="titleCategory">String, der im Titel auf der linken Seite hinter der Baustein-Kategorie angegeben wird.</param>
        /// <returns>ReweVorlagenTxtEditorForm.</returns>
        public static ReweVorlagenTxtEditorForm CreateEditorReweVorlagenForm(
	        string laufwerk, BausteinKuerzelCollection kuerzel,
            Int64 mandantId, ArchivKennzeichnen archiv, ReweVorlagenTypen vorlageTyp, string vorlagenExtension, string titleCategory)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.","laufwerk");

            // Exactly one of mandantId and archiv must be non-zero: both zero or both set is
            // rejected.
            if (mandantId == 0 && archiv == 0)
                throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
            if (mandantId != 0 && archiv != 0)
                throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");

            if (vorlageTyp == ReweVorlagenTypen.Unknown)
                throw new ArgumentException("Keinen Vorlagentyp angegeben.","vorlageTyp");

            // The caller owns the returned form and must dispose it; ShowDialogEditorReweVorlagen
            // does this with a using block.
            return new ReweVorlagenTxtEditorForm(laufwerk, kuerzel, mandantId, archiv, vorlageTyp, vorlagenExtension, titleCategory);
        }


        /// <summary>
        /// Erzeugt ein Fensterdialog für die Manipulation einer ReWe-Vorlage bzw. dessen Parameter.
        /// </summary>
        /// <param name="owner">Formular, das diesen Aufruf bewirkt.</param>
        /// <param name="laufwerk">Das angegebene Zentrallaufwerk.</param>
        /// <param name="kuerzel">BausteinKuerzelCollection auf die der Zugriff läuft.</param>
        /// <param name="mandantId">Je nach Selektionsart - Mandant-Id oder 0.</param>
        /// <param name="archiv">Je nach Selektionsart - Archiv-Wert oder 0.</param>
        /// <param name="vorlageTyp">Je nach Selektionsart - Vorlagen-Typ.</param>
        /// <param name="vorlagenExtension">Je nach Selektionsart - Vorlagen-Extension.</param>
        /// <param name="titleCategory">String, der im Titel auf der linken Seite hinter der Baustein-Kategorie angegeben wird.</param>
        /// <returns>true, wenn die Vorlage gespeichert oder gelöscht wurde.</returns>
        public static bool ShowDialogEditorReweVorlagen(
            IWin32Window owner, string laufwerk, BausteinKuerzelCollection kuerzel,
            Int64 mandantId, ArchivKennzeichnen archiv, ReweVorlagenTypen vorlageTyp, string vorlagenExtension, string titleCategory)
        {
            using (ReweVorlagenTxtEditorForm form = 
                CreateEditorReweVorlagenForm(
                    laufwerk, kuerzel, mandantId, archiv, vorlageTyp, vorlagenExtension, titleCategory))
            {
                form.ShowDialog(owner);
                // Read before the using block disposes the form, so the result still holds after
                // the dialog is closed.
                return form.SavedOrRemoved;
            }
        }

       

        /// <summary>
        /// Erzeugt die Formanzeige für Berechnungszwecke aber ohne Kuerzel-Auswertung.
        /// </summary>
        /// <param name="baustein"></param>
        /// <param name="file"></param>
        /// <param name="overwriteFile"></param>
        /// <returns></returns>
        public static Korrespondenz20Form CreateCalculationForm(ParseBaustein20 baustein, string file, bool overwriteFile)
        {
            // The file is checked before the baustein, so a missing file is reported even when
            // baustein is null as well.
            if(!File.Exists(file))
                throw new FileNotFoundException("Die angegebene Datei existiert nicht.");
            if (baustein == null)
                throw new ArgumentNullException("baustein");
            return new Korrespondenz20Form(baustein, file, overwriteFile, null,null);
        }


        /// <summary>
        /// Zeigt einen Dialog an, in der ein Vorlagendokument aus dem vorhanden Kürzelliste zusammengestellt werden kann.
        /// </summary>
        /// <param name="owner">Formular, das diesen Aufruf bewirkt.</param>
        /// <param name="laufwerk">Der angegebene Laufwerkspfad.</param>
        /// <param name="directory">Verzeichnis des angegebene Dokuments.</param>
        /// <param name="fileName">Dateiname des angegebenem Dokuments, gegebenennfalls leer (keine Datei wird angezeigt, sondern nur TextEditor).</param>
        /// <param name="kuerzelCollection">Die vorhandene Kürzelliste. Care of, it may be modified when user saves or cancels the form. (Just add or remove)</param>
        /// <param name="resetKuerzel">Bereinigung der Vorlage durchfuehren, falls die Laenge des Kuerzels = 2 ist.</param>
        /// <returns>Name des gespeicherten Dokuments oder null, wenn nichts gespeichert wurde.</returns>
        public static string ShowDialogEditor(
            IWin32Window owner, string laufwerk, string directory, string fileName, BausteinKuerzelCollection kuerzelCollection, bool resetKuerzel)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            if (String.IsNullOrEmpty(directory))
                throw new ArgumentException("Kein Verzeichnis angegeben.");
            // fileName may be null or empty to open an empty editor; if it is given, the file must
            // exist under directory.
            if (!String.IsNullOrEmpty(fileName) && !File.Exists(Path.Combine(directory, fileName)))
                throw new ArgumentException("Die angegebene Datei existiert nicht.");

            if (kuerzelCollection == null)
                throw new ArgumentNullException("kuerzelCollection");

            using (KorrespondenzEdit20Form form = new KorrespondenzEdit20Form(laufwerk, directory, fileName, kuerzelCollection,resetKuerzel))
            {
                form.ShowDialog(owner);
                // Null when the user saved nothing.
                return form.SavedFile;
            }
        }

        /// <summary>
        /// Zeigt den Vorlageneditor mit den Kürzeln des Laufwerks an und gibt den Namen des gespeicherten Dokuments
        /// zurück (null, wenn nichts gespeichert wurde).
        /// </summary>
        public static string ShowVorlagenEditor(IWin32Window owner, string laufwerk, string directory, string fileName)
        {
            return ShowDialogEditor(owner, laufwerk, directory, fileName, new BausteinKuerzelCollection(laufwerk, false), false);
        }

        /// <summary>
        /// query for a new name  to save passed text control to
        /// </summary>
        /// <returns></returns>
        public static string GetNewName(IWin32Window owner, string currentName)
        {
            // Returns null for any dialog result other than OK.
            using (FileNameEditorDialog dlg = new FileNameEditorDialog(currentName))
            {
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                    return dlg.FileName;
            }
            return null;
        }


        public static readonly string ExtVorlagen = ".htv"; // as Text.Korrespondenz (the TX15 cluster, out)
        internal static readonly string ExtVorlagenFilter = "Vallalia Text Vorlage(*.htv)|*.htv";
        public static readonly string ExtDocument = ".htdx";
        public const string HtmlMailTemplateExtension = ".htf";

     
        /// <summary>
        /// Remove invalid chars and umlaute
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string CreateQualifiedName(string name)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentException("Keinen Namen angegeben.", "name");

            Regex nre;
            // Keeps ASCII letters, digits, space, underscore, hyphen and German umlauts and drops
            // everything else; ß is removed as well. Example: "Brief/Müller.rtf" becomes
            // "BriefMüllerrtf". The result can be empty when the input holds no allowed character.
            nre = new Regex(String.Format("[^a-zA-Z 0-9_\\-äöüÄÖÜ]"));
            return nre.Replace(name, String.Empty);
        }


    }
}
