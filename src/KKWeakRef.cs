/*
 * Holds a Unity object weakly, without keeping it from garbage collection. IsValid uses Unity's
 * null check, so a destroyed object counts as gone, while IsAliveInMono asks only the garbage
 * collector.
 */
using System;

public class KKWeakRef<T> where T : UnityEngine.Object
{
	public KKWeakRef(T target){

		internalRef=new WeakReference(target);
	}
	
	
	public T Target{
		
		get{

			if (internalRef.Target != null)
			{
				// If the stored object is not a T, the as cast yields null.
				return internalRef.Target as T;
			}
			return null;
		}
		set{
			internalRef.Target=value;
		}
	}
	
	public bool IsValid{
		get{
			return Target!=null;
		}
	}
	
	public bool IsAliveInMono{
		get{
			return internalRef.IsAlive;
		}
	}
	
	private WeakReference internalRef;
	
}
