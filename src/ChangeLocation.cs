/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.AI;

public class ChangeLocation : MonoBehaviour {
}
