using UnityEngine;

/// <summary>
/// The combat field of a run: its main player and the loot lying on it.
/// </summary>
public class CombatFieldInfo : MonoBehaviour {
	public static CombatFieldInfo instance;
	public CombatRole_Player mainPlayer;

	void Awake(){
		instance = this;
	}

	// Each dropped item becomes an object on the field at the position, named after its item id.
	public void AddLoot(StaticData_LootItem item,int count,Vector2 position){
		for(int i = 0; i < count;++i){
			GameObject go = new GameObject(item.itemId.ToString());
			go.transform.SetParent(transform);
			go.GetComponent<RectTransform>().anchoredPosition = position;
		}
	}
}
