/*
 * Keeps one static callback shared by every TCrypto type; NotifyCrack invokes it when one is set.
 */
using UnityEngine;

public class CryptoBase 
{
	public static CrackHandler crackHandler;
	
	protected static void NotifyCrack()
	{
		if( crackHandler != null ) crackHandler();
	}
	
}
