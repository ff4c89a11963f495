/*
 * A component whose single method ignores its boss data and does nothing.
 */
using UnityEngine;

public class UI_ShowBoss : MonoBehaviour {
	public void UpdateShowBoss(StaticData_RoleItem bossData){
	}
}
