using UnityEngine;


// This fun little class freezes time, then with a simple switch back to "one" time acceleration. 
//Also toggles the player movement and the cursor. 
public class PauseGame : MonoBehaviour {
		public Transform canvas;
		public Transform start;
		public GameObject player;



	void Update () {
		if (Input.GetKeyDown ("escape")) {
			Pause ();
		}
	}

	public void Pause () {

		// The canvas being active is the only pause state, so each call flips between paused and
		// running.
		if (canvas.gameObject.activeInHierarchy == false) { // if bool is false
			canvas.gameObject.SetActive (true); // gets Component of the object to track, then sets it to true...
			// A time scale of zero also stalls WaitForSeconds, so duck delays wait out the pause.
			Time.timeScale = 0; // stops the game.
			player.GetComponent<playerMovement> ().enabled = false;
			Cursor.lockState = CursorLockMode.None; // unlocks the cursor
			Cursor.visible = true;


		} else {
				canvas.gameObject.SetActive (false);
				Time.timeScale = 1;
			player.GetComponent<playerMovement> ().enabled = true;
			Cursor.lockState = CursorLockMode.Locked;
			// The cursor stays visible after resuming, unlike StartCalls which hides it.
			Cursor.visible = true;
		}
	}

	public void Exit() {
		Application.Quit();
	}
	/// <summary>
	/// Unpauses the same way as resuming but hides the start panel and the cursor.
	/// </summary>
	public void StartCalls() {
		start.gameObject.SetActive(false);
		Time.timeScale = 1;
		player.GetComponent<playerMovement> ().enabled = true;
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
	}
}
