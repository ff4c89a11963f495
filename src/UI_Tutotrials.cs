/*
 * A component whose single method has an empty body and does nothing.
 */
using UnityEngine;

public class UI_Tutotrials : MonoBehaviour {
	public void StartTutorial(System.Action cb){
	}
}
