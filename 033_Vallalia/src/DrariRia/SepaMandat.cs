using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia
{
	/// <summary>
	/// Business object SepaMandat: a SEPA direct debit mandate given for a bank account
	/// (Bankverbindung), with its mandate reference and the date it was signed.
	/// </summary>
	[Serializable]
	public class SepaMandat : BaseObject
	{
		private Bankverbindung _bankverbindung;
		private long _bankverbindungId;
		private string _mandatsReferenz;
		private DateTime _datumSignatur;
		private string _sequenceType;
		private DateTime _datumEndeMandat;

		public SepaMandat()
		{
		}

		/// <summary>The bank account the mandate is given for.</summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Bankverbindung Bankverbindung
		{
			get { return _bankverbindung; }
			set
			{
				if (!ReferenceEquals(_bankverbindung, value))
				{
					_bankverbindung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bankverbindung"));
				}
			}
		}

		/// <summary>The id of the bank account; the set Bankverbindung's id when there is one.</summary>
		public virtual long BankverbindungId
		{
			get { return _bankverbindung?.Id ?? _bankverbindungId; }
			set
			{
				if (_bankverbindungId != value)
				{
					_bankverbindungId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BankverbindungId"));
				}
			}
		}

		/// <summary>The mandate reference (Mandatsreferenz) that identifies the mandate to the bank.</summary>
		[Required(true)]
		public virtual string MandatsReferenz
		{
			get { return _mandatsReferenz; }
			set
			{
				if (_mandatsReferenz != value)
				{
					_mandatsReferenz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MandatsReferenz"));
				}
			}
		}

		/// <summary>The day the mandate was signed.</summary>
		[DisplayFormat("dd.MM.yyyy")]
		[TypeConverter(typeof(DateConverter))]
		public virtual DateTime DatumSignatur
		{
			get { return _datumSignatur; }
			set
			{
				if (_datumSignatur != value)
				{
					_datumSignatur = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DatumSignatur"));
				}
			}
		}

		/// <summary>The SEPA sequence type of the mandate ("CORE", "B2B"; null: none given).</summary>
		public virtual string SequenceType
		{
			get { return _sequenceType; }
			set
			{
				if (_sequenceType != value)
				{
					_sequenceType = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SequenceType"));
				}
			}
		}

		/// <summary>The day the mandate ends (DateTime.MinValue: no end given).</summary>
		[DisplayFormat("dd.MM.yyyy")]
		[TypeConverter(typeof(DateConverter))]
		public virtual DateTime DatumEndeMandat
		{
			get { return _datumEndeMandat; }
			set
			{
				if (_datumEndeMandat != value)
				{
					_datumEndeMandat = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DatumEndeMandat"));
				}
			}
		}

		private DateTime _datumErsteLastschrift;
		private DateTime _datumLetzteLastschrift;

		/// <summary>The day of the first direct debit on the mandate (MinValue: not used yet).</summary>
		[DisplayFormat("dd.MM.yyyy")]
		[TypeConverter(typeof(DateConverter))]
		public virtual DateTime DatumErsteLastschrift
		{
			get { return _datumErsteLastschrift; }
			set
			{
				if (_datumErsteLastschrift != value)
				{
					_datumErsteLastschrift = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DatumErsteLastschrift"));
				}
			}
		}

		/// <summary>The day of the latest direct debit on the mandate.</summary>
		[DisplayFormat("dd.MM.yyyy")]
		[TypeConverter(typeof(DateConverter))]
		public virtual DateTime DatumLetzteLastschrift
		{
			get { return _datumLetzteLastschrift; }
			set
			{
				if (_datumLetzteLastschrift != value)
				{
					_datumLetzteLastschrift = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DatumLetzteLastschrift"));
				}
			}
		}

		public override string ToString()
		{
			return MandatsReferenz ?? string.Empty;
		}
	}
}
