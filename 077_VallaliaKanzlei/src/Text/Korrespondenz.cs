using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Text.RegularExpressions;
using Vallalia.Interfaces;
using Vallalia.DALC;
using Microsoft.Win32;
using Vallalia.Kanzlei;
using Vallalia.Security;

namespace Vallalia.Kanzlei.Text
{
public static class Korrespondenz
{
	public const string HtmlMailTemplateExtension = ".htf";

	#region IO

	public static System.Windows.Forms.Form GetDocumentForm(string document)
	{
		return new KorrespondenzForm(document, false, null, null, null);
	}

	/// <summary>
	/// Öffnet ein Korrespondenz-Dokument im Editor oder holt eine bereits offene Form nach vorne.
	/// </summary>
	/// <param name="owner">Das übergeordnete Fenster.</param>
	/// <param name="fileName">Ein in der NetArchivAblage gespeichtes Dokument.</param>
	/// <param name="closeCallback">Ein Delegat mit einer Callbackfunktion um über das geschlossene Fenster zu informieren.</param>
	/// <param name="userState">Ein den Callback-Funktionen zu übergebender Parameter.</param>
	/// <returns>Gibt false zurück wenn eine zuvor offene Form nach vorne geholt wurde, andernfalls true.</returns>
	public static bool EditDocument(System.Windows.Forms.IWin32Window owner, string fileName, EditorClosedCallback closeCallback, object userState)
		{
		#region bereits offen?
		// An already visible editor for the same file, compared case-insensitively, is brought to
		// the front instead of opening a second form. In that case the closeCallback given here is
		// not attached.
		foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
			{
			KorrespondenzForm kForm = form as KorrespondenzForm;
			if (kForm != null && kForm.Visible && string.Equals(fileName, kForm.Dokument, StringComparison.OrdinalIgnoreCase))
				{
				kForm.RestoreState(true, true, false);
				return false;
				}
			}
		#endregion

		#region Form erstellen und anzeigen
		KorrespondenzForm form2 = new KorrespondenzForm(fileName, false, null, closeCallback, userState);
		// The form is modeless and is not disposed here, so the caller learns that it closed only
		// through closeCallback.
		form2.Show(owner);
		#endregion

		return true;
		}

	#endregion
	
	#region Dialoge
	/// <summary>
	/// Zeigt den Korrespondenzbaustein-Selektionsdialog an.
	/// </summary>
	/// <param name="owner">Das übergeordnete Fenster.</param>
	/// <param name="baustein">Der selektierte Baustein.</param>
	/// <returns>true wenn ein Baustein selektiert wurde, andernfalls false.</returns>
	/// <history>
	///	23.11.2008 1.8 Fileausgabe
	///	</history>
	public static bool SelectionDialogKorrespondenzbausteine(IWin32Window owner, string laufwerk, BausteinTypes bausteinTyp, DateTime stichtag, out KorrBaustein baustein)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

		// The selector is modal, and a result is taken only on OK. Every other result leaves
		// baustein null and returns false.
		using (KorrespondenzBausteinSelectorTx20Form form = new KorrespondenzBausteinSelectorTx20Form(laufwerk, bausteinTyp, stichtag, 0, false))
			{
			if (form.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
				{
				baustein = form.SelectedBaustein.Baustein;
				return true;
				}
			}

		baustein = null;
		return false;
		}

	/// <summary>
	/// Zeigt den Korrespondenzbaustein-Dialog an.
	/// </summary>
	/// <param name="owner">Das übergeordnete Fenster.</param>
	/// <param name="bausteinEditor">Der zu verwendende Baustein-Editor.</param>
	/// <param name="selectedBaustein">Der vorausgewählte Baustein.</param>
	/// <returns>true wenn die Änderungen gespeichert wurden, andernfalls false.</returns>
	/// <history>
	///	23.02.2009 Dialog ohne ProgressBar
	///	</history>
	public static bool EditDialogKorrespondenzbausteine(IWin32Window owner, KorrespondenzBausteinEditor bausteinEditor, KorrBaustein selectedBaustein)
		{
		if (bausteinEditor == null)
			{
			throw new ArgumentNullException("bausteinEditor");
			}

		return EditDialogKorrespondenzbausteine(owner, bausteinEditor, Korrespondenz.BausteinTypes.Korrespondenzbaustein, selectedBaustein);
		}

	/// <summary>
	/// Zeigt den Korrespondenzbaustein-Dialog an.
	/// </summary>
	/// <param name="owner">Das übergeordnete Fenster.</param>
	/// <param name="bausteinEditor">Der zu verwendende Baustein-Editor.</param>
	/// <param name="bausteinType">Der Typ der zu bearbeitenden Bausteine.</param>
	/// <param name="selectedBaustein">Der vorausgewählte Baustein.</param>
	/// <returns>true wenn die Änderungen gespeichert wurden, andernfalls false.</returns>
	/// <history>
	///	23.02.2009 Dialog ohne ProgressBar
	///	</history>
	public static bool EditDialogKorrespondenzbausteine(IWin32Window owner, KorrespondenzBausteinEditor bausteinEditor, BausteinTypes bausteinType, KorrBaustein selectedBaustein)
		{
		if (bausteinEditor == null)
			{
			throw new ArgumentNullException("bausteinEditor");
			}

		using (KorrespondenzBausteinEditorForm form = new KorrespondenzBausteinEditorForm(bausteinEditor, new Vallalia.Beratung.BausteinKuerzelCollection(bausteinEditor.Laufwerk, false), bausteinType, selectedBaustein))
			{
			form.ShowDialog(owner);
			// The return value reflects whether the changes were saved, not the DialogResult of
			// the form.
			return form.SavedAccepted;
			}
		}

