/*
 * Holds a Unity object through a weak reference so the holder doesn't keep it alive; Target yields
 * null once the object is collected or isn't a T.
 */
using System;
using UnityEngine;

public class ssWeakRef<T> where T: UnityEngine.Object
{
	private WeakReference internalRef;
    public ssWeakRef(T target)
	{
		internalRef = new WeakReference(target);
	}
	
	public T Target 
	{
		get 
		{
			if (internalRef.Target != null)
			{
				T obj = internalRef.Target as T;
				return obj;
			}
			return (T)null; 
		}
		set
		{
			internalRef.Target = value;
		}
	}
    public bool IsValid
    {
        get
        {
            // Compares with Unity's null check, so a destroyed but uncollected object reads
            // invalid while IsAliveInMono may still be true.
            return Target != null;
        }
    }
	public bool IsAliveInMono { get { return internalRef.IsAlive; } }
}
