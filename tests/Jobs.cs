/*
 * Each test drives the park scene through Park.Frame and checks what the scripts leave in the
 * scene, the cursor and Time. Frames repeats one input line, Until runs empty frames until a
 * condition holds, and Bread and Speed read the thrown bread count and the duck's animator value.
 */
using UnityEngine;
using Xunit;

// One class, so the tests never share the static engine at the same time.
public class Jobs {
	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts from a freshly reset engine.
	/// </summary>
	readonly Park park = new();
	int Bread => GameObject.FindGameObjectsWithTag("Bread").Length;
	float Speed => park.duck.GetComponent<Animator>().GetFloat("Speed");

	void Frames(int count, string line = "") {
		for (var i = 0; i < count; i++) park.Frame(line);
	}

	void Until(System.Func<bool> done) {
		// Capped at 300 frames, which is 30 s of game time, so a condition that is never met fails
		// the next assert instead of hanging.
		for (var i = 0; i < 300 && !done(); i++) park.Frame("");
	}

	[Fact]
	public void StartButtonHandsOverControl() {
		park.Frame("Vertical=1");
		Assert.Equal(0, park.player.transform.position.z);
		park.Frame("start");
		Assert.False(park.pause.start.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.True(park.movement.enabled);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
	}

	[Fact]
	public void WalkFollowsFacingAtSpeed() {
		park.Frame("start");
		// The test expects 0.2 units per 0.1 s frame: five frames reach z = 1, the turn makes the
		// player face +x, and one more frame adds 0.2 to x.
		Frames(5, "Vertical=1");
		park.Frame("Mouse X=45");
		park.Frame("Vertical=1");
		Assert.Equal(0.2f, park.player.transform.position.x, 3);
		Assert.Equal(1, park.player.transform.position.z, 3);
	}

	[Fact]
	public void MouseTurnsPlayerAndPitchesOnlyCamera() {
		park.Frame("start");
		park.Frame("Mouse X=45,Mouse Y=45");
		Assert.Equal(1, park.player.transform.forward.x, 3);
		Assert.Equal(0, park.player.transform.forward.y, 3);
		Assert.Equal(1, park.camera.transform.forward.y, 3);
	}

	[Fact]
	public void ClickThrowsBreadAlongSpawnFacingAndItRests() {
		park.Frame("start");
		park.Frame("Mouse X=45");
		park.Frame("mouse 0");
		var bread = GameObject.FindGameObjectsWithTag("Bread")[0];
		Assert.Equal(1, bread.transform.forward.x, 3);
		Assert.Equal(5, bread.GetComponent<Rigidbody>().velocity.x, 3);
		Frames(10);
		Assert.Equal(0, bread.transform.position.y);
		Assert.Equal(0, bread.GetComponent<Rigidbody>().velocity.magnitude);
		Assert.True(bread.transform.position.x > 3);
	}

	[Fact]
	public void ThrownBreadExpiresAfterTenSeconds() {
		// With the duck inactive, nothing eats the bread; thrown at t = 0.2 s, it still counts as
		// one at t = 10.1 s and is gone three frames later.
		park.duck.SetActive(false);
		park.Frame("start");
		park.Frame("mouse 0");
		Frames(99);
		Assert.Equal(1, Bread);
		Frames(3);
		Assert.Equal(0, Bread);
	}

	[Fact]
	public void BClearsThrownBreadAndThrowingGoesOn() {
		park.Frame("start");
		Frames(2, "mouse 0");
		Assert.Equal(2, Bread);
		park.Frame("b");
		Assert.Equal(0, Bread);
		park.Frame("mouse 0");
		Assert.Equal(1, Bread);
	}

	[Fact]
	public void EscapeAndResumeTogglePause() {
		park.Frame("start");
		park.Frame("escape");
		Assert.True(park.pause.canvas.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.False(park.movement.enabled);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Cursor.visible);
		park.Frame("escape");
		Assert.False(park.pause.canvas.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.True(park.movement.enabled);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		park.Frame("escape");
		park.Frame("resume");
		Assert.False(park.pause.canvas.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		// playerMovement's backup gives the cursor back even without the pause manager.
		park.pause.enabled = false;
		park.Frame("start");
		park.Frame("escape");
		Assert.True(Cursor.visible);
	}

	[Fact]
	public void ExitButtonQuits() {
		var quit = false;
		Application.quitting += () => quit = true;
		park.Frame("exit");
		Assert.True(quit);
	}

	[Fact]
	public void HandWiredStartButtonDestroysItsTarget() {
		var target = new GameObject("Target");
		// SendMessage runs onClick at once through reflection, but the target is marked destroyed
		// only at the end of a frame, where Engine.Frame handles pending Destroy calls.
		park.button.gameObject.SendMessage("onClick", target);
		park.Frame("");
		Assert.False(target);
	}

	[Fact]
	public void DuckWaitsInGameTimeWalksToMarkerAndIdles() {
		park.Frame("");
		park.Frame("escape");
		// At timeScale 0, Time.time stands still, so 200 paused frames must not start the walk.
		Frames(200);
		Assert.Equal(0, Speed);
		park.Frame("escape");
		Until(() => Speed == 1);
		Assert.InRange(Time.time, 5.1f, 14.3f);
		var marker = park.waddle.DestinationPoint.transform.position;
		Assert.Equal(0, marker.y);
		Assert.InRange((marker - park.duck.transform.position).magnitude, 0, 5);
		Until(() => Speed == 0);
		var arrived = Time.time;
		Frames(15);
		// Exact equality holds because the stub's agent lands exactly on a target that is less
		// than one step away.
		Assert.Equal(marker.x, park.duck.transform.position.x);
		Assert.Equal(marker.z, park.duck.transform.position.z);
		Until(() => Speed == 1);
		Assert.InRange(Time.time - arrived, 4.9f, 14.1f);
	}

	[Fact]
	public void DuckNoticesOnlyBread() {
		Random.InitState(1); // with this seed the duck decides not to eat
		// Two units from the duck, the player's 0.5 collider overlaps the duck's trigger of radius
		// 2, so NomNom staying false shows that the player is not taken for bread.
		park.player.transform.position = new Vector3(0, 0, 2);
		park.Frame("start");
		Assert.False(park.waddle.NomNom);
		park.Frame("mouse 0");
		Frames(15);
		Assert.True(park.waddle.NomNom);
		Assert.Equal(1, Bread);
	}

	[Fact]
	public void DuckEatsRestingBreadAndTogglesHearts() {
		Random.InitState(0); // with this seed the duck chooses both breads
		park.Frame("start");
		park.Frame("mouse 0");
		Frames(15);
		Assert.Equal(0, Bread);
		Assert.Equal(0.2f, park.duck.transform.position.x);
		Assert.False(park.waddle.NomNom);
		Assert.True(park.waddle.Hearts.isPlaying);
		park.Frame("mouse 0");
		Frames(15);
		Assert.Equal(0, Bread);
		Assert.False(park.waddle.Hearts.isPlaying);
	}
}
