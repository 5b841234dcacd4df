using UnityEngine;

/// <summary>
/// Level 0, built in code as the scene would wire it: the objects that the scripts' public fields
/// and look-ups name. Art is blank: named textures with sizes and plain words.
/// </summary>
public static class Scene {

	// Sizes: the stickman (mass 1) fills y 0.05 to 2.05 about its position, the doll (mass 15) 2.5 to 3.5
	// above its own, so at the throw the doll touches neither the stickman nor the ground (top at y = 0).
	// The doll meets the stickman only once it has fallen below its throw height, within 3 units of it;
	// the slowest throw (spin 6) reaches that height about 11 units out and the ground about 12.5.
	// The symbol is light (0.01) so that key B's small push shows.
	public static void Load(int level) {
		var manager = new GameObject("GameManager");
		new GameObject("zoombie").transform.parent = manager.transform;
		var stickman = new GameObject("stickman") { tag = "Player" };
		var doll = Child("zoombie", stickman);

		var switchObject = new GameObject("CameraSwitch");
		switchObject.AddComponent<CameraSwitch>();
		AddCamera("MainCam", new Vector3(0, 5, 20), true);
		AddCamera("RunCam", new Vector3(10, 4, 0), false);
		var endCam = AddCamera("EndCam", new Vector3(0, 3, 10), false);

		var ground = new GameObject("ground") { tag = "ground" };
		var groundBox = ground.AddComponent<BoxCollider>();
		groundBox.center = new Vector3(0, -0.5f, 0);
		groundBox.size = new Vector3(100000, 1, 100000);

		var man = stickman.AddComponent<StickMan>();
		man.mDollObject = doll;
		man.mThrowSound = Sound("throwSound", stickman);
		man.mStartSound = Sound("startSound", stickman);
		man.mRunSound = Sound("runSound", stickman);
		var body = stickman.AddComponent<Rigidbody>();
		body.constraints = RigidbodyConstraints.FreezePositionY;
		stickman.AddComponent<Animation>();
		stickman.AddComponent<CapsuleCollider>().center = new Vector3(0, 1.05f, 0);

		var zoombie = doll.AddComponent<Zoombie>();
		zoombie.mCrash = Engine.Prefab(new GameObject("crash"));
		zoombie.mCamera = endCam;
		zoombie.mSwitchCam = switchObject;
		zoombie.mStikMan = stickman;
		zoombie.mFailSound = Sound("failSound", doll);
		var dollBody = doll.AddComponent<Rigidbody>();
		dollBody.mass = 15;
		dollBody.useGravity = false;
		doll.AddComponent<Animation>();
		var dollCapsule = doll.AddComponent<CapsuleCollider>();
		dollCapsule.center = new Vector3(0, 3, 0);
		dollCapsule.height = 1;

		var tile = new GameObject("tile");
		Child("BG_RIGHT", tile).tag = "rightbackground";
		var timer = new GameObject("CountDownTimer");
		var countDown = timer.AddComponent<CountDownTimer>();
		countDown.imageDigit1 = Texture("digit1", 128, 128);
		countDown.imageDigit2 = Texture("digit2", 128, 128);
		countDown.imageDigit3 = Texture("digit3", 128, 128);

		var game = manager.AddComponent<GameManager>();
		game.doll = doll;
		game.stickman = stickman;
		game.switchCam = switchObject;
		game.mZoombieShadow = new GameObject("shadow");
		game.mWinParticle = new GameObject("winParticle");
		game.mWinParticle.SetActive(false);
		game.bacgroundPrefab = Engine.Prefab(tile);
		game.mThrowTexture = new GUIStyle { name = "throw" };
		game.mRunTexture = new GUIStyle { name = "run" };
		game.mPasueStyleButton = new GUIStyle { name = "pause" };
		game.mResumeStyleButton = new GUIStyle { name = "resume" };
		game.mTopStyleButton = new GUIStyle { name = "top" };
		game.mManualStyleButton = new GUIStyle { name = "manual" };
		game.mBackStyleButton = new GUIStyle { name = "back" };
		game.imageManualTex = Texture("manual", 1280, 720);
		game.gameoverText = Text("gameoverText", "GAME OVER", false).guiText;
		game.nextGameText = Text("nextGameText", "NEXT GAME", false).guiText;
		game.throwHintText = Text("throwHintText", "THROW!", false).guiText;
		game.mCountDownTimer = timer;
		game.mScore = Text("score", "0 M", true);
		game.mWinSound = Sound("winSound", manager);

		var compass = new GameObject("Compass").AddComponent<Compass>();
		compass.playerController = stickman.transform;
		compass.targetController = doll.transform;
		compass.compassBackground = Texture("compass", 128, 128);
		compass.targetBlip = Texture("blip", 32, 32);

		var symbol = new GameObject("SpinningSymbol");
		symbol.AddComponent<rotate>().doll = doll;
		var symbolBody = symbol.AddComponent<Rigidbody>();
		symbolBody.useGravity = false;
		symbolBody.mass = 0.01f;
		Child("zoombie", symbol);
		new GameObject("TouchHandler").AddComponent<TouchHandler>();
	}

	static GameObject Child(string name, GameObject parent) {
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static GameObject AddCamera(string tag, Vector3 position, bool enabled) {
		var cam = new GameObject(tag) { tag = tag };
		cam.transform.position = position;
		cam.AddComponent<Camera>().enabled = enabled;
		cam.AddComponent<AudioListener>().enabled = enabled;
		return cam;
	}

	static AudioSource Sound(string name, GameObject parent) {
		return Child(name, parent).AddComponent<AudioSource>();
	}

	static Texture2D Texture(string name, int width, int height) {
		return new Texture2D(width, height) { name = name };
	}

	static GameObject Text(string name, string text, bool active) {
		var go = new GameObject(name);
		go.AddComponent<GUIText>().text = text;
		go.SetActive(active);
		return go;
	}
}
