/*
 * Ad loading panel; Init_ADLoading takes one active object.
 */
using UnityEngine;

public class UI_AdLoading : MonoBehaviour {
	public void Init_ADLoading(ActiveObject_Base activeObj){
	}
}
