/*
 * Plain data holder pairing a number and a counter with an entry text and a comment; every
 * property can be read and set, with no checks.
 */
namespace Vallalia.Fibu.OPOS
{
	public class ErfassungKorrektur
	{
		private long nummer;
		private string erfassungstext;
		private string kommentar;
        private int zaehler;

		public long Nummer
		{
			get { return nummer; }
			set { nummer = value; }
		}

		public string Erfassungstext
		{
			get { return erfassungstext; }
			set { erfassungstext = value; }
		}

		public string Kommentar
		{
			get { return kommentar; }
			set { kommentar = value; }
		}

		public int Zaehler
		{
			get { return zaehler; }
			set { zaehler = value; }
		}
	}
}
