/*
 * Hands out GameObjects by Resources path and reuses recycled ones. GetObjectByResPath records the
 * path of each new instance in pathOf. RecycleObject hides the object, parents it under the pool
 * and files it by that recorded path.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses objects made from Resources prefabs: recycled objects wait, inactive, for their path.
/// </summary>
public class ObjectPool : MonoBehaviour {
	public static ObjectPool instance;
	private Dictionary<string, List<Transform>> pool = new Dictionary<string, List<Transform>>();
	private Dictionary<Transform, string> pathOf = new Dictionary<Transform, string>();

	void Awake(){
		instance = this;
	}

	public GameObject GetObjectByResPath(string path,bool isUnused){
		List<Transform> waiting;
		if(pool.TryGetValue(path,out waiting) && waiting.Count > 0){
			// Last in, first out: the most recently recycled object is reused first.
			Transform t = waiting[waiting.Count - 1];
			waiting.RemoveAt(waiting.Count - 1);
			t.gameObject.SetActive(true);
			return t.gameObject;
		}
		GameObject go = Instantiate(Resources.Load(path,typeof(GameObject)) as GameObject);
		go.SetActive(true);
		pathOf[go.transform] = path;
		return go;
	}

	public void RecycleObject(Transform t){
		t.gameObject.SetActive(false);
		t.SetParent(transform);
		// Only transforms created by GetObjectByResPath have an entry in pathOf; for any other
		// transform this lookup throws KeyNotFoundException.
		if(!pool.ContainsKey(pathOf[t])){
			pool.Add(pathOf[t],new List<Transform>());
		}
		pool[pathOf[t]].Add(t);
	}
}
