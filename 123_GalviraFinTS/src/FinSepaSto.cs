using System.Net.Sockets;

using Galvira.Sepa;
using Galvira.FinTS.Persist;
using Galvira.FinTS.Forms;

using Debug = System.Diagnostics.Debug;


namespace Galvira.FinTS
{
	//_____________________________________________________________________________________________

	/// <summary>
	///    <para>A scheduled SEPA order.</para>
	/// </summary>
	public class FinSepaSto : FinSepaRemitt
	{
		/// <summary>
		/// Details are required for Validate to pass; an interruption is optional.
		/// </summary>
		private FinStoDetails		m_aDetails;
		private FinStoInterruption	m_aInterruption;
		/// <summary>
		/// These three flags only hold what the bank reported; this class does not enforce them.
		/// </summary>
		private bool				m_fModifyPossible;
		private bool				m_fInterruptPossible;
		private bool				m_fCancelPossible;
		

		/// <summary>
		///    Constructor.
		/// </summary>
		public FinSepaSto()
		{
		}

		/// <summary>
		///    Constructor.
		/// </summary>
		public FinSepaSto(FinAcct aAcct, SepaDocument aSepaDoc) : base(aAcct,aSepaDoc)
		{
		}


		/// <summary>
		///    Scheduled details.
		/// </summary>
		public FinStoDetails Details
		{
			get { return m_aDetails; }
			set { m_aDetails = value; }
		}

		/// <summary>
		///    Details about an interruption.
		/// </summary>
		public FinStoInterruption Interruption
		{
			get { return m_aInterruption; }
			set { m_aInterruption = value; }
		}

		/// <summary>
		///    True if bank says modification is possible.
		/// </summary>
		public bool ModifyPossible
		{
			get { return m_fModifyPossible; }
			set { m_fModifyPossible = value; }
		}

		/// <summary>
		///    True if bank says interrup is possible.
		/// </summary>
		public bool InterruptPossible
		{
			get { return m_fInterruptPossible; }
			set { m_fInterruptPossible = value; }
		}

		/// <summary>
		///    True if bank says cancel is possible.
		/// </summary>
		public bool CancelPossible
		{
			get { return m_fCancelPossible; }
			set { m_fCancelPossible = value; }
		}


		/// <summary>
		///    Returns true if the fields we inserted are valid.
		/// </summary>
		public bool Validate()
		{
			if (m_aDetails == null  ||  !m_aDetails.Validate())
				return false;
			// A missing interruption is valid; one that is present must validate itself.
			if (m_aInterruption != null  &&  !m_aInterruption.Validate())
				return false;
			return true;
		}
	}
}
