/*
 * Stores a long XORed with 0x12345678 and the full tick; applying the same XOR a second time
 * restores the value.
 */
using System;
public class LongCrypto : TCrypto<long> 
{

	public LongCrypto()
	{
		Value = 0;
	}
	
	public LongCrypto( Int64 n )
	{
		Value = n;
	}
	protected override sealed Int64 Crypto_Get(long n)
	{
		return (Int64)( ( n ^ 0x12345678 ^ tick ) ) ;
	}
	
	protected override sealed long Crypto_Set(Int64 t)
	{
		return (Int64)( t ^  0x12345678 ^ tick );
	}
	
}
