/*
 * A component whose single method, taking a flag, does nothing.
 */
using UnityEngine;

public class UI_Finished : MonoBehaviour {
	public void Update_FinishedPanel(bool isWin){
	}
}
