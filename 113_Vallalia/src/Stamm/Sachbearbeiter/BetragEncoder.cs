/*
 * Packs a non-negative money amount into an int as whole cents and unpacks it again. EncodeBetrag
 * keeps the three low cent bytes and stores them in bytes 1 to 3, in one of six orders. Byte 0
 * carries the order number in its top three bits and a random four-bit key in its low bits. All
 * four bytes are masked with XOR constants, and bytes 1 to 3 also with the key. DecodeBetrag reads
 * byte 0 first, then undoes the masks and the reordering.
 */
using System;
using System.Text;

namespace Vallalia.Stamm.Sachbearbeiter
{
   internal static class BetragEncoder
   {
      /// <summary>
      /// Returns decimal value.
      /// </summary>
      public static decimal DecodeBetrag( int encodedBetrag )
      {
         // Zero maps to zero in both directions, matching EncodeBetrag.
         if (encodedBetrag == 0)
            return 0;
         
         // BitConverter uses the platform byte order, and the encoder uses the same calls, so
         // bytes round-trip on one machine.
         byte[] betragValue = BitConverter.GetBytes( encodedBetrag);
         byte[] newBetragValue = new byte[4];

         // Step 1: Decode 
         betragValue[0] = (byte)( betragValue[0] ^ 228 );

         byte check = (byte)( betragValue[0] & 0x0F );
         // Copies the key nibble into both halves, so key 3 gives 0x33.
         check += (byte)(check * 16);
         
         betragValue[1] = (byte)( betragValue[1] ^ 72 ^ check );
         betragValue[2] = (byte)( betragValue[2] ^ 8 ^ check );
         betragValue[3] = (byte)( betragValue[3] ^ 19 ^ check );

         // Shifting by 5 drops bit 4 and keeps three bits. A value of 0 or 7 matches no case, so
         // newBetragValue stays all zero and 0 is returned.
         int index = ( (betragValue[0] & 0xF0) >> 5 );

         // STEP 2
         switch (index)
         {
            case 1:
               {
                  newBetragValue[0] = betragValue[1];
                  newBetragValue[1] = betragValue[2];
                  newBetragValue[2] = betragValue[3];
                  break;
               }
            case 2:
               {
                  newBetragValue[0] = betragValue[1];
                  newBetragValue[2] = betragValue[2];
                  newBetragValue[1] = betragValue[3];
                  break;
               }
            case 3:
               {
                  newBetragValue[1] = betragValue[1];
                  newBetragValue[0] = betragValue[2];
                  newBetragValue[2] = betragValue[3];
                  break;
               }
            case 4:
               {
                  newBetragValue[1] = betragValue[1];
                  newBetragValue[2] = betragValue[2];
                  newBetragValue[0] = betragValue[3];
                  break;
               }
            case 5:
               {
                  newBetragValue[2] = betragValue[1];
                  newBetragValue[0] = betragValue[2];
                  newBetragValue[1] = betragValue[3];
                  break;
               }
            case 6:
               {
                  newBetragValue[2] = betragValue[1];
                  newBetragValue[1] = betragValue[2];
                  newBetragValue[0] = betragValue[3];
                  break;
               } 

         }// switch

         // Byte 3 is never set, so the result is 0 to 16777215 cents.
         int intValue = BitConverter.ToInt32( newBetragValue, 0);

         return (decimal) intValue / 100;
      }
   
      /// <summary>
      /// Inverse of <see cref="DecodeBetrag"/> (SaveSachbearbeiter calls it): stores the cents
      /// in three bytes, in one of the six orders, masked with a random key.
      /// </summary>
      public static int EncodeBetrag( decimal betrag )
      {
         if (betrag == 0)
            return 0;

         // Rounds to whole cents, so 2.345 becomes 235. Only three bytes are stored, which sets
         // the upper bound.
         int cents = (int)decimal.Round( betrag * 100, MidpointRounding.AwayFromZero );
         if (cents < 0 || cents > 0xFFFFFF)
            throw new ArgumentOutOfRangeException( nameof(betrag) );

         byte[] value = BitConverter.GetBytes( cents );
         int index, key;
         // Random is not thread-safe, so its shared instance is locked.
         lock (random)
         {
            // The upper bounds are exclusive, so index is 1 to 6 and key is 0 to 15. Because they
            // are random, one amount yields different ints on each call.
            index = random.Next( 1, 7 );
            key = random.Next( 0, 16 );
         }

         // Orders as in DecodeBetrag: order[i] is the cent byte stored at position i + 1.
         int[] order = orders[index - 1];
         byte check = (byte)( key + key * 16 );
         byte[] result = new byte[4];
         // For example, index 2 and key 3 give (64|3)^228 = 0xA7. Decoding gives 0xA7^228 = 0x43,
         // so key 3 and index 2.
         result[0] = (byte)( ( ( index << 5 ) | key ) ^ 228 );
         result[1] = (byte)( value[order[0]] ^ 72 ^ check );
         result[2] = (byte)( value[order[1]] ^ 8 ^ check );
         result[3] = (byte)( value[order[2]] ^ 19 ^ check );
         return BitConverter.ToInt32( result, 0 );
      }

      private static readonly Random random = new Random();

      private static readonly int[][] orders = {
         new[] { 0, 1, 2 }, new[] { 0, 2, 1 }, new[] { 1, 0, 2 },
         new[] { 1, 2, 0 }, new[] { 2, 0, 1 }, new[] { 2, 1, 0 } };
   }
}
