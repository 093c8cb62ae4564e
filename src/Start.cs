/*
 * Defines a component whose handler destroys whichever game object is passed in.
 */
using UnityEngine;


public class Start : MonoBehaviour {


	void onClick (GameObject obj) {
		Destroy (obj);

	}
	
}
