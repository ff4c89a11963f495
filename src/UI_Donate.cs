/*
 * Donate panel; Update_Donate takes the donate NPC object.
 */
using UnityEngine;

public class UI_Donate : MonoBehaviour {
	public void Update_Donate(ActiveObject_Donate donateNPC){
	}
}
