/*
 * Collects per-entry ranks and amount-found flags that a search sets, then Analyze condenses them
 * into BestBetragIndex, BestIndex and MaxRank for COM clients; those three hold meaningful values
 * only after Analyze has run.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Vallalia
{
	[Guid("940C41F9-3B82-426E-86FF-BDDC58B6E672")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[DebuggerDisplay("{fileName} {BestBetragIndex} {BestIndex} {MaxRank}")]
	public class FibuFindResult : IFibuFindResult
	{
		private readonly string fileName;
		private readonly float[] ranks;
		private readonly bool[] betragFound;

		private int bestBetragIndex;
		private int bestIndex;
		private float maxRank;

		internal FibuFindResult(string fileName, int count)
		{
			this.fileName = fileName;
			ranks = new float[count];
			betragFound = new bool[count];
		}

		string IFibuFindResult.FileName
		{
			get { return fileName; }
		}

		int IFibuFindResult.Count
		{
			get { return ranks.Length; }
		}

		float IFibuFindResult.GetRank(int index)
		{
			return ranks[index];
		}

		public int BestBetragIndex
		{
			get { return bestBetragIndex; }
		}

		public int BestIndex
		{
			get { return bestIndex; }
		}

		public float MaxRank
		{
			get { return maxRank; }
		}

		internal void SetRank(int index, float value)
		{
			ranks[index] = value;
		}

		internal void SetBetragFound(int index, bool found)
		{
			betragFound[index] = found;
		}

		/// <summary>
		/// Picks a unique winner or -1: BestBetragIndex is set only when exactly one flag is true,
		/// and BestIndex only when a single entry holds the strict maximum above 0.
		/// </summary>
		internal void Analyze()
		{
			bestBetragIndex = -1;
			for (int i = 0; i < betragFound.Length; i++)
			{
				if (betragFound[i])
				{
					if (bestBetragIndex == -1)
					{
						bestBetragIndex = i;
					}
					else
					{
						bestBetragIndex = -1;
						break;
					}
				}
			}
			maxRank = 0;
			int newBestIndex = -1;
			for (int i = 0; i < ranks.Length; i++)
			{
				if (ranks[i] > maxRank)
				{
					maxRank = ranks[i];
					// A higher rank ends any earlier tie (-2), which was at a lower maximum; e.g.
					// ranks 2,2,3 give MaxRank 3 and BestIndex 2.
					newBestIndex = i;
				}
				else if (ranks[i] == maxRank)
				{
					// A tie at the current maximum marks -2; since maxRank starts at 0, all-zero
					// or negative ranks also end with -1, e.g. ranks 0,0 give BestIndex -1.
					newBestIndex = -2;
				}
			}
			if (newBestIndex == -2)
				bestIndex = -1;
			else
				bestIndex = newBestIndex;
		}
	}
}
