/*
 * A component whose single method has an empty body and does nothing.
 */
using UnityEngine;

public class UI_RentPetManager : MonoBehaviour {
	public void Init_UIRentPet(){
	}
}
