/*
 * Controls the thrown doll and decides the round's outcome. beingThrow detaches the doll, turns on
 * its collider and gravity, switches to the end camera and launches it with a push that depends on
 * the thrower's yaw. OnCollisionEnter then sets the win flag on hitting a Player-tagged collider,
 * or the game-over flag on hitting ground. Other scripts read these flags through the getters, and
 * reset clears them.
 */
using UnityEngine;

/// <summary>
/// Values count up from 0 in order, so WaitForCountDown is 2 and Idle is 12.
/// </summary>
public enum GameStatus
{
	FirstBoot = 0,
	ShowCountDown,
	WaitForCountDown,
	BeginRotate,
	Rotating,
	Throwing,
	Running,
	Win,
	ThrowWrongWay,
	Lose,
	TimeUp,
	ShowingGameOverAnimation,
	Idle,
};

public class Zoombie : MonoBehaviour {
	
	//status
	private int status;
	
	private float mSpeed;
	private float mInscrease;
	
	public GameObject mCrash;
	public GameObject mCamera;
	public GameObject mSwitchCam;
	
	private bool isGameOver;
	private bool isWinning;
	private bool isWrongAngle;
    public bool isDead;
	
	public GameObject mStikMan;
	
	public AudioSource mFailSound;
		
	// Use this for initialization
	void Start () {
		status = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(transform.position.y > 10)
		{
			status = 4;
		}
	}
	
	public void beginRotate ()
	{
		animation.Play ("rotate", PlayMode.StopAll);
		status = 1;
	}
	
	public void stopRotate ()
	{
		animation.Stop ("rotate");
		// The collider stays off while the doll is held; beingThrow turns it back on.
		GetComponent<CapsuleCollider>().enabled = false;
		status = 2;
	}
	
	public void beingThrow(Vector3 stickPos, float throwForce, float speed, float angle )
	{
		status = 3;
		transform.parent = null;
		
		GetComponent<CapsuleCollider>().enabled = true;
		rigidbody.useGravity = true;
		animation.Stop ("rotate");
		
		Debug.Log("Angle: " + angle);
		CameraSwitch switchCam = mSwitchCam.GetComponent<CameraSwitch>();		
		switchCam.SwitchCamera("EndCam", gameObject);	
		
		// A yaw in (200, 340] counts as a correct throw: 200 itself is rejected and 340 is
		// accepted.
		if( (angle > 200.00  && angle <= 340.0f))
		
		{
			 // The push scales with both throw force and spin speed: force 1 and speed 2 give -100
			 // in x and 120 in y, while z is the doll's current z position.
			 rigidbody.AddForce(-50*throwForce*speed,60*throwForce*speed, transform.position.z); 
		}
		else
		{
			// Any other yaw gets a fixed push and is flagged as a wrong-angle throw.
			rigidbody.AddForce(200,1000.412f, transform.position.z); 
			isWrongAngle = true;
		}
	}
	
	public Vector3 getPosition()
	{
		return transform.position;
	}
	
	public static float Angle(Vector3 from, Vector3 to){
    // Clamping keeps rounding error from pushing the dot product outside the acos domain; the
    // result is unsigned, from 0 to 180 degrees.
    return Mathf.Acos( Mathf.Clamp( Vector3.Dot( from.normalized, to.normalized), -1f, 1f ) ) * Mathf.Rad2Deg;  
	}
	
	public static float SignedAngle(Vector3 a, Vector3 b){
		var angle = Vector3.Angle(a,b);
		// The sign comes from the y of the cross product, so the two turning directions about y
		// give opposite signs; Mathf.Sign returns 1 for zero.
		return angle * Mathf.Sign(Vector3.Cross(a, b).y);
	}
	
	public float calAngle(Vector2 A, Vector2 B, Vector2 C)
	{
		// This measures the turn from BA to BC counterclockwise, mapped to [0, 360): A (1,0), B
		// (0,0), C (0,1) gives 90, and C (0,-1) gives -90, which becomes 270.
		Vector2 BA = A - B;
		Vector2 BC = C - B;
		float dot_product = BA.x * BC.x + BA.y * BC.y;
		float det = BA.x * BC.y - BA.y * BC.x;

		//angle converted to degrees
		float angle = Mathf.Atan2(det, dot_product);
		angle = angle * 180 / Mathf.PI;
		if(angle < 0)
		{
			angle += 360.0f;
		}
		return angle;
	}
	
	void OnCollisionEnter (Collision col)
	{
		// Once any outcome flag is set, later contacts are ignored, so the first qualifying hit
		// decides the round.
		if (isGameOver || isWinning || isDead)
		{
			return;
		}
		
		Debug.Log("OnCollisionEnter zoombie");
		Debug.Log("target: " + col.collider.tag);
		
		if ( col.collider.tag == "Player" && !isGameOver)
		{
			isWinning = true;
			
			Debug.Log("va cham voi zoombie");
			// On a win, both bodies are frozen completely in place.
			mStikMan.rigidbody.constraints = RigidbodyConstraints.FreezePositionY | 
			RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ; 
			
			rigidbody.constraints = RigidbodyConstraints.FreezePositionY | 
			RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ; 
		}
		else if (col.collider.tag == "ground" && !isWinning)
		{
			isGameOver = true;
			mFailSound.Play();
		
			animation.Play ("fail", PlayMode.StopAll);
			// Moves the fail camera along x by the doll's x, in world space, then aims it at the doll.
			mCamera.transform.Translate(transform.position.x, 0, 0, Space.World);
			mCamera.transform.LookAt(transform);
			mCamera.camera.fieldOfView = 25;
			mCamera.camera.enabled = true;
			
			// The crash effect spawns at the first contact point.
			ContactPoint contact = col.contacts[0];
			Instantiate(mCrash, contact.point, Quaternion.identity);
		}
	}
	
	public bool isEndGame()
	{
		return isGameOver;
	}
	
	public bool throwWrongAngle()
	{
		return isWrongAngle;
	}
	
	public bool isWon()
	{
		return isWinning;
	}
	
	public void reset()
	{
		isWinning = false;
		isGameOver = false;
        isDead = false;
		isWrongAngle = false;
	}
}
