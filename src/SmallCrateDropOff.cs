using UnityEngine;

//the drop-off zone at the end of a level
//counts the crates delivered in the truck and freezes the time they arrived at
public class SmallCrateDropOff : MonoBehaviour {

	public newTimer myCurrentTime;
	
	//the level's time in whole seconds when the last crate was delivered
	public int capTime;
	
	// Use this for initialization
	void Start () {
		//the counts are static, so they outlive a level load: start each level from 0
		scoreKeeper.smallCrateNumber = 0;
		scoreKeeper.largeCrateNumber = 0;
	}
	
	/// Calls when a Crate reaches the drop-off
	void OnTriggerEnter(Collider other){
		// Only crates counted as in the truck score; anything else entering changes nothing.
		if (other.tag == "smallCrate"){
			scoreKeeper.smallCrateNumber = scoreKeeper.smallCrateNumber +1;
			capTime = Mathf.RoundToInt(myCurrentTime.myTimer);
		}
		
		if (other.tag == "largeCrate"){
			scoreKeeper.largeCrateNumber = scoreKeeper.largeCrateNumber +1;
			capTime = Mathf.RoundToInt(myCurrentTime.myTimer);
		}
	}
}
