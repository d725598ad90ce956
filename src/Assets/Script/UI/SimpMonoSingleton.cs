/*
 * Keeps one static instance per T; subclasses register it through SetStPointer, and Instance
 * returns null until then.
 */
using UnityEngine;

/// <summary>
/// 简单MonoBehaviour实现的单例，不用于创建
/// </summary>
public class SimpMonoSingleton<T> : MonoBehaviour 
{
    private static T m_pSinglet;
	
	public static T Instance
	{
		get
		{
			return m_pSinglet;
		}
	}
	
	public void SetStPointer(T pT)
	{
		m_pSinglet = pT;
	}
}
