using UnityEngine;
using System.Collections;

/// <summary>
/// Caches every camera at Start and switches between them by tag; the three lists stay aligned by
/// index.
/// </summary>
public class CameraSwitch : MonoBehaviour {
	
	public GameObject[] cameras;
	string[] mLocation;
	string[] mRotate;
	
	//all cameras found in the scene with their initial positions and rotations
	public ArrayList lstCamera;
	ArrayList lstLocation;
	ArrayList lstRotate;
	int currentIndex;
	
	public GameObject m_reciever=null; 
	public GameObject mStickMan;
	public bool changeAudioListener = true;
	
	void Update() {
    }
	void Start () {
		initCamera();
	}
	
	//cache every camera in the scene together with its starting position and rotation
	void initCamera() {
        
		lstCamera = new ArrayList();
		lstLocation = new ArrayList();
		lstRotate = new ArrayList();
		// FindObjectsOfType returns only active objects, so cameras that are inactive at Start are
		// never cached or reset.
		foreach (Camera cam in FindObjectsOfType(typeof(Camera))) 
		{
		    Debug.Log("Camera Name "+cam.name);
            lstLocation.Add(cam.transform.position);
		    lstRotate.Add(cam.transform.rotation);
       	    lstCamera.Add(cam);
		}
		
		Debug.Log("no of Camera " + lstCamera.Count);
	}
	
	public void SwitchCamera(string tag,GameObject parent) {
        //enable the cameras with the given tag and disable the others
		Camera cam;
		for (int i = 0; i < lstCamera.Count; i++) {
			cam = (Camera)lstCamera[i];
			// Non-matching cameras are detached as well as disabled, so none stays attached to a
			// previous follow target.
			if (cam.tag != tag) {
				if(changeAudioListener){
					// While changeAudioListener is true, every cached camera must carry an
					// AudioListener.
					cam.GetComponent<AudioListener>().enabled = false;
				}
				cam.enabled = false;
				cam.transform.parent = null;
				
			} else {
				if(changeAudioListener){
					cam.GetComponent<AudioListener>().enabled = true;
				}
				cam.enabled = true;
				// With a null parent the matching camera keeps its current parent.
				if(parent)
					cam.transform.parent = parent.transform;
			}	
		}
    }
	
	/// <summary>
	/// Restores world pose only; parenting set by SwitchCamera is left as it is.
	/// </summary>
	public void resetCamera() {
        //restore every camera to its starting position and rotation
		Camera cam;
		for (int i = 0; i < lstCamera.Count; i++) {
			cam = (Camera)lstCamera[i];
			cam.transform.position = (Vector3)lstLocation[i];
			cam.transform.rotation = (Quaternion)lstRotate[i];
		}
    }
	
}
