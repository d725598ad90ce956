/// <summary>
/// Writes the raw in-memory bytes of a primitive value to the start of target through a pointer
/// cast, with no new array allocated for each call. Byte order follows the machine. target must
/// hold at least the value's size, for example eight bytes for long or double; bool writes a single
/// byte, 1 or 0.
/// </summary>
public static class FastBitConv
{

	public static void GetBytes(bool value, byte[] target )
	{
		target[ 0 ] = value ? (byte) 1 : (byte) 0;
	}

	public static unsafe void GetBytes(char value, byte[] target)
	{
		fixed(byte* numRef = target)
			*((char*) numRef) = value;
	}

	public static unsafe void GetBytes(short value, byte[] target)
	{
		fixed (byte* numRef = target)
			*((short*) numRef) = value;
	}

	public static unsafe void GetBytes(int value, byte[] target)
	{
		
		fixed(byte* numRef = target)
			*((int*) numRef) = value;
	}

	public static unsafe  void GetBytes(long value, byte[]  target)
	{
		fixed(byte* numRef = target)
			*((long*) numRef) = value;
	}

	public static unsafe void GetBytes(float value, byte[]  target)
	{
		fixed(byte* numRef = target)
			*((float*) numRef) = value;
	}

	public static unsafe void GetBytes(double value, byte[] target)
	{
		fixed(byte* numRef = target)
			*((double*) numRef) = value;
	}
}
