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
		lstLocation = new System.Collections.ArrayList();
		lstRotate = new System.Collections.ArrayList();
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
		Camera tmp;
		for (int i = 0; i < lstCamera.Count; i++) {
			tmp = (Camera)lstCamera[i];
			// Non-matching cameras are detached as well as disabled, so none stays attached to a
			// previous follow target.
			if (tmp.tag != tag) {
				if(changeAudioListener){
					// While changeAudioListener is true, every cached camera must carry an
					// AudioListener.
					tmp.GetComponent<AudioListener>().enabled = false;
				}
				tmp.camera.enabled = false;
				tmp.transform.parent = null;
				
			} else {
				if(changeAudioListener){
					tmp.GetComponent<AudioListener>().enabled = true;
				}
				tmp.camera.enabled = true;
				// With a null parent the matching camera keeps its current parent.
				if(parent)
					tmp.transform.parent = parent.gameObject.transform;
			}	
		}
    }
	
	/// <summary>
	/// Restores world pose only; parenting set by SwitchCamera is left as it is.
	/// </summary>
	public void resetCamera() {
        //restore every camera to its starting position and rotation
		Camera tmp;
		for (int i = 0; i < lstCamera.Count; i++) {
			tmp = (Camera)lstCamera[i];
			tmp.transform.position = (Vector3)lstLocation[i];
			tmp.transform.rotation = (Quaternion)lstRotate[i];
		}
    }
	
}
