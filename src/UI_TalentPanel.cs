/*
 * A component with two methods, both with empty bodies that do nothing.
 */
using UnityEngine;

public class UI_TalentPanel : MonoBehaviour {
	public void Init_TalentPanel(){
	}
	public void Update_TalentPanel(bool isRefresh){
	}
}
