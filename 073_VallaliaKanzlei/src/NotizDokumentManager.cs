using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="NotizDokument"/> (Tabelle notizdokument), die Anhänge eines Vorgangs. Geschrieben aus ihrem Aufrufer NotizManager.
	/// </summary>
	public class NotizDokumentManager : ManagerBase<NotizDokument>
	{
		public NotizDokumentManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public NotizDokumentManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public NotizDokumentManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}

		/// <summary>
		/// Lädt die Dokumente der Anhänge als <typeparamref name="TDokument"/> (nach <see cref="NotizDokument.DokumentId"/>);
		/// <paramref name="instanceCreated"/> erhält jedes geladene. Der Änderungsstand der Anhänge bleibt.
		/// </summary>
		public void LoadDokument<TDokument>(IEnumerable<NotizDokument> anhaenge, InstanceCreatedDelegate<TDokument> instanceCreated) where TDokument : DokBase, new()
		{
			List<NotizDokument> liste = anhaenge.Where(d => d.DokumentId != 0).ToList();
			if (liste.Count == 0)
				return;
			Dictionary<long, TDokument> dokumente = GetManager<DokBaseManager>().LoadList(liste.Select(d => d.DokumentId), instanceCreated, false);
			foreach (NotizDokument anhang in liste)
			{
				bool changed = anhang.Changed;
				if (dokumente.TryGetValue(anhang.DokumentId, out TDokument dokument))
					anhang.SetDokument(dokument, false);
				anhang.Changed = changed;
			}
		}
	}
}
