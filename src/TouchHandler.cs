using UnityEngine;

/// <summary>
/// Both actions only log and change no game state.
/// </summary>
public class TouchHandler : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void throwAction()
	{	
		Debug.Log("throw action");
	}
	
	public void runAction()
	{
		Debug.Log("run action");
	}
}
