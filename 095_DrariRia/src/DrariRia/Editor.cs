using System;
using System.Collections.Generic;
using Vallalia;
using Vallalia.Rechnungswesen;
using System.Windows.Forms;
using Vallalia.Rechnungswesen.Lib;
using DrariRia.Design;
using Vallalia.Fibu.Clearing;
using Vallalia.ComponentModel;
using System.Collections;
using DrariRia.Update;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.ComponentModel;
using Vallalia.BusinessObjects;
using DrariRia.BusinessObjects;
using Vallalia.Kanzlei.BusinessObjects;

namespace DrariRia
{
    /// <summary>
    /// Static entry points that open the master data editors. Methods named ShowMdi attach a
    /// non-modal child to an MDI container and hand it back to the caller. Methods named ShowDialog
    /// block until the dialog closes and dispose it afterwards, unless the method returns the form.
    /// </summary>
    public class Editor
    {
        /// <summary>
        /// Zeigt den Dialog zum Editieren des spezifischen Types an.
        /// </summary>
        /// <param name="instance">Das zu editierende Objekt, dieses Objekt wird nicht editiert, sondern es wird ein Clone erstellt mit dem gearbeitet wird.
        /// Bei Ok wird der geänderte Clone als Ergebnis zurückgegeben, bei Abbruch wird null zurückgegeben.</param>
        /// <param name="dialogParent"></param>
        /// <returns>Es wird der geänderte Clone als Ergebnis zurückgegeben, bei Abbruch wird null zurückgegeben.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht mehr verwenden!")]
        public static BaseObject Edit(IWin32Window dialogParent, string laufwerk, BaseObject instance)
        {
            // Obsolete overload chain: no property preselected, no validators, no host.
            return Edit(dialogParent, laufwerk, instance, null);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren des spezifischen Types an.
        /// </summary>
        /// <param name="instance">Das zu editierende Objekt, dieses Objekt wird nicht editiert, sondern es wird ein Clone erstellt mit dem gearbeitet wird.
        /// Bei Ok wird der geänderte Clone als Ergebnis zurückgegeben, bei Abbruch wird null zurückgegeben.</param>
        /// <param name="dialogParent"></param>
        /// <param name="gotoProperty">Die Eigenschaft, welche direkt editiert werden soll</param>
        /// <returns>Der geänderte Clone als Ergebnis zurückgegeben, bei Abbruch wird null zurückgegeben.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht mehr verwenden!")]
        public static BaseObject Edit(IWin32Window dialogParent, string laufwerk, BaseObject instance, string gotoProperty)
        {
            // No validators, no host, and aplyOnly false, so the instance is always cloned.
            return Edit(dialogParent, laufwerk, instance, gotoProperty, null, null, false);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren des spezifischen Types an.
        /// </summary>
        /// <param name="instance">Das zu editierende Objekt, dieses Objekt wird nicht editiert, sondern es wird ein Clone erstellt mit dem gearbeitet wird.
        /// Bei Ok wird der geänderte Clone als Ergebnis zurückgegeben, bei Abbruch wird null zurückgegeben.</param>
        /// <param name="dialogParent"></param>
        /// <param name="gotoProperty">Die Eigenschaft, welche direkt editiert werden soll</param>
        /// <param name="validators">Liste von Validator</param>
        /// <returns>Der geänderte Clone als Ergebnis zurückgegeben, bei Abbruch wird null zurückgegeben.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht mehr verwenden!")]
        public static BaseObject Edit(IWin32Window dialogParent, string laufwerk, BaseObject instance, string gotoProperty, IEnumerable<IBaseObjectValidator> validators)
        {
            // Extra validators are applied only because no host is passed, which makes Edit create
            // its own.
            return Edit(dialogParent, laufwerk, instance, gotoProperty, validators, null, false);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren des spezifischen Types an.
        /// </summary>
        /// <param name="instance">Das zu editierende Objekt, dieses Objekt wird nicht editiert, sondern es wird ein Clone erstellt mit dem gearbeitet wird.
        /// Bei Ok <see cref="BaseObjectDesignerHost.Apply"/> wird der geänderte Clone an <see cref="BaseObjectDesignerHost.Component"/> übergeben, bei Abbruch wird null zurückgegeben.</param>
        /// <param name="dialogParent"></param>
        /// <param name="gotoProperty">Die Eigenschaft, welche direkt editiert werden soll</param>
        /// <returns>Der geänderte Clone als Ergebnis zurückgegeben, bei Abbruch wird null zurückgegeben.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht mehr verwenden!")]
        internal static BaseObject Edit(IWin32Window dialogParent, string laufwerk, BaseObject instance, string gotoProperty, BaseObjectDesignerHost designerHost, bool aplyOnly)
        {
            // aplyOnly true skips the clone and edits the given instance in place.
            return Edit(dialogParent, laufwerk, instance, gotoProperty, null, designerHost, aplyOnly);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren des spezifischen Types an.
        /// </summary>
        /// <param name="instance">Das zu editierende Objekt, dieses Objekt wird nicht editiert, sondern es wird ein Clone erstellt mit dem gearbeitet wird.
        /// Bei Ok <see cref="BaseObjectDesignerHost.Apply"/> wird der geänderte Clone an <see cref="BaseObjectDesignerHost.Component"/> übergeben, bei Abbruch wird null zurückgegeben.</param>
        /// <param name="gotoProperty">Die Eigenschaft, welche direkt editiert werden soll</param>
        /// <returns>Der geänderte Clone als Ergebnis zurückgegeben, bei Abbruch wird null zurückgegeben.</returns>
        [Obsolete("Nicht mehr verwenden!")]
        internal static BaseObject Edit(BaseObject instance, string gotoProperty, BaseObjectDesignerHost designerHost, bool aplyOnly)
        {
            // The host supplies both the dialog owner and the drive, so it is required here.
            if (designerHost == null)
                throw new ArgumentNullException("designerHost");

            // No extra validators are passed, because a supplied host keeps its own validator
            // service.
            return Edit(designerHost.DialogOwner, designerHost.Laufwerk, instance, gotoProperty, null, designerHost, aplyOnly);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren des spezifischen Types an.
        /// </summary>
        /// <param name="instance">Das zu editierende Objekt, dieses Objekt wird nicht editiert, sondern es wird ein Clone erstellt mit dem gearbeitet wird.
        /// Bei Ok wird der geänderte Clone als Ergebnis zurückgegeben, bei Abbruch wird null zurückgegeben.</param>
        /// <param name="dialogParent"></param>
        /// <param name="gotoProperty">Die Eigenschaft, welche direkt editiert werden soll</param>
        /// <param name="validators">Date Validatoren, welche noch hinzugeschaltet werden können</param>
        /// <returns>Der geänderte Clone als Ergebnis zurückgegeben, bei Abbruch wird null zurückgegeben.</returns>
        [Obsolete("Nicht mehr verwenden!")]
        private static BaseObject Edit(IWin32Window dialogParent, string laufwerk, BaseObject instance, string gotoProperty, IEnumerable<IBaseObjectValidator> validators, BaseObjectDesignerHost designerHost, bool aplyOnly)
        {
            // Every public path ends here, so a missing drive or instance is rejected before any
            // clone or dialog.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
            if (instance == null)
                throw new ArgumentNullException("instance");

            // Without aplyOnly the dialog works on a copy, so a cancel leaves the caller's object
            // untouched. With aplyOnly the caller's instance itself is edited and nothing protects
            // it on cancel.
            if (!aplyOnly)
                instance = (BaseObject)instance.Clone();
            // A host is created only when none was passed in. A using block on null is allowed, so
            // only this locally created host is disposed. A supplied designerHost stays owned by
            // the caller and remains usable afterwards.
            using (BaseObjectDesignerHost host = ((designerHost == null) ? new BaseObjectDesignerHost(dialogParent, laufwerk) : null))
            {
                // Validators are attached only to the locally created host. When the caller
                // supplies a designerHost, the validators argument is ignored.
                if (host != null && validators != null)
                {
                    foreach (IBaseObjectValidator validator in validators)
                        host.ValidatorService.AddValidator(validator);
                }

                // The form gets the caller's host if one was given, otherwise the local one.
                // Exactly one of the two is non-null at this point.
                using (InstanceEditorForm ief = new InstanceEditorForm(instance, ((host == null) ? designerHost : host), gotoProperty, aplyOnly))
                    if (ief.ShowDialog(dialogParent) == DialogResult.OK)
                        return instance;
            }
            // Reached for every result other than OK, including Cancel and closing the window.
            // Callers must treat null as "nothing changed".
            return null;
        }

        /// <summary>
        /// Zeigt den Dialog zum Erstellen der spezifischen Instanz an.
        /// </summary>
        /// <param name="dialogOwner"></param>
        /// <param name="objectType">Type </param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht mehr verwenden!")]
        public static BaseObject Create(IWin32Window dialogOwner, Type objectType, string laufwerk)
        {
            // No host and aplyOnly false: the new object is returned on OK, null on cancel.
            return Create(dialogOwner, objectType, laufwerk, null, false);
        }

        /// <summary>
        /// Zeigt den Dialog zum Erstellen der spezifischen Instanz an.
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="designerHost"></param>
        /// <param name="aplyOnly"></param>
        /// <returns></returns>
        [Obsolete("Nicht mehr verwenden!")]
        internal static BaseObject Create(Type objectType, BaseObjectDesignerHost designerHost, bool aplyOnly)
        {
            // The host provides the owner and the drive, so null cannot be allowed.
            if (designerHost == null)
                throw new ArgumentNullException("designerHost");

            return Create(designerHost.DialogOwner, objectType, designerHost.Laufwerk, designerHost, aplyOnly);
        }

        /// <summary>
        /// Zeigt den Dialog zum Erstellen der spezifischen Instanz an.
        /// </summary>
        /// <param name="dialogOwner"></param>
        /// <param name="objectType"></param>
        /// <returns></returns>
        [Obsolete("Nicht mehr verwenden!")]
        internal static BaseObject Create(IWin32Window dialogOwner, Type objectType, string laufwerk, BaseObjectDesignerHost designerHost, bool aplyOnly)
        {
            if (objectType == null)
                throw new ArgumentNullException("objectType");
            // Only BaseObject types can be created, because Edit expects a BaseObject.
            if (!typeof(BaseObject).IsAssignableFrom(objectType))
                throw new NotSupportedException("Es können nur Instanzen von " + typeof(BaseObject).Name + " erstellt werden.");
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");


            Type creationType = objectType;
            // An abstract type cannot be instantiated, so the user picks a concrete subtype first.
            if (objectType.IsAbstract == true)
            {
                using (ObjectTypeForm otf = new ObjectTypeForm(creationType, null))
                {
                    if (otf.ShowDialog(dialogOwner) == DialogResult.OK)
                        creationType = otf.Selected;
                }
                // If the selection dialog was cancelled, creationType is still the abstract type,
                // and creation stops with null instead of letting Activator throw.
                if (creationType.IsAbstract == true)
                    return null;
            }
            // Requires a public parameterless constructor on the chosen type, otherwise Activator
            // throws. The new instance is then edited like any other, with no preset property.
            BaseObject createdInstance = (BaseObject)Activator.CreateInstance(creationType);

            // The instance is brand new, so cloning it in Edit without aplyOnly only costs a copy.
            // A cancel still yields null, and the created object is discarded.
            return Edit(dialogOwner, laufwerk, createdInstance, null, designerHost, aplyOnly);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren <see cref="OeffEinrichtung"/> bzw. <see cref="Bank"/> oder <see cref="Finanzamt"/> an.
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="oeffTyp">Der Typ der Öffentlichen Einrichtung, welche angezeigt werden soll.</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiOeffEinrichtungen(Form mdiParent, string laufwerk, OeffEinrichtungExtendedTypes oeffTyp)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");
            if (mdiParent.IsMdiContainer == false)
                throw new ArgumentException("Das übergebene Formular ist kein MDI-Container.", "mdiParent");

            // The form is not wrapped in using, because it stays open after this method returns.
            // Its lifetime belongs to the MDI container and the user closing it.
            OeffEinrichtungEditListForm frm = new OeffEinrichtungEditListForm(laufwerk, oeffTyp);
            // MdiParent must be set before Show, so the window opens inside the container instead
            // of as a separate top-level window.
            frm.MdiParent = mdiParent;

            frm.Show();

            return frm;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren <see cref="OeffEinrichtung"/> bzw. <see cref="Bank"/> oder <see cref="Finanzamt"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="oeffTyp">Der Typ der Öffentlichen Einrichtung, welche angezeigt werden soll.</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiOeffEinrichtungen(IWin32Window owner, string laufwerk, OeffEinrichtungExtendedTypes oeffTyp)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");

            // Despite the Mdi in its name, this overload is modal.
            OeffEinrichtungEditListForm frm = new OeffEinrichtungEditListForm(laufwerk, oeffTyp);
            // The form is not disposed here. It is returned after closing so the caller can read
            // its state, and the caller is then responsible for disposing it.
            frm.ShowDialog(owner);
            return frm;
        }


        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="OeffEinrichtung"/> an.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="oeffEinrichtung">Die zu editierende öffentliche Einrichtung.</param>
        public static bool ShowDialogOeffEinrichtung(IWin32Window owner, string laufwerk, ref OeffEinrichtung oeffEinrichtung)
        {
            OeffEinrichtung clone;
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");
            if (oeffEinrichtung == null)
                throw new ArgumentNullException("oeffEinrichtung");

           
             //clone machen
             using (var stream = new MemoryStream())
             {
                 var formatter = new BinaryFormatter();
                 formatter.Serialize(stream, oeffEinrichtung);
                 // The stream must be rewound to the start, otherwise Deserialize reads from the
                 // end and fails.
                 stream.Position = 0;
                 var tp = oeffEinrichtung.GetType();
                 // The deserialized object already has the runtime type of the original, so
                 // ChangeType returns it as is. The cast then keeps a derived type such as Bank or
                 // Finanzamt intact.
                 clone = (OeffEinrichtung)Convert.ChangeType(formatter.Deserialize(stream), tp);
             }
            
            using (OeffEinrichtungEditForm oeef = new OeffEinrichtungEditForm(laufwerk, clone))
            {
                if (oeef.ShowDialog(owner) == DialogResult.OK)
                {
                    // The ref argument is replaced only on OK, and with the form's result object
                    // rather than the clone passed in. On cancel the caller keeps its original
                    // reference.
                    oeffEinrichtung = oeef.OeffentlicheEinrichtung();
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Bank"/> an.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="bank">Die zu editierende Bank.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogBank(IWin32Window owner, string laufwerk, Bank bank)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");
            if (bank == null)
                throw new ArgumentNullException("bank");

            // Unlike ShowDialogOeffEinrichtung, no copy is made here. The form receives the
            // caller's object itself.
            using (OeffEinrichtungEditForm oeef = new OeffEinrichtungEditForm(laufwerk, bank))
            {
                if (oeef.ShowDialog(owner) == DialogResult.OK)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Behoerde"/> an.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="behoerde">Die zu editierende Behörde.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogBehoerde(IWin32Window owner, string laufwerk, Behoerde behoerde)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");
            if (behoerde == null)
                throw new ArgumentNullException("behoerde");

            // Same pattern as ShowDialogBank: the caller's object goes to the form directly, and
            // only the dialog result is returned.
            using (OeffEinrichtungEditForm oeef = new OeffEinrichtungEditForm(laufwerk, behoerde))
            {
                if (oeef.ShowDialog(owner) == DialogResult.OK)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Gemeinde"/> an.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="gemeinde">Die zu editierende Gemeinde.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogGemeinde(IWin32Window owner, string laufwerk, Gemeinde gemeinde)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");
            if (gemeinde == null)
                throw new ArgumentNullException("gemeinde");

            // Same pattern as ShowDialogBank: no copy is made, and only the dialog result is
            // returned.
            using (OeffEinrichtungEditForm oeef = new OeffEinrichtungEditForm(laufwerk, gemeinde))
            {
                if (oeef.ShowDialog(owner) == DialogResult.OK)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Finanzamt"/> an.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="finanzamt">Das zu editierende Finanzamt.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogFinanzamt(IWin32Window owner, string laufwerk, Finanzamt finanzamt)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");
            if (finanzamt == null)
                throw new ArgumentNullException("finanzamt");

            // Same pattern as ShowDialogBank: no copy is made, and only the dialog result is
            // returned.
            using (OeffEinrichtungEditForm oeef = new OeffEinrichtungEditForm(laufwerk, finanzamt))
            {
                if (oeef.ShowDialog(owner) == DialogResult.OK)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Laender"/> an.
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiLaender(Form mdiParent, string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");
            if (mdiParent.IsMdiContainer == false)
                throw new ArgumentException("Das übergebene Formular ist kein MDI-Container.", "mdiParent");


            // MdiParent is set before Show so the window opens docked in the container. The
            // returned form stays alive until the user closes it.
            LaenderForm frm = new LaenderForm(laufwerk);
            frm.MdiParent = mdiParent;

            frm.Show();

            return frm;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Laender"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        public static void ShowDialogLaender(IWin32Window owner, string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");

            using (LaenderForm frm = new LaenderForm(laufwerk))
                frm.ShowDialog(owner);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Land"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="landId">Id des zu editierenden Landes</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogLandEdit(IWin32Window owner, string laufwerk, long landId)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");

            // The landId overload opens the form for one country instead of the full list. Only OK
            // counts as success.
            using (LaenderForm edit = new LaenderForm(laufwerk, landId))
                return (edit.ShowDialog(owner) == DialogResult.OK);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren des Kanzleiberaters <see cref="Beraterdaten"/> an.
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiBeraterdaten(Form mdiParent, string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");
            if (mdiParent.IsMdiContainer == false)
                throw new ArgumentException("Das übergebene Formular ist kein MDI-Container.", "mdiParent");


            // Same MDI pattern: checks first, then set the parent, then Show. The caller receives
            // the live form.
            BeraterEditForm frm = new BeraterEditForm(laufwerk);
            frm.MdiParent = mdiParent;

            frm.Show();

            return frm;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der Kanzleidaten <see cref="Beraterdaten"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        public static bool ShowDialogBeraterdaten(IWin32Window owner, string laufwerk)
        {
            // No laufwerk check is made here, so invalid input reaches the form constructor.
            using (BeraterEditForm berater = new BeraterEditForm(laufwerk))
                return (berater.ShowDialog(owner) == DialogResult.OK);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der gängigen <see cref="Beraterdaten"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="beraterdatenId">Id der zu editierenden daten</param>
        public static bool ShowDialogBeraterdatenEdit(IWin32Window owner, string laufwerk, long beraterdatenId)
        {
            // Only null is rejected here. An empty string passes this check, unlike in most other
            // methods of this class.
            if (laufwerk == null)
                throw new ArgumentNullException("laufwerk");

            using (BeraterEditForm edit = new BeraterEditForm(laufwerk, beraterdatenId))
                return (edit.ShowDialog(owner) == DialogResult.OK);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Person"/> bzw. der spezifischen <see cref="Person"/> an.
        /// Diese Methode zeigt einen modalen Dialog an.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="personenTypen">Personen, die angezeigt werden soll.</param>
        public static void ShowDialogPersonen(IWin32Window owner, string laufwerk, PersonExtendedTypes personenTypen)
        {
            // Modal variant of the person list. It passes no extra validators, and its fourth flag
            // differs from the MDI variant below.
            using (PersonListForm plf = new PersonListForm(laufwerk, personenTypen, true, true, true, false, 0, null, null))
                plf.ShowDialog(owner);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Person"/> bzw. der spezifischen <see cref="Person"/> an.
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// Der übergebene Typ des Personkontos müssen relative Pfade haben.
        /// Die neu angelegten Personkonten 'sollten' nur die kompletten Pfade beinhalten.
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="personenTypen">Personen, die angezeigt werden soll.</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiPersonen(Form mdiParent, string laufwerk, PersonExtendedTypes personenTypen)
        {
            // Convenience overload with no extra validators.
            return ShowMdiPersonen(mdiParent, laufwerk, personenTypen, null);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Person"/> bzw. der spezifischen <see cref="Person"/> an.
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// Der übergebene Typ des Personkontos müssen relative Pfade haben.
        /// Die neu angelegten Personkonten 'sollten' nur die kompletten Pfade beinhalten.
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="personenTypen">Personen, die angezeigt werden soll.</param>
        /// <param name="extraValidators">Zusätzliche Person-Validatoren.</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiPersonen(Form mdiParent, string laufwerk, PersonExtendedTypes personenTypen, IEnumerable<IBaseObjectValidator> extraValidators)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.");
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");
            if (mdiParent.IsMdiContainer == false)
                throw new ArgumentException("Das übergebene Formular ist kein MDI-Container.", "mdiParent");


            // The extra validators are passed to the list form. A null list means no additional
            // checks.
            PersonListForm frm = new PersonListForm(laufwerk, personenTypen, true, true, true, true, 0, extraValidators, null);
            frm.MdiParent = mdiParent;

            frm.Show();

            return frm;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Person"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="personId">Die zu editierende Person</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogPerson(IWin32Window owner, string laufwerk, long personId)
        {
            // DateTime.MinValue is used as the default reference date for validators whenever the
            // caller supplies none.
            return ShowDialogPerson(owner, laufwerk, personId, DateTime.MinValue);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Person"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="personId">Die zu editierende Person</param>
        /// <param name="validatorStichtag">Stichtag für Validatoren toStichtag=Statichtag date.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogPerson(IWin32Window owner, string laufwerk, long personId, DateTime validatorStichtag)
        {
            // The person is identified by id only, and the form loads the data itself. Nothing is
            // returned besides whether the user confirmed.
            using (PersonForm pf = new PersonForm(laufwerk, personId, string.Empty, null, string.Empty, false, validatorStichtag))
                return (pf.ShowDialog(owner) == DialogResult.OK);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Person"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="person">Die vorbefüllte Person (mandant should == null)</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogPerson(IWin32Window owner, string laufwerk, ref Person person)
        {
            // Overload chain: empty property selection, then no extra validators, then
            // DateTime.MinValue as the reference date.
            return ShowDialogPerson(owner, laufwerk, ref person, string.Empty);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Person"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="person">Die vorbefüllte Person (mandant should == null)</param>
        /// <param name="propertyNameSelect">Die Eigenschaft, welche ausgewählt werden soll.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogPerson(IWin32Window owner, string laufwerk, ref Person person, string propertyNameSelect)
        {
            return ShowDialogPerson(owner, laufwerk, ref person, propertyNameSelect, null);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Person"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="person">Die vorbefüllte Person (mandant should == null)</param>
        /// <param name="propertyNameSelect">Die Eigenschaft, welche ausgewählt werden soll.</param>
        /// <param name="extraValidators">Zusätzliche Person-Validatoren.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogPerson(IWin32Window owner, string laufwerk, ref Person person, string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators)
        {
            return ShowDialogPerson(owner, laufwerk, ref person, propertyNameSelect, extraValidators, DateTime.MinValue);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Person"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="person">Die vorbefüllte Person (mandant should == null)</param>
        /// <param name="propertyNameSelect">Die Eigenschaft, welche ausgewählt werden soll.</param>
        /// <param name="extraValidators">Zusätzliche Person-Validatoren.</param>
        /// <param name="validatorStichtag">Stichtag für Validatoren toStichtag=Statichtag date.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogPerson(IWin32Window owner, string laufwerk, ref Person person, string propertyNameSelect, 
                             IEnumerable<IBaseObjectValidator> extraValidators, DateTime validatorStichtag)
        {
            // The person is dereferenced for its Id, so null must be rejected before the form is
            // built.
            if (person == null)
                throw new ArgumentNullException("person");

            // Only person.Id is handed to the form, so any unsaved values in the passed object are
            // not shown. The form works from its own loaded copy.
            using (PersonForm pf = new PersonForm(laufwerk, person.Id, propertyNameSelect, extraValidators, string.Empty, false, validatorStichtag))
            {
                if (pf.ShowDialog(owner) == DialogResult.OK)
                {
                    // The ref argument is swapped for the form's Person only on OK. On cancel the
                    // caller's reference stays as it was.
                    person = pf.Person;
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren / Anlegen von Personenkonten an.
        /// Mit dieser DLL kann ein neues Personenkonto in der Rolle des Schuldners oder des Gläubigers angelegt werden
        /// und zwar auch dann, wenn auf dem Zentrallaufwerk (Person) keine Person vorhanden ist.
        /// (siehe Extra Personenkonto Form.Personendaten anlegen)  
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="person">Die vorbefüllte Person (mandant should == null)</param>
        /// <returns></returns>
        public static bool ShowDialogPersonkontoPerson(IWin32Window owner, string laufwerk, ref Person person)
        {
            if (person == null)
                throw new ArgumentNullException("person");
            if (laufwerk == null)
                throw new ArgumentNullException("laufwerk");

            // Same construction as ShowDialogPerson, with no property preselected and no extra
            // validators.
            using (PersonForm pf = new PersonForm(laufwerk, person.Id, string.Empty, null, string.Empty, false, DateTime.MinValue))
            {
                // Flags must be set between construction and ShowDialog so they are in effect when
                // the dialog opens. Setting them after ShowDialog would come too late.
                pf.PersonDirectLoad = true;
                if (pf.ShowDialog(owner) == DialogResult.OK)
                {
                    person = pf.Person;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Person"/> an.
        /// Variation für Warenwirtschaft.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// Die Information Company ist nicht vorhanden!!
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="person">Die vorbefüllte Person (mandant should == null)</param>
        /// <returns></returns>
        public static bool ShowDialogPersonkontoPersonWarenwirtschaft(IWin32Window owner, string laufwerk, ref Person person)
        {
            if (person == null)
                throw new ArgumentNullException("person");
            if (laufwerk == null)
                throw new ArgumentNullException("laufwerk");

            using (PersonForm pf = new PersonForm(laufwerk, person.Id, string.Empty, null, string.Empty, false, DateTime.MinValue))
            {
                pf.PersonDirectLoad = true;
                // This variant additionally switches the form to the Warenwirtschaft address
                // layout. Like PersonDirectLoad, it must be set before ShowDialog.
                pf.WarenwirtschaftAnschriften = true;
                if (pf.ShowDialog(owner) == DialogResult.OK)
                {
                    person = pf.Person;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Person"/> an.
        /// Optimiert im Bezug auf Personenkonten.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// Die Information Company ist nicht vorhanden!!
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="person">Die vorbefüllte Person (mandant should == null)</param>
        /// <returns></returns>
        public static bool ShowDialogPersonkontoPerson(IWin32Window owner, string laufwerk, ref Person person, string propertyNameSelect)
        {
            // No laufwerk check is made in this overload, unlike its sibling with two arguments.
            if (person == null)
                throw new ArgumentNullException("person");

            using (PersonForm pf = new PersonForm(laufwerk, person.Id, propertyNameSelect, null, string.Empty, false, DateTime.MinValue))
            {
                pf.PersonDirectLoad = true;
                if (pf.ShowDialog(owner) == DialogResult.OK)
                {
                    person = pf.Person;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der prövidierten <see cref="Person"/> an (Personenkonto).
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// Die Information Company ist nicht vorhanden!!
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="personId">Die zu editierende Person</param>
        /// <returns></returns>
        public static bool ShowDialogPersonkontoPerson(IWin32Window owner, string laufwerk, long personId)
        {
            // Id 0 is treated as "no person". ArgumentNullException is used for it even though the
            // value is a long.
            if (personId == 0)
                throw new ArgumentNullException("personId");

            using (PersonForm pf = new PersonForm(laufwerk, personId, string.Empty, null, string.Empty, false, DateTime.MinValue))
            {                
                pf.PersonDirectLoad = true;
                // Only the dialog result is reported. The edited person is not returned to the
                // caller.
                if (pf.ShowDialog(owner) == DialogResult.OK)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Mandant"/> bzw. der spezifischen <see cref="Mandant"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Der angezeigt Dialog ist editierbar und selektierbar.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        public static void ShowDialogMandanten(IWin32Window owner, string laufwerk)
        {
            // No argument checks are made here, so laufwerk is passed to the list form
            // unvalidated.
            using (MandantListForm mlf = new MandantListForm(laufwerk, true, true, 0))
                mlf.ShowDialog(owner);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Mandant"/> bzw. der spezifischen <see cref="Mandant"/> an.
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// Der übergebene Typ des Mandanten müssen relative Pfade haben.
        /// Die neu angelegten Mandanten 'sollten' nur die kompletten Pfade beinhalten.
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiMandanten(Form mdiParent, string laufwerk)
        {
            // Only the parent is checked. Unlike ShowMdiLaender, there is no IsMdiContainer test,
            // so a non-container parent fails when MdiParent is assigned.
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");

            MandantListForm frm = new MandantListForm(laufwerk, true, true, 0);
            frm.MdiParent = mdiParent;

            frm.Show();

            return frm;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren <see cref="Mandant"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="mandantId">Die zu editierende Mandanten.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogMandant(IWin32Window owner, string laufwerk, long mandantId)
        {
            // No checks are made here. Any id, including 0, is passed straight to the form.
            using (MandantForm edit = new MandantForm(laufwerk, mandantId))
                return (edit.ShowDialog(owner) == DialogResult.OK);
        }


        /// <summary>
        /// Zeigt den Dialog zum Editieren der Verrechnungskonten an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="verrechnungskonten">Die zu editierenden Mandanten.</param>
        /// <param name="mandanten"></param>
        /// <param name="save">Ob sofort gespeichert werden soll</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogVerrechnungskonten(IWin32Window owner, string laufwerk, Mandant mandant, ref List<VerrechnungskontoZuordnung> verrechnungskonten, List<Mandant> mandanten, bool save)
        {
            // The form receives the current list. The ref argument is replaced with the form's
            // edited list only on OK, so a cancel leaves the caller's list reference unchanged.
            using (VerrechnungskontenForm form = new VerrechnungskontenForm(laufwerk, mandant, verrechnungskonten, mandanten, save))
            {
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    verrechnungskonten = form.EditVerrechnungskonten;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Fachbereich"/> bzw. der spezifischen <see cref="Fachbereich"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Der angezeigt Dialog ist editierbar und selektierbar.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        public static void ShowDialogFachbereiche(IWin32Window owner, string laufwerk)
        {
            // Same list form as the MDI variant, shown modally and disposed on close.
            using (FachbereichListForm flf = new FachbereichListForm(laufwerk, true, true, 0))
                flf.ShowDialog(owner);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Fachbereich"/> bzw. der spezifischen <see cref="Fachbereich"/> an.
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// Der übergebene Typ des Fachbereichs müssen relative Pfade haben.
        /// Die neu angelegten Fachbereiche 'sollten' nur die kompletten Pfade beinhalten.
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiFachbereiche(Form mdiParent, string laufwerk)
        {
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");

            // No IsMdiContainer check is made. Assigning MdiParent to a non-container parent
            // throws there.
            FachbereichListForm frm = new FachbereichListForm(laufwerk, true, true, 0);
            frm.MdiParent = mdiParent;

            frm.Show();

            return frm;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Sachkonto"/> (Finanzkonto) in Verbindung mit dem Mandant an (mandantId)
        /// Diese Methode zeigt einen modalen Dialog an. Der angezeigt Dialog ist editierbar und selektierbar.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="mandantId">Der Mandant (mandantId)</param>
        public static void ShowDialogSachkontenMandant(IWin32Window owner, string laufwerk, long mandantId)
        {
            // Mandant ids must be positive. 0 is reserved to mean "use the archive instead" in
            // ShowDialogSachkonten.
            if (mandantId <= 0)
                throw new ArgumentException("Ungültige Mandanten Id angegeben.", "mandantId");

            ShowDialogSachkonten(owner, laufwerk, mandantId, ArchivKennzeichnen.None);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Sachkonto"/> (Finanzkonto) in Verbindung mit dem Archiv an (mandantId)
        /// Diese Methode zeigt einen modalen Dialog an. Der angezeigt Dialog ist editierbar und selektierbar.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="archiv">Das Archiv, zu dessen Sachkonten angezeigt werden sollen.</param>
        public static void ShowDialogSachkontenArchiv(IWin32Window owner, string laufwerk, ArchivKennzeichnen archiv)
        {
            // None is rejected because the private overload needs exactly one source: a mandant or
            // an archive.
            if (archiv == ArchivKennzeichnen.None)
                throw new ArgumentException("Kein Archiv angegeben.", "archiv");

            ShowDialogSachkonten(owner, laufwerk, 0, archiv);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Sachkonto"/> (Finanzkonto) in Verbindung mit dem Mandant an (mandantId)
        /// Diese Methode zeigt einen modalen Dialog an. Der angezeigt Dialog ist editierbar und selektierbar.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="archiv">Das Archiv, zu dessen Sachkonten angezeigt werden sollen.</param>
        private static void ShowDialogSachkonten(IWin32Window owner, string laufwerk, long mandantId, ArchivKennzeichnen archiv)
        {
            // Exactly one source must be given. mandantId > 0 selects a client, and archiv != None
            // selects an archive. Neither or both throws. Example: (5, None) is accepted, (0,
            // None) and (5, some archive) are rejected.
            if (mandantId <= 0 && archiv == ArchivKennzeichnen.None)
                throw new ArgumentException("Keinen Mandanten und kein Archiv angegeben.");
            if (mandantId > 0 && archiv != ArchivKennzeichnen.None)
                throw new ArgumentException("Es wurde ein Mandant und ein Archiv angegeben, es geht nur eins von beidem.");

            // 0 is passed for the list form's last numeric argument, as in the other list forms
            // opened here without a preselection.
            using (KontenindexListForm klf = new KontenindexListForm(laufwerk, mandantId, archiv, true, 0))
                klf.ShowDialog(owner);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Sachkonto"/> in Verbindung mit dem Mandant an (mandantId)
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// Der übergebene Typ des <see cref="Sachkonto"/> müssen relative Pfade haben.
        /// Die neu angelegtenn <see cref="Sachkonto"/> 'sollten' nur die kompletten Pfade beinhalten.
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="mandantId">Mandant, dessen Konten angezeigt werden sollen.</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiSachkontenMandant(Form mdiParent, string laufwerk, long mandantId)
        {
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");
            if (mandantId <= 0)
                throw new ArgumentException("Ungültige Mandanten Id angegeben.", "mandantId");

            // mandantId has already been checked to be positive, so the private overload receives
            // a valid mandant and no archive.
            return ShowMdiSachkonten(mdiParent, laufwerk, mandantId, ArchivKennzeichnen.None);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Sachkonto"/> in Verbindung mit dem Archiv an (mandantId)
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="archiv">Archiv, dessen Konten angezeigt werden sollen.</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiSachkontenArchiv(Form mdiParent, string laufwerk, ArchivKennzeichnen archiv)
        {
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");
            if (archiv == ArchivKennzeichnen.None)
                throw new ArgumentException("Kein Archiv angegeben.", "archiv");

            // 0 stands for "no mandant", which makes the archive the only source and satisfies the
            // exclusivity check below.
            return ShowMdiSachkonten(mdiParent, laufwerk, 0, archiv);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Sachkonto"/> in Verbindung mit dem Mandant an (mandantId)
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// Der übergebene Typ des <see cref="Sachkonto"/> müssen relative Pfade haben.
        /// Die neu angelegtenn <see cref="Sachkonto"/> 'sollten' nur die kompletten Pfade beinhalten.
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        private static Form ShowMdiSachkonten(Form mdiParent, string laufwerk, long mandantId, ArchivKennzeichnen archiv)
        {
            // This repeats the public callers' checks, so the private method also holds its rules
            // on its own.
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");
            if (mandantId <= 0 && archiv == ArchivKennzeichnen.None)
                throw new ArgumentException("Keinen Mandanten und kein Archiv angegeben.");
            if (mandantId > 0 && archiv != ArchivKennzeichnen.None)
                throw new ArgumentException("Es wurde ein Mandant und ein Archiv angegeben, es geht nur eins von beidem.");

            // The same either/or rule as the modal variant applies here before the MDI child is
            // created.
            KontenindexListForm frm = new KontenindexListForm(laufwerk, mandantId, archiv, true, 0);
            frm.MdiParent = mdiParent;

            frm.Show();

            return frm;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Sachkonto"/> bzw. der spezifischen <see cref="Sachkonto"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Der angezeigt Dialog ist editierbar und selektierbar.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="archiv">Archive, zu dessen Sachkonten angezeigt werden sollen.</param>
        public static void ShowDialogSachkonten(IWin32Window owner, string laufwerk, ArchivKennzeichnen archiv)
        {
            // ArgumentNullException is thrown for an empty string as well, not only for null.
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException("laufwerk");
            if (archiv == ArchivKennzeichnen.None)
                throw new ArgumentException("Kein Archiv angegeben.", "archiv");

            // Archive-only variant, with mandantId fixed at 0.
            using (KontenindexListForm klf = new KontenindexListForm(laufwerk, 0, archiv, true, 0))
                klf.ShowDialog(owner);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Sachkonto"/> an
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="sachkonto">Das zu editierende Sachkonto.</param>
        public static bool ShowDialogSachkonto(IWin32Window owner, string laufwerk, ref Sachkonto sachkonto)
        {
            if (sachkonto == null)
                throw new ArgumentNullException("sachkonto");
            // The account is reloaded by Id. The ref argument is replaced with the form's
            // Sachkonto only on OK.
            using (KontenindexForm klf = new KontenindexForm(laufwerk, sachkonto.Id, string.Empty, false))
            {
                if (klf.ShowDialog(owner) == DialogResult.OK)
                {
                    sachkonto = klf.Sachkonto;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Kontenplan"/> bzw. der spezifischen <see cref="Kontenplan"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Der angezeigt Dialog ist editierbar und selektierbar.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        public static void ShowDialogKontenplaene(IWin32Window owner, string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

            // The 0 as last argument means no plan is preselected, in contrast to
            // ShowDialogKontenplan.
            using (KontenplaeneForm klf = new KontenplaeneForm(laufwerk, true, 0))
                klf.ShowDialog(owner);
        }
        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Kontenplan"/> bzw. der spezifischen <see cref="Kontenplan"/> an.
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// Der übergebene Typ des Kontenplans müssen relative Pfade haben.
        /// Die neu angelegten Kontenpläne 'sollten' nur die kompletten Pfade beinhalten.
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiKontenplaene(Form mdiParent, string laufwerk)
        {
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");
            // The drive is checked after the parent, so a null parent reports first.
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

            KontenplaeneForm frm = new KontenplaeneForm(laufwerk, true, 0);
            frm.MdiParent = mdiParent;

            frm.Show();
            return frm;
        }

        /// <summary>
        /// Opens the chart of accounts list focused on kontenplanid and ready for editing. Returns
        /// true only on OK.
        /// </summary>
        public static bool ShowDialogKontenplan(IWin32Window owner, string laufwerk, long kontenplanid)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

            using (KontenplaeneForm klf = new KontenplaeneForm(laufwerk, true, kontenplanid))
            {
                // Must run before ShowDialog, because ShowDialog blocks until the form closes.
                klf.PrepairForEditing();
                return (klf.ShowDialog(owner) == DialogResult.OK);
            }

        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="DavonPosition"/> bzw. der spezifischen <see cref="DavonPosition"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Der angezeigt Dialog ist editierbar und selektierbar.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        public static void ShowDialogDavonPositionen(IWin32Window owner, string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

            // Modal list of sub-positions, disposed when closed.
            using (DavonPositionenForm klf = new DavonPositionenForm(laufwerk, true, 0))
                klf.ShowDialog(owner);
        }
        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="DavonPosition"/> bzw. der spezifischen <see cref="DavonPosition"/> an.
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiDavonPositionen(Form mdiParent, string laufwerk)
        {
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

            DavonPositionenForm frm = new DavonPositionenForm(laufwerk, true, 0);
            frm.MdiParent = mdiParent;

            frm.Show();
            return frm;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Firma"/> an.
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiFirmen(Form mdiParent, string laufwerk)
        {
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");

            // No laufwerk or IsMdiContainer check is made here. Any failure surfaces in the form
            // or on assigning MdiParent.
            FirmaListForm frm = new FirmaListForm(laufwerk, true, true, 0);
            frm.MdiParent = mdiParent;

            frm.Show();

            return frm;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren des Firmenstamms an
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="firmaId">Die zu editierende Firma Id des Firmenstamms angeben.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogFirma(IWin32Window owner, string laufwerk, long firmaId)
        {
            // No checks are made here. The form loads the company by id.
            using (FirmaForm edit = new FirmaForm(laufwerk, firmaId))
                return (edit.ShowDialog(owner) == DialogResult.OK);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren des Firmenstamms an
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialogs kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="firma">Die zu editierende Firma.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogFirma(IWin32Window owner, string laufwerk, ref Firma firma)
        {
            if (firma == null)
                throw new ArgumentNullException("firma");

            // Only firma.Id is used. The ref argument is replaced with the form's Firma only on
            // OK.
            using (FirmaForm edit = new FirmaForm(laufwerk, firma.Id))
            {
                if (edit.ShowDialog(owner) == DialogResult.OK)
                {
                    firma = edit.Firma;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Prueffeld"/> bzw. der spezifischen <see cref="Prueffeld"/> an.
        /// Diese Methode stellt eine Applikationsform her, welche als Mdi-Kind eingebunden wird (Thread-Nebenläufig).
        /// </summary>
        /// <param name="mdiParent">Das Mdi-Parent anzugeben.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <returns>Das angezeigte Formular.</returns>
        public static Form ShowMdiPrueffelder(Form mdiParent, string laufwerk)
        {
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

            // The same flags are used as in the modal variant, so both open the check field form
            // in the same mode.
            PrueffelderForm frm = new PrueffelderForm(laufwerk, true, false, 0);
            frm.MdiParent = mdiParent;

            frm.Show();

            return frm;
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Prueffeld"/> bzw. der spezifischen <see cref="Prueffeld"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Der angezeigt Dialog ist editierbar und selektierbar.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        public static void ShowDialogPrueffelder(IWin32Window owner, string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

            using (PrueffelderForm pff = new PrueffelderForm(laufwerk, true, false, 0))
                pff.ShowDialog(owner);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Prueffeld"/> bzw. der spezifischen <see cref="Prueffeld"/> an.
        /// Diese Methode zeigt einen modalen Dialog an. Nach beenden des Dialoges kann das Ergebnis benutzt werden.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="prueffeldId">Prueffeld, zu welchem Werten angezeigt werden sollen.</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogPrueffeld(IWin32Window owner, string laufwerk, long prueffeldId)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

            // The id preselects the check field. PrepairForEditing has to run before the blocking
            // ShowDialog.
            using (PrueffelderForm pff = new PrueffelderForm(laufwerk, true, false, prueffeldId))
            {
                pff.PrepairForEditing();
                return pff.ShowDialog(owner) == DialogResult.OK;
            }
        }

        /// <summary>
        /// Liefert die Eingabeform für Steuerschlüssel.
        /// </summary>
        /// <param name="archiv"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Form GetSteuerschluesselForm(string laufwerk, ArchivKennzeichnen archiv)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            if (archiv == ArchivKennzeichnen.None)
                throw new ArgumentException("Kein Archiv angegeben.", "archiv");

            // The form is created but neither shown nor disposed. The caller owns it and must
            // dispose it.
            return new SteuerschluesselForm(laufwerk, archiv);
        }

        /// <summary>
        /// Zeigt die dialogeingabe für Steuerschlüssel.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="laufwerk"></param>
        /// <param name="archiv"></param>
        public static void ShowDialogSteuerschluessel(IWin32Window owner, string laufwerk, ArchivKennzeichnen archiv)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            if (archiv == ArchivKennzeichnen.None)
                throw new ArgumentException("Kein Archiv angegeben.", "archiv");

            using (SteuerschluesselForm ssf = new SteuerschluesselForm(laufwerk, archiv))
                ssf.ShowDialog(owner);
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der <see cref="Personenkonto"/>
        /// Diese Methode zeigt einen modalen Dialog an. Der angezeigt Dialog ist editierbar und selektierbar.
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <param name="mandant">Mandant, dessen Personenkonten angezeigt werden sollen.</param>
        /// <returns>Wurde gesaved oder gelöscht</returns>
        public static bool ShowDialogPersonenkonten(IWin32Window owner, string laufwerk, Mandant mandant)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException("laufwerk");
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            // The list form is built for this one client, so mandant must be non-null.
            using (PersonenkontenListForm plf = new PersonenkontenListForm(laufwerk, mandant))
            {
                plf.ShowDialog(owner);
                // Returns whether anything was saved or removed during the session, regardless of
                // how the dialog was closed. A cancel after saving therefore still yields true.
                return plf.SavedOrRemoved;
            }
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren des <see cref="Personenkonto"/> an.
        /// Es werden die Personendaten aus dem Zentrallaufwerk herausgesucht. (siehe Kontenindexform). 
        /// Configs: KOMMAZULAESSIG, BEMERKUNGPERSON Zeigen die entsprechenden DB4 Felder an
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogPersonkonto(IWin32Window owner, string laufwerk, long personkontoId, long mandantId)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException("laufwerk");
            // Ids of 0 are treated as missing, even though ArgumentNullException is thrown for a
            // long value.
            if (personkontoId == 0)
                throw new ArgumentNullException("personkontoId");
            if (mandantId == 0)
                throw new ArgumentNullException("mandantId");
            Personenkonto personenkonto = null;
            // The manager is disposed right after loading, before the dialog opens. The form works
            // only with the loaded object.
            using (PersonenkontenManager ssf = new PersonenkontenManager(laufwerk))
            {
                personenkonto = ssf.LoadPersonenkonto(personkontoId);
            }
            // Success is reported only for OK. The loaded account is not handed back to the
            // caller.
            using (PersonenkontoForm pkf = new PersonenkontoForm(laufwerk, personenkonto, mandantId, null))
            {
                if (pkf.ShowDialog(owner) == DialogResult.OK)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Zeigt den Dialog zum Editieren der Personenkontos in der WiWi - Gesellschaften.
        /// Mit dieser DLL kann ein neues Personenkonto in der Rolle des Schuldners oder des Gläubigers
        /// angelegt werden und zwar auch dann, wenn auf dem Zentrallaufwerk (Person) keine Person vorhanden ist.
        /// Die Daten der VORBEFÜLLTEN Personenkonto werden komplett übernommen -> Siehe PersonenkontoForm.cs o_LoadOfPersonkonto(Personenkonto personkonto)
        /// </summary>
        /// <param name="owner">Der Eigentümer des Dialoges.</param>
        /// <param name="laufwerk">Das Zentrallaufwerk</param>
        /// <returns>Ergebnis des Dialoges.</returns>
        public static bool ShowDialogPersonkonto(IWin32Window owner, string laufwerk, Personenkonto personkonto, long mandantId)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException("laufwerk");
            if (personkonto == null)
                throw new ArgumentNullException("personkonto");
            if (mandantId == 0)
                throw new ArgumentNullException("mandantId");

            Personenkonto personenkontoTemp;
            // A positive Id means a stored account, so it is reloaded and the form edits the
            // stored state rather than the passed values. Id 0 or below means a new account, and
            // the prefilled object is used as it is.
            if (personkonto.Id > 0)
            {
                using (PersonenkontenManager ssf = new PersonenkontenManager(laufwerk))
                {
                    personenkontoTemp = ssf.LoadPersonenkonto(personkonto.Id);
                }
            }
            else
            {
                personenkontoTemp = personkonto; //vorbefüllt uebernehmen
            }

            // In the new-account case the form receives the caller's own object, not a copy.
            using (PersonenkontoForm pkf = new PersonenkontoForm(laufwerk, personenkontoTemp, mandantId, null))
            {
                if (pkf.ShowDialog(owner) == DialogResult.OK)
                {
                    personkonto = personenkontoTemp;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Zeigt die Formen der zentralen Informations- und Steuerungstelle an.
        /// </summary>
        /// <param name="mdiParent">Das Mdi Elternformular</param>
        /// <param name="laufwerk">Das Zentrallaufwerk </param>
        /// <returns>Das angezeigte Formular bzw. null falls die Methode fehlerhalft war.</returns>
        public static Form ShowMdiZIS(Form mdiParent, string laufwerk)
        {
            if (mdiParent == null)
                throw new ArgumentNullException("mdiParent");
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

            // MDI child for the central control office. The caller receives the live form.
            ZisForm frm = new ZisForm(laufwerk);
            frm.MdiParent = mdiParent;

            frm.Show();

            return frm;
        }

        /// <summary>
        /// Öffnet die Formen der zentralen Informations- und Steuerungstelle in einem modalen Dialogfenster.
        /// </summary>
        public static void ShowDialogZis(IWin32Window owner, string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

            using (ZisForm zisfrm = new ZisForm(laufwerk))
                zisfrm.ShowDialog(owner);
        }

        /// <summary>
        ///  Öffnet das Formular zum Bearbeiten der spezifischen Zis-Einstellungen eines Kunden.
        /// </summary>
        /// <param name="owner">Das übergeordnete Windows-Formular</param>
        /// <param name="laufwerk">Das Zentrallaufwerk.</param>
        /// <param name="personId">Die Id der Person des Kunden.</param>
        public static void ShowDialogZisKundeEdit(IWin32Window owner, string laufwerk, long personId)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            // Only positive person ids are accepted. 0 and negative values throw before any form
            // is built.
            if (personId <= 0)
                throw new ArgumentOutOfRangeException("personId");

            using (ZisKundenEditForm ziskdrfrm = new ZisKundenEditForm(laufwerk, personId))
                ziskdrfrm.ShowDialog(owner);
        }


        /// <summary>
        ///  Öffnet das Formular zum Bearbeiten des Kapitals eines Gesellschafters.
        /// </summary>
        /// <param name="owner">Das übergeordnete Windows-Formular</param>
        /// <param name="laufwerk">Das Zentrallaufwerk.</param>
        /// <param name="mandant">Der Mandant.</param>
        /// <param name="gesellschafter">Der Gesellschafter.</param>
        public static bool ShowDialogGesellschafterKapital(IWin32Window owner, string laufwerk, Mandant mandant, Gesellschafter gesellschafter)
        {
            if (laufwerk == null)
                throw new ArgumentNullException("laufwerk");
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (gesellschafter == null)
                throw new ArgumentNullException("gesellschafter");

            // All three arguments are required and checked above. The form gets the partner, the
            // client and the drive in that order.
            using (GesellschafterKapitalForm gesellschafterKapitalForm = new GesellschafterKapitalForm(gesellschafter, mandant, laufwerk))
            {
                // Only OK counts as confirmed. Any other close returns false.
                return gesellschafterKapitalForm.ShowDialog(owner) == DialogResult.OK;
            }
        }
    }
}
