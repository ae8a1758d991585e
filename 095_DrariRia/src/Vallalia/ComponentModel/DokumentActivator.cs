using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Basis der Klassen, die die Dokumente eines Containers öffnen (<see cref="DokumentActivatorAttribute"/>): hält das
	/// Laufwerk; eine Ableitung überschreibt die Anzeigearten, die sie unterstützt, und meldet sie über
	/// <see cref="NonModalSupported"/> bzw. <see cref="ModalSupported"/>. Die übrigen werfen <see cref="NotSupportedException"/>.
	/// </summary>
	public abstract class DokumentActivator : IDokumentActivator
	{
		private readonly string laufwerk;

		protected DokumentActivator(string laufwerk)
		{
			this.laufwerk = laufwerk;
		}

		/// <summary>Das Laufwerk der Daten.</summary>
		public string Laufwerk
		{
			get { return laufwerk; }
		}

		public virtual bool NonModalSupported
		{
			get { return false; }
		}

		public virtual bool ModalSupported
		{
			get { return false; }
		}

		public virtual void Show(BaseObject dokContainer, string propertyName)
		{
			throw new NotSupportedException(GetType().Name + " zeigt Dokumente nicht ohne Dialog an.");
		}

		public virtual void Show(long containerId, string propertyName)
		{
			throw new NotSupportedException(GetType().Name + " zeigt Dokumente nicht ohne Dialog an.");
		}

		public virtual void ShowDialog(BaseObject dokContainer, string propertyName)
		{
			throw new NotSupportedException(GetType().Name + " zeigt Dokumente nicht als Dialog an.");
		}

		public virtual void ShowDialog(long containerId, string propertyName)
		{
			throw new NotSupportedException(GetType().Name + " zeigt Dokumente nicht als Dialog an.");
		}
	}
}
