/*
 * Supplies a modal property-grid editor for properties that hold BaseObject values, except
 * properties whose type is assignable to Kontakt, which get no editor at all. When editing, it
 * takes the owning BaseObject and a BaseObjectDesignerHost from the context and builds a list of
 * candidates for the property type. With no candidates it opens Editor.Create or Editor.Edit;
 * otherwise it shows a Selector dialog. A missing context, owner or host, or a dialog that yields
 * nothing, leaves the original value unchanged.
 */
using Vallalia.Properties;
using DrariRia;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Vallalia.ComponentModel.Design {

	internal class BaseObjectEditor : UITypeEditor {
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			if (context == null || context.PropertyDescriptor == null) {
				return UITypeEditorEditStyle.None;
			}
			// Kontakt-typed properties return None, so the grid shows no edit button for them.
			if (IsBlacklisted(context.PropertyDescriptor.PropertyType)) {
				return UITypeEditorEditStyle.None;
			}
			return UITypeEditorEditStyle.Modal;
		}

		private static bool IsBlacklisted(Type type) {
			if (typeof(Kontakt).IsAssignableFrom(type)) {
				return true;
			}
			return false;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
			object value) {

			if (context == null || context.Instance == null || context.PropertyDescriptor == null)
				return value;

			BaseObject owner = context.Instance as BaseObject;
			if (owner == null)
				return value;

			BaseObjectDesignerHost host = context.GetService(typeof(BaseObjectDesignerHost)) as BaseObjectDesignerHost;
			if (host == null)
				return value;

			IUIService uiService = context.GetService(typeof(IUIService)) as IUIService;
			// Without an IUIService the dialog owner window stays null, and the dialogs open
			// without an owner.
			System.Windows.Forms.IWin32Window owwner = (uiService == null) ? null : uiService.GetDialogOwnerWindow();

			Type elementType = context.PropertyDescriptor.PropertyType;
			IList list;
			NatuerlichePerson np = owner as NatuerlichePerson;
			// Anschrift and Kontakt candidates are loaded per NatuerlichePerson. Any other owner
			// or element type uses the host list, filtered by the owner's TimeStamp.
			if(typeof(Anschrift).IsAssignableFrom(elementType) && np != null) {
				list = host.DataService.GetAnschriften(np, elementType);
			} else if (typeof(Kontakt).IsAssignableFrom(elementType) && np != null) {
				list = host.DataService.GetKontakte(np, elementType);
			} else {
				list = host.GetList(elementType, owner.TimeStamp, owner.TimeStampSpecified);
			}
			BaseObject baseObject = value as BaseObject;
			// With nothing to choose from, the user creates a new object when the value is null or
			// edits the current one. A null result from either call falls through and returns the
			// original value.
			if (list == null || list.Count == 0) {
				if (baseObject == null) {
					baseObject = Editor.Create(owwner, elementType, host.Laufwerk, host, true);
				} else {
					baseObject = Editor.Edit(owwner, host.Laufwerk, baseObject, null, host, true);
				}
				if (baseObject != null) {
					return baseObject;
				}
			} else if (Selector.ShowDialog(owwner, elementType, list, host.Laufwerk,
				context.PropertyDescriptor.DisplayName + " auswählen", null, ref baseObject, host)) {
				// The selector starts from the current value through ref. On a true result, the
				// object written back through ref becomes the new value.
				return baseObject;
			}

			return value;
		}
	}
}
