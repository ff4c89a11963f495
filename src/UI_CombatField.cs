/*
 * Combat field panel; GameScene puts the CombatFieldInfo object beneath it.
 */
using UnityEngine;

public class UI_CombatField : MonoBehaviour {
}
