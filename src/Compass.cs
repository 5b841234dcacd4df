using UnityEngine;
 
/// <summary>
/// OnGUI also runs in the editor, so the player, target and background must be assigned there too.
/// </summary>
[ExecuteInEditMode]
public class Compass: MonoBehaviour {
 
	const float MAX_DISTANCE = 20.0f;
	const int RADAR_SIZE = 128;
	public Transform playerController;
	public Transform targetController;
 
	public Texture compassBackground; //compass
	public Texture targetBlip; //target icon
 
	private float angleToTarget;
 
	Rect rect;
	Vector2 pivot;
	
	public Vector2 size = new Vector2(RADAR_SIZE, RADAR_SIZE);
	Vector2 pos = new Vector2(0.0f, 0.0f);
	
	void  UpdateSettings () 
	{
		Vector3 player_pos = playerController.transform.position;
		Vector3 target_pos = targetController.transform.position;
 
		// Get the offset between player and target.  
		float dx = player_pos.x - target_pos.x;  
		float dz = player_pos.z - target_pos.z;  

		// Get the angle from the target to center.  
		angleToTarget = Mathf.Atan2(dx, dz)*Mathf.Rad2Deg;   
 
		// Now find where on the screen the blip should appear.  
		pos = new Vector2(Screen.width - compassBackground.width/2, compassBackground.height/2);
 
		rect = new Rect(pos.x - size.x * 0.5f, pos.y - size.y * 0.5f, size.x, size.y);
 
		// The pivot equals the rect centre, so the blip spins in place.
		pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
	}
 
	void OnGUI () 
	{
		UpdateSettings ();
		
		// RotateAroundPivot changes GUI.matrix; restoring it keeps later GUI drawing unrotated.
		Matrix4x4 saveMatrix = GUI.matrix;	// save current matrix
		
		GUIUtility.RotateAroundPivot( angleToTarget, pivot );
		GUI.DrawTexture (rect, targetBlip);
		
		GUI.matrix = saveMatrix;	// restore matrix
	}
}
