/*
 * Base component for active objects; it adds no members to MonoBehaviour.
 */
using UnityEngine;

public class ActiveObject_Base : MonoBehaviour {
}
