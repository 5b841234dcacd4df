/*
 * Runs throw-and-catch rounds one after another and keeps a running distance score. Update steps
 * mStatus through the countdown, the timed spin and the time-up check, then reads the zombie's
 * outcome and starts the matching game-over display. OnGUI offers throw, run and pause buttons by
 * status, and coroutines add or remove background tiles while the status stays Throwing or
 * Running. A catch found by cheatWin resets the round after a delay; on Android a loss hands over
 * to the host activity after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	
	public float right = 10.0f;
	public float left = 10.0f;
	public float up = 10.0f;
	public float down = 10.0f;
	public float throwForce =10.0f;
	
	public GameStatus mStatus;
	int CountDownTime = 2000;
	int mTimeLimit = 2000;
	
	public float mSpeed = 2.0f;
	public GameObject bacgroundPrefab;
	/// <summary>
	/// Width of one background tile along x; tiles are laid one length apart toward negative x.
	/// </summary>
	float mBgLength = 33;
	/// <summary>
	/// Start divides the screen size by this layout size, so a 1920-wide screen gives mRatioX 1.5
	/// and a 256-wide button becomes 384.
	/// </summary>
	float mDesignWidth = 1280.0f;
	float mDesignHeight = 720.0f;
	
	public GameObject doll;
	public GameObject stickman;
	public GameObject switchCam;
	public GameObject mZoombieShadow;
	public GameObject mWinParticle;
	
	ArrayList lstBackground;
	StickMan mStickman;
	Zoombie mZoombie;	
	
	public GUIStyle mThrowTexture;
	public GUIStyle mRunTexture;
	
	public GUIStyle mPasueStyleButton;	
	public GUIStyle mResumeStyleButton;	
	public GUIStyle mTopStyleButton;
	public GUIStyle mManualStyleButton;
	public GUIStyle mBackStyleButton;
	
	public Texture imageManualTex;
	
	bool isGameOver = false;
	bool isPause = false;
	bool isShowManual = false;
	CameraSwitch mCameraSwitch;
	
	bool isTouchDown = false;
	float startTime;
	float timeElapsed;	
	
	public GUIText gameoverText;
	public GUIText nextGameText;
	public GUIText throwHintText;
	
	public GameObject mCountDownTimer;
	CountDownTimer mCountDown;
	
	float initStickPos;
	public GameObject mScore;
	
	/// <summary>
	/// Distance from earlier rounds; resetGame adds each round's distance before moving the
	/// stickman back.
	/// </summary>
	float totalLength = 0;
	float mRatioX;
	float mRatioY;
	public Texture mCompassTextture;
	public Texture mArrowTexture;
	bool displayLabel = false;
	float mInitbgPosX;
	
	//sounds
	public AudioSource mWinSound;
	void Start () {
		Debug.Log("On start");
		
		mStatus = GameStatus.FirstBoot;
		isGameOver = false;
		isPause = false;

		mRatioX = Screen.width/mDesignWidth;
		mRatioY = Screen.height/mDesignHeight;
		Debug.Log("ratioX: "+mRatioX + " ratioY: "+ mRatioY);
		this.initBackground();
		mStickman = stickman.GetComponent<StickMan>();
		mZoombie = doll.GetComponent<Zoombie>();
		mCountDown = mCountDownTimer.GetComponent<CountDownTimer>();
		mCameraSwitch= switchCam.GetComponent<CameraSwitch>();
		
		if(Application.isEditor){
			mSpeed = 2.0f;
		}else{
			mSpeed = 6.0f;
		}
		
		// Origin for the score, the win and lose distance checks and the reset position.
		initStickPos = stickman.transform.position.x;
		
		mStatus = GameStatus.ShowCountDown;
	}
	
	/// <summary>
	/// Shows the tile's BG_RIGHT child only before the round is Running or Throwing, and appends
	/// the tile so the list runs from first to farthest.
	/// </summary>
	public void addNewBackground(Vector3 position){
		GameObject newBg = (GameObject)Instantiate(bacgroundPrefab, position, Quaternion.identity);
		newBg.transform.Rotate(new Vector3(270,90,0));
		newBg.transform.localScale = new Vector3(2,2,2);
		
		GameObject objRightFrame = newBg.transform.FindChild("BG_RIGHT").gameObject;
		if(objRightFrame!=null){
			if(mStatus==GameStatus.Running || mStatus ==GameStatus.Throwing){
				Debug.Log("hide right frame status "+mStatus);
				objRightFrame.SetActive(false);
			}else{
				Debug.Log("show right frame");
				objRightFrame.SetActive(true);
			}
		}
			
		lstBackground.Add(newBg);
	}
	
	public void initBackground(){
		lstBackground = new ArrayList();
		// Offsets from mInitbgPosX are 0, -33, -66 and -99.
		for(int i=0;i<4;i++){
			addNewBackground(new Vector3(mInitbgPosX - mBgLength *i,0,0));
		}
		
	}
	
	public void resetBackground(){
		if(lstBackground.Count<4){
			Time.timeScale = 0;
			return;
		}
		
		foreach(GameObject objBg in lstBackground){
			DestroyObject(objBg);
			
		}
		initBackground();
	}
	
	
	/// <summary>
	/// Destroys the tile two places behind the one the farther of stickman and doll is on. Example:
	/// six tiles from 0 to -165 give end -198; at -100, floor((-198+100)/33) is -3, so i is 3,
	/// index is 3, and list entry 1 (x -33) goes.
	/// </summary>
	public void removeUnUseBackground(){
		float stickPosx = stickman.transform.position.x;
		float dollPosx = doll.transform.position.x;
		
		if(lstBackground.Count<=4 || stickPosx>0){
			return;
		}
		
		//find index of current playing background
		int index = 0;
		
		GameObject objBG;
		GameObject lastBg = (GameObject)lstBackground[lstBackground.Count-1];
		float end = lastBg.transform.position.x-mBgLength;
		float currentPos = Mathf.Max(stickPosx,dollPosx);
		
		int i = Mathf.Abs(Mathf.FloorToInt((end - currentPos)/ mBgLength));
		
		index = lstBackground.Count - i;
		Debug.Log("current background " + index);
		
		if((index - 2)>=0){
			Debug.Log("destroy background " + (index - 2));
			objBG = (GameObject)lstBackground[index -2];
			lstBackground.RemoveAt(index -2);
			DestroyObject(objBG);
		}
		
	}
	
	/// <summary>
	/// Appends a tile beyond the last when the stickman is within one tile of it or the doll has
	/// passed it; last at -99 and stickman at -70 (below -66) adds one at -132.
	/// </summary>
	public void addNewBackground(){
		float stickPosx = stickman.transform.position.x;
		float dollPosx = doll.transform.position.x;
		
		GameObject lastBg = (GameObject)lstBackground[lstBackground.Count-1];
		float end = lastBg.transform.position.x;
		if(stickPosx <(end+mBgLength)){
			Debug.Log("add new bg for stick");
			addNewBackground(new Vector3(end - mBgLength,0,0));
		}else if(dollPosx < end){
			Debug.Log("add new bg for zoombie");
			addNewBackground(new Vector3(end - mBgLength,0,0));	
		}
	}
	
	public void resetGame(){
		throwHintText.gameObject.SetActive(false);
		mCameraSwitch.SwitchCamera("MainCam",null);
		// The round's distance is banked before the stickman is moved back, or it would be lost.
		totalLength+=Mathf.Abs(stickman.transform.position.x - initStickPos);
		
		stickman.transform.localPosition = new Vector3(initStickPos,0,0);
		stickman.transform.rotation = this.getRotate(Vector3.zero);
		stickman.rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
		stickman.rigidbody.velocity = Vector3.zero;

		// Parenting makes the stickman carry the doll through the next spin; gravity stays off
		// until the throw.
		doll.transform.position = stickman.transform.position;

		doll.transform.parent = stickman.transform;
		
		doll.transform.rotation = stickman.transform.rotation;
		doll.rigidbody.constraints = RigidbodyConstraints.None;
		doll.rigidbody.velocity = Vector3.zero;
		
		doll.rigidbody.useGravity = false;
		
		nextGameText.gameObject.SetActive(false);
		gameoverText.gameObject.SetActive(false);
		mStickman.gameObject.SetActive(true);
		mWinParticle.SetActive(false);
		this.setActiviteRightFrame(true);
		mCameraSwitch.resetCamera();
		
		mStickman.reset();
		mZoombie.reset();
		
		// Status is Win while tiles are rebuilt, so addNewBackground shows each new tile's right
		// frame.
		mStatus = GameStatus.Win;
		this.resetBackground();
		
		// Stops the hint flash, the tile loops and the win delay that called this method before
		// the next countdown.
		StopAllCoroutines();
		this.mStatus = GameStatus.ShowCountDown;
		isGameOver = false;
	}
	
	void Update () {
        if(isGameOver){
			return;
		}
		
		// ShowCountDown starts the timer and waits; once it reports done, the same frame moves on
		// through BeginRotate into Rotating.
		if(mCountDown.isCountDownEnd() && mStatus == GameStatus.WaitForCountDown){
			mStatus= GameStatus.BeginRotate;
			gameoverText.gameObject.SetActive(false);
			nextGameText.gameObject.SetActive(false);
		}else if(mStatus==GameStatus.ShowCountDown){
			mCountDown.beginCountDown();
			mStatus = GameStatus.WaitForCountDown;
		}
		
		mZoombieShadow.transform.position = new Vector3(mZoombie.transform.position.x,0,mZoombie.transform.position.z);
		
		if(mStatus == GameStatus.BeginRotate){
		//start rotate stickman
			mStatus = GameStatus.Rotating;
			StartCoroutine(this.flashLabel(throwHintText));
			mStickman.beginRotate(mSpeed,0.05f);
			startTime = Time.time;
		}
		
		
		if(mStatus ==GameStatus.Rotating){
			timeElapsed = Time.time - startTime;
			// Seconds left of the limit, counted from this round's start, e.g. 1999 at 1.5 s.
			CountDownTime = Mathf.CeilToInt(mTimeLimit - timeElapsed);
		}
		
		
		if(CountDownTime <= 0 && mStatus == GameStatus.Rotating){
			
			mStickman.stopRotate();
			mStatus = GameStatus.TimeUp;
		}
		this.cheatWin();
		
		// After showGameOverAnimation sets ShowingGameOverAnimation this returns early, so each
		// loss is handled once.
		if(mStatus == GameStatus.ShowingGameOverAnimation || mStatus == GameStatus.ShowCountDown ||
			mStatus == GameStatus.WaitForCountDown){
			return;
		}
		
		// The zombie's state overrides the spin status; wrong angle and miss freeze the stickman.
		if(mZoombie.isWon()){
			mStatus = GameStatus.Win;		
		}else if(mZoombie.throwWrongAngle()){
			stickman.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			
			mStatus = GameStatus.ThrowWrongWay;
		}else if(mZoombie.isEndGame()){
			stickman.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			mStatus = GameStatus.Lose;
		}
				
		
		
		// The number picks the display: 0 time up, 2 wrong angle, 1 missed catch.
		if(mStatus ==  GameStatus.TimeUp){		
			Debug.Log("lose- timeup");
			this.showGameOverAnimation(0);
		}else if(mStatus == GameStatus.ThrowWrongWay){
			Debug.Log("lose - wrong angle");
			this.showGameOverAnimation(2);
		}else if(mStatus == GameStatus.Lose){
			Debug.Log("lose - miss catching");
			this.showGameOverAnimation(1);
		}else if(mStatus == GameStatus.Win){
		}
		
		if(Application.isEditor){
			if(Input.GetMouseButtonUp(0) && isTouchDown){
				isTouchDown = false;
				mStickman.stopRunning();
			}
		}else{
		
			if(Input.touches.Length > 0){
				Debug.Log("touch down");
				// Because && binds tighter than ||, an Ended touch stops running whatever
				// isTouchDown is, while a Canceled one needs it set.
				if(Input.touches[0].phase == TouchPhase.Ended ||	
					Input.touches[0].phase == TouchPhase.Canceled && isTouchDown){
					isTouchDown = false;
					mStickman.stopRunning();
				}
			}
		}
		
		
				
		// F0 rounds to whole units, so 120.4 banked plus 35.7 covered shows 156 M.
		float covered = Mathf.Abs(initStickPos - stickman.transform.position.x);
		mScore.guiText.text = (totalLength+ covered).ToString("F0") + " M";
    }
		
	
	
	public void OnGUI(){
		
		if(this.mStatus == GameStatus.ShowCountDown || this.mStatus == GameStatus.WaitForCountDown ||
			this.mStatus == GameStatus.TimeUp || this.mStatus == GameStatus.Win || this.mStatus == GameStatus.Lose
			||this.isGameOver){
			return;
		}
		
		if(mStatus == GameStatus.Rotating){
			// Status becomes Throwing before throwZoombie starts the tile coroutine, whose loop
			// only runs under that status.
			if(GUI.Button(new Rect(70*mRatioX,Screen.height - 150*mRatioY,256*mRatioX,128*mRatioY),string.Empty,mThrowTexture)){
				this.mStatus = GameStatus.Throwing;
				this.throwZoombie();
			}
		}else if(mStatus == GameStatus.Throwing || mStatus == GameStatus.Running){
			// RepeatButton is true on each GUI pass while held, so run is called repeatedly;
			// isTouchDown lets Update stop running on release.
			if(GUI.RepeatButton(new Rect(Screen.width - 300*mRatioX,Screen.height - 150*mRatioY,256*mRatioX,128*mRatioY),string.Empty,mRunTexture)){
				this.mStatus = GameStatus.Running;
				this.run();
				isTouchDown = true;
			}
		}
		
		if(mStatus == GameStatus.Rotating){
			return;
		}
		
		if(!isPause){
			if(GUI.Button(new Rect(Screen.width/2 - 100*mRatioX, Screen.height-100*mRatioY,100*mRatioX,100*mRatioY),string.Empty,
				mPasueStyleButton)){
				this.pauseGame();
			}
		}else{
			if(isShowManual){
				ShowManual();
			}else{
				GUI.Box(new Rect(Screen.width/2 -125*mRatioX,Screen.height/2 - 190*mRatioY,250*mRatioX,380*mRatioY),string.Empty);
					
				if(GUI.Button(new Rect(Screen.width/2 -42*mRatioX,+Screen.height/2 - 158*mRatioY, 84*mRatioX, 84*mRatioY),
					string.Empty, mManualStyleButton)){
					Time.timeScale = 0;
					isShowManual = true;
				}
				
				if(GUI.Button(new Rect(Screen.width/2 - 42*mRatioX, Screen.height/2 - 42*mRatioY, 84*mRatioX, 84*mRatioY), 
					string.Empty, mResumeStyleButton)){
					this.resumeGame();
				}
				
				if(GUI.Button(new Rect(Screen.width/2 - 42*mRatioX, Screen.height/2 + 74*mRatioY,84*mRatioX ,84*mRatioY),
					string.Empty, mTopStyleButton)){
					this.restartGame();
				}				
			}
		}
	}
	void ShowManual(){
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),imageManualTex);
		// Clearing both flags and restoring time returns straight to play, not to the pause menu.
		if(GUI.Button(new Rect(Screen.width - 112 - 20, 20,112 ,69), 
			string.Empty, mBackStyleButton)){
			isPause = false;
			isShowManual = false;
			Time.timeScale = 1;
			
		}	
	}
	void resumeGame(){
		Time.timeScale = 1;
		this.isPause = false;
	}
	
	void pauseGame(){
		isPause = true;
		Time.timeScale = 0;
	}
	
	void restartGame(){
		// Time.timeScale is global and survives the reload, so it is set back to 1.
		Application.LoadLevel(0);
		this.resumeGame();
	}
	
	void OnApplicationPause(bool pauseStatus) {
		//case from other app switch back
		this.isPause = pauseStatus;
		if(pauseStatus){
			pauseGame();
		}else if(isGameOver) {
			Application.LoadLevel(0);
			this.resumeGame();
		}else{
			this.resumeGame();
		}
    }
	
	void moveToResult(){
		// Freezing time and setting isGameOver stops Update and the GUI while the host activity
		// takes over.
		Time.timeScale = 0;
		isGameOver = true;
		// The host activity must define startActivityResult taking a float; the current round's
		// distance is added, as in the score shown.
		using (AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            Debug.Log("----------cls_UnityPlayer");
            using (AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debug.Log("----------obj_Activity");
                jobj.Call("startActivityResult",totalLength + Mathf.Abs(initStickPos - stickman.transform.position.x));
            }
        }
	}
	
	void moveToTop(){
		Time.timeScale = 0;
		using (AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            Debug.Log("----------cls_UnityPlayer");
            using (AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debug.Log("----------obj_Activity");
                jobj.CallStatic("startTopActivity");
            }
        }
	
	}
	
	/// <summary>
	/// Detaches every child named zoombie; the scan restarts after each detach because reparenting
	/// changes the child list being enumerated, and ends when none is left.
	/// </summary>
	public void removeParent(){
        Transform zombie;
        do
        {
            zombie = null;
            foreach (Transform child in transform)
            {
                if (child.name == "zoombie")
                {
                    zombie = child;
                    break;
                }
            }

            if (zombie != null)
                zombie.parent = null;
        }
        while (zombie != null);
    }
	
	void throwZoombie () {
		mStickman.stopRotate();
		mStickman.throwZoombie(throwForce);
		// The run camera is parented to the stickman so it follows the chase.
		mCameraSwitch.SwitchCamera("RunCam",stickman);
		StartCoroutine(checkAddBackgroundIfNeeded());
    }
	
	void run(){
		if(isGameOver){
			return;
		}
		this.setActiviteRightFrame(false);
		mStickman.run();
		StartCoroutine(this.removeUnUseBackgroundIfNeeded());
	}
	
	/// <summary>
	/// Only objects found by tag at call time are changed; tiles added later take their right-frame
	/// state from addNewBackground.
	/// </summary>
	public void setActiviteRightFrame(bool active){
		GameObject[] objRightFrames = GameObject.FindGameObjectsWithTag("rightbackground");
		Debug.Log("no of right bg: "+ objRightFrames.Length);
		for(int i=0;i< objRightFrames.Length ;i++ ){
			objRightFrames[i].SetActive(active);
		}	
	}
	
	/// <summary>
	/// Type 0 detaches the doll, sets it 2 units along z beside the stickman, plays tired on both
	/// and turns both to 90 degrees yaw; type 1 hides the stickman; type 2 leaves the scene
	/// unchanged.
	/// </summary>
	public void showGameOverAnimation(int type){
		
		gameoverText.gameObject.SetActive(true);
		switch(type){
			case 0:			
				doll.transform.parent = null;
				doll.transform.localPosition = new Vector3(mStickman.transform.position.x,mStickman.transform.position.y,
					mStickman.transform.position.z+2);
			
				mStickman.animation.Play("tired");
				doll.animation.Play("tired");
			
				Quaternion quat = new Quaternion();
				quat.eulerAngles = new Vector3(0,90,0);
				doll.transform.rotation = quat;
		
				mStickman.transform.rotation = quat;
				break;
			case 1:
				mStickman.gameObject.SetActive(false);
				break;
			case 2:
				break;
		}
		
		mStatus = GameStatus.ShowingGameOverAnimation;
		//move to the result screen after a delay
		if(Application.platform==RuntimePlatform.Android){
			Debug.Log("move to result");
			Invoke("moveToResult",3);
		}
	}
	
	/// <summary>
	/// Always returns true. A win needs the doll within 3 units of the stickman and over 10 units
	/// along x from the start, e.g. doll at x -25, start 0, gap 2.5.
	/// </summary>
	public bool cheatWin(){
		
		if(isGameOver || mZoombie.isEndGame() || mZoombie.isDead){
			return true;
		}
		
		Vector3 stick = stickman.transform.position;
		// This local shadows the doll field, so the object itself is reached through this.doll.
		Vector3 doll = this.doll.transform.position;
		float distance = Vector3.Distance(doll,stick);
		
		if(distance <3 && Mathf.Abs(doll.x - initStickPos) >10){
			Debug.Log("you Win");
			stickman.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			
			this.doll.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			mWinParticle.SetActive(true);
			mWinParticle.transform.position = this.doll.transform.position;
			this.doll.transform.position = stickman.transform.position;
			this.doll.transform.parent = this.stickman.transform;
			nextGameText.gameObject.SetActive(true);	
			mStickman.gameObject.SetActive(true);
			this.stickman.animation.Play("rotate",PlayMode.StopAll);
			
			mZoombie.isDead= true;
			isGameOver = true;
			mWinSound.Play();
			StartCoroutine(delayShowWinAnimaion(5));	
		}else if(this.doll.transform.position.y <=6 && this.doll.transform.position.x - initStickPos > 10){
			Debug.Log("You Lose");
			isGameOver = true;
		}
		
		return true;
	}
	
	/// <summary>
	/// The loop condition is read only at the top, so a cycle under way finishes with the label
	/// hidden.
	/// </summary>
	IEnumerator flashLabel(GUIText obj){
		while(this.mStatus== GameStatus.Rotating){
			displayLabel = true;
			Debug.Log("show hint");
			obj.gameObject.SetActive(true);
			
			yield return new WaitForSeconds(0.2f);
			
			displayLabel = false;
			Debug.Log("hide hint");
			obj.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Each 0.2 s wait subtracts 0.5, so a delay of 5 ends after ten waits, about 2 s of scaled
	/// time.
	/// </summary>
	IEnumerator delayShowWinAnimaion(float delay){
		while(delay >0){		
			yield return new WaitForSeconds(0.2f);
			delay-=0.5f;
			
		}
		this.resetGame();
	}
	
	/// <summary>
	/// Checks every 0.02 s and ends by itself when the status leaves Throwing and Running.
	/// </summary>
	IEnumerator checkAddBackgroundIfNeeded(){
		while(this.mStatus == GameStatus.Throwing || mStatus == GameStatus.Running){
			Debug.Log("checkAddBackgroundIfNeeded");
			addNewBackground();
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	IEnumerator removeUnUseBackgroundIfNeeded(){
		while(this.mStatus == GameStatus.Throwing || mStatus == GameStatus.Running){
			Debug.Log("removeUnUseBackgroundIfNeeded");
			removeUnUseBackground();
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	Quaternion getRotate(Vector3 vec){
		Quaternion target = new Quaternion();
		target.eulerAngles = vec;
		return target;
	}
}
