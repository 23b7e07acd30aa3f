using UnityEngine;

public class wayPointArrow : MonoBehaviour {
	
	public Transform target;

	
	// Update is called once per frame
	void Update () {
	
		transform.LookAt(target);
	
		// Tilts the arrow 90 degrees about its local X axis after LookAt, so a model that points
		// along a different axis faces the target.
		transform.rotation = transform.rotation * Quaternion.Euler(90,0,0);
	
	}
}
