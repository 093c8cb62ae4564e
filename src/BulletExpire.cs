/*
 * Schedules its own game object for destruction once a configurable delay has passed.
 */
using UnityEngine;

public class BulletExpire : MonoBehaviour {

	/// <summary>
	/// Seconds from Start until the object is destroyed.
	/// </summary>
	public float expirationTime = 10.0f;

	void Start () {
		Destroy (gameObject, expirationTime);
	}
}