	/// <summary>
	/// Zeigt den Korrespondenzbaustein in einer Vorschau an.
	/// </summary>
	/// <param name="owner">Das übergeordnete Fenster.</param>
	/// <param name="baustein">Der anzuzeigende Baustein.</param>
	public static void PreviewDialogKorrespondenzbaustein(IWin32Window owner, KorrBaustein baustein)
		{
		if (baustein == null)
			{
			throw new ArgumentNullException("baustein");
			}

		using (KorrespondenzBausteinPreviewForm form = new KorrespondenzBausteinPreviewForm(baustein))
			{
			form.ShowDialog(owner);
			}
		}


	/// <summary>
	/// Gibt den Dialog zum editieren von Vorlagen zurück.
	/// </summary>
	/// <param name="directory">Das Verzeichnis, welches übergeben wird.</param>
	/// <param name="fileName">Der Name der zu bearbeitenden Datei.</param>
	/// <returns>Die Form zum Bearbeiten der Vorlage.</returns>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	[Obsolete("Überladung mit Laufwerk verwenden.", true)]
	public static System.Windows.Forms.Form GetTemplateForm(string directory, string fileName)
		{
		return GetTemplateForm(Vallalia.Config.Winmenue.ZentralesLaufwerk, directory, fileName);
		}

	/// <summary>
	/// Gibt den Dialog zum editieren von Vorlagen zurück.
	/// </summary>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="directory">Das Verzeichnis, welches übergeben wird.</param>
	/// <param name="fileName">Der Name der zu bearbeitenden Datei.</param>
	/// <returns>Die Form zum Bearbeiten der Vorlage.</returns>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public static System.Windows.Forms.Form GetTemplateForm(string laufwerk, string directory, string fileName)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			}

		if (string.IsNullOrEmpty(directory))
			{
			throw new ArgumentException("Kein Verzeichnis angegeben.");
			}

		// An empty fileName is allowed and opens the editor without a file. A given name must
		// exist in the directory.
		if (!string.IsNullOrEmpty(fileName) && !File.Exists(Path.Combine(directory, fileName)))
			{
			throw new ArgumentException("Die angegebene Datei existiert nicht.");
			}

		return new KorrespondenzEditForm(laufwerk, directory, fileName, new Vallalia.Beratung.BausteinKuerzelCollection(laufwerk, false));
		}

	#endregion

	#region VORLAGENEDITOR + KORRESPONDENZEDITOR

	#region Korrespondenzeditor
	/// <summary>
	/// Zeigt das angegebene KorrespondenzDokument an.
	/// </summary>
	/// <param name="owner">Der übergeordnete Dialog.</param>
	/// <param name="document">Der Dateiname des Dokumentes.</param>
	public static void ShowPreviewDialog(IWin32Window owner, string document)
		{
		using (KorrespondenzForm form = new KorrespondenzForm(document, false, null, null, null))
			{
			form.ShowDialog(owner);
			}
		}

