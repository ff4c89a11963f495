/*
 * A component whose single method has an empty body and does nothing.
 */
using UnityEngine;

public class UI_MonsterLib_Manager : MonoBehaviour {
	public void Init_UIMonsterLib(){
	}
}
