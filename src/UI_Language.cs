/*
 * A component with no members, so attaching it adds no behavior.
 */
using UnityEngine;

public class UI_Language : MonoBehaviour {
}
