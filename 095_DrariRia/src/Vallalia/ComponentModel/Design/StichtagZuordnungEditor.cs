using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using Vallalia.BusinessObjects;
using System.Diagnostics;
using DrariRia.Design;
using Vallalia.ComponentModel.Design;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using Vallalia.Framework;


namespace Vallalia.ComponentModel.Design
{
    /// <summary>Editor for <see cref="StichtagZuordnung"/> and <see cref="StichtagZuordnungCollection"/>
    /// </summary>
    internal class StichtagZuordnungEditor : UITypeEditor
    {
        /// <summary>Default instance
        /// </summary>
        public static readonly StichtagZuordnungEditor Default;


        /// <summary>
        /// Runs once per application domain; Default exists before the type description provider is
        /// registered for this editor type.
        /// </summary>
        static StichtagZuordnungEditor()
        {
            Default = new StichtagZuordnungEditor();
            TypeDescriptor.AddProvider(ConverterDescriptionProvider.Default, typeof(StichtagZuordnungEditor));
        }


        public StichtagZuordnungEditor()
        {

        }

        /// <summary>
        /// Gets the editor style used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"/> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <returns>
        /// A <see cref="T:System.Drawing.Design.UITypeEditorEditStyle"/> value indicating the style of editor used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"/> method. If the <see cref="t:System.Drawing.Design.UITypeEditor"/> does not support this method, then <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"/> will return <see langword="None"/>.
        /// </returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }


        /// <summary>
        /// Überschreibt eine <see cref="M:System.Drawing.Design.UITypeEditor.EditValue"/> Methode aus der Basisklasse, um einen Wert mit einem modalen Dialogfeld zu bearbeiten.
        /// </summary>
        /// <param name="context">Ein Kontext, der Sie über die Laufzeitumgebung informiert, von der aus der Editor aufgerufen wurde.</param>
        /// <param name="provider">Ein Dienstanbieter, über den der Editor Diensten zur Laufzeit von aus aufrufen kann.</param>
        /// <param name="value">Der Objektwert, der zur Bearbeitung bereitgestellt wird.</param>
        /// <returns>Das neue Wert des Objekts. Wenn der Wert nicht geändert wurde, wird er nicht aus dem <see cref="M:System.Drawing.Design.UITypeEditor.EditValue"/> zurückgegeben Methode.</returns>
        /// <remarks>
        /// <para>Benutzen Sie die Parameter <paramref>context</paramref>, um nach zusätzlichen Kontextinformationen zu fragen. Der Parameter <paramref>provider</paramref> können Sie verwenden, um Dienste anzufordern. Dienste, die Sie verwenden und die spezifische Standards darstellen und dazu dienen, um mit Designern zu kommunizieren, sind: <see cref="T:System.Windows.Forms.Design.IWindowsFormsEditorService"/>, um modale Dialogfelder zu erstellen, <see cref="T:Microsoft.VisualStudio.Designer.Services.Editors.IVsDesignerEditorService"/>, um MDI Forms zu erstellen, und <see cref="T:System.Windows.Forms.Design.IHelpService"/>, um die Formulare, die Sie erstellen, um die Hilfefunktionen zu verbinden.</para><par>Wenn Sie die <see cref="T:System.Windows.Forms.Design.IWindowsFormsEditorService"/> um ein Forms zu öffnen, können Sie verwenden, um Methoden <see cref="M:System.Windows.Forms.Design.IWindowsFormsEditorService.CloseDropDown"/>, <see cref="M:System.Windows.Forms.Design.IWindowsFormsEditorService.DropDownControl"/>, und <see cref="M:System.Windows.Forms.Design.IWindowsFormsEditorService.ShowDialog"/> auf dem Dienst zu verwalten, wie angezeigt wird, Modal oder als Eigenschaft im Property Browser über diesen Dienst. Der Text, der sich auf das in der Beschreibung des <see cref="T:System.Windows.Forms.Design.IHelpService"/> gilt auch für alle nachfolgend beschriebenen Editor-spezifischen Dienste.</par><par>Sie, die ein Editor verwenden eines dieser Dienste, entweder als MDI-Fenster öffnen, ein Formular Modalem, oder als Eigenschaft des Property Browser öffnen.</par><par>Sie kann auch verwalten, ob der Editor ist wiederherstellbar während der Lebensdauer einer Anwendung.</par><par>Zu jeder Zeit können Sie auch einen oder mehrere der folgenden Dienste anfordern: <see cref="T:Microsoft.VisualStudio.Designer.Editors.Refactoring.VSRefactoringService"/>, <see cref="T:System.ComponentModel.Design.IComponentChangeService"/>, <see cref="T:System.ComponentModel.Design.IDesignerHost"/>, <see cref="T:System.ComponentModel.Design.IDesignerEventService"/>, <see cref="T:System.ComponentModel.Design.IExtenderProviderService"/>, <see cref="T:System.ComponentModel.Design.IExtenderListService"/>, <see cref="T:System.ComponentModel.Design.IPropertyValueUIService"/>, <see cref="T:System.ComponentModel.Design.ITypeResolutionService"/>, <see cref="T:System.ComponentModel.Design.IResourceService"/>, <see cref="T:System.ComponentModel.Design.IServiceContainer"/>, <see cref="T:System.Windows.Forms.Design.IToolboxService"/>, <see cref="T:System.Windows.Forms.Design.IUIService"/> und <see cref="T:System.ComponentModel.Design.IMenuCommandService"/>.</par>
        /// </remarks>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a descriptor or an instance there is nothing to edit; the value comes back
            // unchanged, which also holds for every early return below.
            if (context == null || context.PropertyDescriptor == null || context.Instance == null)
            {
                return value;
            }

