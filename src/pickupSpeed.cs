using UnityEngine;

public class pickupSpeed : MonoBehaviour {
	
	public float vel;

	// Use this for initialization
	void Start () {
		// Depends on a Rigidbody on the same object; the value is refreshed every frame in Update.
		vel = rigidbody.velocity.magnitude;
	}
	
	// Update is called once per frame
	void Update () {
	
		vel = rigidbody.velocity.magnitude;
	
	}
}
