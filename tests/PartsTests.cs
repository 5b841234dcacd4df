/*
 * Checks the scene's helper parts on their own: the camera switch, the compass blip, the one-shot
 * Sender and the spinning symbol's debug keys. Each test loads level 0 and then either calls the
 * part's members directly or feeds it keys and frames through Engine.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PartsTests {
	[Fact]
	public void SwitchCamera_enables_only_that_tag_and_resetCamera_restores_start_poses() {
		Game.Load();
		Game.Run(0);
		CameraSwitch cameras = Game.FindObject<CameraSwitch>();
		GameObject man = GameObject.Find("stickman"), run = GameObject.Find("RunCam"), main = GameObject.Find("MainCam");
		// Switching to RunCam with the stickman enables that camera and its listener, disables
		// MainCam's, and parents the camera to the stickman.
		cameras.SwitchCamera("RunCam", man);
		Assert.True(run.camera.enabled && run.GetComponent<AudioListener>().enabled);
		Assert.False(main.camera.enabled || main.GetComponent<AudioListener>().enabled);
		Assert.Equal(man.transform, run.transform.parent);
		man.transform.position = new Vector3(-5, 0, 0);
		// A null target keeps the parent that the camera already has.
		cameras.SwitchCamera("RunCam", null);
		Assert.Equal(man.transform, run.transform.parent);
		// Moving the stickman to x=-5 carries its child camera to (5,4,0). resetCamera then puts
		// it back at (10,4,0).
		Assert.Equal(new Vector3(5, 4, 0), run.transform.position);
		cameras.resetCamera();
		Assert.Equal(new Vector3(10, 4, 0), run.transform.position);
		cameras.SwitchCamera("MainCam", null);
		// Switching back to MainCam unparents RunCam.
		Assert.Null(run.transform.parent);
		Assert.True(main.camera.enabled);
	}

	[Fact]
	public void The_compass_blip_turns_toward_the_doll() {
		Game.Load();
		Game.Run(0);
		// The doll at (-3,0,4) gives an expected rotation of Atan2(3,-4), about 143.13 degrees,
		// which is Atan2 of its negated x and z.
		Game.Doll().transform.position = new Vector3(-3, 0, 4);
		Game.Run(0);
		Draw blip = Game.Drawn("blip");
		Assert.Equal(Mathf.Atan2(3, -4) * Mathf.Rad2Deg, blip.rotation, 3);
		// 1152 is 1280-128, so the 128-pixel blip sits in the top-right corner.
		Assert.Equal(new Rect(1152, 0, 128, 128), blip.rect);
	}

	[Fact]
	public void Sender_sends_one_message_then_none() {
		Game.Load();
		// The Sender is built outside the scene and pointed at the camera switch by hand.
		var sender = new Sender { m_reciever = GameObject.Find("CameraSwitch") };
		string log = Game.Log(() => { sender.SwitchCamera(); sender.SwitchCamera(); });
		// The second call sends nothing because the first clears m_reciever.
		Assert.Single(Regex.Matches(log, "Send message"));
		Assert.Null(sender.m_reciever);
	}

	[Fact]
	public void The_symbol_spins_and_its_keys_detach_its_doll_and_push_it() {
		Game.Load();
		Game.Run(0);
		GameObject symbol = GameObject.Find("SpinningSymbol");
		Transform child = symbol.transform.FindChild("zoombie");
		// While the doll sits on the symbol its collider is off.
		Assert.False(Game.Doll().GetComponent<CapsuleCollider>().enabled);
		float yaw = symbol.transform.eulerAngles.y;
		// Holding A for one frame both turns the symbol and unparents its doll.
		Engine.keys.Add(KeyCode.A);
		Game.Run(0);
		Engine.keys.Clear();
		Assert.NotEqual(yaw, symbol.transform.eulerAngles.y);
		Assert.Null(child.parent);
		// B held for 0.5 seconds pushes the symbol toward negative x.
		Engine.keys.Add(KeyCode.B);
		Game.Run(0.5f);
		Engine.keys.Clear();
		Assert.True(symbol.transform.position.x < 0);
	}
}
