/*
 * A component whose single method has an empty body and does nothing.
 */
using UnityEngine;

public class UI_Title : MonoBehaviour {
	public void InitTitlePanel(){
	}
}
