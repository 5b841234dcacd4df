/*
 * Checks how the game talks to its host: result and top activities recorded by
 * AndroidJavaObject.calls, Time.timeScale, app pause and resume, and the touch and manager
 * messages. Each test loads level 0 and drives it with Game's frame, throw and press helpers.
 * Because a restart or reload replaces the manager object, tests keep a reference and compare it
 * by identity to see whether the level came back.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class HostTests {
	[Fact]
	public void A_game_over_on_Android_opens_the_result_screen_3_seconds_later_and_not_in_the_editor() {
		// The same flow is run on Android and then in the editor, reloading the level each time.
		foreach (bool editor in new[] { false, true }) {
			Game.Load(editor);
			// Throwing in a 20..150 yaw window is the wrong way, so the game ends on this throw.
			Game.Throw(20, 150);
			AndroidJavaObject.calls.Clear();
			// Nothing is sent 2.9 seconds after the game over; by 3.1 seconds the result activity
			// has started.
			Game.Run(2.9f);
			Assert.Empty(AndroidJavaObject.calls);
			Game.Run(0.2f);
			// In the editor no call is made and the game keeps running at timeScale 1. On Android
			// the score 0 is sent and the game freezes.
			Assert.Equal(editor ? new string[0] : new[] { "startActivityResult(0)" }, AndroidJavaObject.calls);
			Assert.Equal(editor ? 1 : 0, Time.timeScale);
		}
		// A miss after a run: the result carries the distance the score shows.
		Game.Load();
		Transform man = GameObject.Find("stickman").transform;
		Game.ThrowAndHoldRun();
		Game.Run(0.4f);
		// Letting go of run after 0.4 seconds makes the run miss the catch.
		Engine.Release();
		AndroidJavaObject.calls.Clear();
		Game.Run(6.1f);
		Assert.True(man.position.x < -1);
		// The distance is the stickman's -x, written with the invariant culture so the decimal
		// separator doesn't depend on the machine.
		Assert.Equal(new[] { "startActivityResult(" + (-man.position.x).ToString(CultureInfo.InvariantCulture) + ")" }, AndroidJavaObject.calls);
	}

	[Fact]
	public void moveToTop_starts_the_top_activity() {
		Game.Load();
		AndroidJavaObject.calls.Clear();
		// Like the result screen, leaving for the top activity freezes time.
		GameObject.Find("GameManager").SendMessage("moveToTop");
		Assert.Equal(new[] { "static startTopActivity()" }, AndroidJavaObject.calls);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void The_pause_menu_pauses_shows_the_manual_resumes_and_restarts() {
		Game.Load();
		Game.Throw(210, 300);
		Game.Run(0.1f);
		// Pause is pressed mid-flight, after a good throw, so it interrupts a live round.
		Game.Press("pause");
		Assert.Equal(0, Time.timeScale);
		Game.Run(0);
		Game.Press("manual");
		Game.Run(0);
		// The manual is drawn over the whole 1280x720 screen.
		Assert.Equal(new Rect(0, 0, 1280, 720), Game.Drawn("manual").rect);
		Game.Press("back");
		// Going back from the manual leaves the pause menu running again at full speed.
		Assert.Equal(1, Time.timeScale);
		foreach (string leave in new[] { "resume", "top" }) {
			Game.Run(0);
			GameObject manager = GameObject.Find("GameManager");
			Game.Press("pause");
			Game.Run(0);
			Game.Press(leave);
			Assert.Equal(1, Time.timeScale);
			// Only "top" reloads the level, which gives a new GameManager. Resume keeps the same
			// one.
			Assert.Equal(leave == "top", GameObject.Find("GameManager") != manager);
		}
	}

	[Fact]
	public void Coming_back_to_the_app_resumes_or_after_a_game_over_reloads_the_level() {
		Game.Load();
		Game.Run(1);
		GameObject manager = GameObject.Find("GameManager");
		// The app going to the background and coming back.
		Engine.Pause(true);
		Assert.Equal(0, Time.timeScale);
		Engine.Pause(false);
		Assert.Equal(1, Time.timeScale);
		Assert.Same(manager, GameObject.Find("GameManager"));
		Game.Throw(20, 150);
		// Running 3.1 seconds after the wrong-way throw reaches the game-over point, so coming
		// back from the background reloads the level instead of resuming.
		Game.Run(3.1f);
		Engine.Pause(true);
		Engine.Pause(false);
		Assert.Equal(1, Time.timeScale);
		Assert.NotSame(manager, GameObject.Find("GameManager"));
	}

	[Fact]
	public void Touch_actions_log_and_removeParent_detaches_the_managers_dolls() {
		Game.Load();
		GameObject touch = GameObject.Find("TouchHandler");
		Assert.Contains("throw action", Game.Log(() => touch.SendMessage("throwAction")));
		Assert.Contains("run action", Game.Log(() => touch.SendMessage("runAction")));
		GameObject manager = GameObject.Find("GameManager");
		// The doll is found as a child of the manager, looked up by name.
		Transform child = manager.transform.FindChild("zoombie");
		manager.SendMessage("removeParent");
		Assert.Null(child.parent);
	}
}
