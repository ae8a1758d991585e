using System;
using System.Security.Authentication;

using Galvira.Sepa;
using Galvira.SmartCard.Express;
using Galvira.FinTS.Forms;
using Galvira.FinTS.Persist;


namespace Galvira.FinTS
{
	//_____________________________________________________________________________________________

	/// <summary>
	///    <para>A TAN (Transaction AuthentiNumber) request.</para>
	/// </summary>
	public class FinTan : FinOrder
	{
		private FinOrder				m_aAssocOrder;
		private int						m_nTanProcess;
		private FinTanProcessParameters	m_aTanProc;
		private FinTanInfo				m_aTanInfo;
		private FinChallengeInfo		m_aChallengeInfo;


		/// <summary>
		///    Constructor.
		/// </summary>
		public FinTan(FinOrder aAssocOrder, int nTanProcess, FinSegment aTanOrderSegment,
			FinTanProcessParameters aTanProc) : base(aTanOrderSegment, "FinTan")
		{
			m_aAssocOrder						= aAssocOrder;
			m_nTanProcess						= nTanProcess;
			m_aTanProc							= aTanProc;
		}


		/// <summary>
		///    The associated order, if any.
		/// </summary>
		public FinOrder AssociatedOrder
		{
			get { return m_aAssocOrder; }
		}

		/// <summary>
		///    The TAN process, 1, 2, or 3; or 0 if unknown.
		/// </summary>
		public int TanProcess
		{
			get { return m_nTanProcess; }
		}

		/// <summary>
		///    The info returned on a TAN process 1 or 2 acquisition.
		/// </summary>
		public FinTanInfo TanInfo
		{
			get { return m_aTanInfo; }
		}

		/// <summary>
		///    The challenge info returned on a TAN process 2 acquisition.
		/// </summary>
		public FinChallengeInfo ChallengeInfo
		{
			get { return m_aChallengeInfo; }
		}


