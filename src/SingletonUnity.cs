/*
 * Tracks the most recently awakened T as the shared instance. It does not survive scene loads and
 * is cleared only when the current instance is destroyed.
 */
using UnityEngine;

/// <summary>
/// A sample singleton, override Awake if you need to override its awake function.
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonUnity<T> : MonoBehaviour where T : SingletonUnity<T> {
	
	static SingletonUnity<T> mInstance ;


	public static T Instance
	{
		get {
			return mInstance as T ;
		}
	}

	public static bool Exists { get ; private set ; }

	/// <summary>
	/// Make sure this function is called when you override its awake function.
	/// </summary>
	protected virtual void Awake()
	{
		if( mInstance == null ) {
			mInstance = this ;
			Exists = true ;
		} else if(mInstance != this){
			Debug.LogWarning("Two Instance"+ typeof( T).ToString()) ;
			// A newer copy wins: only the older component is destroyed, its GameObject stays, and
			// Exists stays true.
			Destroy(mInstance) ;
			mInstance = this ;
		} 
	}
	
	protected virtual void OnDestroy()
	{
		if( mInstance == this ) {
			Exists = false ;
			mInstance = null ;
		}
	}
}
