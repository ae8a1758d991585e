/*
 * Groups, for one account, lists of ErfassungZeitraum entries by document number. Both Add methods
 * use Dictionary.Add on the same dictionary, so a document number already present throws
 * ArgumentException; the dictionary itself is exposed and can be changed directly.
 */
using System.Collections.Generic;

namespace  Vallalia.Fibu.OPOS
{
	public class KontoBelegErfassungsInfo
	{
		private ulong kontoNummer;
		private readonly Dictionary<string, List<ErfassungZeitraum>> belegNrErfNummern;

		public KontoBelegErfassungsInfo()
		{
			belegNrErfNummern = new Dictionary<string, List<ErfassungZeitraum>>();
		}

		public ulong KontoNummer { get { return kontoNummer; } set { kontoNummer = value; } }
		public Dictionary<string, List<ErfassungZeitraum>> BelegNrErfNummern { get { return belegNrErfNummern; } }
		
		public void AddBeleNrErfNummerRange(Dictionary<string, List<ErfassungZeitraum>> dict)
		{
			foreach (var item in dict)
			{
				belegNrErfNummern.Add(item.Key, item.Value);
			}
		}

		public void AddBeleNrErfNummer(string belegNr, List<ErfassungZeitraum> lst)
		{
			belegNrErfNummern.Add(belegNr, lst);
		}
	}

	/// <summary>
	/// The number fields are fixed by the constructor, HasAnhang starts false and is set only
	/// inside the assembly, while Sts can be set freely.
	/// </summary>
	public class ErfassungZeitraum
	{
		public readonly ulong ErfassungsNr;
		public readonly int ZeitraumNr;
		public readonly int Quelle;
		private bool hasAnhang;
		private int sts;

		public ErfassungZeitraum(ulong erfassungsNr, int zeitraumNr, int quelle)
		{
			ErfassungsNr = erfassungsNr;
			ZeitraumNr = zeitraumNr;
			hasAnhang = false;
			Quelle = quelle;
		}

		public bool HasAnhang
		{
			get { return hasAnhang; }
			internal set { hasAnhang = value; }
		}

		public int Sts
		{
			get { return sts; }
			set { sts = value; }
		}
	}
}
