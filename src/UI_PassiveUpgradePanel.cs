/*
 * A component whose single method has an empty body and does nothing.
 */
using UnityEngine;

public class UI_PassiveUpgradePanel : MonoBehaviour {
	public void Update_PassiveUpgradePanel(){
	}
}
