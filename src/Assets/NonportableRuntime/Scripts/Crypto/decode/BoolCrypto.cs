/*
 * Stores a bool as 1 or 0 XORed with 10 and tick; reading undoes the XOR and compares with 1.
 */
using UnityEngine;

public class BoolCrypto : TCrypto<bool>
{
	
	public BoolCrypto()
	{
		Value = false;
	}
	
	public BoolCrypto( bool b )
	{
		Value = b;
	}

	protected override sealed bool Crypto_Get(long n)
	{				
		return ( ( n ^ 10 ^ tick ) == 1 );
	}
	

	protected override sealed long Crypto_Set(bool n)
	{
		return ( ( ( n ? 1 : 0 ) ^ 10 ^ tick ) );
	}
	
}