		/// <summary>
		///    Parse some of the data out of the bank's response. Especially the TAN info.
		/// </summary>
		protected override void OnExecuteComplete()
		{
			foreach (FinSegment aSegment in this.ResponseSegments)
			{
				if (aSegment.Type == "HITAN")
				{
					// This value is read but not used; the TAN process given in the constructor
					// decides how response segments are passed on.
					int				nTanProcessCopy = aSegment.GetIntegerElement(2,1);
					m_aTanInfo									= new FinTanInfo();
					m_aChallengeInfo							= new FinChallengeInfo();

					FinByteBuffer	aOrderSegmentHash			= aSegment.GetBinaryElement(3,1);
					if (aOrderSegmentHash != null)
						m_aTanInfo.OrderSegmentHash				= aOrderSegmentHash.ToArray();

					m_aTanInfo.OrderRef							= aSegment.GetStringElement(4,1);

					int				nElement					= 5;

					string			sChallenge					= aSegment.GetStringElement(nElement,1);
					nElement									+= 1;
					if (sChallenge != null)
					{
						// A "CHLGUC  " prefix is followed by a 4-digit length and that many
						// characters of HHDUC data. Example: "CHLGUC  0005ABCDEtext" gives
						// ChallengeHHDUC "ABCDE" and leaves "text".
						if (sChallenge.StartsWith("CHLGUC  ")  &&  sChallenge.Length > 12)
						{
							int nLength							= FinUtil.TryParseInt32(sChallenge.Substring(8,4),0);
							// The challenge must hold at least 12 + nLength characters, so data that
							// fills the string exactly to its end is also split off. An unparsable length
							// becomes 0 and leaves the challenge as it is.
							if (nLength > 0  &&  sChallenge.Length >= 12 + nLength)
							{
								m_aChallengeInfo.ChallengeHHDUC	= sChallenge.Substring(12,nLength);
								sChallenge						= sChallenge.Substring(12 + nLength); 
							}
						}
						// After the HHDUC block, a "CHLGTEXT" prefix plus 4 more characters, 12 in
						// all, is removed, leaving the readable challenge text.
						if (sChallenge.StartsWith("CHLGTEXT")  &&  sChallenge.Length > 12)
							sChallenge							= sChallenge.Substring(12);
					}
					// The HTML form keeps the <br> tags; only Challenge gets line breaks in their
					// place.
					m_aChallengeInfo.ChallengeHTML				= sChallenge;
					if (sChallenge != null  &&  m_aTanProc.ChallengeStructd)
					{
						string sHTML							= Environment.NewLine;
						sChallenge								= sChallenge.Replace("<br>",sHTML); 
					}
					m_aChallengeInfo.Challenge					= sChallenge;

					// From segment version 4 on, a binary challenge element comes next, and every
					// later field shifts by one.
					if (aSegment.Version >= 4)
					{
						FinByteBuffer aChallengeBinary			= aSegment.GetBinaryElement(nElement,1);
						nElement								+= 1;
						m_aChallengeInfo.ChallengeBinary		= aChallengeBinary;

                        // Use the data as ASCII text if it is shorter than 256 bytes,
                        // otherwise extract the matrix code.
                        if (aChallengeBinary != null)
                        {
                            // A short binary challenge becomes the HHDUC text and replaces any
                            // value found in the string challenge.
                            if (aChallengeBinary.Length < 256)
                            {
                                string sMatrix128xASCII = aChallengeBinary.ToString();
                                m_aChallengeInfo.ChallengeHHDUC = sMatrix128xASCII;
                            }
                            else
                            {
                                m_aChallengeInfo.ChallengeMatrixCode= _ExtractMatrixCode(aChallengeBinary);
                            }
                        }
					}

					// Expiry date and time are two parts of one element, so the index moves up
					// only once.
					m_aChallengeInfo.ChallengeExpiryDate		= aSegment.GetDateElement(nElement,1);
					m_aChallengeInfo.ChallengeExpiryTime		= aSegment.GetTimeElement(nElement,2);
					nElement									+= 1;
					m_aTanInfo.TanListNumber					= aSegment.GetStringElement(nElement,1);
					nElement									+= 1;

					// Version 1 has an extra-info field where later versions carry the BEN, so
					// each version reads a different layout.
					if (aSegment.Version == 1)
					{
						m_aTanInfo.TanExtraInfo					= aSegment.GetStringElement(nElement,1);
						nElement								+= 1;
					}

					if (aSegment.Version >= 2)
					{
						m_aTanInfo.BEN							= aSegment.GetStringElement(nElement,1);
						nElement								+= 1;
					}

					if (aSegment.Version >= 3)
					{
						m_aTanInfo.TanMediaName					= aSegment.GetStringElement(nElement,1);
						nElement								+= 1;
					}
				}
				else if (m_aAssocOrder != null  &&  m_nTanProcess == 2)
				{
					//____________________________
					// Only for TAN process 2.
					// The response segments of the associated order arrive together with
					// the response to the TAN request, so they are handed on to that order.
					//
					m_aAssocOrder.AddResponseSegment(aSegment);
				}
			}

			// With TAN process 2 the associated order only counts as executed once this TAN reply
			// arrives, and it shares this reply's status segment.
			if (m_aAssocOrder != null  &&  m_nTanProcess == 2)
			{
				m_aAssocOrder.SetStatusSegment(StatusSegment);
				m_aAssocOrder.SetExecuted();
			}
		}


		private static byte[] _ExtractMatrixCode(FinByteBuffer aBuf)
		{
			try
			{
				byte[]	vb = aBuf.Bytes;
				int		ibEnd = aBuf.Offset + aBuf.Length;
				int		ib = aBuf.Offset;

				// The matrix code starts with a 16-bit length.
				if (ib + 2 > ibEnd) return null;
				// The length is big-endian: bytes 0x01 0x02 give 258.
				int		nLength = vb[ib]*256 + vb[ib+1];
				ib += 2;

				// Skip the block of that length.
				if (ib + nLength > ibEnd) return null;
				ib += nLength;

				// It is followed by the 16-bit length of the HHDUC matrix code.
				if (ib + 2 > ibEnd) return null;
				int		nHHDUCLength = vb[ib]*256 + vb[ib+1];
				ib += 2;
				// Return HHDUC matrix code, unconverted!
				if (ib + nHHDUCLength > ibEnd) return null;
				byte[]	vbHHDuc = new byte[nHHDUCLength];
				Buffer.BlockCopy(vb,ib,vbHHDuc,0,nHHDUCLength);
				return vbHHDuc;
			}
			catch
			{
				return null;
			}
		}
	}
}
