/*
 * Ad confirm panel; Init_AdActiveObject_Confirm takes a player, a price and a callback.
 */
using UnityEngine;

public class UI_AdActiveObject_Confirm : MonoBehaviour {
	public void Init_AdActiveObject_Confirm(CombatRole_Player player, int price, System.Action<bool> resultcb){
	}
}
