/*
 * Generic lazy singleton base. Instance returns the cached object of type T, or, when the cache is
 * null, searches the loaded objects for one and caches it.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;

	/// <summary>
	/// インスタンスを返す
	/// </summary>
	public static T Instance
	{
		get
		{
            if( instance == null )
			{
                // The search runs only while the cache is null. When nothing is found, an error is
                // logged and null is returned.
                instance = ( T )FindObjectOfType( typeof( T ) );

    			if (instance == null)
    			{
    				Debug.LogError( "An instance of " + typeof (T) + " is needed in the scene, but there is none.");
    			}
		    }
            return instance;
		}
	}
}
