/*
 * Encodes a float by XORing each of its four bytes with 10 and the matching byte of tick, then
 * reading the result as an int widened to long. Decoding applies the same XOR to the low four
 * bytes of n and reinterprets them as a float. Both directions reuse the per-instance buffers.
 */
using System;
public class FloatCrypto : TCrypto<Single> 
{
	
	private byte[] buff0 = new byte[8];
	private byte[] buff1 = new byte[8];
	
	public FloatCrypto()
	{
		Value = 0;
	}
	
	public FloatCrypto( Single n )
	{
		Value = n;
	}
	protected override sealed Single Crypto_Get (long n)
	{	
		FastBitConv.GetBytes( n , buff0 );
		FastBitConv.GetBytes( tick , buff1 );
		for( int i = 0 ; i < 4 ; i ++ )
		{
			buff0[ i ] = (byte)( buff0[i] ^ 10 ^ buff1[ i ] );
		}
		
		return BitConverter.ToSingle( buff0 , 0 );

	}

	protected override sealed long Crypto_Set (Single n)
	{
		FastBitConv.GetBytes( n , buff0 );
		FastBitConv.GetBytes( tick , buff1 );
		for( int i = 0 ; i < 4 ; i ++ )
		{
			buff0[ i ] = (byte)( buff0[i] ^ 10 ^ buff1[ i ] );
		}
		
		return BitConverter.ToInt32( buff0 , 0 );
	}

}
