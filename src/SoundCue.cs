using UnityEngine;

public class SoundCue {
	const float LIFE = 2f;

	// Plays the Resources sound prefab and destroys it after its life; without a prefab nothing
	// plays.
	public static void PlayPrefabAndDestroy(string path){
		GameObject prefab = Resources.Load(path,typeof(GameObject)) as GameObject;
		if(prefab == null){
			return;
		}
		GameObject go = Object.Instantiate(prefab);
		Object.Destroy(go,LIFE);
	}
}
