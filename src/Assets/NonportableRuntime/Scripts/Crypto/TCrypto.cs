/// <summary>
/// Stores a T as an encoded long together with a one-byte checksum, the two's complement of the sum
/// of its eight bytes. Subclasses supply Crypto_Set and Crypto_Get, keyed by tick. Reading with a
/// mismatched checksum calls NotifyCrack and returns default(T).
/// </summary>
public class TCrypto<T> : CryptoBase
{
	protected byte 	CheckCode;

	protected long InternalValue;

	protected long		tick;

	protected byte[] bytes = new byte[8];

	public TCrypto()
	{		
		tick = System.DateTime.Now.Ticks;
	}
	public T Value
	{
		get
		{
			if( GetChecksum( InternalValue ) != CheckCode )
			{

				NotifyCrack();
				
				return default(T);
			}

			return Crypto_Get( InternalValue );
		}
		
		set
		{
			InternalValue = Crypto_Set( value );
			CheckCode = GetChecksum( InternalValue );

		}
	}

	protected virtual T Crypto_Get(long n)
	{

		return default(T);
	}
	protected virtual long Crypto_Set(T t)
	{
		return 0;
	}
	
	private byte GetChecksum( long n )
	{
		byte check = 0;
		FastBitConv.GetBytes( n , bytes );	
		for( int i = 0 , length = bytes.Length ; i < length ; i ++ )
		{
			check = (byte) ( ( check + bytes[i] ) & 0xFF );
		}
		
		
		return (byte)( ( ( check ^ 0xFF ) + 0x01 ) & 0xFF ) ;
	}
}
