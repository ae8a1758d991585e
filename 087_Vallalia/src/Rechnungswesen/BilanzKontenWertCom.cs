/*
 * Holds the balance-sheet amounts of one account for COM callers. These are the opening balance,
 * the debit and credit of the annual movements and the debit and credit of the reclassifications.
 * Each stored property is a plain get/set pair with no checks. Saldo is not stored but computed
 * from the other amounts on every read.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Stellt alle Bilanzrelevanten Betragswerte eines Kontos dar.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("FFB47255-8B93-454D-A214-F1539A90CA41")]
	[Serializable()]
	public class BilanzKontenWertCom : IComBilanzKontenwert
	{
		#region POCOs

		public int KontoNummer
		{
			get { return (this.kontoNummer); }
			set { this.kontoNummer = value; }
		} private int kontoNummer;

        public short Typ
        {
            get { return (this.typ); }
            set { this.typ = value; }
        } private short typ;

        public decimal EB
        {
            get { return (this.eb); }
            set { this.eb = value; }
        } private decimal eb;

        public decimal JvzSoll
        {
            get { return (this.jvzSoll); }
            set { this.jvzSoll = value; }
        } private decimal jvzSoll;

        public decimal JvzHaben
        {
            get { return (this.jvzHaben); }
            set { this.jvzHaben = value; }
        } private decimal jvzHaben;

        public decimal UmbSoll
        {
            get { return (this.umbSoll); }
            set { this.umbSoll = value; }
        } private decimal umbSoll;

        public decimal UmbHaben
        {
			get { return (this.umbHaben); }
			set { this.umbHaben = value; }
        } private decimal umbHaben;

        public decimal Saldo
        {
            // Opening balance plus the net of each debit/credit pair. For example, EB 100, JvzSoll
            // 50, JvzHaben 20, UmbSoll 0 and UmbHaben 10 give 100 + 30 - 10 = 120.
            get { return (this.EB + (this.JvzSoll - this.JvzHaben) + (this.UmbSoll - this.UmbHaben)); }
        }

        /// <summary>
        /// The backing field starts as String.Empty, so the getter returns a non-null string until
        /// a caller assigns null.
        /// </summary>
        public string KontoBezeichnung
        {
            get { return (this.kontoBezeichnung); }
            set { this.kontoBezeichnung = value; }
        } private string kontoBezeichnung = String.Empty;

        #endregion POCOs

    }
}
