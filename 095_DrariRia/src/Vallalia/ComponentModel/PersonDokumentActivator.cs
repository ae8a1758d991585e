using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Vallalia.BusinessObjects;
using DrariRia;

namespace Vallalia.ComponentModel
{
	[Obfuscation(Exclude = true)]
	internal class PersonDokumentActivator : DokumentActivator
	{
		private readonly IWin32Window parent;

		/// <summary>
		/// parent is only stored and passed to PersonEditor.Edit as the dialog owner; it is never
		/// checked for null here.
		/// </summary>
		public PersonDokumentActivator(string laufwerk, IWin32Window parent)
			: base(laufwerk)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Gibt an, ob die <see cref="ShowDialog(BaseObject,string)"/> unterstützt wird.
		/// </summary>
		public override bool ModalSupported
		{
			get { return true; }
		}

		/// <summary>
		/// Zeigt die Bearbeitungsmaske im modalen Modus. Es können nach Abschluss des Dialog lediglich vorhandene Dokumente
		/// aus dem Dokumentarchiv bearbeitet, jedoch keine neuen hinzugefügt oder eine Auswahl aus vorhandenen Dokumenten
		/// getroffen werden.
		/// </summary>
		/// <param name="dokContainer">Ein <see cref="BaseObject">Container-Element</see>, das in der Lage ist dieses Dokument aufzunehmen.
		/// Wird null übergeben, kann der Dialog nicht geöffnet werden.</param>
		/// <param name="propertyName">Name der Eigenschaft des Containers, die das Dokument aufnimmt. Wird kein oder ein leerer Wert angegeben,
		/// muss das Container-Element nur eine Eigenschaft für die Dokumenteinbindung unterstützen.</param>
		public override void ShowDialog(BaseObject dokContainer, string propertyName)
		{
			// A null container is rejected outright, because without it the dialog cannot be
			// opened at all.
			if (dokContainer == null)
				throw new ArgumentNullException("dokContainer");

			// Only Person containers are supported; any other BaseObject type throws
			// ArgumentException naming both types.
			Person container = dokContainer as Person;
			if (container == null)
				throw new ArgumentException(this.GetType().Name + " unterstützt keine Objekte vom Typ " + dokContainer.GetType().Name + ". ", "dokContainer");

			// container is passed by ref, so the editor may replace the instance, but this method
			// ignores the result.
			PersonEditor.Edit(parent, this.Laufwerk, ref container, propertyName);
		}


		/// <summary>
		/// Zeigt die Bearbeitungsmaske im modalen Modus. Es können nach Abschluss des Dialog lediglich vorhandene Dokumente
		/// aus dem Dokumentarchiv bearbeitet, jedoch keine neuen hinzugefügt oder eine Auswahl aus vorhandenen Dokumenten
		/// getroffen werden.
		/// </summary>
		/// <param name="containerId">Die ID des Container-Elements, dessen Eigenschaft das Dokument aufnimmt. Wird für die Eigenschaft propertyName
		/// kein Wert angegeben, muss das Container-Objekt nur eine Eigenschaft für die Dokumenteinbindung unterstützen.</param>
		/// <param name="propertyName">Der Name der Eigenschaft des Containers, die das Dokument aufnimmt. Bei 0 muss das Container-Objekt
		/// nur eine Eigenschaft für die Dokumenteinbindung unterstützen.</param>
		public override void ShowDialog(long containerId, string propertyName)
		{
			Person container;
			// The manager is disposed before the dialog opens, so the dialog never holds on to the
			// manager used for loading.
			using (PersonManager manager = new PersonManager(this.Laufwerk))
			{
				container = manager.LoadPerson(containerId);
			}

			// An unknown id surfaces as ObjectNotFoundException rather than the
			// ArgumentNullException the other overload would throw.
			if (container == null)
				throw new ObjectNotFoundException(typeof(Person), containerId);

			this.ShowDialog(container, propertyName);
		}
	}
}
