/*
 * Turns the response segments of a building-savings movements order into a contract number, a
 * currency, an opening and a closing balance, and a list of movements. OnExecuteComplete walks
 * every response segment. The header fields are overwritten on each pass, so the last segment's
 * values remain, while movements from all segments keep adding to one list. InsertScrollRef writes
 * the scroll reference into element 5 of the order segment.
 */
using System;
using System.Collections.Generic;

using Galvira.FinTS;
using Galvira.FinTS.Formats.Swift;
using Galvira.Swift;

namespace Galvira.FinTS
{
	public class FinBuildingSavingsMvmts : FinOrder
	{
		//
		// Result fields
		//
		private String m_sContractNumber;
		private String m_sContractCurrency;
		private SwiftBalance m_aOpeningBalance;
		private SwiftBalance m_aClosingBalance;
		private List<FinBuildingSavingsMvmt> m_vMvmts;

		public FinBuildingSavingsMvmts(FinSegment aDKBUM)
		  : base(aDKBUM, "FinBuildingSavingsMvmts")
		{
			// Created empty so that BuildingSavingsMvmts returns an empty array, not null, before
			// any response is parsed.
			m_vMvmts = new List<FinBuildingSavingsMvmt>();
		}

		public String ContractNumber
		{
			get { return m_sContractNumber; }
		}

		public String ContractCurrency
		{
			get { return m_sContractCurrency; }
		}

		public SwiftBalance OpeningBalance
		{
			get { return m_aOpeningBalance; }
		}

		public SwiftBalance ClosingBalance
		{
			get { return m_aClosingBalance; }
		}

        public FinBuildingSavingsMvmt[] BuildingSavingsMvmts
        {
            // ToArray builds a new array, so callers cannot add to or remove from the internal
            // list.
            get { return m_vMvmts.ToArray(); }
        } // BuildingSavingsMvmts

		protected override void OnExecuteComplete()
		{
			SwiftBalance aBalance;
			int nDEG;
			String sCurrency;
            FinBuildingSavingsMvmt aMvmt;

			foreach (FinSegment aSeg in this.ResponseSegments)
			{
				// Reassigned for every segment, so with several response segments only the last
				// one's header values are kept.
				m_sContractNumber = aSeg.GetStringElement(2, 1);
				m_sContractCurrency = aSeg.GetStringElement(3, 1);
				m_aOpeningBalance = aSeg.GetBalance(4, 1);
				m_aClosingBalance = aSeg.GetBalance(5, 1);

				nDEG = aSeg.MaxDEG;
				// A missing contract currency falls back to "EUR" for the movements only;
				// ContractCurrency itself stays null.
				sCurrency = (m_sContractCurrency != null ? m_sContractCurrency : "EUR");
				// Each data element from 6 up to MaxDEG becomes one movement. If MaxDEG is below
				// 6, the segment adds none.
				for (int i = 6; i <= nDEG; i++)
				{
                    aMvmt = new FinBuildingSavingsMvmt(aSeg, i, sCurrency);
                    m_vMvmts.Add(aMvmt);
				} // for
			} // foreach
		}

		protected override Boolean InsertScrollRef(String sScrollRef)
		{
			this.OrderSegment.SetStringElement(5, 1, sScrollRef);
			return true;
		}

    } // FinBuildingSavingsMvmts
} // Galvira.FinTS