            // The value is either one dated assignment or a collection of them; any other type is
            // left alone.
            IStichtagZuordnung szValue = value as IStichtagZuordnung;
            IStichtagZuordnungCollection szCollection = value as IStichtagZuordnungCollection;
            bool isCollection = szCollection != null;
            if (szValue == null && szCollection == null)
            {
                return value;
            }
            // Owner resolution: a plain BaseObject instance is the owner itself.
            BaseObject owner = context.Instance as BaseObject;
            if (owner == null)
            {
                StichtagZuordnungDescriptor szDescriptor = context.PropertyDescriptor as StichtagZuordnungDescriptor;
                if (szDescriptor != null)
                {
                    // When the instance is not a BaseObject, the grid shows an entry inside a
                    // collection, and the descriptor knows which object owns that collection.
                    owner = szDescriptor.CollectionOwner;
                }
            }
            else
            {
                // When the instance is itself an assignment, the object that carries the property
                // is its Eigenschaft.
                IStichtagZuordnung tmpsz = owner as IStichtagZuordnung;
                if (tmpsz != null)
                {
                    owner = (BaseObject)(tmpsz.Eigenschaft);
                }
            }
            if (owner == null)
            {
                return value;
            }
            IUIService IUIService = context.GetService(typeof(IUIService)) as IUIService;
            // Without an IUIService the parent is null and the dialog falls back to the default
            // owner window.
            IWin32Window parent = IUIService == null ? null : IUIService.GetDialogOwnerWindow();
            BaseObjectDesignerHost host = context.GetService(typeof(BaseObjectDesignerHost)) as BaseObjectDesignerHost;

            if (host == null)
            {
                return value;
            }
            // Dialog title, e.g. DisplayName "Preis" and owner text "A1" give "Preis von A1".
            string objectName = context.PropertyDescriptor.DisplayName + " von " + owner.ToString();

            using (StichtagZuordnungEditorForm editor = (isCollection ? new StichtagZuordnungEditorForm(host, objectName, owner, context.PropertyDescriptor, szCollection) : new StichtagZuordnungEditorForm(host, objectName, owner, context.PropertyDescriptor, szValue)))
            {
                // The dialog result is not inspected.
                editor.ShowDialog(parent);
            }

            // The same value is always returned, so any change has to happen on the owner or the
            // value while the dialog is open.
            return value;
        }

