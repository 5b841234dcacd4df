/*
 * Drives the thrower through an integer status: 1 spins it faster each frame, 3 pushes it left
 * along x, and 4 lets it coast under drag. Callers step it through beginRotate, stopRotate,
 * throwZoombie, run and stopRunning. The throw passes the current spin speed and yaw to the
 * Zoombie component, and the run sound stops once the body is at rest.
 */
using UnityEngine;

public class StickMan : MonoBehaviour {

	//status
	private int status;
	
	private float mRunningSpeed = 2;
	
	private float mSpeed;
	private float mInscrease;
	
	public GameObject mDollObject;
	private Zoombie mDoll;
	private bool isGameOver;
	private bool isWinning;
	
	public AudioSource mThrowSound;
	public AudioSource mStartSound;
	public AudioSource mRunSound;
	
	private CharacterController character;
	
	float maxSpeed;
	// Use this for initialization
	void Start () {
		// mDollObject must carry a Zoombie component, because throwZoombie calls it.
		mDoll = mDollObject.GetComponent<Zoombie>();
		if(Application.isEditor)
		{
			mRunningSpeed = 8;
		}
		else
		{
			mRunningSpeed = 12;
		}
		maxSpeed = 40;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Debug.Log("status of stickMan " + status);
		if(status == 1)
		{
			
			// Spin grows by mInscrease every frame, and mSpeed is degrees turned per frame: a
			// start of 2 with increase 0.5 turns 2.5, then 3, then 3.5 degrees.
			mSpeed += mInscrease;
			transform.Rotate(new Vector3(0, mSpeed, 0));
		}
		else if(status == 3)
		{
			//move stickman		
			if(rigidbody.velocity.x > -maxSpeed)
				rigidbody.AddForce(Vector3.left*2*mRunningSpeed*Time.deltaTime,ForceMode.Impulse);
		}
		else if (status == 4)
		{
		}
		
		if (rigidbody.velocity.Equals(Vector3.zero) && mRunSound.isPlaying)
		{
			mRunSound.Stop();
		}
		
		Debug.Log("Velocity : " + rigidbody.velocity.ToString());
	
	}
	
	public void beginRotate (float initSpeed, float inscrease)
	{
		mSpeed = initSpeed;
		mInscrease = inscrease;
		animation.Play ("rotate", PlayMode.StopAll);
		mStartSound.Play ();
		status = 1;
	}
	
	public void stopRotate ()
	{
		animation.Stop ("rotate");
		// This stores the integer 2, which no branch in Update handles, so the spinning stops.
		status = (int)GameStatus.WaitForCountDown;
	}
	
	public Vector3 getPosition()
	{
		return transform.position;
	}
	
	public void throwZoombie(float throwForce)
	{
		mDoll.beingThrow(getPosition(), throwForce, mSpeed, transform.eulerAngles.y);
		mThrowSound.Play ();
		
		Quaternion quaternion;
		quaternion = new Quaternion();
		quaternion.eulerAngles = new Vector3(0, 270, 0);
		// After release the thrower is turned to a fixed yaw of 270 degrees.
		transform.rotation = quaternion;
	}
	
	public void run()
	{
		if(status >= 5)
		{
			return;
		}
		
		rigidbody.drag = 0;
		status = 3;
		if (!mRunSound.isPlaying)
		{
			mRunSound.Play();
		}
		// Height and all rotation are locked so the body only slides in x and z while running.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionY | 
			RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ; 
		animation.Play ("run", PlayMode.StopAll);
	}
	
	public void stopRunning()
	{
		if (status != 3)
		{
			return;
		}
		
		status = 4;
		if (rigidbody.velocity.Equals(Vector3.zero) && mRunSound.isPlaying)
		{
			mRunSound.Stop();
		}
		// Drag 2 lets the body slow down gradually; run sets drag back to 0.
		rigidbody.drag = 2;
	}
	
	public int getStatus()
	{
		return status;
	}
	
	void OnCollisionEnter (Collision col)
	{
	}
	
	public bool isEndGame()
	{
		return isGameOver;
	}
	
	public bool isWon()
	{
		return isWinning;
	}
        	
	public void reset()
	{
		status = (int)GameStatus.FirstBoot;
		isWinning = false;
	}
}