	/// <summary>
	/// Erstellt ein neues KorrespondenzDokument aus der angegebene Adresse.
	/// </summary>
	/// <param name="owner">Der übergeordnete Dialog.</param>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="adresse">Die zu verwendende Adresse.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <returns>Das Ergebnis des <see cref="KorrespondenzDokument"/>.</returns>
	public static string ShowPreviewDialog(IWin32Window owner, string laufwerk, string vorlage, Vallalia.Stamm.BereichAdresse adresse, KorrespondenzSettings korrSettings)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.");
			}

		// Unlike GetDocumentForm, a missing template is reported here as ArgumentException rather
		// than FileNotFoundException.
		if (!File.Exists(vorlage))
			{
			throw new ArgumentException("Die angegebene Vorlage existiert nicht.");
			}

		if (adresse == null)
			{
			throw new ArgumentNullException("adresse");
			}

		using (KorrespondenzForm form = new KorrespondenzForm(laufwerk, vorlage, adresse, true, korrSettings, null, null))
			{
			form.ShowDialog(owner);
			// The file name is read before the form is disposed, so the edited document is
			// returned even after the dialog closes.
			return form.Dokument;
			}
		}

	/// <summary>
	/// Erstellt ein neues KorrespondenzDokument aus der angegebene Adresse.
	/// </summary>
	/// <param name="owner">Der übergeordnete Dialog.</param>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="person">Die zu verwendende Adresse.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <returns>Das Ergebnis des <see cref="KorrespondenzDokument"/>.</returns>
	/// <history>
	///	28.07.2008 Bug Fix: bearbeitetet Datei wird zurück gegeben
	///	</history>
	public static string ShowPreviewDialog(IWin32Window owner, string laufwerk, string vorlage, DrariRia.Person person, KorrespondenzSettings korrSettings)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.");
			}

		if (!File.Exists(vorlage))
			{
			throw new ArgumentException("Die angegebene Vorlage existeirt nicht.");
			}

		if (person == null)
			{
			throw new ArgumentNullException("person");
			}

		using (KorrespondenzForm form = new KorrespondenzForm(laufwerk, vorlage, person, true, korrSettings, null, null))
			{
			form.ShowDialog(owner);
			return form.Dokument;
			}
		}

	/// <summary>
	/// Erstellt ein neues KorrespondenzDokument aus der angegebene Adresse.
	/// </summary>
	/// <param name="owner">Der übergeordnete Dialog.</param>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="mandant">Die zu verwendende Adresse.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <returns>Das Ergebnis des <see cref="KorrespondenzDokument"/>.</returns>
	public static string ShowPreviewDialog(IWin32Window owner, string laufwerk, string vorlage, DrariRia.Mandant mandant, KorrespondenzSettings korrSettings)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.");
			}

		if (!File.Exists(vorlage))
			{
			throw new ArgumentException("Die angegebene Vorlage existeirt nicht.");
			}

		if (mandant == null)
			{
			throw new ArgumentNullException("mandant");
			}

		using (KorrespondenzForm form = new KorrespondenzForm(laufwerk, vorlage, mandant, true, korrSettings, null, null))
			{
			form.ShowDialog(owner);
			return form.Dokument;
			}
		}

	/// <summary>
	/// Erstellt ein neues KorrespondenzDokument aus der angegebene Adresse.
	/// </summary>
	/// <param name="owner">Der übergeordnete Dialog.</param>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="mandant">Die zu verwendende Adresse.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <returns>Das Ergebnis des <see cref="KorrespondenzDokument"/>.</returns>
	public static string ShowPreviewDialog(IWin32Window owner, string laufwerk, string vorlage, Vallalia.Stamm.Mandant mandant, KorrespondenzSettings korrSettings)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.");
			}

		if (!File.Exists(vorlage))
			{
			throw new ArgumentException("Die angegebene Vorlage existeirt nicht.");
			}

		if (mandant == null)
			{
			throw new ArgumentNullException("mandant");
			}

		using (KorrespondenzForm form = new KorrespondenzForm(laufwerk, vorlage, mandant, true, korrSettings, null, null))
			{
			form.ShowDialog(owner);
			return form.Dokument;
			}
		}

	/// <summary>
	/// Gibt eine KorrespondenzForm für die angegebene Adresse zurück.
	/// </summary>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="adresse">Die zu verwendende Adresse.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <returns>Die erstellte <see cref="KorrespondenzForm"/></returns>
	public static Vallalia.Kanzlei.Text.KorrespondenzForm GetDocumentForm(string laufwerk, string vorlage, Vallalia.Stamm.BereichAdresse adresse, KorrespondenzSettings korrSettings)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.", "vorlage");
			}

		if (!File.Exists(vorlage))
			{
			throw new FileNotFoundException("Die angegebene Vorlage existiert nicht.");
			}

		if (adresse == null)
			{
			throw new ArgumentNullException("adresse");
			}

		return new Vallalia.Kanzlei.Text.KorrespondenzForm(laufwerk, vorlage, adresse, true, korrSettings, null, null);
		}

	/// <summary>
	/// Gibt eine KorrespondenzForm für die angegebene Adresse zurück.
	/// </summary>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="person">Die zu verwendende Adresse.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <returns>Die erstellte <see cref="KorrespondenzForm"/></returns>
	public static Vallalia.Kanzlei.Text.KorrespondenzForm GetDocumentForm(string laufwerk, string vorlage, DrariRia.Person person, KorrespondenzSettings korrSettings)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.", "vorlage");
			}

		if (!File.Exists(vorlage))
			{
			throw new FileNotFoundException("Die angegebene Vorlage existiert nicht.");
			}

		if (person == null)
			{
			throw new ArgumentNullException("person");
			}

		return new Vallalia.Kanzlei.Text.KorrespondenzForm(laufwerk, vorlage, person, true, korrSettings, null, null);
		}

	/// <summary>
	/// Gibt eine KorrespondenzForm für die angegebene Adresse zurück.
	/// </summary>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="mandant">Die zu verwendende Adresse.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <returns>Die erstellte <see cref="KorrespondenzForm"/></returns>
	public static Vallalia.Kanzlei.Text.KorrespondenzForm GetDocumentForm(string laufwerk, string vorlage, DrariRia.Mandant mandant, KorrespondenzSettings korrSettings)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.", "vorlage");
			}

		if (!File.Exists(vorlage))
			{
			throw new FileNotFoundException("Die angegebene Vorlage existiert nicht.");
			}

		if (mandant == null)
			{
			throw new ArgumentNullException("mandant");
			}

		return new Vallalia.Kanzlei.Text.KorrespondenzForm(laufwerk, vorlage, mandant, true, korrSettings, null, null);
		}

	/// <summary>
	/// Gibt eine KorrespondenzForm für die angegebene Adresse zurück.
	/// </summary>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="mandant">Die zu verwendende Adresse.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <returns>Die erstellte <see cref="KorrespondenzForm"/></returns>
	public static Vallalia.Kanzlei.Text.KorrespondenzForm GetDocumentForm(string laufwerk, string vorlage, Vallalia.Stamm.Mandant mandant, KorrespondenzSettings korrSettings)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.", "vorlage");
			}

		if (!File.Exists(vorlage))
			{
			throw new FileNotFoundException("Die angegebene Vorlage existiert nicht.");
			}

		if (mandant == null)
			{
			throw new ArgumentNullException("mandant");
			}

		return new Vallalia.Kanzlei.Text.KorrespondenzForm(laufwerk, vorlage, mandant, true, korrSettings, null, null);
		}
	/// <summary>
	/// Erstellt ein neues KorrespondenzDokument aus der angegebene Adresse.
	/// </summary>
	/// <param name="owner">Der übergeordnete Dialog.</param>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="adresse">Die zu verwendende Adresse.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <param name="closeCallback">Ein Delegat mit einer Callbackfunktion um das ein geschlossenen Fenster zu informieren.</param>
	/// <param name="userState">Ein den Callback-Funktionen zu übergebender Parameter.</param>
	public static void CreateDocument(IWin32Window owner, string laufwerk, string vorlage, Vallalia.Stamm.BereichAdresse adresse, KorrespondenzSettings korrSettings, EditorClosedCallback closeCallback, object userState)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.", "vorlage");
			}

		if (adresse == null)
			{
			throw new ArgumentNullException("adresse");
			}

		if (!File.Exists(vorlage))
			{
			throw new FileNotFoundException("Die angegebene Vorlage existiert nicht.", vorlage);
			}

		// The form is shown modelessly and is not disposed by this method. The caller is informed
		// of the close only through the callback.
		KorrespondenzForm form = new KorrespondenzForm(laufwerk, vorlage, adresse, true, korrSettings, closeCallback, userState);
		form.Show(owner);
		}

	/// <summary>
	/// Erstellt ein neues KorrespondenzDokument aus der angegebene Adresse.
	/// </summary>
	/// <param name="owner">Der übergeordnete Dialog.</param>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="person">Die Person mit der zusätzlich zu den Adressinformationen die Anrede erstellt wird.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <param name="closeCallback">Ein Delegat mit einer Callbackfunktion um das ein geschlossenen Fenster zu informieren.</param>
	/// <param name="userState">Ein den Callback-Funktionen zu übergebender Parameter.</param>
	public static void CreateDocument(IWin32Window owner, string laufwerk, string vorlage, DrariRia.Person person, KorrespondenzSettings korrSettings, EditorClosedCallback closeCallback, object userState)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.", "vorlage");
			}

		if (person == null)
			{
			throw new ArgumentNullException("person");
			}

		if (!File.Exists(vorlage))
			{
			throw new FileNotFoundException("Die angegebene Vorlage existiert nicht.", vorlage);
			}

		KorrespondenzForm form = new KorrespondenzForm(laufwerk, vorlage, person, true, korrSettings, closeCallback, userState);
		form.Show(owner);
		}

	/// <summary>
	/// Erstellt ein neues KorrespondenzDokument aus der angegebene Adresse.
	/// </summary>
	/// <param name="owner">Der übergeordnete Dialog.</param>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="mandant">Der Mandant mit der zusätzlich zu den Adressinformationen die Anrede erstellt wird.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <param name="closeCallback">Ein Delegat mit einer Callbackfunktion um das ein geschlossenen Fenster zu informieren.</param>
	/// <param name="userState">Ein den Callback-Funktionen zu übergebender Parameter.</param>
	public static void CreateDocument(IWin32Window owner, string laufwerk, string vorlage, DrariRia.Mandant mandant, KorrespondenzSettings korrSettings, EditorClosedCallback closeCallback, object userState)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.", "vorlage");
			}

		if (mandant == null)
			{
			throw new ArgumentNullException("mandant");
			}

		if (!File.Exists(vorlage))
			{
			throw new FileNotFoundException("Die angegebene Vorlage existiert nicht.", vorlage);
			}

		KorrespondenzForm form = new KorrespondenzForm(laufwerk, vorlage, mandant, true, korrSettings, closeCallback, userState);
		form.Show(owner);
		}

	/// <summary>
	/// Erstellt ein neues KorrespondenzDokument aus der angegebene Adresse.
	/// </summary>
	/// <param name="owner">Der übergeordnete Dialog.</param>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="vorlage">Die Vorlage für das zu erstellende KorrespondenzDokument.</param>
	/// <param name="mandant">Der Mandant mit der zusätzlich zu den Adressinformationen die Anrede erstellt wird.</param>
	/// <param name="korrSettings">Die Einstellung für die Korrespondenz.</param>
	/// <param name="closeCallback">Ein Delegat mit einer Callbackfunktion um das ein geschlossenen Fenster zu informieren.</param>
	/// <param name="userState">Ein den Callback-Funktionen zu übergebender Parameter.</param>
	public static void CreateDocument(IWin32Window owner, string laufwerk, string vorlage, Vallalia.Stamm.Mandant mandant, KorrespondenzSettings korrSettings, EditorClosedCallback closeCallback, object userState)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

		if (string.IsNullOrEmpty(vorlage))
			{
			throw new ArgumentException("Keine Vorlage angegeben angegeben.", "vorlage");
			}

		if (mandant == null)
			{
			throw new ArgumentNullException("mandant");
			}

		if (!File.Exists(vorlage))
			{
			throw new FileNotFoundException("Die angegebene Vorlage existiert nicht.", vorlage);
			}

		KorrespondenzForm form = new KorrespondenzForm(laufwerk, vorlage, mandant, true, korrSettings, closeCallback, userState);
		form.Show(owner);
		}
	#endregion

	#region Vorlageneditor

	/// <summary>
	/// Zeigt den Vorlageneditor an und gibt im Erfolgsfall das gewählte Dokument zurück.
	/// </summary>
	/// <param name="owner">Der übergeordnete Dialog.</param>
	/// <param name="directory">Das Verzeichnis aus dem die Vorlagen für den Aufruf des Editors.</param>
	/// <param name="fileName">Der Name der zu bearbeitenden Datei.</param>
	/// <returns>Der Dateiname des gewählten Dokumentes.</returns>
	/// <history>
	///	28.07.2009 Bug Fix: bearbeitetet Datei wird zurück gegeben
	///	13.08.2009 Bug Fix: Stream für ChangeText deaktivieren.
	///	13.08.2009 Bug Fix: Keine Messageboxen von der GUI verwenden (im Configurator tritt eine Exception auf).
	///	</history>
	[Obsolete("Überladung mit Laufwerk verwenden.", true)]
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public static string ShowVorlagenEditor(IWin32Window owner, string directory, string fileName)
		{
		return ShowVorlagenEditor(owner, Vallalia.Config.Winmenue.ZentralesLaufwerk, directory, fileName);
		}

	/// <summary>
	/// Zeigt den Vorlageneditor an und gibt im Erfolgsfall das gewählte Dokument zurück.
	/// </summary>
	/// <param name="owner">Der übergeordnete Dialog.</param>
	/// <param name="laufwerk">Das Zentrallaufwerk.</param>
	/// <param name="directory">Das Verzeichnis aus dem die Vorlagen für den Aufruf des Editors.</param>
	/// <param name="fileName">Der Name der zu bearbeitenden Datei.</param>
	/// <returns>Der Dateiname des gewählten Dokumentes.</returns>
	/// <history>
	///	28.07.2009 Bug Fix: bearbeitetet Datei wird zurück gegeben
	///	13.08.2009 Bug Fix: Stream für ChangeText deaktivieren.
	///	13.08.2009 Bug Fix: Keine Messageboxen von der GUI verwenden (im Configurator tritt eine Exception auf).
	///	</history>
	public static string ShowVorlagenEditor(IWin32Window owner, string laufwerk, string directory, string fileName)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			}

		if (string.IsNullOrEmpty(directory))
			{
			throw new ArgumentException("Kein Verzeichnis angegeben.");
			}

		if (!string.IsNullOrEmpty(fileName) && !File.Exists(Path.Combine(directory, fileName)))
			{
			throw new ArgumentException("Die angegebene Datei existiert nicht.");
			}

		return ShowVorlagenEditorEx(owner, laufwerk, directory, fileName, new Vallalia.Beratung.BausteinKuerzelCollection(laufwerk, false));
		}

	public static string ShowVorlagenEditorEx(IWin32Window owner, string laufwerk, string directory, string fileName, Vallalia.Beratung.BausteinKuerzelCollection kuerzelCollection)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			}

		if (string.IsNullOrEmpty(directory))
			{
			throw new ArgumentException("Kein Verzeichnis angegeben.");
			}

		if (!string.IsNullOrEmpty(fileName) && !File.Exists(Path.Combine(directory, fileName)))
			{
			throw new ArgumentException("Die angegebene Datei existiert nicht.");
			}

		if (kuerzelCollection == null)
			{
			throw new ArgumentNullException("kuerzelCollection");
			}

		using (KorrespondenzEditForm form = new KorrespondenzEditForm(laufwerk, directory, fileName, kuerzelCollection))
			{
			form.ShowDialog(owner);
			// SavedFile comes from the form. It is read before dispose, so the caller gets the
			// file saved in the editor.
			return form.SavedFile;
			}
		}

	#endregion	// Vorlageneditor

	#region Dateiausgabe(Server)

	public static readonly string ExtVorlagen = ".htv";
	internal static readonly string ExtVorlagenFilter = "Vallalia Text Vorlage(*.htv)|*.htv";

	public static readonly string ExtDocument = ".htdx";

	#endregion	// Dateiausgabe(Server)

	#endregion	// VORLAGENEDITOR + KORRESPONDENZEDITOR

	#region Enumerations
	/// <summary>
	/// Die Auflistung der möglichen Bausteintypen.
	/// </summary>
	/// <history>
	///	8.12.2008 überarbeitet nach BausteinSelect	
	/// </history>
	public enum BausteinTypes
		{
		/// <summary>
		/// Korrespondenzbausteintyp
		/// </summary>
		Korrespondenzbaustein	= 0,
		/// <summary>
		/// Berichtsbausteintyp
		/// </summary>
		Berichtsbaustein		= 1,
		}
	#endregion	// Enumerations

	#region Helper
	/// <summary>
	/// öffnet ein Dialogfenster zur Namenseingabe
	/// </summary>
	/// <param name="owner">Parent-Fenster, für den der Dialog angezeigt wird</param>
	/// <param name="currentName">vorzugebender Name (Default)</param>
	/// <returns> der eingegebene Name bzw. null, falls der Dialog mit Abbruch verlassen wurde</returns>
	public static string GetNewName(IWin32Window owner, string currentName)
		{
		using (FileNameEditorDialog form = new FileNameEditorDialog(currentName))
			{
			// Cancel, or any result other than OK, returns null rather than currentName.
			if (form.ShowDialog(owner) == DialogResult.OK)
				{
				return form.FileName;
				}
			}

		return null;
		}

	/// <summary>
	/// Liest das Layout der als Parameter gegebenen *.rtf-Datei und ermittelt die in ihr definierten Papiereinstellungen.
	/// </summary>
	/// <param name="rtfFile">Die zu lesende RTF-Datei.</param>
	/// <param name="paperKind">Das ermittelte Papierformat.</param>
	/// <param name="landscape">true, wenn die Seite im Querformat ist.</param>
	/// <returns>true, wenn die Seitengröße gefunden wurde, andernfalls false.</returns>
	/// <history>
	///	08.03.2011 fixed for special notes
	///	</history>
	public static bool GetRtfPaperKind(string rtfFile, out PaperKind paperKind, out bool landscape)
		{
		if (!File.Exists(rtfFile))
			{
			throw new FileNotFoundException("RTF-Datei wurde nicht gefunden.", rtfFile);
			}

		// Lese das *.rtf File als Text ein
		string rtfText;
		// FileShare.ReadWrite lets the file be read even while another process still has it open
		// for writing.
		using (FileStream fs = new FileStream(rtfFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
			using (StreamReader sr = new StreamReader(fs))
				{
				rtfText = sr.ReadToEnd();
				}
			}

		// Suche die gewünschten RTF-Keywords: pgwsxn, pghsxn, paperw, paperh
		// Regex für Breite OHNE Ränder: \pgwsxn15840\pghsxn12240
		// Regex für Breite MIT Rändern: \paperw15840\paperh12240
		// 15840 = Breite
		// 12240 = Höhe
		Match m = Regex.Match(rtfText, @"\\pgwsxn(?'w'[0-9]+)\\pghsxn(?'h'[0-9]+)\\", RegexOptions.None);
		if (!m.Success || !m.Groups["w"].Success || !m.Groups["h"].Success)
			{
			// Falls nix gefunden als 1. Try, nehme an daß nicht die Breite OHNE Ränder reingeschrieben wurde, sondern stattdessen die Breite MIT Rändern
			m = Regex.Match(rtfText, @"\\paperw(?'w'[0-9]+)\\paperh(?'h'[0-9]+)\\", RegexOptions.None);
			}

		// Wenn gefunden, ermittle anhand Größe und Ausrichtung der Seite welches PaperKind ist die bessere Wahl
		int width, height;
		// Values too large for int fail TryParse and are treated like a missing size.
		if (m.Success && m.Groups["w"].Success && m.Groups["h"].Success && int.TryParse(m.Groups["w"].Value, out width) && int.TryParse(m.Groups["h"].Value, out height))
			{
			// Equal width and height count as portrait.
			landscape = width > height;

			// Values are in twips, 1440 per inch. For example, 11906 × 16838 twips round to 210 ×
			// 297 mm, which is A4.
			paperKind = ConvertSizeToKind_Twips(width, height);

			return true;
			}
		else
			{
			paperKind = PaperKind.Custom;
			landscape = false;

			return false;
			}
		}

	#region ConvertSizeToKind
	private static PaperKind ConvertSizeToKind_Twips(int width, int height)
		{
		// Rounding to whole millimetres is what lets the exact comparison against the table find a
		// match.
		return ConvertSizeToKind_Mm(Convert.ToInt32(C1.C1Preview.Utils.ConvertUnits(width, C1.C1Preview.UnitTypeEnum.Twip, C1.C1Preview.UnitTypeEnum.Millimeter)),
			Convert.ToInt32(C1.C1Preview.Utils.ConvertUnits(height, C1.C1Preview.UnitTypeEnum.Twip, C1.C1Preview.UnitTypeEnum.Millimeter)));
		}

	/// <summary>
	/// Konvertiert Breite und Höhe in mm in das entsprechende PaperKind.
	/// </summary>
	/// <param name="width">Die Breite in mm.</param>
	/// <param name="height">Die Höhe in mm.</param>
	/// <returns>Das passende Papierformat oder <see cref="PaperKind.Custom"/>.</returns>
	private static PaperKind ConvertSizeToKind_Mm(int width, int height)
		{
		/*
		// Standardgrößen:
		// DIN A3 = 297 × 420 mm	= PaperKind.A3
		// DIN A4 = 210 × 297 mm	= PaperKind.A4
		// DIN A5 = 148 × 210 mm	= PaperKind.A5
		// DIN A6 = 105 × 148 mm	= PaperKind.A6
		*/

		Dictionary<PaperKind, int[]> knownKinds = GetKnownPaperKinds();

		foreach (PaperKind kind in knownKinds.Keys)
			{
			// Both orientations are compared, so 297 × 210 matches A4 just as 210 × 297 does.
			// Orientation is reported separately through the landscape value.
			if((width == knownKinds[kind][0] && height == knownKinds[kind][1])
				|| (width == knownKinds[kind][1] && height == knownKinds[kind][0]))
				{
				return kind;
				}
			}

		// Any size that is not exactly equal to one of the four entries gives Custom, even if it
		// is off by only one millimetre.
		return PaperKind.Custom;
		}

	/// <summary>
	/// gibt alle dem Programm bekannten Papierformate zurueck
	/// </summary>
	/// <returns>Die Papierformate mit Breite und Höhe in mm.</returns>
	private static Dictionary<PaperKind, int[]> GetKnownPaperKinds()
		{
		Dictionary<PaperKind, int[]> knownKinds = new Dictionary<PaperKind, int[]>();
		knownKinds.Add(PaperKind.A3, new int[] { 297, 420 });
		knownKinds.Add(PaperKind.A4, new int[] { 210, 297 });
		knownKinds.Add(PaperKind.A5, new int[] { 148, 210 });
		knownKinds.Add(PaperKind.A6, new int[] { 105, 148 });

		return knownKinds;
		}
	#endregion

	public static void ShowNetArchivHtmlNotiz(IWin32Window owner, string laufwerk, string htmlNotiz)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk übergeben.", "laufwerk");
			}


		string tmpFile = null;
		try
			{
			// A fresh temporary file is used each time. The finally block removes it even if the
			// form throws.
			tmpFile = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), "htmlnotiz", ".html");
			using (StreamWriter sw = new StreamWriter(tmpFile, true, Encoding.UTF8))
				{
				sw.Write(htmlNotiz);
				}

			using (Vallalia.Kanzlei.Text20.StickyNoteForm noteForm = new Vallalia.Kanzlei.Text20.StickyNoteForm(laufwerk, tmpFile, true, true, null, null))
				{
				noteForm.ShowDialog(owner);
				}
			}
		finally
			{
			if (tmpFile != null)
				{
				Vallalia.IO.Path.TryDeleteFile(tmpFile);
				}
			}
		}

	public static bool EditNetArchivHtmlNotiz(IWin32Window owner, string laufwerk, ProzDok dokument)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk übergeben.", "laufwerk");
			}

		if (dokument == null)
			{
			throw new ArgumentNullException("dokument");
			}

		string tmpFile = null;
		ObjectLock ol = null;
		try
			{
			bool isReadOnly = false;
			IAccount account;
			if(AuthContext.Mode == AuthenticationMode.TxControl)
				{
				account = AuthContext.GetAuthenticatedUser();
				}
			else
				{
				account = AuthContext.GetAuthenticatedUser(laufwerk, false);
				}

			Color backColor;
			// Without an authenticated account no lock is requested, and the note opens editable
			// without any concurrency check.
			if (account != null)
				{
				using (ManagerPool mp = new ManagerPool(laufwerk))
					{
					ol = ObjectLockController.GetLock(mp, dokument.Id, ObjectLockType.Dokument, account.Name, false);
					}

				// A lock that comes back but is not active means another user already holds it.
				// Anything other than Yes, including Cancel, ends the call without opening the
				// note.
				if (ol != null && !ol.IsActive)
					{
					if (MessageBox.Show(owner, string.Format("Die NetArchiv Notiz für das Dokument \"{0}\" wurde bereits vom Benutzer {1}({2}), am {3} um {4}, zum bearbeiten geöffnet. Möchten Sie die NetArchiv Notiz jetzt schreibgeschützt öffnen?",
						dokument.Bezeichnung,
						ol.UserName,
						ol.MachineName,
						ol.ErstelltAm.ToShortDateString(),
						ol.ErstelltAm.ToShortTimeString()),
						"NetArchiv Notiz bereits geöffnet",
						MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Information) != DialogResult.Yes)
						{
						return false;
						}

					isReadOnly = true;
					}
				}

			// With no existing note, the form starts from the name "htmlnotiz" instead of a file,
			// and the path it saved to is taken afterwards. That file is also deleted in the
			// finally block.
			if(string.IsNullOrEmpty(dokument.NetArchivNotiz))
				{
				using (Vallalia.Kanzlei.Text20.StickyNoteForm noteForm = new Vallalia.Kanzlei.Text20.StickyNoteForm(laufwerk, "htmlnotiz", true, isReadOnly, null, null))
					{
					noteForm.ShowDialog(owner);
                    if (noteForm.IsDocumentSaved)
                        {
                        tmpFile = noteForm.DocumentPath;
                        backColor = noteForm.StickyBackColor;
                        }
                    else
	                    {
                        return false;
                        }
					}
				}
			else
				{
				// The existing HTML is written to a temporary file because the form edits a file
				// path, not a string. The finally block deletes this file whether the dialog is
				// saved or cancelled.
				tmpFile = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), "htmlnotiz", ".html");
				using (StreamWriter sw = new StreamWriter(tmpFile, true, Encoding.UTF8))
					{
					sw.Write(dokument.NetArchivNotiz);
					}

				using (Vallalia.Kanzlei.Text20.StickyNoteForm noteForm = new Vallalia.Kanzlei.Text20.StickyNoteForm(laufwerk, tmpFile, true, isReadOnly, null, null))
					{
					noteForm.ShowDialog(owner);
                    if (noteForm.IsDocumentSaved == false)
	                    {
	                    return false;
	                    }
                    backColor = noteForm.StickyBackColor;
					}
                }

			// Both branches leave tmpFile pointing at the saved note and assign backColor, so this
			// read-back and the color use below need them. An unsaved note returns earlier.
			using (StreamReader sr = new StreamReader(tmpFile, Encoding.UTF8))
				{
				dokument.NetArchivNotiz = sr.ReadToEnd();
				}

			if (!string.IsNullOrEmpty(dokument.NetArchivNotiz))
				{
				// The search is case-sensitive and finds only the first "<body", so an upper-case
				// "<BODY" tag gets no background color. When the tag is found, the attribute goes
				// in right after its five characters, in front of any attributes the tag already
				// has.
				int bodyIndex = dokument.NetArchivNotiz.IndexOf("<body");
				if (bodyIndex >= 0)
					{
					// For example, "<body>" with a yellow note becomes "<body bgcolor=\"Yellow\">"
					// or carries a hex value such as "#FFFF80", depending on what
					// ColorTranslator.ToHtml returns for the color.
					dokument.NetArchivNotiz = dokument.NetArchivNotiz.Insert(bodyIndex + 5, " bgcolor=\"" + ColorTranslator.ToHtml(backColor) + "\"");
					}
				}
			}
		finally
			{
			// An inactive lock belongs to another user and only marks the note as read-only, so it
			// must not be disposed here. Only a lock this call obtained is released.
			if (ol != null && ol.IsActive)
				{
				ol.Dispose();
				}

			if (tmpFile != null)
				{
				Vallalia.IO.Path.TryDeleteFile(tmpFile);
				}
			}

		return true;
		}

	public static DokumentStickyNote CreateStickyNote(IWin32Window owner, string laufwerk, Dokument dokument, string stickyName, bool stickyReadonly)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentException("Kein Zentrallaufwerk übergeben.", "laufwerk");
			}

		if (dokument == null)
			{
			throw new ArgumentNullException("dokument");
			}

		if (string.IsNullOrEmpty(stickyName))
			{
			throw new ArgumentException("Kein Name für Klebezettel übergeben.", "stickyName");
			}

		string tmpFile;

		using (Vallalia.Kanzlei.Text20.StickyNoteForm noteForm = new Vallalia.Kanzlei.Text20.StickyNoteForm(laufwerk, stickyName, false, null, null))
			{
			noteForm.ShowDialog(owner);
            if (noteForm.IsDocumentSaved)
                {
                tmpFile = noteForm.DocumentPath;
                }
            else
	            {
	            // A cancelled dialog returns null, and no note is created.
	            return null;
	            }
            }

        try
            {
            using (DokumentManager dokMgr = new DokumentManager(laufwerk))
                {
                return dokMgr.CreateStickyNote(dokument, stickyName, tmpFile, stickyReadonly, null, null);
                }
            }
        finally
            {
            // The form's output file is deleted even if CreateStickyNote throws. On success, the
            // note content comes from the file and not from this temporary path.
            Vallalia.IO.Path.TryDeleteFile(tmpFile);
            }
		}

	public static bool OpenStickyNote(IWin32Window owner, string laufwerk, DokumentStickyNote stickyNote)
		{
		if (string.IsNullOrEmpty(laufwerk))
			{
			throw new ArgumentNullException("laufwerk");
			}

		if (stickyNote == null)
			{
			throw new ArgumentNullException("stickyNote");
			}

		string tmpFile = null;
		ObjectLock ol = null;
		try
			{
			using (ManagerPool mp = new ManagerPool(laufwerk))
				{
				bool isNoteReadOnly;
				// A note stored as read-only never requests a lock, so several users can view it
				// at the same time.
				if (stickyNote.Readonly)
					{
					isNoteReadOnly = true;
					}
				else
					{
					isNoteReadOnly = false;
					IAccount account;
					if (AuthContext.Mode == AuthenticationMode.TxControl)
						{
						account = AuthContext.GetAuthenticatedUser();
						}
					else
						{
						account = AuthContext.GetAuthenticatedUser(laufwerk, false); 
						}
					
					if (account != null)
						{
						// The lock is keyed on the sticky note id, not the document id, so notes
						// on the same document can be edited separately.
						ol = ObjectLockController.GetLock(mp, stickyNote.StickyId, ObjectLockType.Dokument, account.Name, false);

						if (ol != null && !ol.IsActive)
							{
							if (MessageBox.Show(owner, string.Format("Der Klebezettel {0} wurde bereits vom Benutzer {1}({2}), am {3} um {4}, zum bearbeiten geöffnet. Möchten Sie den Klebezettel jetzt schreibgeschützt öffnen?",
								stickyNote.Name,
								ol.UserName,
								ol.MachineName,
								ol.ErstelltAm.ToShortDateString(),
								ol.ErstelltAm.ToShortTimeString()),
								"Klebezettel bereits geöffnet",
								MessageBoxButtons.YesNoCancel,
								MessageBoxIcon.Information) != DialogResult.Yes)
								{
								return false;
								}

							isNoteReadOnly = true;
							}
						}
					}

				DokumentManager dokMgr = mp.GetManager<DokumentManager>();
				// The note content goes to a temporary file for the form to edit. It is written
				// back through UpdateStickyNote only if the form reports a save.
				tmpFile = dokMgr.SaveToTempFile(stickyNote.Sticky, null, null);
				using (Vallalia.Kanzlei.Text20.StickyNoteForm noteForm = new Vallalia.Kanzlei.Text20.StickyNoteForm(laufwerk, tmpFile, isNoteReadOnly, null, null))
					{
					noteForm.ShowDialog(owner);
                    if (noteForm.IsDocumentSaved == false)
	                    {
	                    return false;
	                    }
					}

				// This stays inside the using block because dokMgr comes from the ManagerPool and
				// must not be used after the pool is disposed.
				dokMgr.UpdateStickyNote(stickyNote, tmpFile, null, null);
				}
			}
		finally
			{
			if (ol != null && ol.IsActive)
				{
				ol.Dispose();
				}

			if (tmpFile != null)
				{
				Vallalia.IO.Path.TryDeleteFile(tmpFile);
				}
			}


		return true;
		}
	#endregion		// Helper
	}
}
