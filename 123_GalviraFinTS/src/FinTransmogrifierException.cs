using System;
using System.Text;


namespace Galvira.FinTS
{
	/// <summary>
	///    <para>Machine cruncher format exception.</para>
	/// </summary>
	[Serializable]
	public class FinTransmogrifierException : Exception
	{
		//_________________________________________________________________________________________
		//
		// Instance variables.

		private FinTransmogrifierExceptionCode	m_nCode;
		/// <summary>
		/// Both location fields stay 0 unless the three-argument constructor is used, so 0,0 may
		/// mean "no location".
		/// </summary>
		private int								m_nDEG;
		private int								m_nGD;


		//_________________________________________________________________________________________
		//
		// Instance constructors.


		/// <summary>
		///    Constructor.
		/// </summary>
		public FinTransmogrifierException(FinTransmogrifierExceptionCode nCode)
		{
			// The message is left to the base class default when no text is given.
			m_nCode			= nCode;
		}

		/// <summary>
		///    Constructor.
		/// </summary>
		public FinTransmogrifierException(FinTransmogrifierExceptionCode nCode, int nDEG, int nGD)
		{
			m_nCode			= nCode;
			m_nDEG			= nDEG;
			m_nGD			= nGD;
		}

		/// <summary>
		///    Constructor.
		/// </summary>
		public FinTransmogrifierException(FinTransmogrifierExceptionCode nCode, string sMessage) :
			base(sMessage)
		{
			m_nCode			= nCode;
		}

		/// <summary>
		///    Constructor.
		/// </summary>
		public FinTransmogrifierException(FinTransmogrifierExceptionCode nCode, string sMessage,
			Exception aInnerException) : base(sMessage,aInnerException)
		{
			m_nCode			= nCode;
		}


		//_________________________________________________________________________________________
		//
		// Instance properties.


		/// <summary>
		///    The enumerated exception code.
		/// </summary>
		public FinTransmogrifierExceptionCode Code
		{
			get { return m_nCode; }
		}

		/// <summary>
		///    The DEG is the location where the error occurred. Not necessarily meaningful.
		/// </summary>
		public int DEG
		{
			get { return m_nDEG; }
		}

		/// <summary>
		///    The GD is where the error occurred. Not necessarily meaningful.
		/// </summary>
		public int GD
		{
			get { return m_nGD; }
		}


		//_________________________________________________________________________________________
		//
		// Instance methods.
		


		/// <summary>
		///    Show a showable string version of this exception.
		/// </summary>
		public override string ToString()
		{
			// The builder is sized up front because the base ToString adds the stack trace, which
			// is often long.
			StringBuilder	aText = new StringBuilder(1000);

			aText.Append("FinTransmogrifierException\r\n");
			aText.Append("FinTransmogrifierExceptionCode: "); aText.Append(m_nCode); aText.Append("\r\n");

			// DEG and GD are printed even when they are 0 and carry no meaning.
			aText.Append(string.Format("DEG,GD: {0},{1}\r\n",m_nDEG,m_nGD));
			aText.Append("\r\n");
			aText.Append(base.ToString());
			return aText.ToString();
		}
	}
}
