/*
 * Builds prepaid top-up orders for a giro account and reads the provider list from the base
 * builder's parameters. The constructor passes one segment definition to Init. PrepaidProviders
 * turns the flat parameter list into provider records. Build checks the phone number and amount,
 * fills the order segment, then adds challenge and visualization data to the returned FinOrder.
 */
using System;
using Galvira.Swift;

namespace Galvira.FinTS
{
	public class FinPrepaidLoadBuilder : FinOrderBuilder
	{
		public FinPrepaidLoadBuilder( FinContact aContact ) : base( aContact, FinAcctTypeClass.Giro )
		{
			FinOrderSegmentInfo[] aOrderSegInfo =
			{
				new FinOrderSegmentInfo( "HKPPD", "HIPPDS", 1, 300 )
			};
			Init( aOrderSegInfo );
		}

		public FinPrepaidProvider[] PrepaidProviders
		{
			get 
			{ 
				// Rounds up, because each provider takes seven parameters: 14 parameters give 20/7
				// = 2 providers, and a partial trailing group still counts as one.
				int nNumItems = ( ParameterCount + 6 ) / 7;
				FinPrepaidProvider[] tItems = new FinPrepaidProvider[nNumItems];
				for ( int i = 0; i < nNumItems; ++i )
				{
					FinPrepaidProvider tItem = new FinPrepaidProvider();
					// Parameters are 1-based here, so provider 0 reads 1–7 and provider 1 reads
					// 8–14.
					int j = 1 + i * 7;
					tItem.ProviderNum = GetIntegerParameter( j );
					tItem.ProviderName = GetStringParameter( j + 1 );
					tItem.ProductName = GetStringParameter( j + 2 );
					tItem.ArbitraryAmountAllowed = GetBoolParameter( j + 3 );
					tItem.MinLoadAmount = GetIntegerParameter( j + 4 );
					tItem.MaxLoadAmount = GetIntegerParameter( j + 5 );

					int iFixedLoadAmountIdx = j + 6;
					string sFixedLoadAmounts = GetStringParameter( iFixedLoadAmountIdx );
					// Null or empty leaves FixedLoadAmounts unset. "10;20" becomes [10, 20].
					// int.Parse throws on any non-numeric part, including the empty one a trailing
					// semicolon leaves.
					if ( sFixedLoadAmounts != null && sFixedLoadAmounts != "" )
					{
						string[] sAmounts = sFixedLoadAmounts.Split( ';' );
						int[] lFixedLoadAmounts = new int[sAmounts.Length];
						for ( int k = 0; k < lFixedLoadAmounts.Length; ++k )
						{
							lFixedLoadAmounts[k] = int.Parse( sAmounts[k] );
						}
						tItem.FixedLoadAmounts = lFixedLoadAmounts;
					}

					tItems[i] = tItem;
				}

				return tItems;
			}
		}

		public FinOrder Build( FinAcct aOrderAcct, int nProviderNum, 
							   string sPhoneNumber, SwiftAmt tLoadAmount )
		{
			if ( null == sPhoneNumber )
			{
				throw new ArgumentNullException();
			}
			// The phone number must be 1 to 35 characters long and pass FinUtil.IsDigits.
			if ( sPhoneNumber == "" || !FinUtil.IsDigits( sPhoneNumber ) || sPhoneNumber.Length > 35 )
			{
				throw new ArgumentException();
			}

			// Allows amounts above zero up to and including 999, whatever the currency.
			if ( tLoadAmount.Value <= 0M || tLoadAmount.Value > 999M )
			{
				throw new ArgumentOutOfRangeException();
			}

			FinSegment tOrderSeg = BuildOrderSegment( aOrderAcct );
			// Element 3 holds the provider, element 4 the phone number, and element 5 the amount
			// with its currency as the second part.
			tOrderSeg.SetIntegerElement( 3, 1, nProviderNum );
			tOrderSeg.SetStringElement( 4, 1, sPhoneNumber );
			tOrderSeg.SetDecimalElement( 5, 1, tLoadAmount.Value );
			tOrderSeg.SetStringElement( 5, 2, tLoadAmount.Currency );

			FinOrder tOrder = new FinOrder( tOrderSeg, "FinOrder" );
			tOrder.OrderAcct = aOrderAcct;
			tOrder.OrderAmount = tLoadAmount;

			// Use the first part of the phone number (up to 12 digits) as challenge and visualization parameter
			tOrder.OrderChallengeClass = 41;

			System.Text.StringBuilder sBuilder = new System.Text.StringBuilder( 12 );
			// Keeps digit characters only and stops at 12, so "0123456789012345" gives
			// "012345678901".
			for ( int i = 0; i < sPhoneNumber.Length && sBuilder.Length < 12; ++i )
			{
				char c = sPhoneNumber[i];
				if ( c >= '0' && c <= '9' )
				{
					sBuilder.Append( c );
				}
			}
			string sPhoneNumberPrefix = sBuilder.ToString();
			tOrder.OrderChallengeParameter = sPhoneNumberPrefix;

			tOrder.OrderVisualizationClass = 65;
			tOrder.AddOrderVisualizationParameter( new FinDataElement( tLoadAmount.Value ) );
			tOrder.AddOrderVisualizationParameter( new FinDataElement( aOrderAcct.BankCode ) );
			tOrder.AddOrderVisualizationParameter( new FinDataElement( aOrderAcct.AcctNo ) );
			tOrder.AddOrderVisualizationParameter( new FinDataElement( sPhoneNumberPrefix ) );

			return tOrder;
		}
	}
}
