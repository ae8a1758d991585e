using System;
using System.ComponentModel;

using Vallalia.Text;

namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// Notice that a work record was created. It carries the record's fields in a fixed binary
	/// layout shared by Serialize and Deserialize.
	/// </summary>
	[Serializable]
	[CLSCompliant(false)]
	public class NotifyMessageVorgangCreated : NotifyMessage, ILeaErfassung
	{
		#region Private Member

		private int bereichNr;
		int vorgangId;
		string adresscode;
		string auftragscode;
		decimal vzr;
		string status;
		string artikelNr;
		DateTime beginnDatum;
		int leistungsnummer;
		int sbNummer;
		TimeSpan zeit;
		decimal aufwand;
		int forRgFirma;
		int forRgNummer;
		byte forRgStatus;
		string text;
		int kategorieId;
		string gespraechspartner;
		int terminId;
		int aufgabeId;
		DateTime endeDatum;
		decimal menge;
		decimal sbSatz;
		decimal gegenstandswert;
		UInt64 kostenstelle;
		UInt64 kostentraeger;
		uint kanzleigruppe;
		decimal einzelbetrag;
		string zehntel;

		#endregion

		public NotifyMessageVorgangCreated()
		{
		}

		/// <summary>
		/// Copies every field directly, so the TerminId/AufgabeId exclusion in the setters does not
		/// apply here.
		/// </summary>
		public NotifyMessageVorgangCreated(int bereichNr, ILeaErfassung erfassung) : this()
		{
			if (erfassung == null) throw new ArgumentNullException("erfassung");

			this.bereichNr = bereichNr;

			vorgangId = erfassung.VorgangId;
			adresscode = erfassung.Adresscode;
			auftragscode = erfassung.Auftragscode;
			vzr = erfassung.VZR;
			status = erfassung.Status;
			artikelNr = erfassung.ArtikelNr;
			beginnDatum = erfassung.BeginnDatum;
			leistungsnummer = erfassung.Leistungsnummer;
			sbNummer = erfassung.SbNummer;
			zeit = erfassung.Zeit;
			aufwand = erfassung.Aufwand;
			forRgFirma = erfassung.ForRgFirma;
			forRgNummer = erfassung.ForRgNummer;
			forRgStatus = erfassung.ForRgStatus;
			text = erfassung.Text;
			kategorieId = erfassung.KategorieId;
			gespraechspartner = erfassung.Gespraechspartner;
			terminId = erfassung.TerminId;
			aufgabeId = erfassung.AufgabeId;
			endeDatum = erfassung.EndeDatum;
			menge = erfassung.Menge;
            sbSatz = erfassung.SbSatz;
			gegenstandswert = erfassung.Gegenstandswert;
            kostenstelle = erfassung.Kostenstelle;
            kostentraeger = erfassung.Kostentraeger;
            kanzleigruppe = erfassung.Kanzleigruppe;
			einzelbetrag = erfassung.Einzelbetrag;
			zehntel = erfassung.Zehntel;
		}


		#region public Properties

        /// <summary>
        /// Gets or sets the number of the bereich the vorgang belongs to.
        /// </summary>
        public int BereichNr
        {
            get { return bereichNr; }
            set { bereichNr = value; }
        }

        /// <summary>
        /// Gets or sets the Id of the created vorgang.
        /// </summary>
		public int VorgangId
		{
			get { return vorgangId; }
			set { vorgangId = value; }
		}

        /// <summary>
        /// Gets or sets the code of the address to which the vorgang relates.
        /// </summary>
        public string Adresscode
		{
			get { return adresscode; }
			set { adresscode = value; }
		}

        /// <summary>
        /// Gets or sets the ID of the LEA that the vorgang relates to.
        /// </summary>
        public int Leistungsnummer
		{
			get { return leistungsnummer; }
			set { leistungsnummer = value; }
		}

        /// <summary>
        /// Gets or sets the amount of work put into the vorgang.
        /// </summary>
		public decimal Aufwand
		{
			get { return aufwand; }
			set { aufwand = value; }
		}

        /// <summary>
        /// Gets or sets the amount of LEA  of the vorgang.
        /// </summary>
		public decimal Gegenstandswert
		{
			get { return gegenstandswert; }
			set { gegenstandswert = value; }
		}

        /// <summary>
        /// Gets or sets the number of tenths the vorgang has been rated.
        /// </summary>
		public string Zehntel
		{
			get { return zehntel; }
			set { zehntel = value; }
		}
		
        /// <summary>
        /// Gets or sets the first cost center to which the vorgang is assigned.
        /// </summary>
		[CLSCompliant(false)]
		public UInt64 Kostentraeger
		{
			get { return kostentraeger; }
			set { kostentraeger = value; }
		}

        /// <summary>
        /// Gets or sets the second cost center to which the vorgang is assigned.
        /// </summary>
		public UInt64 Kostenstelle
		{
			get { return kostenstelle; }
			set { kostenstelle = value; }
		}

        /// <summary>
        /// Gets or sets the Id of the group associated with the vorgang.
        /// </summary>
		public uint Kanzleigruppe
		{
			get { return kanzleigruppe; }
			set { kanzleigruppe = value; }
		}

        /// <summary>
        /// Gets or sets the Eurobetrag of the Vorgang.
        /// </summary>
		public decimal Einzelbetrag
		{
			get { return einzelbetrag; }
			set { einzelbetrag = value; }
		}

		/// <summary>
		/// The time set on Vorgang creation.
		/// </summary>
		public TimeSpan Zeit
		{
			get { return zeit; }
			set { zeit = value; }
		}

        /// <summary>
        /// Gets or sets the Vorgang's Menge.
        /// </summary>
        public decimal Menge
		{
			get { return menge; }
			set { menge = value; }
		}

        /// <summary>
        /// Gets or sets the number of the staff member to whom the vorgang belongs.
        /// </summary>
        public int SbNummer
		{
			get { return sbNummer; }
			set { sbNummer = value; }
		}

        /// <summary>
        /// Gets or sets the beginning of the period to which the vorgang relates.
        /// </summary>
        /// <remarks>
        /// Only the date component is relevant.
        /// </remarks>
		public DateTime BeginnDatum
		{
			get { return beginnDatum; }
			set { beginnDatum = value; }
		}

        /// <summary>
        /// Gets or sets the end of the period the vorgang relates to.
        /// </summary>
        /// <remarks>
        /// Only the date component is relevant.
        /// </remarks>
        public DateTime EndeDatum
		{
			get { return endeDatum; }
			set { endeDatum = value; }
		}

        /// <summary>
        /// Gets or sets the article number of the vorgang.
        /// </summary>
        public string ArtikelNr
		{
			get { return artikelNr; }
			set { artikelNr = value; }
		}

        /// <summary>
        /// Gets a string representing the state of the vorgang.
        /// </summary>
        /// <remarks>
        /// '0' = none,
        /// '1' = error,
        /// '2' = booked,
        /// '3' = billed,
        /// '4' = exported.
        /// </remarks>
        public string Status
		{
			get { return status; }
			set { status = value; }
		}

        /// <summary>
        /// Gets or sets the factor to increase the Aufwand to VZR.
        /// </summary>
        public decimal VZR
		{
			get { return vzr; }
			set { vzr = value; }
		}

        /// <summary>
        /// Gets or sets the code of the account to which the vorgang is linked.
        /// </summary>
        public string Auftragscode
		{
			get { return auftragscode; }
			set { auftragscode = value; }
		}

        /// <summary>
        /// Gets or sets the description text of the vorgang.
        /// </summary>
        public string Text
		{
			get { return text; }
			set { text = value; }
		}

        /// <summary>
        /// Gets or sets the name of the conversation partner for the vorgang.
        /// </summary>
        public string Gespraechspartner
		{
			get { return gespraechspartner; }
			set { gespraechspartner = value; }
		}

        /// <summary>
        /// Gets or sets the category of the vorgang.
        /// </summary>
        /// <remarks>
        /// 0 = none, 1 = contact record, 2 = visit, 3 = telephony
        /// </remarks>
        public int KategorieId
		{
			get { return kategorieId; }
			set { kategorieId = value; }
		}

        /// <summary>
        /// Gets or sets the Id of the task that is linked with the vorgang.
        /// </summary>
        public int AufgabeId
		{
			get { return aufgabeId; }
			// A task and an appointment are mutually exclusive. Setting a positive task id clears
			// the appointment id, because the wire format stores only one of them.
			set
			{
				aufgabeId = value;
				if (value > 0) terminId = 0;
			}
		}

        /// <summary>
        /// Gets or sets the Id of the appointment that is linked with the vorgang.
        /// </summary>
        public int TerminId
		{
			get { return terminId; }
			// A positive appointment id clears the task id. See AufgabeId.
			set
			{
				terminId = value;
				if (value > 0) aufgabeId = 0;
			}
		}

        /// <summary>
        /// Gets or sets the SbSatz of the vorgang.
        /// </summary>
        /// <remarks>
        /// Set to 0 to use the fee rate of the mitarbeiter.
        /// </remarks>
        public decimal SbSatz
		{
			get { return sbSatz; }
			set { sbSatz = value; }
		}

        /// <summary>
        /// Gets or sets the number of the company whose invoice the vorgang is linked to.
        /// </summary>
        /// <remarks>
        /// This value is only used when the vorgang is linked to an invoice by the atomic save operation.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public int ForRgFirma
		{
			get { return forRgFirma; }
			set { forRgFirma = value; }
		}

		/// <summary>
		/// Gets or sets the number of the invoice that is linked with the Vorgang.
		/// </summary>
		/// <remarks>
		/// This value is only used when the vorgang is linked to an invoice by the atomic save operation.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public int ForRgNummer
		{
			get { return forRgNummer; }
			set { forRgNummer = value; }
		}

		/// <summary>
		/// Gets or sets the status of the invoice that is linked to the Vorgang.
		/// </summary>
		/// <remarks>
		/// This value is only used when the vorgang is linked to an invoice by the atomic save operation.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public byte ForRgStatus
		{
			get { return forRgStatus; }
			set { forRgStatus = value; }
		}

		/// <summary>
		/// Converts the message's data to a compatible object.
		/// </summary>
		[CLSCompliant(false)]
		public T ConvertTo<T>() where T : ILeaErfassung, new()
		{
			var dest = new T();
			var srcProp = System.ComponentModel.TypeDescriptor.GetProperties(typeof(ILeaErfassung));
			var destProp = System.ComponentModel.TypeDescriptor.GetProperties(dest);

			foreach (System.ComponentModel.PropertyDescriptor p in srcProp)
			{
				var destDesc = destProp.Find(p.Name, ignoreCase: false);
				if (destDesc == null || destDesc.IsReadOnly) continue;

				if (destDesc.PropertyType == p.PropertyType)
				{
					destDesc.SetValue(dest, p.GetValue(this));
				}
				else if (destDesc.Converter.CanConvertFrom(p.PropertyType))
				{
					destDesc.SetValue(dest, destDesc.Converter.ConvertFrom(p.GetValue(this)));
				}
			}

			// Looked up by name so there is no hard reference. When T derives from that type, its
			// Id is set to the record id as well.
			var leaType = Type.GetType("Vallalia.Kanzlei.LeaErfassungBase, Vallalia", throwOnError: false);
			if (leaType != null && leaType.IsAssignableFrom(typeof(T)))
            {
                leaType.GetProperty("Id").SetValue(dest, vorgangId, null);
            }

            return dest;
		}

		#endregion

		#region Serializing

		internal override NotifyMessageIds MessageId
		{
			get { return NotifyMessageIds.VorgCreated; }
		}

		/// <summary>
		/// Field order and widths must match Serialize exactly. Any read past the end returns
		/// false, and fields read before the failure keep their new values.
		/// </summary>
		internal override bool Deserialize(byte[] data)
		{
			int pos = 0;

			if (!NotifyMessageSerializer.GetInt(data, ref pos, ref bereichNr)) return false;
			if (!NotifyMessageSerializer.GetInt(data, ref pos, ref vorgangId)) return false;
			if (!NotifyMessageSerializer.GetInt(data, ref pos, ref sbNummer)) return false;
			if (!NotifyMessageSerializer.GetInt(data, ref pos, ref leistungsnummer)) return false;
			if (!NotifyMessageSerializer.GetDateTime(data, ref pos, ref beginnDatum)) return false;
			if (!NotifyMessageSerializer.GetDateTime(data, ref pos, ref endeDatum)) return false;
			if (!NotifyMessageSerializer.GetTimeSpan(data, ref pos, ref zeit)) return false;
			if (!NotifyMessageSerializer.GetDecimal(data, ref pos, ref menge)) return false;
			if (!NotifyMessageSerializer.GetDecimal(data, ref pos, ref sbSatz)) return false;
			if (!NotifyMessageSerializer.GetDecimal(data, ref pos, ref aufwand)) return false;
			if (!NotifyMessageSerializer.GetDecimal(data, ref pos, ref gegenstandswert)) return false;
            if (!NotifyMessageSerializer.GetULong(data, ref pos, ref kostenstelle)) return false;
            if (!NotifyMessageSerializer.GetULong(data, ref pos, ref kostentraeger)) return false;
            if (!NotifyMessageSerializer.GetUInt(data, ref pos, ref kanzleigruppe)) return false;
            if (!NotifyMessageSerializer.GetInt(data, ref pos, ref kategorieId)) return false;
            if (!NotifyMessageSerializer.GetDecimal(data, ref pos, ref einzelbetrag)) return false;
			if (!NotifyMessageSerializer.GetInt(data, ref pos, ref forRgNummer)) return false;
			if (!NotifyMessageSerializer.GetInt(data, ref pos, ref forRgFirma)) return false;
			if (!NotifyMessageSerializer.GetByte(data, ref pos, ref forRgStatus)) return false;

			// VZR is sent in hundredths as an int, e.g. 1.25 is sent as 125 and read back as
			// 1.25m.
			int tmp = 0;
			if (!NotifyMessageSerializer.GetInt(data, ref pos, ref tmp)) return false;
			vzr = (tmp / 100m);

			if (!NotifyMessageSerializer.GetFixedLengthString(data, ref pos, ref status, 1)) return false;

			// Negative values hold a task id, e.g. -42 means AufgabeId 42. Zero or positive values
			// hold TerminId, and zero means neither is set.
			if (!NotifyMessageSerializer.GetInt(data, ref pos, ref tmp)) return false;
			if (tmp < 0) aufgabeId = -tmp;
			else terminId = tmp;

			// Fixed widths: Status takes 1 character and Zehntel takes 8.
			if (!NotifyMessageSerializer.GetFixedLengthString(data, ref pos, ref zehntel, 8)) return false;

			// The variable-length strings come last, in this order.
			if (!NotifyMessageSerializer.GetVarString(data, ref pos, ref adresscode)) return false;
			if (!NotifyMessageSerializer.GetVarString(data, ref pos, ref text)) return false;
			if (!NotifyMessageSerializer.GetVarString(data, ref pos, ref gespraechspartner)) return false;
			if (!NotifyMessageSerializer.GetVarString(data, ref pos, ref auftragscode)) return false;
			if (!NotifyMessageSerializer.GetVarString(data, ref pos, ref artikelNr)) return false;

			return true;
		}

		internal override byte[] Serialize()
		{
			// Base size for the fixed fields, plus the encoded bytes of each string.
			int sz = 150; // grobe Abschaetzung

			foreach (var str in new[] { Adresscode, Text, Gespraechspartner, Auftragscode, ArtikelNr })
			{
				if (string.IsNullOrEmpty(str)) continue;
				sz += System.Text.Encoding.Default.GetByteCount(str);
			}

			var result = new byte[sz];
			int pos = 0;

			NotifyMessageSerializer.AddBytes(result, ref pos, BereichNr);
			NotifyMessageSerializer.AddBytes(result, ref pos, VorgangId);
			NotifyMessageSerializer.AddBytes(result, ref pos, SbNummer);
			NotifyMessageSerializer.AddBytes(result, ref pos, Leistungsnummer);
			NotifyMessageSerializer.AddBytes(result, ref pos, BeginnDatum);
			NotifyMessageSerializer.AddBytes(result, ref pos, EndeDatum);
			NotifyMessageSerializer.AddBytes(result, ref pos, Zeit);
			NotifyMessageSerializer.AddBytes(result, ref pos, Menge);
			NotifyMessageSerializer.AddBytes(result, ref pos, SbSatz);
			NotifyMessageSerializer.AddBytes(result, ref pos, Aufwand);
			NotifyMessageSerializer.AddBytes(result, ref pos, Gegenstandswert);
			// Both ulong cost fields are written as decimals and read back with GetULong, so the
			// serializer must keep those two encodings matching.
			NotifyMessageSerializer.AddBytes(result, ref pos, (decimal)Kostenstelle);
			NotifyMessageSerializer.AddBytes(result, ref pos, (decimal)Kostentraeger);
			NotifyMessageSerializer.AddBytes(result, ref pos, (int)Kanzleigruppe);
			NotifyMessageSerializer.AddBytes(result, ref pos, KategorieId);
			NotifyMessageSerializer.AddBytes(result, ref pos, Einzelbetrag);
			NotifyMessageSerializer.AddBytes(result, ref pos, ForRgNummer);
			NotifyMessageSerializer.AddBytes(result, ref pos, ForRgFirma);
            NotifyMessageSerializer.AddBytes(result, ref pos, ForRgStatus);
			// Scaling by 100 and casting drops anything beyond two decimals, e.g. 1.257 is sent as
			// 125.
			NotifyMessageSerializer.AddBytes(result, ref pos, (int)(VZR * 100m));
			NotifyMessageSerializer.AddBytes(result, ref pos, Status, 1);
			// Encodes the task id as a negative number so one int holds either the task or the
			// appointment. The task wins when both are set.
			if (AufgabeId > 0) NotifyMessageSerializer.AddBytes(result, ref pos, -AufgabeId);
			else NotifyMessageSerializer.AddBytes(result, ref pos, TerminId);
			NotifyMessageSerializer.AddBytes(result, ref pos, Zehntel, 8);
			NotifyMessageSerializer.AddBytes(result, ref pos, Adresscode);
			NotifyMessageSerializer.AddBytes(result, ref pos, Text);
			NotifyMessageSerializer.AddBytes(result, ref pos, Gespraechspartner);
			NotifyMessageSerializer.AddBytes(result, ref pos, Auftragscode);
			NotifyMessageSerializer.AddBytes(result, ref pos, ArtikelNr);

			return result;
		}

		#endregion
	}
}
