/*
 * Lazily creates a host object whose Update ticks TweenLite each frame once instance is first
 * read.
 */
using UnityEngine;

public class TweenLiteUtils:MonoBehaviour
{
	
	static TweenLiteUtils _instance;
	public static TweenLiteUtils instance 
	{ 
		get {
			if(_instance==null)
			{
				GameObject go=new GameObject("TweenLit");
				_instance=go.AddComponent<TweenLiteUtils>();
			}
			return _instance;
		} 
	}

	
	void Update()
	{		
		TweenLite.Update();
	}
	
}
