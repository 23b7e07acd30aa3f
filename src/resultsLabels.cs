using UnityEngine;

public class resultsLabels : MonoBehaviour {
	
	void Awake()
	{
	}
	// Update is called once per frame
	void Update () 
	{
	}
}
