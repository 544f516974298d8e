/*
 * Keeps the first awakened T as the shared instance and marks it to survive scene loads, while
 * copies that wake later destroy their own GameObject. Instance is null and Exists is false until
 * some Awake has run.
 */
using UnityEngine;

/// <summary>
/// A sample singleton, override Awake if you need to override its awake function.
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonDontDestoryUnity<T> : MonoBehaviour where T : SingletonDontDestoryUnity<T> {
	
	static SingletonDontDestoryUnity<T> mInstance ;
	bool mIsInit = false ;

	public static T Instance
	{
		get {
			return mInstance as T ;
		}
	}

	public static bool Exists { get ; private set ; }
	
	public bool IsInit { get { return mIsInit ;}}

	/// <summary>
	/// Make sure this function is called when you override its awake function.
	/// </summary>
	protected virtual void Awake()
	{

		// Destroying the whole GameObject also removes any other components on the duplicate.
		if( mInstance != null  ) {
			Destroy(gameObject) ;
			return ;
		}
		
		Exists =false ;
		mInstance = this ;
		Exists = true ;

		DontDestroyOnLoad(this) ;
		
		mIsInit =true ;
	}



	protected virtual void OnDestroy()
	{
		if( mInstance == this ) 
		{
			Exists = false ;
			mInstance = null ;

		}

	}
}