        /// <summary>
        /// Asks for a validity period and then adds (collection) or sets (single value) the new
        /// value; returns null when the period dialog is cancelled.
        /// </summary>
        internal static IStichtagZuordnung AssignValue(IWin32Window parent, BaseObject owner, PropertyDescriptor descriptor, BaseObject newValue, string objectName, bool isCollection)
        {
            ZeitraumAngabe gueltigkeit = GetGueltigkeit(parent, objectName);
            if (gueltigkeit == null) { return null; }

            if (isCollection)
            {
                IStichtagZuordnung retVal = AddValue(owner, descriptor.Name, newValue, gueltigkeit);
                // Only added assignments are marked as changed; the single-value path returns what
                // the property holds after the Set call.
                if (retVal != null) { retVal.Changed = true; }
                return retVal;
            }
            else
            {
                return SetValue(owner, descriptor, newValue, gueltigkeit);
            }
        }

        /// <summary>
        /// The dialog edits ctrlGueltigkeit, which wraps gueltigkeit; that wrapped instance is
        /// returned on confirmation, null otherwise.
        /// </summary>
        internal static ZeitraumAngabe GetGueltigkeit(IWin32Window parent, string objectName)
        {
            ZeitraumAngabe gueltigkeit = new ZeitraumAngabe();
            Gueltigkeit ctrlGueltigkeit = new Gueltigkeit(gueltigkeit);
            bool ge = GueltigkeitEditor.EditGueltigkeit(parent, ctrlGueltigkeit, objectName);

            if (ge) { return gueltigkeit; }
            return null;
        }

        private static IStichtagZuordnung SetValue(BaseObject owner, PropertyDescriptor propertyDescriptor, BaseObject propValue, ZeitraumAngabe gueltigkeit)
        {
            // The owner must have exactly one public instance method "Set" + property name with
            // parameters value, GueltigAb, GueltigBis; several overloads make GetMethod throw
            // AmbiguousMatchException.
            MethodInfo methodInfo = owner.GetType().GetMethod("Set" + propertyDescriptor.Name, BindingFlags.Public | BindingFlags.Instance);
            // Exceptions thrown inside the Set method arrive wrapped in a
            // TargetInvocationException.
            methodInfo.Invoke(owner, new object[] { propValue, gueltigkeit.GueltigAb, gueltigkeit.GueltigBis });
            // The result is read back through the descriptor, so it reflects what the property
            // holds after the Set call.
            return (IStichtagZuordnung)propertyDescriptor.GetValue(owner);
        }

        /// <summary>
        /// Adds a value via the public "Add" + property name method, with parameters value,
        /// GueltigAb, GueltigBis.
        /// </summary>
        internal static IStichtagZuordnung AddValue(BaseObject owner, string propertyName, BaseObject propValue, ZeitraumAngabe gueltigkeit)
        {
            MethodInfo methodInfo;
            IStichtagZuordnung ownerSZ = owner as IStichtagZuordnung;
            if (ownerSZ != null)
            {
                // When the owner is itself an assignment, the Add method belongs to its
                // Eigenschaft, and it is invoked on that object as well.
                methodInfo = ownerSZ.Eigenschaft.GetType().GetMethod("Add" + propertyName, BindingFlags.Public | BindingFlags.Instance);
            }
            else
            {
                methodInfo = owner.GetType().GetMethod("Add" + propertyName, BindingFlags.Public | BindingFlags.Instance);
            }

            if (methodInfo == null)
            {
                // A missing Add method is only traced; callers receive null.
                Trace.TraceError("Methdod Add{0} on object {1} {2} not found.", propertyName, owner.GetType(), owner);
                return null;
            }

            if (ownerSZ != null)
            {
                return (IStichtagZuordnung)methodInfo.Invoke(ownerSZ.Eigenschaft, new object[] { propValue, gueltigkeit.GueltigAb, gueltigkeit.GueltigBis });
            }
            else
            {
                return (IStichtagZuordnung)methodInfo.Invoke(owner, new object[] { propValue, gueltigkeit.GueltigAb, gueltigkeit.GueltigBis });
            }
        }
    }
}
