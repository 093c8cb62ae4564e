using UnityEngine;

public class playerMovement : MonoBehaviour {
	public float speed = 2;
	public float sensitivity = 2;
	float frontBack;
	float leftRight;
	CharacterController player;
	public GameObject mainCamera;
	float rotX;
	float rotY;
	public GameObject breadbullet;
	public Transform bread;
	public float shootforce =1;

	void Start () {
		player = GetComponent<CharacterController> ();
		Cursor.visible = false;
	}
	

void Update () {
		//moves character
		frontBack = Input.GetAxis ("Vertical") * speed;
		leftRight = Input.GetAxis ("Horizontal") * speed;
		Vector3 movement = new Vector3 (leftRight, 0, frontBack);
		// Rotates the input into the player's facing, so forward follows where the body turns.
		movement = transform.rotation * movement;
		player.Move (movement * Time.deltaTime);
		//sets mouse controll
		rotX = Input.GetAxis ("Mouse X") * sensitivity;
		rotY = Input.GetAxis ("Mouse Y") * sensitivity;
		transform.Rotate (0, rotX, 0);// in y axis so it rotates the player
		// Pitch goes on the camera only, so the controller never tilts; it has no clamp.
		mainCamera.transform.Rotate (-rotY, 0, 0);
		if (Input.GetMouseButtonDown (0)) { //mouse left press
			// Spawned at the bread transform and facing its way, so the throw follows the camera's
			// aim.
			GameObject thrownBread = (GameObject)Instantiate (breadbullet, bread.position, bread.rotation); 
			// AddForce uses the default force mode, so shootforce scales with the bread
			// Rigidbody's mass.
			thrownBread.GetComponent<Rigidbody> ().AddForce (bread.forward * shootforce); // very basic shooting, but someone seemed really upset that 
																					// I wasn't throwing the code intensive shooting into the game. 
		}
		//Some supporting calls
		if (Input.GetKeyDown ("escape")) {
			Cursor.visible = true; // a backup if the pause manager doesn't work, 
								   //gives back the cursor, thus it is a supporting operating call. 
		}
		if (Input.GetKeyDown("b")) {
		foreach (GameObject thrown in GameObject.FindGameObjectsWithTag("Bread")) Destroy(thrown); // If they stab an arrow or chair into a huge pile of breadbullets, 
							  // This will reset the field of bread before a crash. 
		}

	}
}
