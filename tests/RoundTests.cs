/*
 * Plays whole rounds: the 3-2-1 countdown, spinning, throws inside and outside the yaw window,
 * running and slowing, catching, the doll landing, timing out, the score and the ground tiles.
 * Each test loads level 0 and drives it through Game's helpers, then reads the scene, the draw
 * list and the console log. The last theory sets the doll's private end flags by reflection to
 * check which end state wins when several are set together.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoundTests {
	/// <summary>
	/// Both are looked up on every use, because a new round or reload replaces the objects.
	/// </summary>
	static GameManager Manager => Game.FindObject<GameManager>();
	static GameObject Man => GameObject.Find("stickman");

	[Fact]
	public void Countdown_draws_3_2_1_a_second_each_then_the_stickman_spins() {
		Game.Load();
		// Each digit is checked halfway through its second, then the rest of that second is run.
		foreach (string digit in new[] { "digit3", "digit2", "digit1" }) {
			Game.Run(0.5f);
			Assert.Equal("Label", Game.Drawn(digit)?.kind);
			Game.Run(0.5f);
		}
		// At 3.2 seconds the countdown is gone and the stickman is in status 1, spinning with the
		// rotate animation and start sound.
		Game.Run(0.2f);
		Assert.Null(Game.Drawn("digit1"));
		Assert.Equal(1, Man.GetComponent<StickMan>().getStatus());
		Assert.Equal("rotate", Man.animation.playing);
		Assert.True(Man.GetComponent<StickMan>().mStartSound.isPlaying);
		Assert.NotNull(GameObject.Find("throwHintText"));
		Assert.NotNull(Game.Drawn("throw"));
	}

	[Fact]
	public void A_throw_inside_the_yaw_window_sends_the_doll_toward_minus_x_and_switches_cameras() {
		Game.Load();
		GameObject doll = Game.Doll();
		// Throwing in the 210..300 yaw window counts as a good throw.
		Game.Throw(210, 300);
		Assert.Null(doll.transform.parent);
		Assert.True(doll.rigidbody.useGravity);
		Assert.True(doll.GetComponent<CapsuleCollider>().enabled);
		// The doll flies up and toward negative x, the way the stickman then runs.
		Assert.True(doll.rigidbody.velocity.x < 0 && doll.rigidbody.velocity.y > 0);
		Assert.False(doll.GetComponent<Zoombie>().throwWrongAngle());
		Assert.False(GameObject.Find("EndCam").camera.enabled);
		Assert.True(GameObject.Find("RunCam").camera.enabled);
		// RunCam follows the stickman as its child, and EndCam stays off.
		Assert.Equal(Man.transform, GameObject.Find("RunCam").transform.parent);
	}

	[Fact]
	public void A_throw_outside_the_yaw_window_is_the_wrong_way_and_ends_the_game() {
		Game.Load();
		Game.Throw(20, 150);
		Assert.True(Game.Doll().GetComponent<Zoombie>().throwWrongAngle());
		// The loss is logged on the frame after the throw.
		Assert.Contains("lose - wrong angle", Game.Log(() => Game.Run(0)));
		Assert.NotNull(GameObject.Find("gameoverText"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Holding_run_runs_and_releasing_it_slows_the_stickman_on_device_and_in_editor(bool editor) {
		// Runs once on device and once in the editor, since input can differ between them.
		Game.Load(editor);
		Game.ThrowAndHoldRun();
		Game.Run(0.3f);
		StickMan man = Man.GetComponent<StickMan>();
		// Status 3 is running, with the run sound playing.
		Assert.Equal(3, man.getStatus());
		Assert.True(man.mRunSound.isPlaying);
		// Running has cleared the tiles tagged rightbackground.
		Assert.Empty(GameObject.FindGameObjectsWithTag("rightbackground"));
		float speed = man.rigidbody.velocity.x;
		Assert.True(speed < 0);
		Engine.Release();
		Game.Run(0.2f);
		Assert.Equal(4, man.getStatus());
		// Releasing gives status 4 and drag 2, so the negative x speed shrinks toward zero.
		Assert.Equal(2, man.rigidbody.drag);
		Assert.True(man.rigidbody.velocity.x > speed);
	}

	[Fact]
	public void Catching_the_doll_wins_and_the_next_round_starts_with_the_distance_carried() {
		Game.Load();
		GameObject doll = Game.Doll();
		Game.Throw(210, 300);
		Game.Run(0.1f);
		GameObject next = Manager.nextGameText.gameObject;
		// Run is held while the stickman is more than 0.5 behind the doll on x, and released
		// otherwise, for at most 200 frames or until the next-round text shows. For example, with
		// the stickman at -4 and the doll at -6, -4 > -5.5, so run is held.
		for (int i = 0; i < 200 && !next.activeInHierarchy; i++) {
			if (Man.transform.position.x > doll.transform.position.x + 0.5f)
				Engine.Hold(new Vector2(1100, 630));
			else
				Engine.Release();
			Game.Run(0);
		}
		Engine.Release();
		Assert.True(next.activeInHierarchy);
		Assert.NotNull(GameObject.Find("winParticle"));
		Assert.True(Manager.mWinSound.isPlaying);
		Assert.Equal(Man.transform, doll.transform.parent);
		// The distance is read before the next round moves the stickman back to the origin.
		string distance = Mathf.Abs(Man.transform.position.x).ToString("F0");
		// 2.1 seconds after the catch a new round starts: stickman at zero, MainCam on, four
		// rightbackground tiles back and the countdown drawing 3.
		Game.Run(2.1f);
		Assert.Equal(Vector3.zero, Man.transform.position);
		Assert.True(GameObject.Find("MainCam").camera.enabled);
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("rightbackground").Length);
		Assert.NotNull(Game.Drawn("digit3"));
		Game.Run(3.2f);
		// After the countdown the score still shows the previous round's distance.
		Assert.Equal(distance + " M", Manager.mScore.guiText.text);
		Game.Run(20);
		// 20 seconds into the new spin the round is still running.
		Assert.Equal(GameStatus.Rotating, Manager.mStatus);
	}

	[Fact]
	public void The_doll_reaching_the_ground_loses() {
		Game.Load();
		GameObject doll = Game.Doll();
		Game.Throw(210, 300);
		Game.Run(3);
		Assert.True(doll.GetComponent<Zoombie>().mFailSound.isPlaying);
		Assert.Equal("fail", doll.animation.playing);
		Camera fail = GameObject.Find("EndCam").camera;
		Assert.True(fail.enabled);
		Assert.Equal(25, fail.fieldOfView);
		Assert.NotNull(GameObject.Find("crash"));
		Assert.NotNull(GameObject.Find("gameoverText"));
		Assert.Null(GameObject.Find("stickman"));
	}

	[Fact]
	public void Spinning_without_a_throw_runs_out_of_time() {
		Game.Load();
		GameObject doll = Game.Doll();
		// At 3.1+1999 seconds of spinning with no throw the round is still going. One second more
		// ends it.
		Game.Run(3.1f + 1999);
		Assert.Equal(GameStatus.Rotating, Manager.mStatus);
		Game.Run(1);
		Assert.Equal("tired", Man.animation.playing);
		Assert.Equal("tired", doll.animation.playing);
		Assert.Null(doll.transform.parent);
		// The tired doll is left unparented at z = 2.
		Assert.Equal(2, doll.transform.position.z, 3);
		Assert.NotNull(GameObject.Find("gameoverText"));
	}

	[Fact]
	public void The_score_shows_the_distance_run() {
		Game.Load();
		Game.ThrowAndHoldRun();
		Game.Run(0.4f);
		Engine.Release();
		Game.Run(0);
		// The score is the absolute x distance, rounded to whole metres, followed by " M".
		Assert.Equal(Mathf.Abs(Man.transform.position.x).ToString("F0") + " M", Manager.mScore.guiText.text);
	}

	[Fact]
	public void Tiles_are_added_a_length_ahead_and_the_one_two_behind_is_destroyed_past_four() {
		Game.Load();
		// A 7 second spin before the throw, then run is held until x ≤ -100 or 300 frames pass.
		Game.ThrowAndHoldRun(spin: 7);
		for (int i = 0; i < 300 && Man.transform.position.x > -100; i++)
			Game.Run(0);
		Engine.Release();
		Game.Run(0.5f);
		float[] tiles = Engine.Live().Where(g => g.name == "tile").Select(g => g.transform.position.x).ToArray();
		// After coasting, five tiles remain, 33 apart from -33 to -165.
		Assert.Equal(new float[] { -33, -66, -99, -132, -165 }, tiles);
		Assert.Empty(GameObject.FindGameObjectsWithTag("rightbackground"));
	}

	// Win over wrong way over missed catch, when the doll reports more than one at once.
	[Theory]
	[InlineData(new[] { "isWinning", "isWrongAngle", "isGameOver" }, "")]
	[InlineData(new[] { "isWrongAngle", "isGameOver" }, "lose - wrong angle")]
	[InlineData(new[] { "isGameOver" }, "lose - miss catching")]
	public void The_end_state_follows_win_then_wrong_way_then_missed_catch(string[] flags, string lose) {
		Game.Load();
		// 3.2 seconds puts the round past the countdown, so the end checks are live.
		Game.Run(3.2f);
		Zoombie doll = Game.Doll().GetComponent<Zoombie>();
		foreach (string flag in flags)
			typeof(Zoombie).GetField(flag, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(doll, true);
		string log = Game.Log(() => Game.Run(0));
		// The first logged line that starts with "lose", or "" when there is none, which is the
		// case for a win.
		Assert.Equal(lose, log.Split('\n').FirstOrDefault(l => l.StartsWith("lose")) ?? "");
		Assert.Equal(lose == "" ? GameStatus.Win : GameStatus.ShowingGameOverAnimation, Manager.mStatus);
	}
}
