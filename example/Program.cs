// The host's part: builds the park scene that the scripts expect, then runs one frame of 0.1 s per input line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.AI;

// Reads standard input, runs one park frame per line and prints its status, until input ends or
// Application.quitting fires. Park's constructor resets the static Engine and builds the objects
// the scripts are wired to, and Frame turns a line into that frame's axes, keys and clicks. Since
// Engine is static, a second Park would wipe the first one's scene.
var park = new Park();
var quit = false;
// The flag is checked before each read, so a quit raised inside a frame still prints that frame's
// status and then ends the loop.
Application.quitting += () => quit = true;
for (string line; !quit && (line = Console.ReadLine()) != null;) Console.WriteLine(park.Frame(line));

public class Park {
	public GameObject player, camera, duck;
	public playerMovement movement;
	public PauseGame pause;
	public navWaddle waddle;
	public Start button;

	public Park() {
		Engine.Reset();
		player = new GameObject("Player");
		player.AddComponent<CharacterController>();
		movement = player.AddComponent<playerMovement>();
		movement.enabled = false;
		movement.shootforce = 250;
		movement.mainCamera = camera = Child("mainCamera", player, new Vector3(0, 1.6f, 0));
		movement.bread = Child("bread", camera, new Vector3(0, 0, 0.5f)).transform;
		var prefabs = new GameObject("Prefabs");
		// An inactive parent makes the bread template inactive in hierarchy, so frames and
		// FindGameObjectsWithTag skip it, while Instantiate copies have no parent and keep
		// activeSelf true, so thrown clones are live.
		prefabs.SetActive(false);
		movement.breadbullet = Child("Bread", prefabs, default);
		movement.breadbullet.tag = "Bread";
		movement.breadbullet.AddComponent<Rigidbody>();
		movement.breadbullet.AddComponent<Collider>().radius = 0.1f;
		movement.breadbullet.AddComponent<BulletExpire>();
		pause = new GameObject("PauseManager").AddComponent<PauseGame>();
		pause.canvas = new GameObject("PauseMenu").transform;
		pause.canvas.gameObject.SetActive(false);
		pause.start = new GameObject("StartPanel").transform;
		pause.player = player;
		duck = new GameObject("Duck");
		duck.transform.position = new Vector3(0, 0, 4);
		duck.AddComponent<NavMeshAgent>();
		duck.AddComponent<Animator>();
		var trigger = duck.AddComponent<Collider>();
		trigger.isTrigger = true;
		// With the bread's radius of 0.1 and the player's default of 0.5, bread within 2.1 units
		// and the player within 2.5 units of the duck overlap this trigger.
		trigger.radius = 2;
		waddle = duck.AddComponent<navWaddle>();
		waddle.Hearts = Child("Hearts", duck, default).AddComponent<ParticleSystem>();
		waddle.DestinationPoint = new GameObject("DestinationPoint");
		waddle.walkRadius = 5;
		button = new GameObject("StartButton").AddComponent<Start>();
	}

	static GameObject Child(string name, GameObject parent, Vector3 localPosition) {
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}

	// Items: Name=value holds an axis, start/resume/exit click a button, anything else is a key pressed.
	public string Frame(string line) {
		foreach (var item in line.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)) {
			var axis = item.Split('=');
			// Exactly one '=' marks an axis, read with the invariant culture so 0.5 parses under
			// any locale; axes and keys last one frame, since Engine.Frame clears them at its end.
			if (axis.Length == 2) Engine.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
			else if (item == "start") pause.StartCalls();
			else if (item == "resume") pause.Pause();
			else if (item == "exit") pause.Exit();
			else Engine.keys.Add(item);
		}
		Engine.Frame();
		return $"t={Time.time:F1} player={player.transform.position} facing={player.transform.forward} cursor={Cursor.lockState}"
			+ $"{(Cursor.visible ? " shown" : " hidden")} timeScale={Time.timeScale} menu={pause.canvas.gameObject.activeSelf}"
			+ $" bread={GameObject.FindGameObjectsWithTag("Bread").Length} duck={duck.transform.position}"
			+ $" Speed={duck.GetComponent<Animator>().GetFloat("Speed")} hearts={waddle.Hearts.isPlaying}";
	}
}
