/*
 * Player role with a soul count and a 2D position; SetSoul overwrites the soul count.
 */
using UnityEngine;

public class CombatRole_Player : MonoBehaviour {
	public int soul;
	public Vector2 positionV2;

	public void SetSoul(int value){
		soul = value;
	}
}
