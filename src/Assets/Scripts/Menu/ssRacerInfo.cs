/*
 * Wraps a racer ID, storing it as a signed int inside an IntCrypto.
 */
using UnityEngine;
using Protocol;

public class ssRacerInfo
{
	private IntCrypto _ID = new IntCrypto();
	
	public ssRacerInfo(uint inID)
	{
		this._ID.Value = (int)inID;
	}

	public int ID
	{
		get { return _ID.Value; }
	}

}
