/// <summary>
/// Stores an int XORed with 10 and the low 32 bits of tick; reading repeats the XOR and keeps 32
/// bits.
/// </summary>
public class IntCrypto : TCrypto<int> 
{

	public IntCrypto()
	{
		Value = 0;
	}
	
	public IntCrypto( int n )
	{
		Value = n;
	}
	protected override sealed int Crypto_Get(long n)
	{
		return (int) ( ( ( n ^ 10 ^ tick ) ) & 0xFFFFFFFF) ;
	}

	protected override sealed long Crypto_Set(int t)
	{
		return t ^ 10 ^ (int)( tick & 0xFFFFFFFF );
	}

}
