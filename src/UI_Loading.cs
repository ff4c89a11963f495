using UnityEngine;

public class UI_Loading : MonoBehaviour {
	// A run starts: its state is reset and the player carries the saved souls into it.
	public void InitLoading(){
		RuntimeDataManager.combatFieldData.ResetRuntimeData_CombatField();
		CombatFieldInfo.instance.mainPlayer.SetSoul(RuntimeDataManager.worldData.curSoul);
		UIManager.instance.ShowUI_CombatField();
	}
}
