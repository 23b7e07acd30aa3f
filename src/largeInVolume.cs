using UnityEngine;

public class largeInVolume : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	/// Calls to put a Crate in Truck
	void OnTriggerEnter(Collider other) 
	{
		// The tag holds crate state: largeMissing outside the truck, largeCrate inside it.
		if(other.tag == "largeMissing")
		{
		other.tag = "largeCrate";
			print("large crates rock!");
		}
    }
	
	/// Calls if a Crate falls out of Truck
		void OnTriggerExit(Collider other) 
	{
		// Only crates counted as inside revert; other objects leaving the trigger are ignored.
		if(other.tag == "largeCrate")
		{//if a crate falls out, then change tag back to largeMissing so if falls when hits floor
			print("LOST A LARGE CRATE!");
			other.tag = "largeMissing";
		}
	}
}
