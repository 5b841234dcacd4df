/*
 * Spins its object each frame and disables the doll's collider at start. Holding A detaches
 * children named zoombie; holding B pushes it left.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Quests/SpinningSymbol")]

public class rotate : MonoBehaviour {

	public GameObject doll;
	// Use this for initialization
	void Start () 
	{
		doll.GetComponent<CapsuleCollider>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		transform.RotateAround(new Vector3(0.0f, 0.3f, 0.0f), 75.0f);				 
		
		if(Input.GetKey(KeyCode.A))
		{
			
			removeParent ();
		}
		
		if(Input.GetKey(KeyCode.B))
		{
			rigidbody.AddForce(Vector3.left*Time.deltaTime);
		}
	}
	
	public void DisActiveDoll()
	{
		doll.SetActive(false);
	}
	
	public void removeParent()
	{
		Transform find;
		// The scan restarts after each detach, since reparenting changes the child list being
		// iterated.
		do{
			find = null;
			foreach(Transform child in transform)
		    {
				if(child.name == "zoombie")
				{
					find = child;
					break;
				}
			}
			if(find != null)
			{
				find.parent = null;
			}
		}while(find != null);
	}
}
