/*
 * A component whose single method has an empty body and does nothing.
 */
using UnityEngine;

public class UI_Pause : MonoBehaviour {
	public void InitUI_Pause(){
	}
}
